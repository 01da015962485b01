/*
 * Context menu command that runs the configuration upload command for a device and a
 * configuration. The device and the configuration each come from SetContext when one was given,
 * otherwise from the workspace's active device and active configuration. Run validates both and
 * shows a confirmation form that also warns about unsaved changes. On OK it runs an upload command
 * created by name, with the configuration and device assigned. All failures are logged, buffered
 * and shown in a single error dialog at the end, and OnUpdateUI applies the same three checks as
 * Run.
 */
using System;

using Solrolin.Framework.Core.Commands;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.BLC.Project;
using System.Windows.Forms;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.GUI.ErrorHandling;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    /// <summary>
    /// Context menu command for uploading a configuration.
    /// </summary>
    public class UploadConfigurationCmd : IContextMenuCommand
    {
        #region protected member variables

        /// <summary>
        /// Values stored by SetContext; each is used only while its matching flag is true, so the
        /// device and the configuration are resolved independently.
        /// </summary>
        protected IDevice m_pDevice;
        protected IConfiguration m_pConfiguration;
        protected bool m_bDeviceContext;
        protected bool m_bConfigContext;

        #endregion

        #region construction

        public UploadConfigurationCmd()
        {
            m_pDevice = null;
            m_bDeviceContext = false;
            m_bConfigContext = false;
            m_pConfiguration = null;
        }

        #endregion

        #region ICommand Member

        public void Run()
        {
            try
            {
                ICommand cmd;
                string SaveInfo;
                IDevice pDevice = null;
                IConfiguration pConfiguration = null;

                // Clear all errors
                ServiceProxy.ErrorMessaging.ClearErrors();
                // Errors were cleared just above, so the count check after this block sees only
                // this run's errors.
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
                    // The configuration source does not depend on where the device came from, so a
                    // context device can be paired with the workspace's active configuration.
                    if (this.m_bConfigContext == true)
                    {
                        pConfiguration = this.m_pConfiguration;
                    }
                    else if (WorkspaceProxy.Workspace != null)
                    {
                        pConfiguration = WorkspaceProxy.Workspace.ActiveConfiguration;
                    }
                    // The checks stop at the first failure: no device, then no configuration, then
                    // device not ready for this configuration. Each failure logs its own text and
                    // adds a buffer entry.
                    if (pDevice == null)
                    {
                        ServiceProxy.Logging.AddEntry("Error while uploading a configuration! The active hardware device is not defined!", LoggingLevel.Error);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                    else if (pConfiguration == null)
                    {
                        ServiceProxy.Logging.AddEntry("Error while uploading a configuration! The active configuration is not defined!", LoggingLevel.Error);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                    else if (!pDevice.IsReadyToUpload(pConfiguration))
                    {
                        ServiceProxy.Logging.AddEntry("Error while uploading a configuration! The hardware device is not ready to upload the configuration!", LoggingLevel.Error);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                    else
                    {
                        // Display a message box
                        var form = SAFWrapperProvider.New<IUploadMessageForm>("XCT.GUI.UploadMessageForm");
                        form.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.Upload.Title");
                        form.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.Upload.Caption");
                        form.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Upload");
                        // When the configuration has unsaved changes, a blank line and the save
                        // hint are appended to the base message; an unmodified configuration shows
                        // the base message alone.
                        SaveInfo = ServiceProxy.ResourceService.LoadString("Text.Dialog.Upload.Message");
                        if (pConfiguration.ModificationController.Modified)
                        {
                            SaveInfo += Environment.NewLine;
                            SaveInfo += Environment.NewLine;
                            SaveInfo += ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeUpload.Message");
                        }
                        form.Message = SaveInfo;
                        form.Buttons = MessageBoxButtons.OKCancel;
                        form.Configuration = pConfiguration;
                        form.Device = pDevice;
                        // Cancel ends Run with no upload and no error.
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            // Configuration and device are assigned only through the interfaces
                            // the created command implements.
                            cmd = SAFWrapperProvider.New<ICommand>("XCT.BLW.UploadConfigurationCmd");
                            if (cmd is IConfigAssignment)
                            {
                                (cmd as IConfigAssignment).Configuration = pConfiguration;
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
                    // Any exception above, including one from the form or the upload command, is
                    // logged and buffered for the dialog below.
                    ServiceProxy.Logging.AddEntry(the_exception);
                    ServiceProxy.ErrorBuffer.Add("");
                }
                // One dialog lists all collected errors, and then they are cleared for the next
                // command.
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.UploadConfiguration.Title");
                    string caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.UploadConfiguration.Error");
                    ServiceProxy.ErrorMessaging.ShowErrors(title, caption);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            {
                // Covers failures of the error messaging calls themselves; these are only logged.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        #endregion

        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            IDevice pDevice = null;
            IConfiguration pConfiguration = null;

            if (this.m_bDeviceContext == true)
            {
                pDevice = this.m_pDevice;
            }
            else if (WorkspaceProxy.Workspace != null)
            {
                pDevice = WorkspaceProxy.Workspace.ActiveDevice;
            }
            if (this.m_bConfigContext == true)
            {
                pConfiguration = this.m_pConfiguration;
            }
            else if (WorkspaceProxy.Workspace != null)
            {
                pConfiguration = WorkspaceProxy.Workspace.ActiveConfiguration;
            }
            // Mirrors Run: the item is enabled only with a device, a configuration and the device
            // ready to upload that configuration.
            if ((pDevice != null) && (pConfiguration != null))
            {
                context.Enabled = pDevice.IsReadyToUpload(pConfiguration);
            }
            else
            {
                context.Enabled = false;
            }
        }

        /// <summary>
        /// Both checks run, so an object implementing both IDevice and IConfiguration sets both
        /// values. The flags are never reset once set.
        /// </summary>
        public void SetContext(object context)
        {
            if (context is IDevice)
            {
                this.m_pDevice = context as IDevice;
                this.m_bDeviceContext = true;
            }
            if (context is IConfiguration)
            {
                this.m_pConfiguration = context as IConfiguration;
                this.m_bConfigContext = true;
            }
        }
    }
}
