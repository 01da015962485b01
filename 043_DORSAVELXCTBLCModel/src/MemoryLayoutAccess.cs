/*
 * Holds three access flags of a memory layout (emulation, serial and ignore), which Load fills
 * from same-named child elements through Boolean.Parse. An absent child leaves its flag false,
 * unknown names are skipped, and text other than true or false in any case throws.
 */
using System;
using System.Xml;


namespace DORSAVEL.XCT.BLC.Model
{
    public class MemoryLayoutAccess : IMemoryLayoutAccess
    {
        private bool isSerialAvailableField;

        private bool isIgnoreAvailableField;

        /// <remarks/>
        public bool IsEmulationAvailable { get; set; }

        /// <remarks/>
        public bool IsSerialAvailable
        {
            get
            {
                return this.isSerialAvailableField;
            }
            set
            {
                this.isSerialAvailableField = value;
            }
        }

        /// <remarks/>
        public bool IsIgnoreAvailable
        {
            get
            {
                return this.isIgnoreAvailableField;
            }
            set
            {
                this.isIgnoreAvailableField = value;
            }
        }

        public void Load(XmlElement pAccessElement)
        {
            string name = string.Empty;

            // Non-element nodes are skipped first, so the cast to XmlElement cannot fail on text
            // or comment nodes. A repeated child overwrites the earlier value.
            foreach (XmlNode node in pAccessElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    name = ((XmlElement)node).Name;

                    switch (name)
                    {
                        case "IsEmulationAvailable":
                            this.IsEmulationAvailable = Boolean.Parse(node.InnerText);
                            break;
                        case "IsSerialAvailable":
                            this.IsSerialAvailable = Boolean.Parse(node.InnerText);
                            break;
                        case "IsIgnoreAvailable":
                            this.IsIgnoreAvailable = Boolean.Parse(node.InnerText);
                            break;
                    }
                }
            }
        }
    }
}
