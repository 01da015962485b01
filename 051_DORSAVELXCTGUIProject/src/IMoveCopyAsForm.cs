/*
 * Declares a move or copy dialog: callers pass in models, projects, the active configuration and
 * the selected model, and read back the chosen destination model and project.
 */
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface of the \copydoc MoveCopyAsForm
  public interface IMoveCopyAsForm
  {
    ICollection<IModel> Models { set; }
    IConfiguration ActiveConfiguration { set; }
    IModelData SelectedModel { set; }
    IModel DestinationModel { get; }
    ICollection<IProject> Projects { set; }
    IProject DestinationProject { get; }
    bool CreateCopy { get; set; }
    bool IncludeDeviceSpecificOnly { get; set; }
    DialogResult ShowDialog();
  }
}
