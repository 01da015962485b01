using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// One base address section read from XML. Min and max are offsets from the base, and
    /// AddressSize can further limit a section.
    /// </summary>
    public class BaseAddress : IBaseAddress
    {
        /// <summary>
        /// specification if a specific base address is available
        /// </summary>
        private bool isAvailableField;

        /// <summary>
        /// device specific key for base address
        /// </summary>
        private string baseAddressKeyField;

        /// <summary>
        /// minimum supported address offset from base address
        /// </summary>
        private ulong minAddressField;

        /// <summary>
        /// maximum supported address offset from base address
        /// </summary>
        private ulong maxAddressField;

        /// <summary>
        /// Size of available addresses. Useful together with MinAddress and MaxAddress to define sections within the memory range.
        /// If this is specified min and max address are not proper as they don't contain the size.
        /// Example: Memory from 1000 to 2000000. Then section from 50000 with 200 bytes in length could be description like this
        /// AddressOffset=050000 and AddressSize=200. Section starting at 500000 with 100 bytes in length could be description like this
        /// AddressOffset=500000 and AddressSize=100. 
        /// </summary>
        private uint addressSizeField;

        /// <summary>
        /// addressWidth
        /// </summary>
        private byte addressWidthField;

        /// <summary>
        /// specification if a specific base address is available
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return this.isAvailableField;
            }
            set
            {
                this.isAvailableField = value;
            }
        }

        /// <summary>
        /// device specific key for base address
        /// </summary>
        public string BaseAddressKey
        {
            get
            {
                return this.baseAddressKeyField;
            }
            set
            {
                this.baseAddressKeyField = value;
            }
        }

        /// <summary>
        /// addressWidth
        /// </summary>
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

        /// <summary>
        /// minimum supported address offset from base address
        /// </summary>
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

        /// <summary>
        /// maximum supported address offset from base address
        /// </summary>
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
        /// Size of available addresses. Useful together with MinAddress and MaxAddress to define sections within the memory range.
        /// If this is specified min and max address are not proper as they don't contain the size.
        /// Example: Memory from 1000 to 2000000. Then section from 50000 with 200 bytes in length could be description like this
        /// AddressOffset=050000 and AddressSize=200. Section starting at 500000 with 100 bytes in length could be description like this
        /// AddressOffset=500000 and AddressSize=100. 
        /// </summary>
        public uint AddressSize
        {
            get
            {
                return this.addressSizeField;
            }
            set
            {
                this.addressSizeField = value;
            }
        }

        /// <summary>
        /// Call the appropriate Load command for current BaseAddress
        /// </summary>
        /// <param name="pBaseAddressElement">BaseAddress element</param>
        public void Load(XmlElement pBaseAddressElement)
        {
            // Child elements not named in the switch are ignored. Absent ones keep their defaults:
            // false, null or 0.
            foreach (XmlNode node in pBaseAddressElement.ChildNodes)
            {
                if (node.NodeType == System.Xml.XmlNodeType.Element)
                {
                    string eName = ((XmlElement)node).Name;

                    switch (eName)
                    {
                        case "IsAvailable":
                            IsAvailable = bool.Parse(node.InnerText);
                            break;
                        case "BaseAddressKey":
                            BaseAddressKey = node.InnerText;
                            break;
                        case "AddressWidth":
                            // Values are parsed with the current culture and no hex prefix.
                            // AddressWidth takes 0 to 255 and AddressSize takes 0 to
                            // uint.MaxValue, and anything outside throws OverflowException.
                            AddressWidth = byte.Parse(node.InnerText);
                            break;
                        case "MinAddress":
                            MinAddress = ulong.Parse(node.InnerText);
                            break;
                        case "MaxAddress":
                            MaxAddress = ulong.Parse(node.InnerText);
                            break;
                        case "AddressSize":
                            AddressSize = uint.Parse(node.InnerText);
                            break;                            
                    }
                }
            }
        }
    }

}
