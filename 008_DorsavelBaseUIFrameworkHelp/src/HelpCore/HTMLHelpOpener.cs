/*
 * Opens HTML help by handing a location straight to Help.ShowHelp; the table of contents is not
 * offered and always throws.
 */
namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    using System;
    using System.Windows.Forms;

    internal sealed class HTMLHelpOpener : IHelpOpener
    {
        #region IHelpOpener Members

        public void OpenHelp(string topic, string helpFile)
        {
            // helpFile is ignored here; the topic string itself is the URL or file that gets
            // opened.
            Help.ShowHelp(null, topic);
        }
        
        public void OpenTableOfContents(string helpFile)
        {
            throw new InvalidOperationException("OpenTableOfContents() is not supported by the HTMLHelpOpener!");
        }

        public void OpenDefaultTopic(string helpFile)
        {
            Help.ShowHelp(null, helpFile);
        }

        #endregion
    }
}
