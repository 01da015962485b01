using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to the message form that shows one configuration
  /// \copydoc DORSAVEL.XCT.GUI.Project.ConfigMessageForm.cs
  public interface IConfigMessageForm : IMessageForm, IConfigAssignment
  {
  }
}
