using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Contains parameters specific to array like config features
    /// </summary>
    public class ArrayInfo : IArrayInfo
    {
        private ArrayType arrayType;
        private bool isHexFormat;

        /// <summary>
        /// A2L type for this config feature, for the moment only CHARACTER is supported (limited to string length 1)
        /// </summary>
        public ArrayType Type
        {
            get { return arrayType; }
            set { arrayType = value; }
        }

        /// <summary>
        /// Determines whether to represent the ConfigFeature's value as decimal or hexadecimal number
        /// </summary>
        public bool IsHexFormat
        {
            get { return isHexFormat; }
            set { isHexFormat = value; }
        }

        private IList<string> hardwareFeatures = new List<string>();

        public IList<string> HardwareFeatures
        {
            get { return hardwareFeatures; }
        }

        /// <summary>
        /// Every child node is matched by name, with no element-type check. HardwareFeatures is
        /// cast to XmlElement, and a node of another kind under that name would fail the cast.
        /// </summary>
        public void Load(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                string elementName = node.Name;
                switch (elementName)
                {
                    case "Type":
                        // Enum.Parse is case-sensitive here, and it throws on a name that is not
                        // an ArrayType member.
                        arrayType = (ArrayType)System.Enum.Parse(typeof(ArrayType), node.InnerText);
                        break;
                    case "IsHexFormat":
                        isHexFormat = bool.Parse(node.InnerText);
                        break;
                    case "HardwareFeatures":
                        LoadHardwareFeatures((XmlElement)node);
                        break;
                }
            }
        }

        /// <summary>
        /// A repeated HardwareFeatures element replaces the earlier list rather than adding to it.
        /// Duplicate keys are dropped, and their first order is kept.
        /// </summary>
        private void LoadHardwareFeatures(XmlElement element)
        {
            hardwareFeatures.Clear();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.Name == "Key")
                {
                    if (!hardwareFeatures.Contains(node.InnerText))
                    {
                        this.hardwareFeatures.Add(node.InnerText);
                    }
                }
            }
        }
    }
}
