/*
 * Groups the XCP access settings for three memory kinds (code, data and variables), each read from
 * a child element into its own XcpAccessType. Load reads only element nodes, matched by exact
 * name, and builds a new object for each one it finds, so a repeated element replaces the earlier
 * one. A kind whose element is missing keeps its previous value, which is null on a new object.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class XcpAccess : IXcpAccess
    {
        private IXcpAccessType codeField;

        private IXcpAccessType dataField;

        private IXcpAccessType variablesField;

        public IXcpAccessType Code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }

        public IXcpAccessType Data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }

        public IXcpAccessType Variables
        {
            get
            {
                return this.variablesField;
            }
            set
            {
                this.variablesField = value;
            }
        }

        public void Load(XmlElement pXcpAccessElement)
        {
            foreach (XmlNode childNode in pXcpAccessElement.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    string name = ((XmlElement)childNode).Name;
                    if (name == "Code")
                    {
                        // The child object is filled by XcpAccessType.Load before it is assigned,
                        // so if that Load throws, the property keeps its previous value.
                        IXcpAccessType xcpAccessType = new XcpAccessType();
                        xcpAccessType.Load((XmlElement)childNode);
                        this.Code = xcpAccessType;
                    }
                    else if (name == "Data")
                    {
                        IXcpAccessType xcpAccessType2 = new XcpAccessType();
                        xcpAccessType2.Load((XmlElement)childNode);
                        this.Data = xcpAccessType2;
                    }
                    else if (name == "Variables")
                    {
                        IXcpAccessType xcpAccessType3 = new XcpAccessType();
                        xcpAccessType3.Load((XmlElement)childNode);
                        this.Variables = xcpAccessType3;
                    }
                }
            }
        }
    }
}
