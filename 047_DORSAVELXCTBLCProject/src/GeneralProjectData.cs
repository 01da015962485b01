/*
 * Holds the general project settings (the ETK_XETK and XCP AML versions, the XCP port, IP address,
 * subnet mask and TCP/UDP transport instances) and moves them between an ETK_XETK_DATA object and
 * this object. Populate reads the XCT_PROJECT_DATA section and reduces both version strings to
 * dotted numbers where it can. It then fills the network fields, derives a subnet mask when the
 * file gives none, and raises GeneralProjectDataPopulated. ExtractData writes the current values
 * back and creates any missing sections. The public setters flag the shared ModificationController
 * only when a value changes; Populate's direct field writes and the Initialize methods never flag
 * it.
 */
using FunctionLibrary;
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Project data that will be handled by GeneralProject.
    /// </summary>
    public class GeneralProjectData : IGeneralProjectData
    {
        /// <summary>
        /// Regular expression used to retrieve the aml file version.
        /// </summary>
        private const string EtkXetkAmlVersionRegEx = @"ETK_XETK_AML_VERSION_([0-9]+_[0-9]+_[0-9]+)";

        /// <summary>
        /// The default xcp port used in case the xcp port is not in the project file.
        /// </summary>
        private const uint DefaultXcpPort = 1802;

        /// <summary>
        /// Created in the constructor with this object as owner and the given parent; each public
        /// setter below sets its Modified flag only when the stored value actually changes.
        /// </summary>
        private readonly ModificationController _modificationController;

        /// <summary>
        /// Both version fields start empty and stay empty after Populate when the project file
        /// carries no version text for them.
        /// </summary>
        private string _etkXetkAmlVersion = string.Empty;
        private string _xcpAmlVersion = string.Empty;
        /// <summary>
        /// Starts at the same value as DefaultXcpPort, so an object that was never populated still
        /// extracts that port.
        /// </summary>
        private uint _xcpPort = 1802;

        /// <summary>
        /// Network defaults used until Populate replaces them with the project file values; the
        /// setters store a null from the file as an empty string.
        /// </summary>
        private string _ipAddress = FunctionLibrary.GlobalConstants.DEFAULT_DEVICE_IP_ADDRESS;
        private string _subnetMask = FunctionLibrary.GlobalConstants.DEFAULT_DEVICE_SUBNET_MASK;
        private string _tcpTransportLayerInstance = "XCPbyETK";
        private string _udpTransportLayerInstance = "XCPbyETK";

        /// <summary>
        /// Conctructor.
        /// </summary>
        /// <param name="parent">Parent modificator.</param>
        public GeneralProjectData(IModifiable parent)
        {
            _modificationController = new ModificationController();
            _modificationController.Owner = this;
            _modificationController.Parent = parent;
        }

        /// <summary>
        /// Raised once at the end of Populate, after the subnet mask has been derived, with this
        /// object as the argument; it is not raised when the project data section is missing.
        /// </summary>
        public event GeneralProjectDelegate GeneralProjectDataPopulated;

        /// <summary>
        /// Gets the modification controller.
        /// </summary>
        public IModificationController ModificationController
        {
            get
            {
                return _modificationController;
            }
        }

        /// <summary>
        /// Contains the ETK_XETK-aml version, only its numeric values.
        /// </summary>
        public string EtkXetkAmlVersion
        {
            get
            {
                return _etkXetkAmlVersion;
            }

            set
            {
                // The null coalescing below keeps the field non-null, so the getter never returns
                // null after a set; the same pattern holds for every string property here.
                if (this._etkXetkAmlVersion != value)
                {
                    this._etkXetkAmlVersion = value != null ? value : string.Empty;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Contains XCP-aml version in major.minor numeric format (e.g.: "1.6").
        /// </summary>
        public string XcpAmlVersion
        {
            get
            {
                return _xcpAmlVersion;
            }

            set
            {
                if (this._xcpAmlVersion != value)
                {
                    this._xcpAmlVersion = value != null ? value : string.Empty;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Contains the XCP_PORT value.
        /// </summary>
        public uint XcpPort
        {
            get
            {
                return _xcpPort;
            }

            set
            {
                if (this._xcpPort != value)
                {
                    this._xcpPort = value;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Contains the IP_ADDRESS value.
        /// </summary>
        public string IPAddress
        {
            get
            {
                return _ipAddress;
            }

            set
            {
                if (this._ipAddress != value)
                {
                    this._ipAddress = value != null ? value : string.Empty;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Contains the SUBNET_MASK value.
        /// </summary>
        public string SubnetMask
        {
            get
            {
                return _subnetMask;
            }

            set
            {
                if (this._subnetMask != value)
                {
                    this._subnetMask = value != null ? value : string.Empty;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Contains the TCP_TRANSPORT_INSTANCE value.
        /// </summary>
        public string TcpTransportLayerInstance
        {
            get
            {
                return _tcpTransportLayerInstance;
            }

            set
            {
                if (this._tcpTransportLayerInstance != value)
                {
                    this._tcpTransportLayerInstance = value != null ? value : string.Empty;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Contains the UDP_TRANSPORT_INSTANCE value.
        /// </summary>
        public string UdpTransportLayerInstance
        {
            get
            {
                return _udpTransportLayerInstance;
            }

            set
            {
                if (this._udpTransportLayerInstance != value)
                {
                    this._udpTransportLayerInstance = value != null ? value : string.Empty;
                    _modificationController.Modified = true;
                }
            }
        }

        public void Populate(ETK_XETK_DATA ohiData)
        {
            // Without an XCT_PROJECT_DATA section nothing is read, every field keeps its current
            // value and no event is raised.
            if (ohiData.XCT_PROJECT_DATA != null)
            {
                ParseEtkXetkVersion(ohiData.XCT_PROJECT_DATA);
                ParseXcpVersion(ohiData.XCT_PROJECT_DATA);

                ETK_XETK_DATAXCT_PROJECT_DATANETWORK_SETTINGS network_settings = ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS;
                // When XCP_PORTSpecified is false the port value in the file is ignored and
                // DefaultXcpPort is used; the field is written directly, so the port never sets
                // Modified here.
                _xcpPort = network_settings.XCP_PORTSpecified ? network_settings.XCP_PORT : DefaultXcpPort;
                // These go through the public setters, so each changed value flags the controller
                // as modified and a null becomes an empty string.
                IPAddress = network_settings.IP_ADDRESS;
                SubnetMask = network_settings.SUBNET_MASK;
                TcpTransportLayerInstance = network_settings.TCP_TRANSPORT_INSTANCE;
                UdpTransportLayerInstance = network_settings.UDP_TRANSPORT_INSTANCE;

                // Must run after the setters above, because it reads the freshly stored _ipAddress
                // and _subnetMask.
                DeriveSubnetMask();

                GeneralProjectDataPopulated?.Invoke(this);
            }
        }

        /// <summary>
        /// Keeps only the numeric triple of the version text: "ETK_XETK_AML_VERSION_1_2_3" matches
        /// with group "1_2_3" and becomes "1.2.3", and text that does not match is stored
        /// unchanged. Regex.Match searches the whole string, so a match inside longer text also
        /// counts. The field is written directly, bypassing the setter and its modification flag.
        /// </summary>
        private void ParseEtkXetkVersion(ETK_XETK_DATAXCT_PROJECT_DATA projectData)
        {
            if (!string.IsNullOrEmpty(projectData.AML_VERSIONS.ETK_XETK))
            {
                string tempEtkXetkAmlVersion = projectData.AML_VERSIONS.ETK_XETK;

                Match match = Regex.Match(tempEtkXetkAmlVersion, EtkXetkAmlVersionRegEx);

                _etkXetkAmlVersion = match.Success ? match.Groups[1].Value.Replace("_", ".") : tempEtkXetkAmlVersion;
            }
        }

        /// <summary>
        /// Text containing a dot after its first character is stored as is through the
        /// XcpAmlVersion setter; any other text is treated as a decimal number whose four hex
        /// digits hold major and minor.
        /// </summary>
        private void ParseXcpVersion(ETK_XETK_DATAXCT_PROJECT_DATA projectData)
        {
            if (!string.IsNullOrEmpty(projectData.AML_VERSIONS.XCP))
            {
                string tempXcpAmlVersion = projectData.AML_VERSIONS.XCP;

                // legacy: For XCP 1.2 version stored in decimal format, e.g. "258" (not supported anymore). ">0" and not ">=0": .IndexOf(".") is "-1" if not found
                if (tempXcpAmlVersion.IndexOf(".") > 0)
                {
                    XcpAmlVersion = tempXcpAmlVersion;
                }
                else
                {
                    // parse the legacy string as number
                    tempXcpAmlVersion = int.Parse(tempXcpAmlVersion).ToString("X4");

                    // Example: "258" parses to 258 and formats as "0102"; the pairs "01" and "02"
                    // read back as decimal give "1.2". int.Parse throws a FormatException for text
                    // that is neither dotted nor a decimal integer, and that exception leaves
                    // Populate before the network fields are read.
                    XcpAmlVersion = string.Format("{0}.{1}", int.Parse(tempXcpAmlVersion.Substring(0, 2)), int.Parse(tempXcpAmlVersion.Substring(2, 2)));
                }
            }
        }

        /// <summary>
        /// Derive the missing subnet mask from the project data associated with the IP_ADDRESS.
        /// </summary>
        private void DeriveSubnetMask()
        {
            // Only fills in a mask when the file gave none (null, empty or whitespace) and an IP
            // address is present, so an existing mask is never replaced; the result goes straight
            // into the field without flagging a modification.
            if (string.IsNullOrWhiteSpace(_subnetMask) && !string.IsNullOrWhiteSpace(_ipAddress))
            {
                // the IP v4 is expected
                ulong tempIPAdress = IpStringToUlong(_ipAddress);

                // Wide Area Network (class A)
                if (tempIPAdress >= IpStringToUlong("1.0.0.0") && tempIPAdress <= IpStringToUlong("126.255.255.255"))
                {
                    _subnetMask = "255.0.0.0";
                }

                // Metropolitan Area Network (class B)
                else if (tempIPAdress >= IpStringToUlong("128.0.0.0") && tempIPAdress <= IpStringToUlong("191.255.255.255"))
                {
                    _subnetMask = "255.255.0.0";
                }

                // Local Area Network (class C)
                else if (tempIPAdress >= IpStringToUlong("192.0.0.0") && tempIPAdress <= IpStringToUlong("223.255.255.255"))
                {
                    _subnetMask = "255.255.255.0";
                }

                // no default class value possible, take a value as default to allow a full update.
                else
                {
                    _subnetMask = "255.0.0.0";
                }
            }
        }

        /// <summary>
        /// Convert the IP-address to a ulong value.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        private static ulong IpStringToUlong(string ipAddress)
        {
            System.Net.IPAddress IP;
            // Unparsable text returns uint.MaxValue rather than throwing, so DeriveSubnetMask
            // falls through to its last branch.
            if (!System.Net.IPAddress.TryParse(ipAddress, out IP))
            {
                return uint.MaxValue;
            }

            byte[] vals = IP.GetAddressBytes();

            return (((ulong)vals[0] << 24) + ((ulong)vals[1] << 16) + ((ulong)vals[2] << 8) + vals[3]);
        }

        public void ExtractData(ETK_XETK_DATA ohiData)
        {
            // Missing XCT_PROJECT_DATA, AML_VERSIONS and NETWORK_SETTINGS sections are created;
            // existing ones are reused and only the fields set below are overwritten, so other
            // content in them survives.
            ohiData.XCT_PROJECT_DATA = ohiData.XCT_PROJECT_DATA != null ? ohiData.XCT_PROJECT_DATA : new ETK_XETK_DATAXCT_PROJECT_DATA();
            ohiData.XCT_PROJECT_DATA.AML_VERSIONS = ohiData.XCT_PROJECT_DATA.AML_VERSIONS != null ? ohiData.XCT_PROJECT_DATA.AML_VERSIONS : new ETK_XETK_DATAXCT_PROJECT_DATAAML_VERSIONS();
            ohiData.XCT_PROJECT_DATA.AML_VERSIONS.ETK_XETK = _etkXetkAmlVersion;
            ohiData.XCT_PROJECT_DATA.AML_VERSIONS.XCP = _xcpAmlVersion;

            ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS = ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS != null ? ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS : new ETK_XETK_DATAXCT_PROJECT_DATANETWORK_SETTINGS();
            ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS.XCP_PORT = _xcpPort;
            // Always marked as specified, so the port is written even while it still holds the
            // default.
            ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS.XCP_PORTSpecified = true;
            ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS.IP_ADDRESS = _ipAddress;
            ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS.SUBNET_MASK = _subnetMask;
            ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS.TCP_TRANSPORT_INSTANCE = _tcpTransportLayerInstance;
            ohiData.XCT_PROJECT_DATA.NETWORK_SETTINGS.UDP_TRANSPORT_INSTANCE = _udpTransportLayerInstance;
        }

        /// <summary>
        /// Perform a plausibility check on itself.
        /// </summary>
        /// <remarks>
        /// Nothing to do in this class because no values provided.
        /// </remarks>
        public void CheckPlausibility()
        {
        }

        /// <summary>
        /// Writes the field directly: no null-to-empty conversion and no modification flag, unlike
        /// the EtkXetkAmlVersion setter.
        /// </summary>
        public void InitializeEtkXetkAmlVersion(string version)
        {
            _etkXetkAmlVersion = version;
        }

        /// <summary>
        /// Same direct write as InitializeEtkXetkAmlVersion, for the XCP version.
        /// </summary>
        public void InitializeXcpAmlVersion(string version)
        {
            _xcpAmlVersion = version;
        }
    }
}
