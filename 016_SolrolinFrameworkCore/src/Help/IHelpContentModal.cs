namespace Solrolin.Framework.Core.Help
{
	/// <summary>
	/// Help content shown in a modal dialog.
	/// </summary>
	public interface IHelpContentModal : IHelpContent
	{
	}
}
