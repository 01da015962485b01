/*
 * Context menu command that stops the calibration wakeup on a device taken from SetContext, or
 * else from the workspace's active device. Run acts only when both a device and an active
 * configuration exist, although the configuration is not passed to the device. Failures are logged
 * and added to the error buffer without showing a dialog.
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
    /// Context menu command for stopping the calibration wake up feature.
    /// </summary>
    public class StopCalWakeupCmd : IContextMenuCommand
    {
        #region protected member variables

        protected IDevice m_pDevice;
        protected bool m_bDeviceContext;

        #endregion

        #region construction

        public StopCalWakeupCmd()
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
                    // Without a workspace, even a context device is dropped and Run does nothing.
                    pDevice = null;
                }

                if (pDevice != null && configuration != null)
                {
                    try
                    {
                        pDevice.StopCalibrationWakeup();
                    }
                    catch (Exception the_exception)
                    {
                        ServiceProxy.Logging.AddEntry(the_exception);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                }
            }
            catch (Exception the_exception)
            {
                // Catches exceptions outside the inner try, such as from workspace access; it only
                // logs.
                ServiceProxy.Logging.AddEntry(the_exception);
            }
        }

        #endregion

        /// <summary>
        /// Unlike Run, the enabled state depends only on the device. The workspace is consulted
        /// only when no context device was set, and no configuration is required.
        /// </summary>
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
            context.Enabled = (pDevice != null);
        }

        /// <summary>
        /// Only an IDevice context is stored, and the flag is never reset.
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
