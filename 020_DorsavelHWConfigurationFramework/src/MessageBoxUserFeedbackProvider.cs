using System.Windows.Forms;
using Dorsavel.Base.Shared;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// This class ia an implementation of the IUserFeedbackProvider interface
    /// delegating all active user feedback to MessageBox functions
    /// </summary>
    public class MessageBoxUserFeedbackProvider : IUserFeedbackProvider
    {
        /// <summary>
        /// This function sends a message to the user by using a MessageBox and returning a status is the user clicked 'OK'.
        /// Because this class only provides a (interactive) MessageBox implementation is SHALL NOT be used in Silent case
        /// because no automatical feedback is possible (because probably no user input my be available!).
        /// 
        /// In such a case the parameter 'defaultFeedback' will be returned. It is therefore advisable to specify a default value
        /// which will protect against erroneous and unwanted modifications.
        /// </summary>
        /// <param name="message">The message to be presented to the user.</param>
        /// <param name="messageType">Indicates whether it is a warning or an error (affects presentation in GUI).</param>
        /// <param name="defaultFeedback">The desired feedback in Silent mode.</param>
        /// <returns>The users' reply.</returns>
        public UserFeedback GetUserConfirmation(string message, UserFeedbackType messageType, UserFeedback defaultFeedback)
        {
            // The result is seeded with the default so that silent mode returns it unchanged.
            UserFeedback result = defaultFeedback;

            // The request is logged before any dialog, so it is recorded whether the dialog is
            // shown or suppressed.
            Logger.LogInfo("{0}OHICfg Plugin UserConf Box - MsgType: {1}: Msg: {2}",
                (ConfigManager.SilentMode ? "Suppressed " : ""), messageType, message);
            
            if (!ConfigManager.SilentMode)  // See 'caution' in description above!
            {
                // In an OK/Cancel box Button2 is Cancel, so Enter cancels unless the caller's
                // default is OK.
                MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button2;
                if (defaultFeedback == UserFeedback.OK) defaultButton = MessageBoxDefaultButton.Button1;

                string caption = OHIConfigFramework.Information;
                MessageBoxIcon icon = MessageBoxIcon.Asterisk;

                // Any other message type keeps the Information caption and icon.
                if (messageType == UserFeedbackType.Error)
                {
                    caption = OHIConfigFramework.Error;
                    icon = MessageBoxIcon.Stop;
                }
                else if (messageType == UserFeedbackType.Warning)
                {
                    caption = OHIConfigFramework.Warning;
                    icon = MessageBoxIcon.Warning;
                }

                DialogResult dr = System.Windows.Forms.MessageBox.Show(message, caption, MessageBoxButtons.OKCancel, icon, defaultButton);
                // Every result other than OK counts as Cancel, including closing the box.
                if (dr == DialogResult.OK)
                {
                    result = UserFeedback.OK;
                }
                else
                {
                    result = UserFeedback.Cancel;
                }

                Logger.LogInfo("OHICfg Plugin UserConf Box - User Feedback: {0}", result);
            }
            else
            {
                Logger.LogInfo("Suppressed OHICfg Plugin UserConf Box - Taken Default Feedback: {0}", result);
            }

            return result; // returns default feedback in SilentMode (which
            // is the caller's responsibility in such case! See description above!
        }

        /// <summary>
        /// This function shows a message to the user in a message box with an 'OK' button, unless in silent mode.
        /// </summary>
        /// <param name="message">The message to be presented to the user in a message box.</param>
        /// <param name="messageType">The type of message box, which will be shown on the screen.</param>
        public void ShowMessage(string message, UserFeedbackType messageType)
        {
            // These defaults cover message types not matched below. Such messages are still shown
            // but are not logged.
            string caption = OHIConfigFramework.Information;
            MessageBoxIcon icon = MessageBoxIcon.Asterisk;

            if (messageType == UserFeedbackType.Error)
            {
                caption = OHIConfigFramework.Error;
                icon = MessageBoxIcon.Stop;
                Logger.LogError("{0}OHICfg Plugin Message Box {1}: {2}", (ConfigManager.SilentMode ? "Suppressed " : ""), caption, message);
            }
            else if (messageType == UserFeedbackType.Warning)
            {
                caption = OHIConfigFramework.Warning;
                icon = MessageBoxIcon.Warning;
                Logger.LogWarning("{0}OHICfg Plugin Message Box {1}: {2}", (ConfigManager.SilentMode ? "Suppressed " : ""), caption, message);
            }
            else if (messageType == UserFeedbackType.Information)
            {
                caption = OHIConfigFramework.Information;
                icon = MessageBoxIcon.Asterisk;
                Logger.LogInfo("{0}OHICfg Plugin Message Box {1}: {2}", (ConfigManager.SilentMode ? "Suppressed " : ""), caption, message);
            }

            // The logging above happens in silent mode too; only the dialog is skipped.
            if (!ConfigManager.SilentMode)
            {
                DialogResult result = System.Windows.Forms.MessageBox.Show(message, caption, MessageBoxButtons.OK, icon);
                Logger.LogInfo("OHICfg Plugin Message Box - User Dialog Result: {0}", result);
            }
        }
    }
}
