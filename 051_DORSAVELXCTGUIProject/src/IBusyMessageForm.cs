//! Interface to DORSAVEL.XCT.GUI.ProjectMessageBusyForm
/// \copydoc ProjectMessageBusyForm
namespace DORSAVEL.XCT.GUI.Project
{
  /// <summary>
  /// Extends the message form, so title, message and buttons are set the same way as for other
  /// message boxes.
  /// </summary>
  public interface IBusyMessageForm : IMessageForm
  {
    /// <summary>
    /// Shows the busy control not as modal dialog. Except if the user closes 
    /// the busy control, it will close itself if a modal dialog closes the busy 
    /// control.
    /// </summary>
    void ShowNonModal();

    /// <summary>
    /// Hides bus control
    /// </summary>
    void HideWindow();
  }
}
