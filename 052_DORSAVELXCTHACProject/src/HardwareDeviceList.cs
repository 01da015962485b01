using System.Collections;
using System.Collections.Generic;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// The devices of a hardware search, sorted by hardware serial number.
    /// </summary>
    public class HardwareDeviceList : IHardwareDeviceList
    {
        private readonly List<IHardwareDevice> _devices = new List<IHardwareDevice>();

        public int Count
        {
            get { return _devices.Count; }
        }

        public bool Modified { get; set; }

        public IHardwareDevice GetElement(string hwSerialNumber)
        {
            return _devices.Find(d => d.HWSerialNumber == hwSerialNumber);
        }

        /// <summary>
        /// Inserts the device before the first one with a greater serial number; the list becomes its owner.
        /// </summary>
        public void AddSorted(IHardwareDevice device)
        {
            int index = _devices.FindIndex(d => device.CompareTo(d) < 0);
            _devices.Insert(index < 0 ? _devices.Count : index, device);
            device.Owner = this;
        }

        public bool Contains(IHardwareDevice device)
        {
            return _devices.Contains(device);
        }

        public bool Remove(IHardwareDevice device)
        {
            return _devices.Remove(device);
        }

        public IEnumerator<IHardwareDevice> GetEnumerator()
        {
            return _devices.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
