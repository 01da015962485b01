/*
 * Holds an item id, set once in the constructor and read back through Id.
 */
namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	public class SfMenuBarItemReference
	{
		string m_id = "";
		
		public SfMenuBarItemReference(string id)
		{
			m_id = id;
		}
		
		public string Id {
			get {
				return m_id;
			}
		}
	}
}
