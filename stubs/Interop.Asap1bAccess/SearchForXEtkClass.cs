// Stand-in for the device search of Interop.Asap1bAccess (SearchForXEtkClass): finds the stand-in devices of
// the settings file whose address lies in the subnet of one of the adapter addresses given to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Interop.Asap1bAccess
{
    public class SearchForXEtkClass : ISearchForXEtk
    {
        private readonly List<KeyValuePair<IPAddress, IPAddress>> _adapters = new List<KeyValuePair<IPAddress, IPAddress>>();
        private readonly List<StandInDevice> _found = new List<StandInDevice>();

        public uint NumberOfXEtks
        {
            get { return (uint)_found.Count; }
        }

        /// <summary>
        /// Starts a new search: forgets the adapters and the devices found before.
        /// </summary>
        public void Clear_ipAddList()
        {
            _adapters.Clear();
            _found.Clear();
        }

        public void Add_ipAddList(string ipAddress, string subnetMask)
        {
            _adapters.Add(new KeyValuePair<IPAddress, IPAddress>(IPAddress.Parse(ipAddress), IPAddress.Parse(subnetMask)));
        }

        /// <summary>Devices the IP manager serves.</summary>
        public void IPM_Search()
        {
            Search(d => d.IpmMode);
        }

        /// <summary>Devices that take their address from DHCP.</summary>
        public void DHCP_Search()
        {
            Search(d => !d.IpmMode && !d.FixedIP);
        }

        /// <summary>Devices with a fixed address.</summary>
        public void Etk_Search()
        {
            Search(d => !d.IpmMode && d.FixedIP);
        }

        private void Search(Func<StandInDevice, bool> kind)
        {
            foreach (StandInDevice device in StandInDevice.LoadAll().Where(kind))
            {
                if (_adapters.Any(a => device.IsReachableFrom(a.Key, a.Value))
                    && !_found.Any(f => f.StateFolder == device.StateFolder))
                {
                    _found.Add(device);
                }
            }
        }

        /// <summary>A device entry the settings file marks with an error message.</summary>
        public bool get_DeviceErrorUseCase(uint index)
        {
            return !string.IsNullOrEmpty(get_DeviceErrorMessage(index));
        }

        public string get_DeviceErrorMessage(uint index)
        {
            return _found[(int)index].Setting("errorMessage", "");
        }

        public string get_SerialNumber(uint index)
        {
            return _found[(int)index].SerialNumber;
        }

        public string get_SystemSerialNumber(uint index)
        {
            return _found[(int)index].SystemSerialNumber;
        }

        public uint get_EtkType(uint index)
        {
            return (uint)StandInDevice.Number(_found[(int)index].Setting("etkType", "0x5000"));
        }

        public uint get_SystemType(uint index)
        {
            return (uint)StandInDevice.Number(_found[(int)index].Setting("systemType", "0"));
        }

        public uint get_EtkPortNum(uint index)
        {
            return (uint)StandInDevice.Number(_found[(int)index].Setting("etkPort", "0"));
        }

        public int get_FEtkPortID(uint index)
        {
            return _found[(int)index].FEtkPortID;
        }

        public int get_EcuIndex(uint index)
        {
            return (int)StandInDevice.Number(_found[(int)index].Setting("ecuIndex", "0"));
        }

        /// <summary>The address as a number, highest octet first (127.0.0.2 is 0x7F000002).</summary>
        public uint get_IpAddress(uint index)
        {
            byte[] bytes = _found[(int)index].IPAddress.GetAddressBytes();
            return (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
        }

        /// <summary>The subnet mask in network byte order, as IPAddress.Address holds it.</summary>
        public uint get_subnetMask(uint index)
        {
            return BitConverter.ToUInt32(_found[(int)index].SubnetMask.GetAddressBytes(), 0);
        }

        public string get_Alias(uint index)
        {
            return _found[(int)index].Alias;
        }

        public string get_XetkHostName(uint index)
        {
            return _found[(int)index].Setting("hostName", "");
        }

        public string get_MacAddress(uint index)
        {
            return _found[(int)index].MacAddress;
        }

        public bool get_IPM_mode(uint index)
        {
            return _found[(int)index].IpmMode;
        }
    }
}
