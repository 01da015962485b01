/*
 * Triggers a hardware search over the workspace's devices and projects, then reports any collected
 * errors in a dialog and logs that the search ran. The search is skipped when the workspace, its
 * hardware access or its device list is missing.
 */
using System;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class RefreshHardwareCmd : ICommand
    {
        #region ICommand Member
        public void Run()
        {
            String strErrorTitle;
            String strErrorMessage;

            try
            {
                if (   (WorkspaceProxy.Workspace != null)
                    && (WorkspaceProxy.Workspace.HardwareAccess != null)
                    && (WorkspaceProxy.Workspace.Devices != null) )
                {
                    WorkspaceProxy.Workspace.HardwareAccess.SearchForHardware(WorkspaceProxy.Workspace.Devices,WorkspaceProxy.Workspace.Projects);
                }
            }
            catch (ApplicationException apEx)
            {
                ServiceProxy.Logging.AddEntry(apEx);
                // An ApplicationException puts its message into the error buffer; other exceptions
                // add an entry without message text.
                ServiceProxy.ErrorBuffer.Add(apEx.Message);
            }
            catch (Exception pException)
            {
                ServiceProxy.Logging.AddEntry(pException);
                ServiceProxy.ErrorBuffer.Add("");
            }

            // Errors are shown under a resource-loaded title and text and then cleared. The
            // closing log entry is written whether or not there were errors.
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
            {
                strErrorTitle = ServiceProxy.ResourceService.LoadString("Text.Dialog.RefreshHardware.Title");
                strErrorMessage = ServiceProxy.ResourceService.LoadString("Text.Dialog.RefreshHardware.Error");
                ServiceProxy.ErrorMessaging.ShowErrors(strErrorTitle, strErrorMessage);
                ServiceProxy.ErrorMessaging.ClearErrors();
            }

            ServiceProxy.Logging.AddResourceEntry
            (
                "Text.Device.SearchedForDevices",
                ASC.Logging.LoggingLevel.Information
            );
        }
        #endregion
    }
}
