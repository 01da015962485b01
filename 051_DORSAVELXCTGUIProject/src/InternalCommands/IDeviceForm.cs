using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project.InternalCommands
{
  //! Interface to the internal device forms (SAF XCT.GUI.TelnetiaForm, XCT.GUI.FenritraForm)
  public interface IDeviceForm
  {
    DialogResult ShowDialog();
  }
}
