/*
 * Reads the Distab17 settings: MaxChannelNumber, MemoryDistributionInDevice and
 * IsMultipleEcuAreasSupported, each from the child of the same name.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Xml;


	public class Distab17Model : IDistab17Model
	{
		#region fields
		private uint maxChannelNumber;
		#endregion

		#region new members
		public uint MaxChannelNumber
		{
			get { return maxChannelNumber; }
		}

		public bool MemoryDistributionInDevice { get; private set; }

        public bool IsMultipleEcuAreasSupported { get; private set; }
        #endregion

        #region public methods
        public void Load(XmlElement element)
		{
			// Each value keeps its default, zero or false, until its child appears; unknown
			// children are ignored, and bool.Parse accepts only true or false.
			foreach (XmlNode child in element.ChildNodes)
			{
				string name = child.Name;

				if (name == "MaxChannelNumber")
				{
					maxChannelNumber = uint.Parse(child.InnerText);
				}
				else if (name == "MemoryDistributionInDevice")
				{
					this.MemoryDistributionInDevice = bool.Parse(child.InnerText);
				}
                else if (name == "IsMultipleEcuAreasSupported")
                {
                    this.IsMultipleEcuAreasSupported = bool.Parse(child.InnerText);
                }
            }
		}
		#endregion
	}
}
