/*
 * Context menu command that starts the calibration wakeup on a device, using the workspace's
 * active configuration. SetContext may fix a device from the clicked item; otherwise Run and
 * OnUpdateUI use the workspace's active device. Run checks the configuration in a fixed order,
 * then either starts the wakeup or shows a warning form with the text of the first failing check.
 * Exceptions during the checks or the start are logged and added to the error buffer, but no error
 * dialog is shown here.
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
    /// Context menu command for starting the calibration wake up feature.
    /// </summary>
    public class StartCalWakeupCmd : IContextMenuCommand
    {
        #region protected member variables

        /// <summary>
        /// Device passed in through SetContext; it is read only while m_bDeviceContext is true.
        /// </summary>
        protected IDevice m_pDevice;
        protected bool m_bDeviceContext;

        #endregion

        #region construction

        public StartCalWakeupCmd()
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
                IConfiguration configuration = null;
                IDevice pDevice = null;
                string sMessage = null;

                if (this.m_bDeviceContext == true)
                {
                    pDevice = this.m_pDevice;
                }

                if (WorkspaceProxy.Workspace != null)
                {
                    if (pDevice == null)
                    {
                        pDevice = WorkspaceProxy.Workspace.ActiveDevice;
                    }
                    configuration = WorkspaceProxy.Workspace.ActiveConfiguration;
                }
                else
                {
                    // Without a workspace there is no configuration, so the device is dropped even
                    // when SetContext supplied one, and Run does nothing.
                    pDevice = null;
                }

                if (pDevice != null)
                {
                    try
                    {
                        // The checks run in order and the first failure wins: missing
                        // configuration or device not ready to download, then wakeup disabled,
                        // then invalid wakeup data. Example: an enabled feature with invalid data
                        // sets only the CalWakeUpNotValid text.
                        if (configuration == null || !pDevice.IsReadyToDownload(configuration))
                        {
                            sMessage = ServiceProxy.ResourceService.LoadString("Text.Dialog.CalibrationWakeup.NoConfiguration");
                        }
                        else if (!configuration.ConfigData.CalibrationWakeupEnable.Enabled)
                        {
                            sMessage = ServiceProxy.ResourceService.LoadString("Text.Dialog.CalibrationWakeup.NoCalWakeUp");
                        }
                        else if (!configuration.ConfigData.CalibrationWakeupEnable.CalibrationWakeupData.Valid)
                        {
                            sMessage = ServiceProxy.ResourceService.LoadString("Text.Dialog.CalibrationWakeup.CalWakeUpNotValid");
                        }
                        // sMessage stays null only when all three checks pass.
                        if (string.IsNullOrWhiteSpace(sMessage))
                        {
                            pDevice.StartCalibrationWakeup(configuration.ConfigData.CalibrationWakeupEnable);
                        }
                        else
                        {
                            // Display warning message
                            var the_wakeup_form = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
                            the_wakeup_form.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.CalibrationWakeup.Title");
                            the_wakeup_form.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.CalibrationWakeup.Caption");
                            the_wakeup_form.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
                            the_wakeup_form.Message = sMessage;
                            the_wakeup_form.Buttons = System.Windows.Forms.MessageBoxButtons.OK;
                            the_wakeup_form.ShowDialog();
                        }
                    }
                    catch (Exception the_exception)
                    {
                        // Failures while checking or starting are logged and buffered, but Run
                        // does not show the error dialog itself.
                        ServiceProxy.Logging.AddEntry(the_exception);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                }
            }
            catch (Exception the_exception)
            {
                // The outer handler covers workspace access and anything thrown from the inner
                // catch; it only logs.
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

            if (WorkspaceProxy.Workspace != null)
            {
                if (pDevice == null)
                {
                    pDevice = WorkspaceProxy.Workspace.ActiveDevice;
                }
                IConfiguration cfg = WorkspaceProxy.Workspace.ActiveConfiguration;
            }

            // Enabled whenever a device is found; the configuration checks happen only in Run,
            // which shows the warning form instead.
            context.Enabled = (pDevice != null);
        }

        /// <summary>
        /// Only an IDevice context is kept. Once set, the flag stays true for the life of this
        /// instance, and later non-device contexts leave the stored device as it is.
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
