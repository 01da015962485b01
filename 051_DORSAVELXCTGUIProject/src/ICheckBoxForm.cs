using System.Collections.Generic;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to a MessageBox with CheckBox Items
  /// \copydoc DORSAVEL.XCT.GUI.Project.MessageBoxWithCheckboxItems.cs
  public interface ICheckBoxForm : IMessageForm
  {
    /// <summary>
    /// List of checkbox items
    /// </summary>
    IList<ICheckBoxItem> CheckBoxItems { get; }

    /// <summary>
    /// Adds a checkbox item
    /// </summary>
    /// <param name="Text">Text of the checkbox</param>
    /// <param name="Checkd">True: checkbox is checked. False: otherwise</param>
    /// <returns>Created checkbox item</returns>
    ICheckBoxItem AddCheckBoxItem(string Text,
      bool Checked);

    /// <summary>
    /// Adds a checkbox item
    /// </summary>
    /// <param name="Text">Text of the checkbox</param>
    /// <param name="Checkd">True: checkbox is checked. False: otherwise</param>
    /// <param name="Checkd">True: checkbox is enabled. False: otherwise</param>
    /// <returns>Created checkbox item</returns>
    ICheckBoxItem AddCheckBoxItem(string Text,
      bool Checked,
      bool Enabled);

    /// <summary>
    /// Add a sub-checkbox item to an existing checkbox
    /// </summary>
    /// <param name="parent">Parent checkbox</param>
    /// <param name="Text">Text of the checkbox</param>
    /// <param name="Checkd">True: checkbox is checked. False: otherwise</param>
    /// <returns>Created checkbox item</returns>
    ICheckBoxItem AddSubCheckBoxItem(ICheckBoxItem parent,
      string Text,
      bool Checked);
  }
}
