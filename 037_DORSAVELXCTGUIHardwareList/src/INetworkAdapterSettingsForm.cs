using System.Windows.Forms;
using FunctionLibrary.NetAdapterSettings;

namespace DORSAVEL.XCT.GUI.HardwareList
{
  /// <summary>The form that lists the settings of network adapters.</summary>
  public interface INetworkAdapterSettingsForm
  {
    void SetAdapters(NetAdapter[] adapters);

    DialogResult ShowDialog();
  }
}
