/*
 * Declares the base message dialog that the other form interfaces here extend, with readable and
 * writable title, icon, image, caption and message.
 */
using System.Drawing;
using System.Windows.Forms;

//! MessageForm of XCT projects
namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to XCTMessageForm
  /// \copydoc DORSAVEL.XCT.GUI.Project.XCTMessageForm.cs
  public interface IMessageForm
  {
    string Title { get; set; }
    Icon Icon { get; set; }
    bool ShowIcon { get; set; }
    Image Image { get; set; }
    string Caption { get; set; }
    string Message { get; set; }
    /// <summary>
    /// Write-only, so the chosen button set cannot be read back from the form.
    /// </summary>
    MessageBoxButtons Buttons { set; }
    DialogResult ShowDialog();
  }
}
