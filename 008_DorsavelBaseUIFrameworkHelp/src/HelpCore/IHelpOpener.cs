namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    /// <summary>
    /// Every member takes the help file path as a parameter, so one opener can serve several help
    /// files. OpenHelp takes the topic first and the file second, and because both are strings,
    /// swapping them still compiles.
    /// </summary>
    public interface IHelpOpener
    {
        /// <summary>
        /// Opens the topic in the specified help file. Help is displayed in a standalone window.
        /// </summary>
        void OpenHelp(string topic, string helpFile);

        /// <summary>
        /// Displays the table of contents for the specified help file.
        /// </summary>
        void OpenTableOfContents(string helpFile);

        /// <summary>
        /// Opens the default help topic in the specified help file. Help is displayed in a standalone window.
        /// </summary>
        void OpenDefaultTopic(string helpFile);
    }
}
