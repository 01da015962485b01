namespace Solrolin.Framework.Services.StringUtilityService
{
	/// <summary>
	/// Replaces the resource ids "{res:Key}" in a text by the texts of the resource service
	/// ("Framework.Services.StringUtilityService").
	/// </summary>
	public interface IStringUtilityService
	{
		string Parse(string text);

		string Parse(string text, params object[] args);
	}
}
