using System;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.GUI.Project;

namespace DORSAVEL.XCT.UIP.Project.Helpers
{
    /// <summary>
    /// Framework for all file import/export actions to avoid code fragments scattered in a bunch of classes.
    /// </summary>
    public static class FileImportExportFramework
    {
        /// <summary>
        /// Executes import/export as action while showing a message, error handling and cleanup.
        /// </summary>
        /// <param name="action">Import / export action as delegate method</param>
        /// <param name="errorTitleId">Error title</param>
        /// <param name="errorMessageId">Error message. Can contain a format item for the error message of an exception from the action.</param>
        public static void Run(Action<IBusyMessageForm> action, string errorTitleId, string errorMessageId)
        {
            // Errors left from earlier actions are cleared first, so only errors from this action
            // are reported below.
            ServiceProxy.ErrorMessaging.ClearErrors();

            IBusyMessageForm dlgBusy = SAFWrapperProvider.New<IBusyMessageForm>("XCT.GUI.BusyMessageForm");

            try
            {
                action(dlgBusy);
            }
            catch (ApplicationException ex)
            {
                ServiceProxy.ErrorBuffer.Add(ex.Message);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
                // An empty entry still counts as an error, so the dialog is shown while details go
                // only to the log.
                ServiceProxy.ErrorBuffer.Add("");
            }

            // The busy form is hidden (its clock stopped) however the action ended, also where it
            // never showed it, and before the error dialog appears.
            dlgBusy?.HideWindow();

            // Errors the action added itself to the buffer are reported here too, even if it threw
            // nothing.
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
            {
                string messageTitle = ServiceProxy.ResourceService.LoadString(errorTitleId);
                string message = ServiceProxy.ResourceService.LoadString(errorMessageId);

                ServiceProxy.ErrorMessaging.ShowErrors(messageTitle, message);
                // Clearing after showing keeps reported errors out of the next run.
                ServiceProxy.ErrorMessaging.ClearErrors();
            }
        }
    }
}
