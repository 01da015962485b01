using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to the form that confirms an upload as new configuration
  /// \copydoc DORSAVEL.XCT.GUI.Project.UploadAsNewConfigForm.cs
  public interface IUploadAsNewConfigForm : IMessageForm, IProjectAssignment, IDeviceAssignment
  {
  }
}
