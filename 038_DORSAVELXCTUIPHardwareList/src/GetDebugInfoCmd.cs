/*
 * Menu command that writes the active device's debug information to the log folder and reports the
 * outcome in a message form. OnUpdateUI stores the workspace's active device in a field. It
 * enables the item only when that device's model data says debug info is supported. Run then works
 * on the stored device, so it depends on an earlier OnUpdateUI call.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    public class GetDebugInfoCmd : IMenuCommand
    {
        /// <summary>
        /// Written by every OnUpdateUI call and read by Run; null when no device is active.
        /// </summary>
        private IDevice _selectedDevice;
        public void OnUpdateUI(IMenuItemContext context)
        {
            _selectedDevice = WorkspaceProxy.Workspace.ActiveDevice;
            var debugInfoSupported = false;
            if(_selectedDevice != null)
            {
                debugInfoSupported = _selectedDevice.ModelData.VisualParameters.DebugInfoSupported;
            }
            context.Enabled = _selectedDevice != null && debugInfoSupported;
        }

        public void Run()
        {
            IMessageFormExtended messageDlg = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
            messageDlg.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.DebugInfo.Title");

            try
            {
                var path = FunctionLibrary.DorsavelGeneralDll.getDorsavelLogFilePath();
                // The null-conditional call skips writing when no device was stored.
                _selectedDevice?.WriteDebugInfoToFiles(path);
                messageDlg.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.DebugInfo.CaptionSuccess");
                messageDlg.Message = string.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.DebugInfo.MessageSuccess"), path);
                messageDlg.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
                messageDlg.Buttons = MessageBoxButtons.YesNo;

                // Yes opens the log path through Process.Start; because that call is inside the
                // try, a failure while opening it also ends in the failure dialog.
                if (messageDlg.ShowDialog() == DialogResult.Yes)
                {
                    Process.Start(path);
                }
            }
            catch (Exception)
            {
                // Any exception from writing, from setting up the dialog or from opening the path
                // comes here; the failure text is logged at ERROR level and then shown with a
                // single OK button.
                messageDlg.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.DebugInfo.CaptionFailed");
                messageDlg.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.DebugInfo.MessageFailed");
                messageDlg.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
                messageDlg.Buttons = MessageBoxButtons.OK;
                ServiceProxy.Logging.AddEntry(messageDlg.Message, LoggingLevel.ERROR);
                messageDlg.ShowDialog();
            }
        }
    }
}
