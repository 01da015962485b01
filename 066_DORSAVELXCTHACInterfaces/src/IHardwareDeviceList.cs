using System.Collections.Generic;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// The devices of the last search, sorted by serial number.
    /// </summary>
    public interface IHardwareDeviceList : IEnumerable<IHardwareDevice>
    {
        int Count { get; }
        /// <summary>Set when devices were added, removed or changed since the flag was last cleared.</summary>
        bool Modified { get; set; }

        IHardwareDevice GetElement(string hwSerialNumber);
        void AddSorted(IHardwareDevice device);
        bool Contains(IHardwareDevice device);
        bool Remove(IHardwareDevice device);
    }
}
