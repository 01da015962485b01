/*
 * Holds a raster configuration feature with a name, a key and its possible values. Load reads Name
 * and Key as raw text and turns each Value element under Values into a RasterConfigValue.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace DORSAVEL.XCT.BLC.Model
{
    public class RasterConfigFeature : IRasterConfigFeature
    {
        private String name;
        private String key;
        private IRasterConfigValue[] values;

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

        public IRasterConfigValue[] Values
        {
            set
            {
                values = value;
            }
            get
            {
                return values;
            }
        }

		public void Load(XmlNode element)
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

					case "Values":
						// This local list shadows the field, hence the explicit this.values below.
						// Only children named Value are loaded, in document order. A repeated
						// Values element replaces the earlier array, and without one Values stays
						// null.
						List<IRasterConfigValue> values = new List<IRasterConfigValue>();

						foreach (XmlNode valueNode in node.ChildNodes)
						{
							if (valueNode.Name == "Value")
							{
								RasterConfigValue value = new RasterConfigValue();
								value.Load((XmlElement)valueNode);
								values.Add(value);
							}
						}

						this.values = values.ToArray();
						break;
				}
			}
		}
	}
}
