using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to InternetProtocol configuration dialog form
  /// \copydoc DORSAVEL.XCT.GUI.Project.EditIPSettingsForm.cs
  public interface IEditIPSettingsForm
  {
    DialogResult ShowDialog();
    /// <summary>
    /// When true, the address and mask come from automatic settings rather than the entered values.
    /// </summary>
    bool AutoSettings { get; set; }
    uint IPAddress { get; set; }
    /// <summary>
    /// Default values are write-only and kept apart from the current IP address and subnet mask.
    /// </summary>
    uint DefaultIPAddress { set; }
    uint SubnetMask { get; set; }
    uint DefaultSubnetMask { set; }
  }
}
