using DORSAVEL.XCT.BLC.Project;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
	//! Interface to Save Project As Form
	/// \copydoc SaveProjectAsForm.cs
	public interface ISaveProjectAsForm : IFilePathAssignment, IProjectNameAssignment
	{
		/// <summary>
		/// The path and name come through the assignment interfaces it inherits.
		/// </summary>
		DialogResult ShowDialog();
	}
}
