using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
  //! MessageForm of XCT projects
  /// \copydoc IMessageFormExtended.cs
  public interface IMessageFormExtended : IMessageForm
  {
    /// <summary>
    /// Overload that passes every display value in one call instead of setting the properties
    /// first.
    /// </summary>
    DialogResult ShowDialog(string title,
                            string caption,
                            string message,
                            Image image,
                            MessageBoxButtons buttons);
    /// <summary>
    /// Shows a check box with the given text below the message; UserOption is its state.
    /// </summary>
    void ShowUserOption(string optionText);
    bool UserOption { get; set; }
  }
}
