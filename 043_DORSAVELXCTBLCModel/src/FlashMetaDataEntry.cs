/*
 * Holds one flash metadata entry read from XML: a name, a key, a MetaDataType and the key of a
 * config feature.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class FlashMetaDataEntry : IFlashMetaDataEntry
    {
        private string name;
        private string key;
        /// <summary>
        /// Type defaults to Character, so an entry without a Type child keeps that value.
        /// </summary>
        private MetaDataType type = MetaDataType.Character;
        private string configFeatureKey;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        public MetaDataType Type
        {
            get { return type; }
            set { type = value; }
        }

        public string ConfigFeatureKey
        {
            get { return configFeatureKey; }
            set { configFeatureKey = value; }
        }

        public void Load(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                string childName = node.Name;
                // Children are matched by name only: unknown names and comment nodes are skipped,
                // and a repeated child overwrites the earlier value.
                switch (childName)
                {
                    case "Name":
                        name = node.InnerText;
                        break;
                    case "Key":
                        key = node.InnerText;
                        break;
                    case "Type":
                        // This Enum.Parse overload is case-sensitive and also accepts a numeric
                        // string. Unknown text throws an ArgumentException that ends Load, and
                        // fields read before it keep their new values.
                        type = (MetaDataType)System.Enum.Parse(typeof(MetaDataType), node.InnerText);
                        break;
                    case "ConfigFeatureKey":
                        configFeatureKey = node.InnerText;
                        break;
                }
            }
        }
    }
}
