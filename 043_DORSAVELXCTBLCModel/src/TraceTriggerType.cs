/*
 * Reads one trace trigger kind from XML, an availability flag and a maximum line count, and
 * reports it as available only when both allow it.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class TraceTriggerType : ITraceTriggerType
    {
        private bool isAvailable;
        private ushort maxLines;

        public bool IsAvailable
        {
            // True only when the flag is set and MaxLines is above 0; for example, IsAvailable set
            // to true with MaxLines 0 reads as false.
            get { return isAvailable && maxLines > 0; }
            set { isAvailable = value; }
        }

        public ushort MaxLines
        {
            get { return maxLines; }
            set { maxLines = value; }
        }

        public void Load(XmlElement element)
        {
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    string childName = child.Name;
                    if (childName == "IsAvailable")
                    {
                        isAvailable = bool.Parse(child.InnerText);
                    }
                    else if (childName == "MaxLines")
                    {
                        // ushort.Parse accepts 0 to 65535 and throws on anything else.
                        maxLines = ushort.Parse(child.InnerText);
                    }
                }
            }
        }
    }
}
