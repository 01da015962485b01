/*
 * Removes a device from the workspace, using the device from SetContext or, failing that, the
 * workspace's active device.
 */
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;


namespace DORSAVEL.XCT.UIP.HardwareList
{
	public class DisconnectDeviceCmd : IContextMenuCommand
	{
		public void SetContext(object context)
		{
			// Any non-device context sets this to null, so the workspace's active device is used.
			m_pDevice = context as IDevice;
		}

		public void OnUpdateUI(IMenuItemContext? context)
		{
			IDevice? pDevice = null;

			if (m_pDevice != null)
			{
				pDevice = m_pDevice;
			}
			else if (WorkspaceProxy.Workspace != null)
			{
				pDevice = WorkspaceProxy.Workspace.ActiveDevice;
			}

			context!.Enabled = pDevice != null;
		}

		public void Run()
		{
			if (m_pDevice == null && WorkspaceProxy.Workspace != null)
			{
				m_pDevice = WorkspaceProxy.Workspace.ActiveDevice;
			}

			if (m_pDevice != null && WorkspaceProxy.Workspace != null)
			{
				WorkspaceProxy.Workspace.RemoveDevice(m_pDevice, true);
				// Cleared after removal, so a later Run falls back to the active device instead of
				// the removed one.
				m_pDevice = null;
			}
		}

		private IDevice? m_pDevice;
	}
}
