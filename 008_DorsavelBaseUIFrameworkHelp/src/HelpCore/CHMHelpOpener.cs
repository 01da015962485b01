/*
 * Opens help in a compiled help file through the WinForms Help.ShowHelp call, always with no
 * parent control and logging each request first. OpenHelp chooses how the file is entered from the
 * topic string alone: a string that parses as an int is sent as a topic ID, anything else as a
 * topic name or path inside the file.
 */
namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    using System;
    using System.Windows.Forms;
    using Dorsavel.Base.Shared;

    internal sealed class CHMHelpOpener : IHelpOpener
    {
        #region fields

        #endregion
        
        #region IHelpOpener implementation

        void IHelpOpener.OpenHelp(string topic, string helpFile)
        {
            Logger.LogInfo("Attempting to open topic {0} in help file {1}", topic, helpFile);
            // note MSDN says it's important to provide the helpfile name with slashes (\) instead of forward slash (/) and without the file:// prefix
            // check whether we have a help id now
            
            if(IsTopicID(topic))
            {
                // A topic such as "1042" lands here and is looked up by numeric ID; "intro.htm"
                // goes to the Topic branch.
                Help.ShowHelp(null, helpFile, HelpNavigator.TopicId, topic);
            }
            else
            {
                Help.ShowHelp(null, helpFile, HelpNavigator.Topic, topic);
            }
        }
        
        private bool IsTopicID(string topic)
        {
            try
            {
                int temp = 0;
                // TryParse returns false for null, empty or out-of-range text such as
                // "99999999999", so those topics take the Topic path.
                return int.TryParse(topic, out temp);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        
        void IHelpOpener.OpenTableOfContents(string helpFile)
        {
            Logger.LogInfo("Attempting to open toc of file " + helpFile);
            Help.ShowHelp(null, helpFile, HelpNavigator.TableOfContents);
        }

        void IHelpOpener.OpenDefaultTopic(string helpFile)
        {
            Logger.LogInfo("Attempting to open default topic of file " + helpFile);
            Help.ShowHelp(null, helpFile);
        }
        
        #endregion
    }
}
