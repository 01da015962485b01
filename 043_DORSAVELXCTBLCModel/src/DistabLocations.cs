/*
 * Holds five allow-flags read from one XML element; Load sets a flag only when a child with the
 * matching name is present, so a missing child leaves that flag at its previous value.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Defines all mescal disablings. Based on that config, ES will disable the usage of the functions. All disabled 
    /// functions will report as "error".
    /// </summary>
    public class DistabLocations : IDistabLocations
    {
        /// <summary>
        /// All five flags start false, so a new instance allows none of the listed locations until
        /// Load or a setter turns them on.
        /// </summary>
        private bool isAddressTableDataAllowed;
        private bool isAddressTableRamAllowed;
        private bool isOutputTableDataAllowed;
        private bool isOutputTableRamAllowed;
        private bool isSerialAccessAllowed;

        /// <summary>
        /// Address table in Flash
        /// </summary>
        public bool IsAddressTableDataAllowed
        {
            get
            {
                return this.isAddressTableDataAllowed;
            }
            set
            {
                this.isAddressTableDataAllowed = value;
            }
        }

        /// <summary>
        /// Address table in Ram
        /// </summary>
        public bool IsAddressTableRamAllowed
        {
            get
            {
                return this.isAddressTableRamAllowed;
            }
            set
            {
                this.isAddressTableRamAllowed = value;
            }
        }

        /// <summary>
        /// Output buffer in Flash
        /// </summary>
        public bool IsOutputTableDataAllowed
        {
            get
            {
                return this.isOutputTableDataAllowed;
            }
            set
            {
                this.isOutputTableDataAllowed = value;
            }
        }

        /// <summary>
        /// Output buffer in Ram
        /// USED ONLY FOR LOCATION!!! 
        /// </summary>
        public bool IsOutputTableRamAllowed
        {
            get
            {
                return this.isOutputTableRamAllowed;
            }
            set
            {
                this.isOutputTableRamAllowed = value;
            }
        }

        /// <summary>
        /// Disables serial communication
        /// </summary>
        public bool IsSerialAccessAllowed
        {
            get
            {
                return this.isSerialAccessAllowed;
            }
            set
            {
                this.isSerialAccessAllowed = value;
            }
        }

        /// <summary>
        /// Load does not reset the flags first, so calling it again with another element only
        /// overwrites the flags that element names.
        /// </summary>
        public void Load(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                // Child nodes are matched by Name with no node-type check; comment or whitespace
                // nodes carry names such as #comment that match no case and are skipped.
                string childName = node.Name;
                switch (childName)
                {
                    case "IsAddressTableDataAllowed":
                        // bool.Parse accepts True or False in any letter case, ignoring
                        // surrounding whitespace. Other text, such as 1 or yes, throws a
                        // FormatException that stops Load, and flags set before that point keep
                        // their new values.
                        isAddressTableDataAllowed = bool.Parse(node.InnerText);
                        break;
                    case "IsAddressTableRamAllowed":
                        isAddressTableRamAllowed = bool.Parse(node.InnerText);
                        break;
                    case "IsOutputTableDataAllowed":
                        isOutputTableDataAllowed = bool.Parse(node.InnerText);
                        break;
                    case "IsOutputTableRamAllowed":
                        isOutputTableRamAllowed = bool.Parse(node.InnerText);
                        break;
                    case "IsSerialAccessAllowed":
                        isSerialAccessAllowed = bool.Parse(node.InnerText);
                        break;
                }
            }
        }
    }
}
