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
  }
}
