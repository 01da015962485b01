/*
 * Loads the list of data freeze features: the Features child is passed to LoadFeatures, which
 * loads one DataFreezeFeatureModel per element child in document order.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Xml;


	public class DataFreezeModel : IDataFreezeModel
	{
		#region fields

		/// <summary>
		/// Null when no Features child was seen; a second Features child replaces the array instead
		/// of extending it.
		/// </summary>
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
			var elements = root.SelectNodes("*");
			this.features = new IDataFreezeFeatureModel[elements.Count];

			for (int i = 0; i < elements.Count; i++)
			{
				var child = elements[i];

				var feature = new DataFreezeFeatureModel();
				feature.Load(child as XmlElement);

				this.features[i] = feature;
			}
		}
		#endregion
	}
}
