/*
 * Turns every Feature element under ConfigFeatures into a loaded HardwareFeature and stores them
 * as an array.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Collections.Generic;
	using System.Xml;


	public class ConfigurationImpactData : IConfigurationImpactData
	{
		#region new members

		public IHardwareFeature[] ConfigFeatures { get; private set; }

		#endregion

		#region public methods

		public void Load(XmlElement element)
		{
			XmlNodeList nodes;

			// The path is relative to element and keeps document order; with no matching Feature
			// the array is empty rather than null.
			nodes = element.SelectNodes("ConfigFeatures/Feature");
			this.ConfigFeatures = CreateConfigFeatures(nodes);
		}

		#endregion

		#region private methods

		private static IHardwareFeature[] CreateConfigFeatures(XmlNodeList configFeatureNodes)
		{
			var configFeatures = new List<IHardwareFeature>();

			foreach (XmlElement node in configFeatureNodes)
			{
				var feature = new HardwareFeature();
				feature.Load(node);

				configFeatures.Add(feature);
			}

			return configFeatures.ToArray();
		}

		#endregion
	}
}
