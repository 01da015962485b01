using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to the form that asks for name and path of a project uploaded from a device
  /// \copydoc DORSAVEL.XCT.GUI.Project.UploadAsNewProjectForm.cs
  public interface IUploadAsNewProjectForm : IMessageForm, IProjectNameAssignment, IFilePathAssignment, IDeviceAssignment
  {
  }
}
