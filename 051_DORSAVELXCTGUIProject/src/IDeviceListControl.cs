using DORSAVEL.XCT.BLC.Project;
using System;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to new project user control
  /// \copydoc DORSAVEL.XCT.GUI.Project.DeviceListControl.cs
  public interface IDeviceListControl : IModelListAssignment
  {
    /// <summary>
    /// Property to initialize the new project user control.
    /// </summary>
    IProject Project { set; }
    /// <summary>
    /// Write-only; the control does not expose which models were offered.
    /// </summary>
    IModel[] AvailableModels { set; }
    string Prompt { set; }
    /// <summary>
    /// Raised when the chosen model changes, so subscribe before the user can interact.
    /// </summary>
    event EventHandler OnChangeModelEventHandler;
  }
}
