using DORSAVEL.XCT.GUI.ErrorHandling;
using System;
using System.Windows.Forms;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    /// <summary>
    /// Wraps an action in the clear, run, show, clear sequence the commands use for errors.
    /// </summary>
    static class ErrorDialogHandler
    {
        /// <summary>
        /// Runs an action and shows an error message box if errors occur. Required messages for the box are loaded via the ResourceService.
        /// </summary>
        /// <param name="action">The action to handle.</param>
        /// <param name="dialogTitle">The title of the message box.</param>
        /// <param name="dialogMessage">The message to display in the message box.</param>
        internal static void Execute(Action action, string dialogTitle, string dialogMessage)
        {
            // Clear all errors
            ServiceProxy.ErrorMessaging.ClearErrors();
            try
            {
                action();
            }
            catch (Exception the_exception)
            {
                ServiceProxy.Logging.AddEntry(the_exception);
                ServiceProxy.ErrorBuffer.Add("");
            }
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
            {
                string title = ServiceProxy.ResourceService.LoadString(dialogTitle);
                string caption = ServiceProxy.ResourceService.LoadString(dialogMessage);
                ServiceProxy.ErrorMessaging.ShowErrors(title, caption);
                ServiceProxy.ErrorMessaging.ClearErrors();
            }
        }
    }
}
