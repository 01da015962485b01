/*
 * Opens a modal device form for the workspace's active device, and enables its menu item only
 * while an active device exists.
 */
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project.InternalCommands;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.Project.Commands.InternalCommands
{
    public class ShowFenritraForm : IMenuCommand
    {
        public void Run()
        {
            // The form is cast to IDeviceAssignment next, so it must implement both interfaces or
            // the cast throws.
            IDeviceForm dlg = SAF.New<IDeviceForm>("XCT.GUI.FenritraForm");

            ((IDeviceAssignment)dlg).Device = WorkspaceProxy.Workspace.ActiveDevice;

            dlg.ShowDialog();
        }

        public void OnUpdateUI(IMenuItemContext context)
        {
            context.Enabled = WorkspaceProxy.Workspace.ActiveDevice != null;
        }
    }
}
