using System;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// IP settings of a device: Address and SubnetMask in network byte order (as IPAddress.Address holds
    /// them), HardwareAddress as the search reported it.
    /// </summary>
    public class IPSettings : IIPSettings
    {
        private uint _address;
        private uint _subnetMask;
        private bool _fixed;

        public event Action IPSettingsModified;

        public uint Address
        {
            get { return _address; }
            set { Change(ref _address, value); }
        }

        public uint SubnetMask
        {
            get { return _subnetMask; }
            set { Change(ref _subnetMask, value); }
        }

        public bool Fixed
        {
            get { return _fixed; }
            set { Change(ref _fixed, value); }
        }

        public uint HardwareAddress { get; set; }

        private void Change<T>(ref T field, T value)
        {
            if (!Equals(field, value))
            {
                field = value;
                IPSettingsModified?.Invoke();
            }
        }
    }
}
