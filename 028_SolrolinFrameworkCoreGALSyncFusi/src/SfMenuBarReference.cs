/*
 * Holds a bar name, parsed once by the string utility service at construction and then read-only.
 */
namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	public class SfMenuBarReference
	{
		string m_barName = "";
		
		public SfMenuBarReference(string barName)
		{
			m_barName = ServiceProvider.StringUtilityService.Parse(barName);
		}
		
		public string BarName {
			get {
				return m_barName;
			}
		}
	}
}
