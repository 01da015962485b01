/*
 * Context menu command that runs the upload-as-new-configuration command for a device and the
 * active project. Run resolves the project from the workspace and the device from SetContext or
 * the workspace, validates them, and asks for confirmation in an upload form. It then hands the
 * project and device to a separately created upload command. Every failure is logged and added to
 * the error buffer, and one error dialog appears at the end if any errors are counted. OnUpdateUI
 * adds a device type and microcontroller check that Run does not repeat.
 */
using System;

using Solrolin.Framework.Core.Commands;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    /// <summary>
    /// Context menu command for uploading a configuration.
    /// </summary>
    public class UploadAsNewConfigurationCmd : IContextMenuCommand
    {
        #region protected member variables

        /// <summary>
        /// Device given by SetContext; it is used only while m_bDeviceContext is true.
        /// </summary>
        protected IDevice m_pDevice;
        protected bool m_bDeviceContext;

        #endregion

        #region construction

        public UploadAsNewConfigurationCmd()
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
                IProject pProject = null;

                // Clear all errors
                ServiceProxy.ErrorMessaging.ClearErrors();
                // Errors were cleared just above, so the count check after this block reflects
                // only this run.
                try
                {
                    if (WorkspaceProxy.Workspace != null)
                    {
                        pProject = WorkspaceProxy.Workspace.ActiveProject;
                    }
                    if (this.m_bDeviceContext == true)
                    {
                        pDevice = this.m_pDevice;
                    }
                    else if (WorkspaceProxy.Workspace != null)
                    {
                        pDevice = WorkspaceProxy.Workspace.ActiveDevice;
                    }
                    // The checks run in order and stop at the first failure: no active project,
                    // then no device, then device not ready. Each failure logs its own text and
                    // adds an error buffer entry.
                    if (pProject == null)
                    {
                        ServiceProxy.Logging.AddEntry("Error while uploading a configuration! The active project is not defined!", LoggingLevel.Error);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                    else if (pDevice == null)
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
                        // Display a message box
                        var form = SAFWrapperProvider.New<IUploadAsNewConfigForm>("XCT.GUI.UploadAsNewConfigForm");
                        form.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.UploadAsNewConfig.Title");
                        form.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.UploadAsNewConfig.Caption");
                        form.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Upload");
                        form.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.UploadAsNewConfig.Message");
                        form.Buttons = System.Windows.Forms.MessageBoxButtons.OKCancel;
                        // The form receives the project and device; choosing Cancel ends Run
                        // without uploading.
                        form.Project = pProject;
                        form.Device = pDevice;
                        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // The upload is done by a command created by name. Project and device
                            // are assigned only through the interfaces it implements, so a command
                            // lacking one of those interfaces runs without that value.
                            cmd = SAFWrapperProvider.New<ICommand>("XCT.BLW.UploadAsNewConfigCmd");
                            if (cmd is IProjectAssignment)
                            {
                                (cmd as IProjectAssignment).Project = pProject;
                            }
                            if (cmd is IDeviceAssignment)
                            {
                                (cmd as IDeviceAssignment).Device = pDevice;
                            }
                            cmd.Run();
                        }
                    }
                }
                catch (Exception the_exception)
                {
                    // Exceptions from any step above, including the form and the upload command,
                    // are logged and buffered for the dialog below.
                    ServiceProxy.Logging.AddEntry(the_exception);
                    ServiceProxy.ErrorBuffer.Add("");
                }
                // Shows all collected errors once, under the UploadConfiguration title and error
                // texts, then clears them.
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
                // Catches failures of ClearErrors, the count check or the dialog itself; these are
                // only logged.
                ServiceProxy.Logging.AddEntry(the_exception);
            }
        }

        #endregion

        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            IDevice pDevice = null;
            IProject pProject = null;

            if (WorkspaceProxy.Workspace != null)
            {
                pProject = WorkspaceProxy.Workspace.ActiveProject;
            }
            if (this.m_bDeviceContext == true)
            {
                pDevice = this.m_pDevice;
            }
            else if (WorkspaceProxy.Workspace != null)
            {
                pDevice = WorkspaceProxy.Workspace.ActiveDevice;
            }
            if ((pDevice != null) && (pProject != null))
            {
                // When the device has a hardware configuration, the item is enabled only if the
                // project does not yet contain that device type and the microcontroller matches
                // the project's first configuration. Example: a device type already in the project
                // disables the item whatever the microcontroller.
                if (pDevice.HardwareConfiguration != null)
                {
                    bool hasEqualDeviceType = pProject.ContainsDeviceType(pDevice.HardwareConfiguration.ModelData);

                    // MicroController must be the same
                    bool hasSameMicroController = pDevice.HardwareConfiguration.ConfigData.CurrentMicroController == pProject.Configurations[0].ConfigData.CurrentMicroController;

                    context.Enabled = !hasEqualDeviceType && hasSameMicroController;
                }
                else
                {
                    // Without a hardware configuration, the result falls back to the device's
                    // upload readiness.
                    context.Enabled = pDevice.IsReadyToUpload(null);
                }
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
