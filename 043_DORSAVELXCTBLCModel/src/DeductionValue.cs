/*
 * One row of a deduction table: the config feature value and the source values that lead to it,
 * read by Load from XML.
 */
using System.Xml;


namespace DORSAVEL.XCT.BLC.Model
{
	public class DeductionValue : IDeductionValue
	{
		#region fields
		private string configFeatureValue;
		private string[] sourceValues;
		#endregion

		#region new members
		public string ConfigFeatureValue
		{
			get { return configFeatureValue; }
		}

		public string[] SourceValues
		{
			get { return sourceValues; }
		}
		#endregion

		#region public methods
		public void Load(XmlNode node)
		{
			configFeatureValue = node.SelectSingleNode("ConfigFeatureValue").InnerText;

			// Source values keep document order, and with no SourceValues/Value elements the array
			// is empty; ConfigFeatureValue, in contrast, is required.
			XmlNodeList sourceValueNodes = node.SelectNodes("SourceValues/Value");
			sourceValues = new string[sourceValueNodes.Count];
			for (int i = 0; i < sourceValueNodes.Count; ++i)
			{
				sourceValues[i] = sourceValueNodes[i].InnerText;
			}
		}
		#endregion
	}
}
