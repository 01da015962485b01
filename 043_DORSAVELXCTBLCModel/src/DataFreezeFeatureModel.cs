/*
 * Reads one data freeze feature from XML: its key, display id, feature type, optional and multiple
 * flags, and a list of selectable values. Load dispatches on each direct child's name. The Values
 * child goes to LoadValues, which builds one DataFreezeFeatureValueModel per element child.
 * Unknown children are ignored, and a repeated child overwrites the earlier result.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System;
	using System.Xml;

	public class DataFreezeFeatureModel : IDataFreezeFeatureModel
	{
		#region fields

		private string displayId;

		private DataFreezeFeatureType featureType;

		private bool isOptional;

		private bool isMultiple;

		private string key;

		/// <summary>
		/// Null until a Values child is loaded; after that there is one entry per element child, in
		/// document order.
		/// </summary>
		private IDataFreezeFeatureValueModel[] values;
		#endregion

		#region new members

		public string DisplayId => this.displayId;

		public DataFreezeFeatureType FeatureType => this.featureType;

		public bool IsOptional => this.isOptional;

		public bool IsMultiple => this.isMultiple;

		public string Key => this.key;

		public IDataFreezeFeatureValueModel[] Values => this.values;
		#endregion

		#region public methods
		public void Load(XmlElement root)
		{
			foreach (XmlNode child in root.ChildNodes)
			{
				string name = child.Name;

				if (name == "Key")
				{
					this.key = child.InnerText;
				}
				else if (name == "DisplayId")
				{
					this.displayId = child.InnerText;
				}
				else if (name == "Type")
				{
					// Enum.Parse is case-sensitive here and throws ArgumentException for a name
					// the enum does not define; numeric text is also accepted.
					this.featureType = (DataFreezeFeatureType)Enum.Parse(typeof(DataFreezeFeatureType), child.InnerText);
				}
				else if (name == "IsOptional")
				{
					this.isOptional = bool.Parse(child.InnerText);
				}
				else if (name == "IsMultiple")
				{
					this.isMultiple = bool.Parse(child.InnerText);
				}
				else if (name == "Values")
				{
					this.LoadValues(child as XmlElement);
				}
			}
		}
		#endregion

		#region private methods
		private void LoadValues(XmlElement root)
		{
			// The array is sized from the element children only, so comment or whitespace nodes
			// in Values are skipped.
			var elements = root.SelectNodes("*");
			this.values = new IDataFreezeFeatureValueModel[elements.Count];

			for (int i = 0; i < elements.Count; i++)
			{
				var child = elements[i];

				var value = new DataFreezeFeatureValueModel();
				value.Load(child as XmlElement);

				this.values[i] = value;
			}
		}
		#endregion
	}
}
