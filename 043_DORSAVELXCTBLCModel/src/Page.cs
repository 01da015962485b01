/*
 * Reads four availability flags of a page (reference, working, measurement and code) from the
 * child elements of an XML element. Each flag is false until Load finds its element, and
 * bool.Parse throws on any text other than True or False, which ends Load at that child.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class Page : IPage
    {
        public bool IsReferenceAvailable
        {
            get { return isReferenceAvailable; }
        }

        public bool IsWorkingAvailable
        {
            get { return isWorkingAvailable; }
        }

        public bool IsMeasurementAvailable
        {
            get { return isMeasurementAvailable; }
        }

        public bool IsCodeAvailable
        {
            get { return isCodeAvailable; }
        }


        private bool isReferenceAvailable;
        private bool isWorkingAvailable;
        private bool isMeasurementAvailable;
        private bool isCodeAvailable;

        public void Load(XmlElement pPageElement)
        {
            // Only element nodes are read, matched by exact name; unknown elements are ignored and
            // a repeated element overwrites the earlier flag.
            foreach (XmlNode childNode in pPageElement.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    string name = ((XmlElement)childNode).Name;
                    if (name == "IsReferenceAvailable")
                    {
                        isReferenceAvailable = bool.Parse(childNode.InnerText);
                    }
                    else if (name == "IsWorkingAvailable")
                    {
                        isWorkingAvailable = bool.Parse(childNode.InnerText);
                    }
                    else if (name == "IsMeasurementAvailable")
                    {
                        isMeasurementAvailable = bool.Parse(childNode.InnerText);
                    }
                    else if (name == "IsCodeAvailable")
                    {
                        isCodeAvailable = bool.Parse(childNode.InnerText);
                    }
                }
            }
        }
    }
}
