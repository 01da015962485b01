namespace DORSAVEL.XCT.GUI.MemoryEditors
{
    using FunctionLibrary.SAFWrapping;
    using DORSAVEL.XCT.GUI.Project;
    using System.Windows.Forms;


    /// <summary>
    /// Class which provides static functions, which are used in multiple classes
    /// </summary>
    public static class CommonFunctions
    {
        /// <summary>
        /// Shows a dialog to let the user decide between cancel and save.
        /// </summary>
        /// <param name="captionID">Caption ID of the dialog.</param>
        /// <param name="messageID">Message ID of the dialog.</param>
        /// <returns>true if SAVE should be executed; otherwise false.</returns>
        public static bool RequestUserConfirmation(string captionID, string messageID)
        {
            string caption = ServiceProxy.ResourceService.LoadString(captionID);
            // Every "&" is removed, since Windows Forms reads it as an access-key marker; a
            // literal ampersand in the text is lost too.
            caption = caption.Replace("&", string.Empty);

            string messageText = ServiceProxy.ResourceService.LoadString(messageID);
            // Stripped the same way as the caption.
            messageText = messageText.Replace("&", string.Empty);

            System.Drawing.Image image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
            IMessageFormExtended mf = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
            // The caption is passed twice, so the same localized text fills both title parameters.
            System.Windows.Forms.DialogResult result = mf.ShowDialog(caption, caption, messageText, image, System.Windows.Forms.MessageBoxButtons.YesNo);

            // Any result other than Yes, including closing the dialog another way, counts as
            // cancel and returns false.
            return (result == System.Windows.Forms.DialogResult.Yes);
        }
    }
}
