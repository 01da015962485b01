/*
 * Wraps one driver instance for a hardware device, or for the data manager when no device is
 * given. Initialize must run first: it picks a system type for the device type, writes an ini file
 * from the device's serials, address and ports, creates the driver through the shared
 * Asap1bAccessWrapper with that file, then reads the device's IDs and name by sending a request
 * buffer through GeneralAsapService. The later queries call the driver directly and repackage its
 * arrays into dictionaries keyed by small integers. Uninitialize, also run by the finalizer, hands
 * the driver back to the shared wrapper for release.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// A class that wraps and simplifies the use of the ASAP1B dll
    /// </summary>
    public class Asap1bWrapper : IAsap1bWrapper
    {
        /// <summary>
        /// Positions in the array from the driver's GetAdditionalHwInfo; AddAdditionalHwInfo uses
        /// each value as an array index.
        /// </summary>
        public enum AdditionalHWInfos
        {
            A2LFileName = 0,
            A2LFilePath = 1,
            A2LEpk = 2
        }

        /// <summary>
        /// Each value is an index into the array from the driver's GetHwInfo, in the order
        /// AddHwInfo reads them.
        /// </summary>
        public enum HWInfos
        {
            DefaultIpAddress = 0,
            DefaultSubnetMask = 1,
            FirmwareVersion = 2,
            EpldVersion = 3,
            HdcVersion = 4,
            ManufactoringId = 5,
            EcuResetBehavior = 6
        }

        /// <summary>
        /// Each value plus one is a result key in GetHwState, where the handshake entry comes from
        /// the mailbox string and not from the array.
        /// </summary>
        public enum HWStates
        {
            HWState_EcuPage = 0,
            HWState_PageInitialization,
            HWState_Ignition,
            HWState_StandbyPower,
            HWState_PowerFailFlag,
            HWState_EcuReset,
            HWState_EcuHandshakeStatus,
            HWState_TraceInterfaceState,
            HWState_SerialInterfaceState,
            HWState_NumElements
        }

        /// <summary>
        /// Indexes into the array from the driver's GetEcuInfoBlock.
        /// </summary>
        public enum InfoBlock
        {
            AccDataAddress = 0,
            SafetyMailboxAddress = 1
        }

        /// <summary>
        /// Hardware info keys start at 2 because key 1 holds the bootloader version string in
        /// AddHwInfo.
        /// </summary>
        private const int HwInfoStartOffset = 2;

        public const string DATAMODEL_DRIVER_NAME = "XCT_DataManager_Device";
        private const string INI_FILE_CONTENTS = "[a1b_XETK]" + "\r\n" +
                                        "HostInterface=XCP" + "\r\n" +
                                        "asap1bUsage=%1" + "\r\n" +
                                        "SYSTEM_TYPE=%2" + "\r\n" +
                                        "SYSTEM_ADDRESS=%3" + "\r\n" +
                                        "SOCKET_TYPE=%Protocol%_IP" + "\r\n" +
                                        "HOST_INTERFACE_ADDRESS=1" + "\r\n" +
                                        "HOST_INTERFACE_TYPE=1" + "\r\n" +
                                        "IP_ADDRESS=%4" + "\r\n" +
                                        "SYSTEM_IP_ADDRESS=%5" + "\r\n" +
                                        "ETK=%6" + "\r\n" +
                                        "DEVICE_TYPE=%7" + "\r\n" +
                                        "%8";
        /// <summary>
        /// The template GetIniFileContents fills: each %n marker and %Protocol% is replaced, and %8
        /// becomes either a DEVICE_ID line or nothing.
        /// </summary>
        private const string INI_FILE_CONTENTS_MLECU = "[a1b_XETK]" + "\r\n" +
                                        "HostInterface=XCP" + "\r\n" +
                                        "asap1bUsage=%1" + "\r\n" +
                                        "SYSTEM_TYPE=%2" + "\r\n" +
                                        "SYSTEM_ADDRESS=%3" + "\r\n" +
                                        "SOCKET_TYPE=%Protocol%_IP" + "\r\n" +
                                        "HOST_INTERFACE_ADDRESS=1" + "\r\n" +
                                        "HOST_INTERFACE_TYPE=1" + "\r\n" +
                                        "IP_ADDRESS=%4" + "\r\n" +
                                        "SYSTEM_IP_ADDRESS=%5" + "\r\n" +
                                        "ETK=%6" + "\r\n" +
                                        "DEVICE_TYPE=%7" + "\r\n" +
                                        "ML_ECU_ID=%9" + "\r\n" +
                                        "%8";
        public const string UPLOAD_FOLDER = @"\DeviceConfigs\";
        /// <summary>
        /// Saved to disk as an empty shell before the device-info request; the service gets its
        /// path and the three elements are read back afterwards.
        /// </summary>
        public const string DEVICE_INFO_TEMPLATE = "<DeviceInfo><BaseId></BaseId><ExtensionId></ExtensionId><HardwareName></HardwareName></DeviceInfo>";
        private const string UNKNOWN_SYS_TYPE = "50331904"; //decimal corresponding to hex 3000100, which is the system type of an Unknown device

        /// <summary>
        /// Null until a driver is passed in or created; GetDeviceInfo, UpdateConnectionState and
        /// GeneralAsapService return early while it is null.
        /// </summary>
        private Interop.Asap1bAccess.IDriverAccess _driverAccess;
        private string _strDriverName;
        private EDeviceType _deviceType;
        private string _iniFileName;
        private string _systemTypeId;
        private readonly IHardwareDevice _device;
        private uint _baseId;
        private uint _extensionId;
        private string _hardwareName;

        /// <summary>
        /// Maps each supported device type to the SYSTEM_TYPE value of the ini file; Initialize
        /// uses the indexer, so a type without an entry throws KeyNotFoundException.
        /// </summary>
        static Dictionary<EDeviceType, string> s_systemTypeMap;

        /// <summary>
        /// Creates a new instance of the Asap1bWrapper class
        /// </summary>
        /// <param name="device">The device, null for Datamanager</param>
        public Asap1bWrapper(IHardwareDevice device)
            : this(device, null)
        {

        }

        /// <summary>
        /// Creates a new instance of the Asap1bWrapper class
        /// </summary>
        /// <param name="device">The device, null for Datamanager</param>
        /// <param name="driverAccess">An existing driver access instance</param>
        public Asap1bWrapper(IHardwareDevice device, Interop.Asap1bAccess.IDriverAccess driverAccess)
        {
            // A non-null driverAccess makes InitializeAsap1bDevice skip creation and keep this
            // instance.
            _driverAccess = driverAccess;
            _strDriverName = "";
            _iniFileName = "";
            _device = device;
            _baseId = 0;
            _extensionId = 0;
            _hardwareName = "";

        }

        static Asap1bWrapper()
        {
            s_systemTypeMap = new Dictionary<EDeviceType, string>();
            s_systemTypeMap.Add(EDeviceType.XETK, "{D71DA9C2-3BB2-4a35-B22E-9B6FEF548CAF}");
            s_systemTypeMap.Add(EDeviceType.FETK, "{a721a82a-fe00-41c9-81a5-48944220028c}");
            s_systemTypeMap.Add(EDeviceType.Unknown, UNKNOWN_SYS_TYPE);
            s_systemTypeMap.Add(EDeviceType.ML_COMx4, "{3795D78B-66B7-4C76-8B1A-FACA7DCD8EE7}");
            s_systemTypeMap.Add(EDeviceType.ML_COMx2R, "{D435E110-C187-4E53-9BD0-ACE33F96BDCF}");
            // ML_COMx4A gets an entry only when this feature toggle is on, so with it off
            // Initialize throws for that type.
            QuaneRix.FeatureToggle.FeatureToggle featureToggle = new QuaneRix.FeatureToggle.FeatureToggle("ETKSW_2524_MultipleLogicalECUForFETK");
            if (featureToggle.Value == true)
            {
                s_systemTypeMap.Add(EDeviceType.ML_COMx4A, "{7DEF10C9-5864-491F-B8CE-1165B7ED5AE5}");
            }
        }

        /// <summary>
        /// Release through Uninitialize also removes the driver from the shared wrapper's list.
        /// </summary>
        ~Asap1bWrapper()
        {
            Uninitialize();
        }

        /// <summary>
        /// BaseID, ExtensionID and HardwareName stay 0 and empty until GetDeviceInfo succeeds.
        /// </summary>
        public uint BaseID
        {
            get { return _baseId; }
        }
        public uint ExtensionID
        {
            get { return _extensionId; }
        }
        public string HardwareName
        {
            get { return _hardwareName; }
        }

        public bool Initialize(string driverName, string iniFileName, EDeviceType deviceType)
        {
            _strDriverName = driverName;
            _iniFileName = iniFileName;
            _deviceType = deviceType;

            // Looked up before anything else, so an unmapped type throws before the ini file or
            // the driver exists.
            _systemTypeId = s_systemTypeMap[deviceType];

            // The file has to exist before the driver is created, because creation receives only
            // its name.
            WriteIniFile();

            // Stops at the first failing step; a failed device-info read leaves the created driver
            // in place.
            if (!InitializeAsap1bDevice())
                return false;
            else if (!GetDeviceInfo())
                return false;

            return true;
        }

        /// <summary>
        /// Deletes the Asap1b driver
        /// </summary>
        public void Uninitialize()
        {
            // Clearing the field makes a second call, e.g. from the finalizer after an explicit
            // call, do nothing.
            if (_driverAccess != null)
            {
                Asap1bAccessWrapper.Instance.DeleteA1bDriver(_driverAccess);
                _driverAccess = null;
            }
        }

        /// <summary>
        /// Writes the Ini file to disk.
        /// </summary>
        public void WriteIniFile()
        {
            string iniFileContents = GetIniFileContents();

            // StreamWriter overwrites any existing file at this path.
            using (StreamWriter outfile = new StreamWriter(_iniFileName))
            {
                outfile.Write(iniFileContents);
            }
        }

        private string GetIniFileContents()
        {
            string systemSerial = "";
            string hwSerial = "";
            uint ipAddress = 0;
            string etkPortNo = "";
            string feTkPortID = "";
            String mlEcuIndex = "";

            if (_device != null)
            {
                systemSerial = _device.SystemSerialNumber;
                hwSerial = _device.HWSerialNumber;
                ipAddress = _device.IPSettings.Address;
                etkPortNo = _device.EtkPortNumber.ToString();
                feTkPortID = _device.FEtkPortID.ToString();
                mlEcuIndex = _device.EcuIndex.ToString();
            }

            string contents = INI_FILE_CONTENTS_MLECU;

            if (_deviceType == EDeviceType.Unknown)
            {
                contents = contents.Replace("%1", "XCT_ETK");
            }
            else
            {
                contents = contents.Replace("%1", "XCT");
            }

            // XETK, ML_COMx4 and ML_COMx2R use TCP sockets; FETK, ML_COMx4A and Unknown get UDP.
            if (_deviceType == EDeviceType.XETK ||
                _deviceType == EDeviceType.ML_COMx4 ||
                _deviceType == EDeviceType.ML_COMx2R)
            {
                contents = contents.Replace("%Protocol%", "TCP");
            }
            else
            {
                contents = contents.Replace("%Protocol%", "UDP");
            }

            contents = contents.Replace("%2", _systemTypeId);

            // SYSTEM_ADDRESS takes the system serial for Unknown, FETK and ML_COMx4A and the
            // hardware serial for the rest.
            if (_deviceType == EDeviceType.Unknown || _deviceType == EDeviceType.FETK || _deviceType == EDeviceType.ML_COMx4A)
            {
                contents = contents.Replace("%3", systemSerial);
            }
            else
            {
                contents = contents.Replace("%3", hwSerial);
            }

            // %4 gets the address as a plain decimal number, while %5 gets the dotted form.
            contents = contents.Replace("%4", ipAddress.ToString());

            // IPAddress(long) takes the lowest byte as the first octet, so 0x0100A8C0 becomes
            // 192.168.0.1.
            IPAddress ipAddressObj = new IPAddress(ipAddress);
            contents = contents.Replace("%5", ipAddressObj.ToString());
            contents = contents.Replace("%6", etkPortNo);

            // Each type in the map has its own DEVICE_TYPE value here; the map lookup in
            // Initialize stops any other type before this point.
            if (_deviceType == EDeviceType.Unknown)
            {
                contents = contents.Replace("%7", "0x2200");
            }
            else if (_deviceType == EDeviceType.XETK)
            {
                contents = contents.Replace("%7", "0x5000");
            }
            else if (_deviceType == EDeviceType.FETK)
            {
                contents = contents.Replace("%7", "0x5100");
            }
            else if (_deviceType == EDeviceType.ML_COMx4)
            {
                contents = contents.Replace("%7", "0x5300");
            }
            else if (_deviceType == EDeviceType.ML_COMx4A)
            {
                contents = contents.Replace("%7", "0x5400");
            }
            else if (_deviceType == EDeviceType.ML_COMx2R)
            {
                contents = contents.Replace("%7", "0x5301FF00");
            }

            // Only FETK and ML_COMx4A get a DEVICE_ID line; for the others the last line of the
            // file is empty.
            if (_deviceType == EDeviceType.FETK ||
                _deviceType == EDeviceType.ML_COMx4A)
            {
                contents = contents.Replace("%8", "DEVICE_ID=" + feTkPortID);
            }
            else
            {
                contents = contents.Replace("%8", "");
            }

            // ML_ECU_ID gets the ECU index for every type and stays empty without a device.
            contents = contents.Replace("%9", mlEcuIndex);
            return contents;
        }

        /// <summary>
        /// Retrieves information about the device
        /// </summary>
        /// <returns>true if the device info could be retrieved</returns>
        public bool GetDeviceInfo()
        {
            // The data manager has no device to query, so success is reported without a request.
            if (_device == null)
                return true;

            if (_driverAccess == null)
                return false;

            string filepath = FunctionLibrary.TempFiles.GetDeviceInfoFilePath();

            System.Xml.XmlDocument configurationXml = new System.Xml.XmlDocument();
            configurationXml.LoadXml(DEVICE_INFO_TEMPLATE);
            configurationXml.Save(filepath);

            // For a 40-character path the request is 45 bytes: the service ID in bytes 0 to 3, the
            // length in byte 4 and the path from byte 5.
            int requestSize = filepath.Length + 1 + 4; //4 bytes for the service ID, 1 byte for filepath length and the rest for the file path
            byte[] request = new byte[requestSize];
            int index = 0;

            // BitConverter lays the ID out in the machine's byte order.
            byte[] bytes = BitConverter.GetBytes(Asap1bServices.XCT_GET_DEVICE_INFO);		// 4 bytes
            ArrayConverter.CopyBuffer(bytes, request, ref index);

            request[index++] = (byte)(filepath.Length);		// 1 byte

            bytes = System.Text.Encoding.ASCII.GetBytes(filepath);		// n bytes
            ArrayConverter.CopyBuffer(bytes, request, ref index);

            // The first four bytes of the reply are read as the return code; GeneralAsapService
            // may replace this array with the one the driver returns.
            byte[] response = new byte[4];
            GeneralAsapService(ref request, ref response);

            uint returnCode = BitConverter.ToUInt32(response, 0);

            // Only code 1 counts as success; a failed call that logs its error leaves the zeroed
            // buffer, which reads as 0 and takes the failure branch.
            if (returnCode == 1)
            {
                configurationXml = new System.Xml.XmlDocument();
                // Reloads the file from the path sent in the request; uint.Parse throws on an
                // element that is still empty or not numeric.
                configurationXml.Load(filepath);
                System.Xml.XmlNode rootNode = configurationXml.SelectSingleNode("DeviceInfo");
                _baseId = uint.Parse(rootNode.SelectSingleNode("BaseId").InnerText);
                _extensionId = uint.Parse(rootNode.SelectSingleNode("ExtensionId").InnerText);
                _hardwareName = rootNode.SelectSingleNode("HardwareName").InnerText;

                ServiceProxy.Logging.AddEntry(
                    string.Format("Found device: Base ID: {0}, Extension ID: {1}, Name: {2}", _baseId, _extensionId, _hardwareName), DORSAVEL.XCT.ASC.Logging.LoggingLevel.Information);

                return true;
            }
            else
            {
                ServiceProxy.Logging.AddResourceEntry("Text.Hardware.DeviceInfoRetrievalFailed", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Normal);
            }

            return false;
        }

        /// <summary>
        /// Retrieves the connection state from Asap1bAccess
        /// </summary>
        /// <returns>true, if the connection state has changed</returns>
        public bool UpdateConnectionState()
        {
            // Returns false only without a driver; every other path, including a failed query,
            // reports true.
            if (_driverAccess == null)
                return false;

            Interop.Asap1bAccess.EConnectionStatus deviceState, connectionState;

            string alias;
            try
            {
                _driverAccess.GetConnectionStatus(out deviceState, out connectionState, out alias);
            }
            catch (Exception exc)
            {
                // Workaround for ticket 48407, ASAP1b must handle situation when HIL is restarted without restarting XETK
                ServiceProxy.Logging.AddEntry(exc.Message, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Information);
                // A failed status query is logged and marks the device Unknown instead of
                // propagating.
                _device.ConnectionStatus = DeviceStatus.Unknown;
                return true;
            }

            // Only CONNECTION_STATUS_READY counts as connected; any other device state leaves the
            // alias to decide between Available and Unknown.
            if (deviceState == Interop.Asap1bAccess.EConnectionStatus.CONNECTION_STATUS_READY)
            {
                _device.ConnectionStatus = DeviceStatus.Connected;
            }
            else
            {
                // At the moment, we have no means of finding out if the device is actually busy.
                // Therefore, we assume that the device is available unless we have the alias
                // of the device which indicates that there is another XCT instance or the configuration
                // activity that communicates with the device.
                if (string.IsNullOrEmpty(alias))
                    _device.ConnectionStatus = DeviceStatus.Available;
                else
                    _device.ConnectionStatus = DeviceStatus.Unknown;
            }

            return true;
        }

        /// <summary>
        /// Initializes the Asap1b device
        /// </summary>
        /// <returns>true if the Asap1b device was successfully initialized</returns>
        private bool InitializeAsap1bDevice()
        {
            try
            {
                // Without a device the session ID is empty and the driver is created offline,
                // since online is passed as _device != null.
                string sessionID = _device != null ? _device.SessionID : "";

                // A driver handed to the constructor is kept as is.
                if (_driverAccess == null)
                {
                    Asap1bAccessWrapper asap1bWrapper = Asap1bAccessWrapper.Instance;
                    _driverAccess = asap1bWrapper.CreateNewA1bDriver(_strDriverName, _iniFileName, FunctionLibrary.OhiDataTransformer.GenerateTpBlob(sessionID), _device != null);
                }
            }
            catch (Exception exc)
            {
                // Any exception during creation leaves no driver and reports failure after logging
                // the message.
                _driverAccess = null;

                ServiceProxy.Logging.AddEntry(exc.Message, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Information);

                return false;
            }

            if (_driverAccess != null)
            {
                ServiceProxy.Logging.AddEntry("Created Asap1b device!", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Information);

                return true;
            }
            else
            {
                ServiceProxy.Logging.AddResourceEntry("Text.Hardware.A1bDriverCreationError", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Normal);
            }

            return false;
        }

        /// <summary>
        /// Sends an Asap1b service to the device
        /// </summary>
        /// <param name="input">input data of the service</param>
        /// <param name="output">output data of the service</param>
        /// <returns>true if the service was successfully executed</returns>
        public bool GeneralAsapService(ref byte[] input, ref byte[] output)
        {
            // Defaults to logging errors and returning false, not throwing.
            return GeneralAsapService(ref input, ref output, true);
        }

        /// <summary>
        /// Sends an Asap1b service to the device
        /// </summary>
        /// <param name="input">input data of the service</param>
        /// <param name="output">output data of the service</param>
        /// <returns>true if the service was successfully executed</returns>
        public bool GeneralAsapService(ref byte[] input, ref byte[] output, bool logErrors)
        {
            bool success = false;

            if (_driverAccess == null)
                return success;

            // The driver takes both buffers as ref object, so they are passed as object references
            // and the output object it returns is cast back to byte[].
            object inputData = input;
            object outputData = output;

            try
            {
                _driverAccess.GeneralA1bService(ref inputData, ref outputData);
                output = (byte[])outputData;
                success = true;
            }
            catch (Exception e)
            {
                // With logErrors, the exception and any driver error text are logged and false is
                // returned. Without it the call throws: an ApplicationException carrying the
                // driver's last error, with newlines turned into "; ", or else the original
                // exception.
                if (logErrors)
                {
                    ServiceProxy.Logging.AddEntry(e.Message, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Information);

                    if (_driverAccess.HasLastError())
                    {
                        string error = _driverAccess.GetLastError().Replace("\n", "; ");
                        ServiceProxy.Logging.AddEntry(error, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Normal);
                    }
                }
                else
                {
                    if (_driverAccess.HasLastError())
                    {
                        string error = _driverAccess.GetLastError().Replace("\n", "; ");
                        throw new System.ApplicationException(error, e);
                    }
                    else
                        throw;
                }
            }

            return success;
        }

        /// <summary>
        /// Obtains and returns the HW info of the device
        /// </summary>
        /// <returns>A collection of strings containing the HW info of the device</returns>
        public IDictionary<int, string> GetHwInfo()
        {
            // Key 1 holds the bootloader version, 2 to 8 the HWInfos, 9 to 11 the additional info
            // and 12 to 13 the ECU block. The first two steps advance offset by their enum size,
            // but empty additional info leaves offset unchanged, so the ECU block starts at 9.
            Dictionary<int, string> result = new Dictionary<int, string>();
            int offset = 0;

            AddHwInfo(result, ref offset);
            AddAdditionalHwInfo(result, ref offset);
            AddEcuInfoBlock(result, ref offset);

            return result;
        }

        private void AddHwInfo(Dictionary<int, string> result, ref int offset)
        {
            HWInfos[] values = (HWInfos[])Enum.GetValues(typeof(HWInfos));

            string versionString;
            // The array must hold at least seven values, one per HWInfos index.
            int[] hwInfo = _driverAccess.GetHwInfo(out versionString);

            result.Add(1, versionString); //bootloader

            foreach (HWInfos info in values)
            {
                int index = (int)info;
                // EcuResetBehavior keeps its signed text while the others are shown unsigned, so a
                // raw -1 reads "-1" here but "4294967295" for the other entries.
                if (info == HWInfos.EcuResetBehavior)
                {
                    result.Add(index + HwInfoStartOffset + offset, hwInfo[index].ToString());
                }
                else
                {
                    result.Add(index + HwInfoStartOffset + offset, ((uint)hwInfo[index]).ToString());
                }
            }

            // Seven HWInfos values move the keys of the next block to start at 9.
            offset += values.Length;
        }

        private void AddAdditionalHwInfo(Dictionary<int, string> result, ref int offset)
        {
            string[] additionalHwInfo = _driverAccess.GetAdditionalHwInfo();

            if (additionalHwInfo.Length == 0)
            {
                // This happens when PDI protocol version is not supported by the device
                return;
            }

            AdditionalHWInfos[] values = (AdditionalHWInfos[])Enum.GetValues(typeof(AdditionalHWInfos));

            foreach (AdditionalHWInfos info in values)
            {
                int index = (int)info;
                // A shorter array leaves out the missing keys, yet offset still advances by all
                // three.
                if (additionalHwInfo.Length > index)
                {
                    result.Add(index + offset + HwInfoStartOffset, additionalHwInfo[index]);
                }
            }

            offset += values.Length;
        }

        private void AddEcuInfoBlock(Dictionary<int, string> result, ref int offset)
        {
            int[] values = _driverAccess.GetEcuInfoBlock(); 
            
            // A null or empty block adds nothing.
            if (values == null || values.Length == 0)
            {
                return;
            }

            InfoBlock[] infos = (InfoBlock[])Enum.GetValues(typeof(InfoBlock));

            foreach (InfoBlock info in infos)
            {
                int index = (int)info;
                if (values.Length > index)
                {
                    // After both earlier blocks, AccDataAddress lands at key 12 and
                    // SafetyMailboxAddress at 13; after empty additional info they land at 9 and
                    // 10.
                    result.Add(index + offset + HwInfoStartOffset, ((uint)values[index]).ToString());
                }
            }

            offset = infos.Length;
        }

        public IHwLoggingEvent[] GetHwLoggingEvents()
        {
            uint[] timestamps, eventIDs;
            string[] names;

            // The three arrays are parallel, and entries are paired by position up to the number
            // of timestamps.
            _driverAccess.GetHwLoggingEvents(out timestamps, out eventIDs, out names);

            List<IHwLoggingEvent> hwLoggingEvents = new List<IHwLoggingEvent>();

            for (int i = 0; i < timestamps.Length; i++)
            {
                hwLoggingEvents.Add(new HwLoggingEvent(timestamps[i], eventIDs[i], names[i]));
            }

            return hwLoggingEvents.ToArray();
        }

        /// <summary>
        /// Obtains and returns the HW state of the device
        /// </summary>
        /// <returns>A collection of strings containing the HW state of the device</returns>
        public IDictionary<int, string> GetHwState()
        {
            Dictionary<int, string> result = new Dictionary<int, string>();

            string mailboxID;
            // The array needs at least nine values; from the handshake entry on, the array index
            // runs one behind the enum value because the mailbox string fills that slot.
            int[] values = _driverAccess.GetHwState(out mailboxID);

            result.Add((int)HWStates.HWState_EcuPage + 1, values[0].ToString());
            result.Add((int)HWStates.HWState_PageInitialization + 1, values[1].ToString());
            result.Add((int)HWStates.HWState_Ignition + 1, values[2].ToString());
            result.Add((int)HWStates.HWState_StandbyPower + 1, values[3].ToString());
            result.Add((int)HWStates.HWState_PowerFailFlag + 1, values[4].ToString());
            result.Add((int)HWStates.HWState_EcuReset + 1, values[5].ToString());
            result.Add((int)HWStates.HWState_EcuHandshakeStatus + 1, mailboxID);
            result.Add((int)HWStates.HWState_TraceInterfaceState + 1, values[6].ToString());
            result.Add((int)HWStates.HWState_SerialInterfaceState + 1, values[7].ToString());
            // The last value is stored under the NumElements key, 10.
            result.Add((int)HWStates.HWState_NumElements + 1, values[8].ToString());

            return result;
        }

        public void ResetXetk()
        {
            _driverAccess.ResetXetk(0);
        }


        public IDictionary<int, object> GetHwEvents()
        {
            Dictionary<int, object> result = new Dictionary<int, object>();

            int eventType = 0;
            string payload = null;
            _driverAccess.GetHwEvents(out eventType, out payload);

            // Key 1 always holds the event type; key 2 appears only for a non-empty payload.
            result.Add(1, eventType);
            if (!string.IsNullOrEmpty(payload))
            {
                result.Add(2, payload);
            }

            return result;
        }

        /// <summary>
        /// Manual activation of the calibration wakeup service
        /// </summary>
        /// <param name="pinEnabled"></param>
        /// <param name="patternAddress"></param>
        /// <param name="pattern"></param>
        /// <param name="ecuTimeout"></param>
        /// <returns>success</returns>
        public bool CalibrationWakeup(bool pinEnabled, ulong patternAddress = 0, ulong pattern = 0, uint ecuTimeout = 0)
        {
            // The flag is passed as 1 or 0, and the other arguments are cast to int for the driver
            // call.
            return _driverAccess.CalibrationWakeup(pinEnabled ? 1 : 0, (int)patternAddress, (int)pattern, (int)ecuTimeout);
        }

        public bool GetDeviceCapability(string capability)
        {
            return _driverAccess.GetDeviceCapability(capability);
        }

        public void GetDebugInfo(uint key, uint subKey, out uint address, out uint size)
        {
            _driverAccess.GetDebugInfo(key, subKey, out address, out size);
        }
    }
}
