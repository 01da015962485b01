/*
 * Holds a minimum and maximum rate as unsigned 64-bit values, filled by Load from MinRate and
 * MaxRate child elements.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class Rate : IRate
    {
        private ulong minRateField;

        private ulong maxRateField;

        public ulong MinRate
        {
            get
            {
                return this.minRateField;
            }
            set
            {
                this.minRateField = value;
            }
        }

        public ulong MaxRate
        {
            get
            {
                return this.maxRateField;
            }
            set
            {
                this.maxRateField = value;
            }
        }

        public void Load(XmlElement pRateElement)
        {
            foreach (XmlNode node in pRateElement.ChildNodes)
            {
                // Only element children are parsed, so whitespace and comments are skipped. A
                // missing element leaves its value at 0 or at whatever an earlier Load set, and
                // ulong.Parse throws on negative or non-numeric text.
                if (node.NodeType == XmlNodeType.Element)
                {
                    switch (((XmlElement)node).Name)
                    {
                        case "MinRate":
                            MinRate = ulong.Parse(node.InnerText);
                            break;
                        case "MaxRate":
                            MaxRate = ulong.Parse(node.InnerText);
                            break;
                    }
                }
            }
        }
    }
}
