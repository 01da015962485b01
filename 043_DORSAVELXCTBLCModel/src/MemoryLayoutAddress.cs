/*
 * Holds the address range of a memory layout: a width plus a minimum and a maximum address, which
 * Load parses from same-named child elements. Missing children leave 0, and nothing ties
 * MinAddress to MaxAddress or to the width.
 */
using System;
using System.Xml;


namespace DORSAVEL.XCT.BLC.Model
{
    public class MemoryLayoutAddress : IMemoryLayoutAddress
    {
        /// <summary>
        /// Byte.Parse limits the width to 0 through 255, and larger text throws OverflowException.
        /// </summary>
        private byte addressWidthField;

        private ulong minAddressField;

        private ulong maxAddressField;
       
        /// <remarks/>
        public byte AddressWidth
        {
            get
            {
                return this.addressWidthField;
            }
            set
            {
                this.addressWidthField = value;
            }
        }

        /// <remarks/>
        public ulong MinAddress
        {
            get
            {
                return this.minAddressField;
            }
            set
            {
                this.minAddressField = value;
            }
        }

        /// <remarks/>
        public ulong MaxAddress
        {
            get
            {
                return this.maxAddressField;
            }
            set
            {
                this.maxAddressField = value;
            }
        }

        /// <summary>
        /// Values are parsed as plain decimal numbers, since Byte.Parse and UInt64.Parse use
        /// integer style without hex. Text such as "0x8000" throws FormatException, while "32768"
        /// gives 32768. Non-element nodes are skipped before the cast.
        /// </summary>
        public void Load(XmlElement pAddressElement)
        {
            string name = string.Empty;

            foreach (XmlNode node in pAddressElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    name = ((XmlElement)node).Name;

                    switch (name)
                    {
                        case "AddressWidth":
                            this.AddressWidth = Byte.Parse(node.InnerText);
                            break;
                        case "MinAddress":
                            this.MinAddress = UInt64.Parse(node.InnerText);
                            break;
                        case "MaxAddress":
                            this.MaxAddress = UInt64.Parse(node.InnerText);
                            break;
                    }
                }
            }
        }
    }
}
