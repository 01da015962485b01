/*
 * Describes how a configuration feature is deduced from source features. Load reads the target
 * feature key, the ordered source feature keys, and a set of DeductionValue rows. Each row pairs a
 * list of source values with the config feature value they lead to.
 */
using System.Collections.Generic;
using System.Xml;


namespace DORSAVEL.XCT.BLC.Model
{
	public class DeductionTable : IDeductionTable
	{
		#region fields
		private string configFeatureKey;
		private string[] sourceFeatureKeys;
		private IDeductionValue[] values;
		#endregion

		#region new members
		public string ConfigFeatureKey
		{
			get { return configFeatureKey; }
		}

		public string[] SourceFeatureKeys
		{
			get { return sourceFeatureKeys; }
		}

		public IDeductionValue[] Values
		{
			get { return values; }
		}
		#endregion

		#region public methods
		public void Load(XmlNode node)
		{
			// ConfigFeatureKey must exist as a direct child; SourceFeatures/FeatureKey and
			// Values/Value may be missing, and then yield empty arrays.
			configFeatureKey = node.SelectSingleNode("ConfigFeatureKey").InnerText;

			XmlNodeList featureNodes = node.SelectNodes("SourceFeatures/FeatureKey");
			sourceFeatureKeys = new string[featureNodes.Count];
			for (int i = 0; i < featureNodes.Count; ++i)
			{
				sourceFeatureKeys[i] = featureNodes[i].InnerText;
			}

			XmlNodeList valueNodes = node.SelectNodes("Values/Value");
			values = new IDeductionValue[valueNodes.Count];
			for (int i = 0; i < valueNodes.Count; ++i)
			{
				var value = new DeductionValue();
				value.Load(valueNodes[i]);
				values[i] = value;
			}
		}

		public void DeduceConfigFeatures(IDictionary<string, string> features)
		{
			// Load must run first so that sourceFeatureKeys is set; the values are read from
			// features in the order of SourceFeatureKeys.
			string[] sourceValues = new string[sourceFeatureKeys.Length];
			for (int i = 0; i < sourceFeatureKeys.Length; ++i)
			{
				string key = sourceFeatureKeys[i];
				sourceValues[i] = features[key];
			}
		}
		#endregion
	}
}
