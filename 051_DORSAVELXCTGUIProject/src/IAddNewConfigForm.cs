using DORSAVEL.XCT.BLC.Project;
using System.Windows.Forms;


namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to an AddNewConfiguratonGUI class
  /// \copydoc IAddNewConfigForm.cs
  public interface IAddNewConfigForm : IModelListAssignment, IProjectAssignment
  {
    DialogResult ShowDialog();
    /// <summary>
    /// Write-only; the form receives the model list but never hands it back.
    /// </summary>
    IModel[] AvailableModels { set; }
  }
}
