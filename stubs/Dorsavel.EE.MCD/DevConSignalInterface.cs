// Stand-in for Dorsavel.EE.MCD.Filter.DeviceConfig (DevConSignalInterface, SignalInfo and its enums): collects the
// signal records and writes them to a binary signal-info file. The file layout is the stand-in's own: "SIGI", a
// version, the record count, then per record the name, address, location, size, type, definition mode, sample rate
// group, bit mask, default rasters, definitions and the signal's blob (each list as a count and its items).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dorsavel.EE.MCD.Filter.DeviceConfig
{
    public enum ESignalInfoComSize
    {
        eSIGNAL_INFO_SIZE_UNKNOWN = 0
    }

    public enum ESignalInfoComType
    {
        eSIGNAL_INFO_TYPE_UNKNOWN = 0
    }

    public enum ERasterDefinitionMode
    {
        eRASTER_DEFINITION_MODE_UNKNOWN = 0
    }

    public enum ESignalInfoComLocation
    {
        eSIGNAL_INFO_LOCATION_UNKNOWN = 0,
        eSIGNAL_INFO_LOCATION_EXRAM = 1,
        eSIGNAL_INFO_LOCATION_VFLASH = 2
    }

    public struct SignalInfo
    {
        public string Name;
        public uint Address;
        public ESignalInfoComLocation Location;
        public ESignalInfoComSize SizeOfDatatype;
        public ESignalInfoComType DataType;
        public ERasterDefinitionMode DefinitionMode;
        public uint SampleRateGroupId;
        public uint BitMask;
        public uint[] DefaultRasters;
        public uint[] Definitions;
        public byte[] Blob;
    }

    public class DevConSignalInterface
    {
        private readonly List<SignalInfo> _signals;

        public DevConSignalInterface(int signalCount)
        {
            _signals = new List<SignalInfo>(signalCount);
        }

        public void ClearSignal(ref SignalInfo info)
        {
            info = new SignalInfo { Name = string.Empty, DefaultRasters = new uint[0], Definitions = new uint[0], Blob = new byte[0] };
        }

        public void AddSignal(SignalInfo info)
        {
            _signals.Add(info);
        }

        public void WriteSignalConfig(string fileName)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(fileName), Encoding.UTF8))
            {
                writer.Write(Encoding.ASCII.GetBytes("SIGI"));
                writer.Write((uint)1);
                writer.Write(_signals.Count);
                foreach (SignalInfo info in _signals)
                {
                    writer.Write(info.Name ?? string.Empty);
                    writer.Write(info.Address);
                    writer.Write((ushort)info.Location);
                    writer.Write((ushort)info.SizeOfDatatype);
                    writer.Write((ushort)info.DataType);
                    writer.Write((ushort)info.DefinitionMode);
                    writer.Write(info.SampleRateGroupId);
                    writer.Write(info.BitMask);
                    WriteList(writer, info.DefaultRasters);
                    WriteList(writer, info.Definitions);
                    byte[] blob = info.Blob ?? new byte[0];
                    writer.Write(blob.Length);
                    writer.Write(blob);
                }
            }
        }

        private static void WriteList(BinaryWriter writer, uint[] values)
        {
            values = values ?? new uint[0];
            writer.Write(values.Length);
            foreach (uint value in values)
            {
                writer.Write(value);
            }
        }
    }
}
