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
		/// Only element children take a slot; comments, whitespace and other non-element nodes are skipped.
		/// </summary>
		private void LoadFeatures(XmlElement root)
		{
			int count = 0;
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node is XmlElement)
				{
					count++;
				}
			}

			this.features = new IDataFreezeFeatureModel[count];

			int index = 0;
			for (int i = 0; i < root.ChildNodes.Count; i++)
			{
				var child = root.ChildNodes[i] as XmlElement;
				if (child == null)
				{
					continue;
				}

				var feature = new DataFreezeFeatureModel();
				feature.Load(child);

				this.features[index++] = feature;
			}
		}
		#endregion
	}
}
