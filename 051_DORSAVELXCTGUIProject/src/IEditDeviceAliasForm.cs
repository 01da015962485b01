using System.Windows.Forms;

// <summary>
// Interface to device alias edit form
// </summary>
namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to user control for the edition of the device alias
  /// \copydoc DORSAVEL.XCT.GUI.Project.EditDeviceAliasForm.cs
  public interface IEditDeviceAliasForm
  {
    DialogResult ShowDialog();
    /// <summary>
    /// Read Alias after ShowDialog returns to get the edited value.
    /// </summary>
    string Alias { get; set; }
  }
}
