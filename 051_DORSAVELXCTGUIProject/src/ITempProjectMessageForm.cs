using DORSAVEL.XCT.BLC.Project;
using System.Windows.Forms;

//! MessageForm of XCT projects
namespace DORSAVEL.XCT.GUI.Project
{
	//! Interface to an TempProjectMessageForm
	/// \copydoc DORSAVEL.XCT.GUI.Project.TempProjectMessageForm.cs
	public interface ITempProjectMessageForm : IProjectMessageForm, IProjectNameAssignment, IFilePathAssignment
	{
    /// <summary>
    /// Handlers receive the form itself, typed as ITempProjectMessageForm, rather than an object
    /// sender.
    /// </summary>
    event FormEventHandler AfterFilePathChanged;
  }

  public delegate void FormEventHandler(ITempProjectMessageForm sender);
}
