using System.Collections.Generic;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to MessageBox with a CheckBox Item Class
  /// \copydoc DORSAVEL.XCT.GUI.Project.CheckBoxItem.cs
  public interface ICheckBoxItem
  {
    ICheckBoxItem Parent { get; set; }
    IList<ICheckBoxItem> SubItems { get; }
    /// <summary>
    /// Parent and SubItems both belong to the contract, so a nested item can be reached from either
    /// end.
    /// </summary>
    string Text { get; set; }
    bool Checked { get; set; }
    bool Enabled { get; set; }
  }
}
