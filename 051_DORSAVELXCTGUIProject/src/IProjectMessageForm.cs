using DORSAVEL.XCT.BLC.Project;
using System;
using System.Windows.Forms;

//! MessageForm of XCT projects
namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to ProjectMessageForm
  /// \copydoc ProjectMessageForm
  public interface IProjectMessageForm : IMessageForm, IProjectAssignment
  {
    /// <summary>
    /// Enables and disables a button
    /// </summary>
    void EnableButton(DialogResult button,
                      Boolean enabled);
  }
}
