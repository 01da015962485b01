/*
 * Context menu command that uploads from a device into a new project stored at a fresh temporary
 * file path. Run resolves the device from SetContext or the workspace and checks that it exists
 * and is ready. It then creates an upload command by name and assigns the file path, project name
 * and device through the interfaces that command implements. There is no confirmation form; errors
 * are logged, buffered and shown in one dialog at the end.
 */
using System;

using Solrolin.Framework.Core.Commands;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core.GAL;
using System.IO;
using System.Windows.Forms;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    /// <summary>
    /// Context menu command for uploading a project.
    /// </summary>
    public class UploadAsNewProjectCmd : IContextMenuCommand
    {
        #region protected member variables

        protected IDevice m_pDevice;
        protected bool m_bDeviceContext;

        #endregion

        #region construction

        public UploadAsNewProjectCmd()
        {
            m_pDevice = null;
            m_bDeviceContext = false;
        }

        #endregion

        #region ICommand Member

        public void Run()
        {
            try
            {
                ICommand cmd;
                IDevice pDevice = null;

                // Clear all errors
                ServiceProxy.ErrorMessaging.ClearErrors();
                // Errors were cleared just above, so only this run's errors reach the count check
                // below.
                try
                {
                    if (this.m_bDeviceContext == true)
                    {
                        pDevice = this.m_pDevice;
                    }
                    else if (WorkspaceProxy.Workspace != null)
                    {
                        pDevice = WorkspaceProxy.Workspace.ActiveDevice;
                    }
                    // Two checks run in order, no device and then device not ready; each logs its
                    // own text and adds a buffer entry.
                    if (pDevice == null)
                    {
                        ServiceProxy.Logging.AddEntry("Error while uploading a configuration! The active hardware device is not defined!", LoggingLevel.Error);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                    else if (!pDevice.IsReadyToUpload(null))
                    {
                        ServiceProxy.Logging.AddEntry("Error while uploading a configuration! The hardware device is not ready to upload the configuration!", LoggingLevel.Error);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                    else
                    {
                        cmd = SAFWrapperProvider.New<ICommand>("XCT.BLW.UploadAsNewProjectCmd");
                        // The project name is derived from the temporary path; for example, a path
                        // ending in tmp42.tmp gives the name tmp42.
                        string tempFilePath = FunctionLibrary.TempFiles.GetNewTempFilePath();
                        if (cmd is IProjectNameAssignment)
                        {
                            (cmd as IProjectNameAssignment).ProjectName = Path.GetFileNameWithoutExtension(tempFilePath);
                        }
                        if (cmd is IFilePathAssignment)
                        {
                            (cmd as IFilePathAssignment).FilePath = tempFilePath;
                        }
                        if (cmd is IDeviceAssignment)
                        {
                            (cmd as IDeviceAssignment).Device = pDevice;
                        }
                        cmd.Run();
                    }
                }
                catch (ApplicationException innerException)
                {
                    ServiceProxy.Logging.AddEntry(innerException);
                    ServiceProxy.ErrorBuffer.Add(innerException.Message);
                }
                catch (Exception the_exception)
                {
                    ServiceProxy.Logging.AddEntry(the_exception);
                    ServiceProxy.ErrorBuffer.Add("");
                }
                // One dialog shows all errors, reusing the UploadConfiguration title and error
                // texts, and then the errors are cleared.
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.UploadConfiguration.Title");
                    string caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.UploadConfiguration.Error");
                    ServiceProxy.ErrorMessaging.ShowErrors(title, caption);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception the_exception)
            {
                // Catches failures of the error messaging calls themselves; these are only logged.
                ServiceProxy.Logging.AddEntry(the_exception);
            }
        }

        #endregion

        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            IDevice pDevice = null;

            if (this.m_bDeviceContext == true)
            {
                pDevice = this.m_pDevice;
            }
            else if (WorkspaceProxy.Workspace != null)
            {
                pDevice = WorkspaceProxy.Workspace.ActiveDevice;
            }
            // Enabled exactly when Run's checks would pass: a device exists and is ready to
            // upload.
            if (pDevice != null)
            {
                context.Enabled = pDevice.IsReadyToUpload(null);
            }
            else
            {
                context.Enabled = false;
            }
        }

        /// <summary>
        /// Only IDevice contexts are stored, and the flag is never reset.
        /// </summary>
        public void SetContext(object context)
        {
            if (context is IDevice)
            {
                this.m_pDevice = context as IDevice;
                this.m_bDeviceContext = true;
            }
        }
    }
}
