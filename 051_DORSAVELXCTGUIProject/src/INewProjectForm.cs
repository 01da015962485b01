using DORSAVEL.XCT.BLC.Project;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
  public interface INewProjectForm : IModelListAssignment
  {
    /// <summary>
    /// Name of the new project
    /// </summary>
    string SelectedController { get; }
    /// <summary>
    /// Read SelectedController only after this returns.
    /// </summary>
    DialogResult ShowDialog();
  }
}
