/*
 * Shows a fixed-size window, centred on its parent, whose single label names the assigned device;
 * the two subclasses only set the window title.
 */
using System.Drawing;
using System.Windows.Forms;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project.InternalCommands;

namespace DORSAVEL.XCT.GUI.Project.InternalForms
{
	/// <summary>
	/// The internal device forms (XCT.GUI.TelnetiaForm, XCT.GUI.FenritraForm): a window showing the
	/// device it was given, if any.
	/// </summary>
	public class DeviceForm : Form, IDeviceForm, IDeviceAssignment
	{
		private IDevice _device;
		/// <summary>
		/// The label fills the client area and centres its text, so the device text stays in the
		/// middle of the window.
		/// </summary>
		private readonly Label _deviceLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

		public DeviceForm()
		{
			ClientSize = new Size(400, 120);
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(_deviceLabel);
		}

		public IDevice Device
		{
			get { return _device; }
			set
			{
				_device = value;
				// Null clears the label; a device named A with serial number 7 shows "A (S/N 7)".
				_deviceLabel.Text = value == null ? "" : string.Format("{0} (S/N {1})", value.Name, value.SerialNumber);
			}
		}
	}

	public class TelnetiaForm : DeviceForm
	{
		public TelnetiaForm() { Text = "Telnetia"; }
	}

	public class FenritraForm : DeviceForm
	{
		public FenritraForm() { Text = "Fenritra"; }
	}
}
