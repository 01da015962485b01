// Stand-in for the device probes behind the ASAP1b driver stack (Interop.Asap1bAccess): the devices the
// settings file lists, each with the state it keeps (configuration, flash files, memory, page, reset, IP
// settings, alias, calibration wake-up, event log) in a folder of its own beside that file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace Interop.Asap1bAccess
{
    /// <summary>
    /// One device of the settings file and its kept state.
    /// </summary>
    internal class StandInDevice
    {
        internal const string SettingsVariable = "ASAP1B_STANDIN_SETTINGS";
        internal const string SettingsFileName = "Asap1bAccess.StandIn.xml";

        /// <summary>Address of the device log in the debug address space (1).</summary>
        internal const uint DebugLogAddress = 0x1000;

        private readonly XmlElement _settings;
        private readonly Dictionary<string, string> _state = new Dictionary<string, string>();

        internal string SerialNumber { get; private set; }
        internal string SystemSerialNumber { get; private set; }
        internal int FEtkPortID { get; private set; }
        internal string StateFolder { get; private set; }

        private StandInDevice(XmlElement settings, string stateRoot)
        {
            _settings = settings;
            SerialNumber = Setting("serialNumber", "");
            SystemSerialNumber = Setting("systemSerialNumber", SerialNumber);
            FEtkPortID = (int)Number(Setting("fetkPortId", "0"));
            StateFolder = Path.Combine(stateRoot, SerialNumber + (FEtkPortID != 0 ? "_" + FEtkPortID : ""));
            Load();
        }

        #region Settings file
        internal static string SettingsFile
        {
            get
            {
                string file = Environment.GetEnvironmentVariable(SettingsVariable);
                if (string.IsNullOrEmpty(file))
                {
                    file = Path.Combine(Path.GetDirectoryName(typeof(StandInDevice).Assembly.Location), SettingsFileName);
                }
                return file;
            }
        }

        internal static string StateRoot
        {
            get { return Path.ChangeExtension(SettingsFile, ".state"); }
        }

        /// <summary>
        /// All devices the settings file lists, with their kept state.
        /// </summary>
        internal static List<StandInDevice> LoadAll()
        {
            var devices = new List<StandInDevice>();
            string file = SettingsFile;
            if (!File.Exists(file))
            {
                return devices;
            }

            var doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement element in doc.SelectNodes("/Asap1bAccessStandIn/Device"))
            {
                devices.Add(new StandInDevice(element, StateRoot));
            }
            return devices;
        }

        /// <summary>
        /// The device a driver ini file addresses: by hardware serial, or by system serial and device ID.
        /// </summary>
        internal static StandInDevice Find(string systemAddress, int deviceId)
        {
            if (string.IsNullOrEmpty(systemAddress))
            {
                return null;
            }
            return LoadAll().FirstOrDefault(d => d.SerialNumber == systemAddress
                || (d.SystemSerialNumber == systemAddress && d.FEtkPortID == deviceId));
        }

        internal string Setting(string name, string defaultValue)
        {
            string value = _settings.GetAttribute(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        internal static long Number(string text)
        {
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return long.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return long.Parse(text, CultureInfo.InvariantCulture);
        }
        #endregion

        #region Kept state
        private string StateFile
        {
            get { return Path.Combine(StateFolder, "state.txt"); }
        }

        internal string ConfigurationFile
        {
            get { return Path.Combine(StateFolder, "configuration.xml"); }
        }

        internal string FlashFolder
        {
            get { return Path.Combine(StateFolder, "flash"); }
        }

        private void Load()
        {
            _state.Clear();
            if (File.Exists(StateFile))
            {
                foreach (string line in File.ReadAllLines(StateFile))
                {
                    int pos = line.IndexOf('=');
                    if (pos > 0)
                    {
                        _state[line.Substring(0, pos)] = line.Substring(pos + 1);
                    }
                }
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(StateFolder);
            File.WriteAllLines(StateFile, _state.Select(kv => kv.Key + "=" + kv.Value).ToArray());
        }

        internal string Get(string key, string defaultValue)
        {
            string value;
            return _state.TryGetValue(key, out value) ? value : defaultValue;
        }

        internal void Set(string key, string value)
        {
            _state[key] = value;
            Save();
        }

        /// <summary>
        /// Appends an entry to the device log: it is reported once by the logging event call and stays in
        /// the log the debug info points to.
        /// </summary>
        internal void LogEvent(uint eventId, string text)
        {
            Directory.CreateDirectory(StateFolder);
            uint timestamp = (uint)(DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalSeconds;
            File.AppendAllText(Path.Combine(StateFolder, "events.txt"), string.Format("{0};{1};{2}\n", timestamp, eventId, text));
            File.AppendAllText(Path.Combine(StateFolder, "device.log"), string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}\n", DateTime.Now, text));
        }

        /// <summary>
        /// Returns and removes the events logged since the last call.
        /// </summary>
        internal List<string[]> TakeEvents()
        {
            string file = Path.Combine(StateFolder, "events.txt");
            var events = new List<string[]>();
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Length > 0)
                    {
                        events.Add(line.Split(new[] { ';' }, 3));
                    }
                }
                File.Delete(file);
            }
            return events;
        }

        internal byte[] DebugLog
        {
            get
            {
                string file = Path.Combine(StateFolder, "device.log");
                return File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
            }
        }
        #endregion

        #region Network identity
        /// <summary>Current address: the fixed one written to the device, else the one of the settings file.</summary>
        internal IPAddress IPAddress
        {
            get { return IPAddress.Parse(Get("ipAddress", Setting("ipAddress", "127.0.0.2"))); }
        }

        internal IPAddress SubnetMask
        {
            get { return IPAddress.Parse(Get("subnetMask", Setting("subnetMask", "255.0.0.0"))); }
        }

        internal bool FixedIP
        {
            get { return bool.Parse(Get("fixed", (Setting("search", "Etk") == "Etk").ToString())); }
        }

        internal IPAddress DefaultIPAddress
        {
            get { return IPAddress.Parse(Setting("defaultIpAddress", Setting("ipAddress", "127.0.0.2"))); }
        }

        internal IPAddress DefaultSubnetMask
        {
            get { return IPAddress.Parse(Setting("defaultSubnetMask", Setting("subnetMask", "255.0.0.0"))); }
        }

        internal string Alias
        {
            get { return Get("alias", Setting("alias", "")); }
        }

        internal string MacAddress
        {
            get { return Setting("macAddress", ""); }
        }

        internal bool IpmMode
        {
            get { return Setting("search", "Etk") == "Ipm"; }
        }

        /// <summary>
        /// True when the device address lies in the subnet of the given adapter address.
        /// </summary>
        internal bool IsReachableFrom(IPAddress adapter, IPAddress mask)
        {
            byte[] adapterBytes = adapter.GetAddressBytes(), maskBytes = mask.GetAddressBytes(), deviceBytes = IPAddress.GetAddressBytes();
            if (adapterBytes.Length != 4 || maskBytes.Length != 4 || deviceBytes.Length != 4)
            {
                return false;
            }
            for (int i = 0; i < 4; i++)
            {
                if ((adapterBytes[i] & maskBytes[i]) != (deviceBytes[i] & maskBytes[i]))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Memory
        private const int BlockSize = 256;

        private string MemoryFile(byte page, byte space)
        {
            return Path.Combine(StateFolder, string.Format("memory_{0}_{1}.txt", space, page));
        }

        private Dictionary<uint, byte[]> LoadMemory(byte page, byte space)
        {
            var blocks = new Dictionary<uint, byte[]>();
            string file = MemoryFile(page, space);
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split(' ');
                    if (parts.Length == 2)
                    {
                        byte[] data = new byte[BlockSize];
                        for (int i = 0; i < BlockSize; i++)
                        {
                            data[i] = byte.Parse(parts[1].Substring(i * 2, 2), NumberStyles.HexNumber);
                        }
                        blocks[uint.Parse(parts[0], NumberStyles.HexNumber)] = data;
                    }
                }
            }
            return blocks;
        }

        /// <summary>
        /// Reads device memory; memory never written reads as 0xFF. In the debug address space (1) the
        /// device log lies at DebugLogAddress.
        /// </summary>
        internal byte[] ReadMemory(byte page, byte space, uint address, uint size)
        {
            var result = new byte[size];
            if (space == 1)
            {
                byte[] log = DebugLog;
                for (uint i = 0; i < size; i++)
                {
                    long pos = (long)address + i - DebugLogAddress;
                    result[i] = (pos >= 0 && pos < log.Length) ? log[pos] : (byte)0;
                }
                return result;
            }

            Dictionary<uint, byte[]> blocks = LoadMemory(page, space);
            for (uint i = 0; i < size; i++)
            {
                uint byteAddress = address + i;
                byte[] block;
                result[i] = blocks.TryGetValue(byteAddress / BlockSize, out block) ? block[byteAddress % BlockSize] : (byte)0xFF;
            }
            return result;
        }

        internal void WriteMemory(byte page, byte space, uint address, byte[] data)
        {
            Dictionary<uint, byte[]> blocks = LoadMemory(page, space);
            for (uint i = 0; i < data.Length; i++)
            {
                uint byteAddress = address + i;
                byte[] block;
                if (!blocks.TryGetValue(byteAddress / BlockSize, out block))
                {
                    block = Enumerable.Repeat((byte)0xFF, BlockSize).ToArray();
                    blocks[byteAddress / BlockSize] = block;
                }
                block[byteAddress % BlockSize] = data[i];
            }

            Directory.CreateDirectory(StateFolder);
            var text = new StringBuilder();
            foreach (var block in blocks.OrderBy(b => b.Key))
            {
                text.Append(block.Key.ToString("X8")).Append(' ').Append(BitConverter.ToString(block.Value).Replace("-", "")).Append('\n');
            }
            File.WriteAllText(MemoryFile(page, space), text.ToString());
        }
        #endregion
    }
}
