/*
 * Holds one selectable data freeze value and its display id, read from the Value and DisplayId
 * children; either stays null when its child is absent, and other children are ignored.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Xml;


	public class DataFreezeFeatureValueModel : IDataFreezeFeatureValueModel
	{
		#region fields

		private string displayId;

		private string value;
		#endregion

		#region new members

		public string DisplayId => this.displayId;

		public string Value => this.value;
		#endregion

		#region public methods

		public void Load(XmlElement root)
		{
			foreach (XmlNode child in root.ChildNodes)
			{
				string name = child.Name;

				if (name == "Value")
				{
					this.value = child.InnerText;
				}
				else if (name == "DisplayId")
				{
					this.displayId = child.InnerText;
				}
			}
		}
		#endregion
	}
}
