/*
 * Holds three access type strings for one memory kind: the ECU access type and the XCP read and
 * write access types. Load copies them as plain text from the child elements of an XML element,
 * with no checking or conversion. An element's text, even when empty, is stored as it is, and a
 * missing element leaves its property unchanged, which is null on a new object.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class XcpAccessType : IXcpAccessType
    {
        private string ecuAccessTypeField;

        private string xcpReadAccessTypeField;

        private string xcpWriteAccessTypeField;

        public string EcuAccessType
        {
            get
            {
                return this.ecuAccessTypeField;
            }
            set
            {
                this.ecuAccessTypeField = value;
            }
        }

        public string XcpReadAccessType
        {
            get
            {
                return this.xcpReadAccessTypeField;
            }
            set
            {
                this.xcpReadAccessTypeField = value;
            }
        }

        public string XcpWriteAccessType
        {
            get
            {
                return this.xcpWriteAccessTypeField;
            }
            set
            {
                this.xcpWriteAccessTypeField = value;
            }
        }

        public void Load(XmlElement pXcpAccessTypeElement)
        {
            // Only element nodes are read and names must match exactly; other children are
            // ignored.
            foreach (XmlNode childNode in pXcpAccessTypeElement.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    string name = ((XmlElement)childNode).Name;
                    if (name == "EcuAccessType")
                    {
                        this.EcuAccessType = childNode.InnerText;
                    }
                    else if (name == "XcpReadAccessType")
                    {
                        this.XcpReadAccessType = childNode.InnerText;
                    }
                    else if (name == "XcpWriteAccessType")
                    {
                        this.XcpWriteAccessType = childNode.InnerText;
                    }
                }
            }
        }
    }
}
