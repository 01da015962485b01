// Stand-in for the ASAP1b driver access of Interop.Asap1bAccess (DriverAccessManagerClass and the
// IDriverAccess it creates): a driver addresses the stand-in device its ini file names and carries out the
// device services on that device's kept state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Interop.Asap1bAccess
{
    public class DriverAccessManagerClass : IDriverAccessManager
    {
        public IDriverAccess CreateDriverAccess(string driverName, string iniFileName)
        {
            if (!File.Exists(iniFileName))
            {
                throw new FileNotFoundException("Driver configuration not found", iniFileName);
            }
            return new DriverAccess(driverName, File.ReadAllLines(iniFileName));
        }
    }

    internal class DriverAccess : IDriverAccess
    {
        // service IDs of the device services
        private const uint EcuReset = 0x205, EcuResetStatus = 0x206, GetIpSettings = 0x207, SetIpSettings = 0x208,
            SwitchPage = 0x209, GetPage = 0x20A, Upload = 0x20B, Download = 0x20C, DeviceInfo = 0x20E,
            DownloadHexFile = 0x20F, ReadMemory = 0x210, WriteMemory = 0x211, GetDefaultIpSettings = 0x212,
            DownloadFlash = 0x213, UploadFlash = 0x214, XcpDeviceConfiguration = 0x216;
        private const uint Success = 1, Failure = 0;

        // IDs of the device log events
        internal const uint EventReset = 1, EventPage = 2, EventIp = 3, EventAlias = 4, EventWakeup = 5,
            EventConfiguration = 6, EventFlash = 7, EventReboot = 8;

        private readonly string _driverName;
        private readonly Dictionary<string, string> _ini = new Dictionary<string, string>();
        private bool _connected;
        private byte[] _tpBlob;
        private string _lastError;

        internal DriverAccess(string driverName, string[] iniLines)
        {
            _driverName = driverName;
            foreach (string line in iniLines)
            {
                int pos = line.IndexOf('=');
                if (pos > 0)
                {
                    _ini[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Trim();
                }
            }
        }

        private string Ini(string key)
        {
            string value;
            return _ini.TryGetValue(key, out value) ? value : "";
        }

        /// <summary>
        /// The device of the ini file, read afresh so state written by other drivers is seen; null for a
        /// driver without a device (offline services only).
        /// </summary>
        private StandInDevice Device
        {
            get
            {
                int deviceId;
                int.TryParse(Ini("DEVICE_ID"), out deviceId);
                return StandInDevice.Find(Ini("SYSTEM_ADDRESS"), deviceId);
            }
        }

        private StandInDevice ConnectedDevice
        {
            get
            {
                if (!_connected)
                {
                    throw Fail("Driver " + _driverName + " is not connected");
                }
                StandInDevice device = Device;
                if (device == null)
                {
                    throw Fail("Device " + Ini("SYSTEM_ADDRESS") + " does not answer at " + Ini("SYSTEM_IP_ADDRESS"));
                }
                return device;
            }
        }

        private Exception Fail(string message)
        {
            _lastError = message;
            return new InvalidOperationException(message);
        }

        #region Connection
        public void SetTPBlobBytes(object data)
        {
            _tpBlob = (byte[])data;
        }

        public void ConnectToDriver(bool online)
        {
            if (online && Device == null)
            {
                throw Fail("Device " + Ini("SYSTEM_ADDRESS") + " not found");
            }
            _connected = true;
        }

        public void ReleaseDriver()
        {
            _connected = false;
        }

        public bool HasLastError()
        {
            return !string.IsNullOrEmpty(_lastError);
        }

        public string GetLastError()
        {
            string error = _lastError;
            _lastError = null;
            return error;
        }

        public void GetConnectionStatus(out EConnectionStatus deviceState, out EConnectionStatus connectionState, out string alias)
        {
            StandInDevice device = Device;
            if (device == null)
            {
                throw Fail("Device " + Ini("SYSTEM_ADDRESS") + " does not answer");
            }
            connectionState = _connected ? EConnectionStatus.CONNECTION_STATUS_READY : EConnectionStatus.CONNECTION_STATUS_NOT_READY;
            deviceState = connectionState;
            // no other client holds the device
            alias = "";
        }
        #endregion

        #region General service
        public void GeneralA1bService(ref object inputData, ref object outputData)
        {
            byte[] input = (byte[])inputData;
            uint service = BitConverter.ToUInt32(input, 0);
            int idx = 4;
            byte[] output;

            switch (service)
            {
                case XcpDeviceConfiguration:
                    output = CreateXcpDeviceConfiguration(input, ref idx);
                    break;
                case DeviceInfo:
                    output = WriteDeviceInfo(ConnectedDevice, ReadString(input, ref idx));
                    break;
                default:
                    output = DeviceService(ConnectedDevice, service, input, ref idx);
                    break;
            }
            outputData = output;
        }

        private byte[] DeviceService(StandInDevice device, uint service, byte[] input, ref int idx)
        {
            switch (service)
            {
                case Download:
                    {
                        ReadString(input, ref idx);
                        string file = ReadString(input, ref idx);
                        Directory.CreateDirectory(device.StateFolder);
                        File.Copy(file, device.ConfigurationFile, true);
                        device.Set("configurationSource", file);
                        device.LogEvent(EventConfiguration, "Configuration downloaded");
                        return Result(Success);
                    }
                case Upload:
                    {
                        ReadString(input, ref idx);
                        string file = ReadString(input, ref idx);
                        if (!File.Exists(device.ConfigurationFile))
                        {
                            throw Fail("No configuration has been downloaded to device " + device.SerialNumber);
                        }
                        File.Copy(device.ConfigurationFile, file, true);
                        return Result(Success);
                    }
                case DownloadFlash:
                    {
                        Directory.CreateDirectory(device.FlashFolder);
                        foreach (string file in ReadStrings(input, idx))
                        {
                            File.Copy(file, Path.Combine(device.FlashFolder, Path.GetFileName(file)), true);
                        }
                        device.LogEvent(EventFlash, "Flash configuration downloaded");
                        return Result(Success);
                    }
                case UploadFlash:
                    {
                        uint result = Success;
                        foreach (string file in ReadStrings(input, idx))
                        {
                            string kept = Path.Combine(device.FlashFolder, Path.GetFileName(file));
                            if (File.Exists(kept))
                            {
                                File.Copy(kept, file, true);
                            }
                            else
                            {
                                result = Failure;
                            }
                        }
                        return Result(result);
                    }
                case EcuReset:
                    {
                        byte mode = input[idx];
                        device.Set("ecuReset", mode.ToString());
                        device.Set("resetEvent", "1");
                        device.LogEvent(EventReset, "ECU reset mode " + mode);
                        return Result(Success);
                    }
                case EcuResetStatus:
                    {
                        byte[] output = new byte[8];
                        BitConverter.GetBytes(uint.Parse(device.Get("ecuReset", "0"))).CopyTo(output, 0);
                        return output;
                    }
                case SwitchPage:
                    {
                        byte page = input[idx];
                        device.Set("page", page.ToString());
                        device.LogEvent(EventPage, "Switched to page " + page);
                        return Result(Success);
                    }
                case GetPage:
                    {
                        byte[] output = Result(Success, 1);
                        output[4] = byte.Parse(device.Get("page", "0"));
                        return output;
                    }
                case GetIpSettings:
                    return IpSettings(device.IPAddress, device.SubnetMask, device.FixedIP);
                case GetDefaultIpSettings:
                    return IpSettings(device.DefaultIPAddress, device.DefaultSubnetMask, true);
                case SetIpSettings:
                    {
                        device.Set("ipAddress", ReadAddress(input, idx).ToString());
                        device.Set("subnetMask", ReadAddress(input, idx + 4).ToString());
                        device.Set("fixed", (input[idx + 8] == 1).ToString());
                        device.LogEvent(EventIp, "IP settings " + device.IPAddress + "/" + device.SubnetMask + (device.FixedIP ? " fixed" : " DHCP"));
                        return Result(Success);
                    }
                case ReadMemory:
                case WriteMemory:
                    {
                        uint address = BitConverter.ToUInt32(input, idx);
                        uint size = BitConverter.ToUInt32(input, idx + 4);
                        byte page = input[idx + 8], space = input[idx + 9];
                        if (service == WriteMemory)
                        {
                            byte[] data = new byte[size];
                            Array.Copy(input, idx + 11, data, 0, size);
                            device.WriteMemory(page, space, address, data);
                            return Result(Success);
                        }
                        byte[] output = Result(Success, (int)size);
                        device.ReadMemory(page, space, address, size).CopyTo(output, 4);
                        return output;
                    }
                case DownloadHexFile:
                    {
                        byte page = input[idx++];
                        return Result(LoadHexFile(device, page, ReadString(input, ref idx)) ? Success : Failure);
                    }
                default:
                    throw Fail(string.Format("Service 0x{0:X} is not supported", service));
            }
        }

        /// <summary>
        /// Writes the Intel HEX records (data, extended linear and segment address) of the file into the page.
        /// </summary>
        private static bool LoadHexFile(StandInDevice device, byte page, string file)
        {
            if (!File.Exists(file))
            {
                return false;
            }
            uint baseAddress = 0;
            foreach (string line in File.ReadAllLines(file))
            {
                if (!line.StartsWith(":") || line.Length < 11)
                {
                    continue;
                }
                byte[] record = Enumerable.Range(0, (line.Length - 1) / 2).Select(i => Convert.ToByte(line.Substring(1 + i * 2, 2), 16)).ToArray();
                int count = record[0];
                uint offset = (uint)(record[1] << 8 | record[2]);
                switch (record[3])
                {
                    case 0:
                        device.WriteMemory(page, 0, baseAddress + offset, record.Skip(4).Take(count).ToArray());
                        break;
                    case 2:
                        baseAddress = (uint)(record[4] << 8 | record[5]) << 4;
                        break;
                    case 4:
                        baseAddress = (uint)(record[4] << 8 | record[5]) << 16;
                        break;
                }
            }
            return true;
        }

        private static byte[] WriteDeviceInfo(StandInDevice device, string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            XmlNode root = doc.SelectSingleNode("DeviceInfo");
            root.SelectSingleNode("BaseId").InnerText = StandInDevice.Number(device.Setting("baseId", "0")).ToString();
            root.SelectSingleNode("ExtensionId").InnerText = StandInDevice.Number(device.Setting("extensionId", "0")).ToString();
            root.SelectSingleNode("HardwareName").InnerText = device.Setting("hardwareName", "");
            doc.Save(file);
            return Result(Success);
        }

        /// <summary>
        /// Offline service: turns the standard XCP configuration request file into the XCP device configuration
        /// file, with the session ID of the request.
        /// </summary>
        private static byte[] CreateXcpDeviceConfiguration(byte[] input, ref int idx)
        {
            string session = ReadString(input, ref idx);
            string inpath = ReadString(input, ref idx);
            string outpath = ReadString(input, ref idx);

            var request = new XmlDocument();
            request.Load(inpath);
            XmlElement source = request.DocumentElement;
            if (source == null || source.Name != "StandardXCPConfig")
            {
                return Result(Failure);
            }

            var result = new XmlDocument();
            XmlElement root = result.CreateElement("XCP_DEVICE_CONFIGURATION");
            root.SetAttribute("SESSION_ID", session);
            result.AppendChild(root);
            foreach (XmlNode child in source.ChildNodes)
            {
                root.AppendChild(result.ImportNode(child, true));
            }
            result.Save(outpath);
            return Result(Success);
        }

        private static byte[] IpSettings(System.Net.IPAddress address, System.Net.IPAddress mask, bool isFixed)
        {
            byte[] output = Result(Success, 9);
            WriteAddress(address, output, 4);
            WriteAddress(mask, output, 8);
            output[12] = isFixed ? (byte)1 : (byte)0;
            return output;
        }

        // Addresses go over the wire lowest octet first.
        private static void WriteAddress(System.Net.IPAddress address, byte[] buffer, int offset)
        {
            byte[] bytes = address.GetAddressBytes();
            Array.Reverse(bytes);
            bytes.CopyTo(buffer, offset);
        }

        private static System.Net.IPAddress ReadAddress(byte[] buffer, int offset)
        {
            byte[] bytes = new byte[4];
            Array.Copy(buffer, offset, bytes, 0, 4);
            Array.Reverse(bytes);
            return new System.Net.IPAddress(bytes);
        }

        private static byte[] Result(uint result, int extra = 0)
        {
            byte[] output = new byte[4 + extra];
            BitConverter.GetBytes(result).CopyTo(output, 0);
            return output;
        }

        private static string ReadString(byte[] input, ref int idx)
        {
            int length = input[idx++];
            string text = Encoding.GetEncoding(28591).GetString(input, idx, length);
            idx += length;
            return text;
        }

        private static List<string> ReadStrings(byte[] input, int idx)
        {
            var strings = new List<string>();
            while (idx < input.Length)
            {
                strings.Add(ReadString(input, ref idx));
            }
            return strings;
        }
        #endregion

        #region Hardware information, state and events
        public int[] GetHwInfo(out string versionString)
        {
            StandInDevice device = ConnectedDevice;
            versionString = device.Setting("bootloaderVersion", "1.0.0");
            return new[]
            {
                (int)BitConverter.ToUInt32(device.DefaultIPAddress.GetAddressBytes(), 0),
                (int)BitConverter.ToUInt32(device.DefaultSubnetMask.GetAddressBytes(), 0),
                (int)StandInDevice.Number(device.Setting("firmwareVersion", "0x010000")),
                (int)StandInDevice.Number(device.Setting("epldVersion", "0x0100")),
                (int)StandInDevice.Number(device.Setting("hdcVersion", "0x0100")),
                (int)StandInDevice.Number(device.Setting("manufacturingId", "0")),
                (int)StandInDevice.Number(device.Setting("ecuResetBehavior", "0"))
            };
        }

        /// <summary>
        /// File name, path and EPK of the downloaded configuration; empty before the first download and for a
        /// device whose settings name no EPK (its protocol has no such information).
        /// </summary>
        public string[] GetAdditionalHwInfo()
        {
            StandInDevice device = ConnectedDevice;
            if (!File.Exists(device.ConfigurationFile) || device.Setting("epk", "") == "")
            {
                return new string[0];
            }
            string source = device.Get("configurationSource", "");
            return new[] { Path.GetFileName(source), source == "" ? "" : Path.GetDirectoryName(source), device.Setting("epk", "") };
        }

        /// <summary>
        /// The ECU's ACC data and safety mailbox addresses; empty when the settings name neither (no ECU information).
        /// </summary>
        public int[] GetEcuInfoBlock()
        {
            StandInDevice device = ConnectedDevice;
            if (device.Setting("accDataAddress", "") == "" && device.Setting("safetyMailboxAddress", "") == "")
            {
                return new int[0];
            }
            return new[]
            {
                (int)StandInDevice.Number(device.Setting("accDataAddress", "0")),
                (int)StandInDevice.Number(device.Setting("safetyMailboxAddress", "0"))
            };
        }

        /// <summary>
        /// ECU page, page initialization, ignition, standby power, power fail, ECU reset, trace and serial
        /// interface state, element count; the mailbox tells the calibration wake-up.
        /// </summary>
        public int[] GetHwState(out string mailboxID)
        {
            StandInDevice device = ConnectedDevice;
            mailboxID = device.Get("wakeup", "");
            return new[]
            {
                int.Parse(device.Get("page", "0")),
                File.Exists(device.ConfigurationFile) ? 1 : 0,
                1,
                1,
                0,
                int.Parse(device.Get("ecuReset", "0")),
                0,
                0,
                9
            };
        }

        /// <summary>
        /// Event type 1 reports an ECU reset since the last call.
        /// </summary>
        public void GetHwEvents(out int eventType, out string payload)
        {
            StandInDevice device = ConnectedDevice;
            eventType = int.Parse(device.Get("resetEvent", "0"));
            payload = null;
            if (eventType != 0)
            {
                device.Set("resetEvent", "0");
            }
        }

        public void GetHwLoggingEvents(out uint[] timestamps, out uint[] eventIDs, out string[] names)
        {
            List<string[]> events = ConnectedDevice.TakeEvents();
            timestamps = events.Select(e => uint.Parse(e[0])).ToArray();
            eventIDs = events.Select(e => uint.Parse(e[1])).ToArray();
            names = events.Select(e => e[2]).ToArray();
        }

        /// <summary>
        /// Reboots the device: the ECU runs on page 0 without reset and wake-up; the driver must connect again.
        /// </summary>
        public void ResetXetk(int mode)
        {
            StandInDevice device = ConnectedDevice;
            device.Set("page", "0");
            device.Set("ecuReset", "0");
            device.Set("wakeup", "");
            device.LogEvent(EventReboot, "Device rebooted");
            _connected = false;
        }

        public bool CalibrationWakeup(int pinEnabled, int patternAddress, int pattern, int ecuTimeout)
        {
            StandInDevice device = ConnectedDevice;
            string wakeup = pinEnabled != 0 || patternAddress != 0
                ? string.Format("Wakeup pin={0} pattern 0x{1:X8}@0x{2:X8} timeout {3}", pinEnabled, pattern, patternAddress, ecuTimeout)
                : "";
            device.Set("wakeup", wakeup);
            device.LogEvent(EventWakeup, wakeup.Length > 0 ? "Calibration wakeup started" : "Calibration wakeup stopped");
            return true;
        }

        public bool GetDeviceCapability(string capability)
        {
            return ConnectedDevice.Setting("capabilities", "").Split(',').Contains(capability);
        }

        /// <summary>
        /// Address and size of the device log in the debug address space.
        /// </summary>
        public void GetDebugInfo(uint key, uint subKey, out uint address, out uint size)
        {
            address = StandInDevice.DebugLogAddress;
            size = (uint)ConnectedDevice.DebugLog.Length;
        }
        #endregion
    }
}
