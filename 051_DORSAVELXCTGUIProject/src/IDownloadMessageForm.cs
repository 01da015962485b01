using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to the download message form
  /// \copydoc DORSAVEL.XCT.GUI.Project.DownloadMessageForm.cs
  public interface IDownloadMessageForm : IMessageForm, IConfigAssignment, IDeviceAssignment
  {
    /// <summary>
    /// True: the physical configuration is downloaded as well, not only the logical one.
    /// </summary>
    bool DownloadPhysicalConfiguration { get; set; }
  }
}
