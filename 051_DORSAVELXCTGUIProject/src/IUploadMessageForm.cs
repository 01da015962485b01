using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to the upload message form
  /// \copydoc DORSAVEL.XCT.GUI.Project.UploadMessageForm.cs
  public interface IUploadMessageForm : IMessageForm, IConfigAssignment, IDeviceAssignment
  {
  }
}
