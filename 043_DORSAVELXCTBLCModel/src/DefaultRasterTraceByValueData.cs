/*
 * Reads a trigger address and a map from config feature parameters to values for trace-by-value
 * rasters.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Collections.Generic;
	using System.Xml;


	using FunctionLibrary;

	public class DefaultRasterTraceByValueData : IDefaultRasterTraceByValueData
	{
		private Dictionary<string, string> _configFeatures = new Dictionary<string, string>();

		private ulong _triggerAddress;
		public ulong TriggerAddress => _triggerAddress;

		public Dictionary<string, string> ConfigFeatures => _configFeatures;

		public void Load(XmlNode traceDataNode)
		{
			Converters.TryGetULongValue(traceDataNode.SelectSingleNode("TriggerAddress").InnerText, out _triggerAddress);
			var configFeatureNodes = traceDataNode.SelectNodes("ConfigFeatures/ConfigFeature");
			foreach (XmlNode configFeatureNode in configFeatureNodes)
			{
				// Dictionary.Add throws ArgumentException on a repeated Parameter, and a second
				// Load adds into the same dictionary, so parameters loaded before would collide.
				_configFeatures.Add(configFeatureNode.SelectSingleNode("Parameter").InnerText, configFeatureNode.SelectSingleNode("Value").InnerText);
			}
		}
	}
}
