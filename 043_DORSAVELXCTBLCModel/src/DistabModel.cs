/*
 * Records which distab variants are supported. Distab13 and Distab16 come from boolean children,
 * while Distab17 counts as supported whenever a Distab17 child was loaded, whatever it contains.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
	public class DistabModel : IDistabModel
	{
		#region fields
		private bool distab13Support;
		private bool distab16Support;
		private Distab17Model distab17;
		#endregion

		#region new members
		public bool Distab13Support
		{
			get { return distab13Support; }
		}

		public bool Distab16Support
		{
			get { return distab16Support; }
		}

		public bool Distab17Support
		{
			// Support follows presence alone, so even an empty Distab17 element reports true.
			get { return distab17 != null; }
		}

		public bool AtLeastOneDistabSupported
		{
			get { return this.Distab13Support || this.Distab16Support || this.Distab17Support; }
		}

		public IDistab17Model DISTAB17
		{
			get { return distab17; }
		}
		#endregion

		#region public methods
		public void Load(XmlElement element)
		{
			foreach (XmlNode child in element.ChildNodes)
			{
				string name = child.Name;

				if (name == "Distab13")
				{
					distab13Support = bool.Parse(child.InnerText);
				}

				if (name == "Distab16")
				{
					distab16Support = bool.Parse(child.InnerText);
				}
				else if (name == "Distab17")
				{
					// A repeated Distab17 child replaces the earlier model.
					distab17 = new Distab17Model();
					distab17.Load(child as XmlElement);
				}
			}
		}
		#endregion
	}
}
