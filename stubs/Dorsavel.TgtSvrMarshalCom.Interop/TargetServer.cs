// Stand-in for the Target Server COM interop (TSIChannelClass and the channel, ASAP1b device, blob and device
// description interfaces). No target server or driver is behind it: the channel keeps what it is sent (channel
// name, driver, INI file, device name, TP blob bytes, whether the device exists on the server) so a host can read it
// back from TSIChannelClass.LastChannel.
using System;
using System.Collections.Generic;

namespace Dorsavel.TargetServer.MarshalCom
{
    public interface ITSIChannel
    {
        void createCommunicationChannel(string channelName);
        ITSIAsap1bDevice createAsap1bDevice(string driverDll, string iniFile);
        void closeCommunicationChannel();
    }

    public interface ITSIAsap1bDevice
    {
        object getDescription();
        object getTPBlob();
        void createOnTS();
        void deleteOnTS();
    }

    public interface ITSDeviceDescription
    {
        void setName(string name);
    }

    public interface ITSAsap1bBlob
    {
        void addBytes(byte[] data);
    }

    public class TSIChannelClass : ITSIChannel
    {
        public static TSIChannelClass LastChannel { get; private set; }

        public string ChannelName { get; private set; }
        public bool IsOpen { get; private set; }
        public List<TSAsap1bDevice> Devices { get; } = new List<TSAsap1bDevice>();

        public TSIChannelClass()
        {
            LastChannel = this;
        }

        public void createCommunicationChannel(string channelName)
        {
            ChannelName = channelName;
            IsOpen = true;
        }

        public ITSIAsap1bDevice createAsap1bDevice(string driverDll, string iniFile)
        {
            if (!IsOpen)
            {
                throw new InvalidOperationException("No communication channel is open.");
            }
            TSAsap1bDevice device = new TSAsap1bDevice(driverDll, iniFile);
            Devices.Add(device);
            return device;
        }

        public void closeCommunicationChannel()
        {
            IsOpen = false;
        }
    }

    public class TSAsap1bDevice : ITSIAsap1bDevice, ITSDeviceDescription, ITSAsap1bBlob
    {
        private readonly List<byte> _tpBlob = new List<byte>();

        public TSAsap1bDevice(string driverDll, string iniFile)
        {
            DriverDll = driverDll;
            IniFile = iniFile;
        }

        public string DriverDll { get; }
        public string IniFile { get; }
        public string Name { get; private set; }
        public byte[] TPBlob { get { return _tpBlob.ToArray(); } }
        public bool IsCreatedOnTS { get; private set; }

        public object getDescription() { return this; }
        public object getTPBlob() { return this; }
        public void setName(string name) { Name = name; }
        public void addBytes(byte[] data) { _tpBlob.AddRange(data); }

        public void createOnTS()
        {
            IsCreatedOnTS = true;
        }

        public void deleteOnTS()
        {
            IsCreatedOnTS = false;
        }
    }
}
