/*
 * Holds the identity of one XETK/FETK connection: a device type name, base and extension IDs, a
 * name and a gender. Load fills these from the child elements of an XML element. IsMlEcuDevice is
 * true only for the type names XETKM and FETKM.
 */
#pragma warning disable 1591

using System;
using System.Xml;
using System.Xml.XPath;

namespace DORSAVEL.XCT.BLC.Model
{
    // XETK-Administration
    public class XetkIdentification : IXetkIdentification
    {
        public XetkIdentification()
        {
        }
        // DeviceTypeName defines the corresponding MultiLinkECU/FETK/XETK. Note: the DeviceTypeName is NOT identical with the DeviceName.
        private string deviceTypeName = "";
        /// <summary>
        /// Type of XETK/FETK/XETK Multi/FETK Multi connection.
        /// Allowed values:
        /// - XETK
        /// - XETKM
        /// - FETK
        /// - FETKM
        /// </summary>
        public string DeviceTypeName
        {
            get { return deviceTypeName; }
            set { deviceTypeName = value; }
        }

        private ulong baseId;
        public ulong BaseId
        {
            get { return baseId; }
            set { baseId = value; }
        }

        private ulong extensionId;
        public ulong ExtensionId
        {
            get { return extensionId; }
            set { extensionId = value; }
        }


        private string name = "";
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public XetkGender Gender { get; set; }

        public bool IsMlEcuDevice
        {
            // The comparison is exact and case-sensitive, so "xetkm" or "XETK" yields false.
            get { return deviceTypeName == "XETKM" || deviceTypeName == "FETKM"; }
        }

        public void Load(string deviceName, XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                // This is assigned inside the loop, so an element with no children leaves
                // DeviceTypeName unchanged.
                DeviceTypeName = deviceName;
                string childNodeName = node.Name;
                // Child names match case-sensitively. Unknown children are ignored, and a repeated
                // child overwrites the earlier value.
                if (childNodeName.Equals("BaseId"))
                {
                    // ulong.Parse throws on non-numeric or out-of-range text, and any fields read
                    // before that point keep their new values.
                    BaseId = ulong.Parse(node.InnerText);
                }
                else if (childNodeName.Equals("ExtensionId"))
                {
                    ExtensionId = ulong.Parse(node.InnerText);
                }
                else if (childNodeName.Equals("Gender"))
                {
                    // Enum.Parse accepts a member name or a numeric string and throws
                    // ArgumentException on an unknown name.
                    Gender = (XetkGender)Enum.Parse(typeof(XetkGender), node.InnerText);
                }
                else if (childNodeName.Equals("Name"))
                {
                    Name = node.InnerText;
                }
            }
        }
    }
}
#pragma warning restore 1591
