/*
 * Holds one choice of a raster configuration feature, made of a name and a key, both copied as raw
 * text by Load. Missing children leave null, and repeated ones overwrite.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class RasterConfigValue : IRasterConfigValue
    {
        private String name;
        private String key;

        public String Name
        {
            set
            {
                name = value;
            }
            get
            {
                return name;
            }
        }

        public String Key
        {
            set
            {
                key = value;
            }
            get
            {
                return key;
            }
        }

		public void Load(XmlElement element)
		{
			foreach (XmlNode node in element.ChildNodes)
			{
				switch (node.Name)
				{
					case "Name":
						name = node.InnerText;
						break;

					case "Key":
						key = node.InnerText;
						break;
				}
			}
		}
	}
}
