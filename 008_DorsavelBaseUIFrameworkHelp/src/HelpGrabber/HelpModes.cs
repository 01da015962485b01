namespace Dorsavel.Base.UI.Framework.Help.HelpGrabber
{
    /// <summary>
    /// The values are 0, 1 and 2 and are not bit flags, so exactly one mode applies at a time.
    /// ShowHelp is 0, which makes it the default value of an uninitialised HelpModes field.
    /// </summary>
    public enum HelpModes
    {
        /// <summary>
        /// Let's you start the help (e.g. with F1)
        /// </summary>
        ShowHelp = 0x0000,
        /// <summary>
        /// Highlights help relevant controls.
        /// </summary>
        ShowControl = 0x0001,
        /// <summary>
        /// Shows the Online Help Developer where the user can create/manage help entries.
        /// </summary>
        ShowEditor = 0x0002,
    }

}
