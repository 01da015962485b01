namespace DORSAVEL.XCT.BLC.Model
{
	using System.Xml;


	public class DataFreezeModel : IDataFreezeModel
	{
		#region fields

		private IDataFreezeFeatureModel[] features;
		#endregion

		#region new members

		public IDataFreezeFeatureModel[] Features => this.features;
		#endregion

		#region public methods

		public void Load(XmlElement root)
		{
			foreach (XmlNode child in root.ChildNodes)
			{
				if (child.Name == "Features")
				{
					this.LoadFeatures(child as XmlElement);
				}
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// Same sizing rule as the values list: every child node, not only elements, takes a slot.
		/// </summary>
		private void LoadFeatures(XmlElement root)
		{
			this.features = new IDataFreezeFeatureModel[root.ChildNodes.Count];

			for (int i = 0; i < root.ChildNodes.Count; i++)
			{
				var child = root.ChildNodes[i];

				var feature = new DataFreezeFeatureModel();
				feature.Load(child as XmlElement);

				this.features[i] = feature;
			}
		}
		#endregion
	}
}
