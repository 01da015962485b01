/*
 * Context-menu command that reboots a device and then rescans the hardware. The target is the
 * device passed to SetContext, or else the workspace's active device. OnUpdateUI enables the item
 * for any target whose type is not plain ETK. Run asks for confirmation and shows a non-modal busy
 * form. It reboots through the workspace and waits on the calling thread for the restart. It then
 * starts a hardware refresh and finally hides the busy form.
 */
using System.Threading;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.HardwareList
{

    public class RebootXetkCmd : IContextMenuCommand
    {
        /// <summary>
        /// Set by SetContext; the as-cast leaves it null for any context that is not an IDevice,
        /// and both methods then fall back to the active device.
        /// </summary>
        IDevice device;

        #region IContextMenuCommand Members

        public void SetContext(object context)
        {
            device = context as IDevice;
        }

        #endregion

        #region IMenuCommand Members

        public void OnUpdateUI(IMenuItemContext context)
        {
            IDevice d = null;
            if (device != null)
                d = device;
            else if (WorkspaceProxy.Workspace != null)
                d = WorkspaceProxy.Workspace.ActiveDevice;
            context.Enabled = d != null && (d.HardwareDevice.EtkDeviceType != HAC.Project.EDeviceType.ETK);
        }

        public void Run()
        {
            IMessageForm messageBox = null;
            IBusyMessageForm busyBox = null;
            // Starts as Yes, so when no message form can be created the reboot goes ahead without
            // asking.
            DialogResult res = DialogResult.Yes;

            IDevice d = null;
            if (device != null)
                d = device;
            else if (WorkspaceProxy.Workspace != null)
                d = WorkspaceProxy.Workspace.ActiveDevice;

            if (d != null)
            {
                messageBox = Solrolin.Framework.Core.SAF.Try<IMessageFormExtended>("XCT.GUI.MessageForm");
                if (messageBox != null)
                {
                    messageBox.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.RebootDevice.Warning.Title");
                    messageBox.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.RebootDevice.Warning.Caption");
                    messageBox.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.RebootDevice.Warning.Message");
                    messageBox.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
                    messageBox.Buttons = MessageBoxButtons.YesNo;
                    res = messageBox.ShowDialog();
                    // we will continue only if user clicks Yes in a dialog box
                    busyBox = Solrolin.Framework.Core.SAF.Try<IBusyMessageForm>("XCT.GUI.BusyMessageForm");
                    // The busy form is created and shown right after the dialog returns, before
                    // its answer is checked, and is hidden at the end in either case; it exists
                    // only when the message form could be created.
                    busyBox.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.RebootDevice.Title");
                    busyBox.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.RebootDevice.Caption");
                    busyBox.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.RebootDevice");
                    busyBox.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.RebootDevice.Message");
                    busyBox.ShowNonModal();
                }
                if (res == DialogResult.Yes)
                {
                    WorkspaceProxy.Workspace.RebootDevice(d);
                    if (d.HardwareDevice.EtkDeviceType == HAC.Project.EDeviceType.XETK)
                    {
                        // since it takes approx 30 secs for an XETK with ver <= 0.37 to restart,
                        // we need to sleep a little bit to allow hardware to finish the restart process:
                        Thread.Sleep(30000);
                    }
                    else
                    {
                        // Other device types wait a fixed 3000 ms; both waits block the thread
                        // that called Run.
                        Thread.Sleep(3000);
                    }
                    // RefreshHardwareCmd.Run returns at once while Ctrl and Shift are held;
                    // otherwise it shows its own busy form and scans on a background worker, so
                    // this call does not wait for the scan to finish.
                    RefreshHardwareCmd refreshHardware = new RefreshHardwareCmd();
                    refreshHardware.Run();
                }

                // busyBox stays null when no message form was available.
                if (busyBox != null)
                    busyBox.HideWindow();
            }
        }

        #endregion
    }
}
