/*
 * Loads the Inactive and Active impact data from the matching direct children, each into its own
 * ConfigurationImpactData.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Xml;


	public class ConfigurationImpact : IConfigurationImpact
	{
		#region new members

		public IConfigurationImpactData Inactive { get; private set; }

		public IConfigurationImpactData Active { get; private set; }

		#endregion

		#region public methods

		public void Load(XmlElement element)
		{
			XmlNode node;

			// Both children are expected, and each property is assigned only after its Load
			// returns, so a failing Load leaves that property unchanged.
			node = element.SelectSingleNode("Inactive");
			var inactive = new ConfigurationImpactData();
			inactive.Load(node as XmlElement);
			this.Inactive = inactive;

			node = element.SelectSingleNode("Active");
			var active = new ConfigurationImpactData();
			active.Load(node as XmlElement);
			this.Active = active;
		}

		#endregion
	}
}
