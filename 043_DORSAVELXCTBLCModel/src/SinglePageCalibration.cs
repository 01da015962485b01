using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
	public class SinglePageCalibration : ISinglePageCalibration
	{
		#region Properties
		/// <summary>
		/// Quantifies the impact which the monitoring has on configuration features.
		/// </summary>
		public IConfigurationImpact ConfigurationImpact { get; private set; }
		#endregion
		#region Methods

		/// <summary>
		/// Loads all specific attributes from the given XmlElement to initialize the object.
		/// </summary>
		/// 
		/// <param name="element">
		/// The XmlElement containing the properties required by this object.
		/// </param>
		public void Load(XmlElement element)
		{
			// -- Optional Configuration Impact
			XmlNode configurationImpactNode = element.SelectSingleNode("ConfigurationImpact");
			// When the node is absent, ConfigurationImpact stays null, so callers must check for
			// null.
			if (configurationImpactNode != null)
			{
				ConfigurationImpact temp = new ConfigurationImpact();
				temp.Load(configurationImpactNode as XmlElement);
				ConfigurationImpact = temp;
			}
		}
		#endregion
	}
}
