using System.Runtime.InteropServices;

namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
	/// <summary>
	/// Marks a control while the help mapping editor has it selected.
	/// </summary>
	[ComVisible(true)]
	public interface IControlHighlighter
	{
		void StartHighlight();
		void StopHighlight();
	}

	/// <summary>
	/// Gives the help file names for the current culture.
	/// </summary>
	[ComVisible(true)]
	public interface IHelpFileLocalizer
	{
		string CurrentCulture { get; }
		string GetLocalizedDefaultFileName(string extension);
		string GetLocalizedHelpFileName(string helpFile, string extension);
	}
}
