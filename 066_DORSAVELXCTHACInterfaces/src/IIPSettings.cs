using System;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// IP settings of a device; addresses as the device search gives them.
    /// </summary>
    public interface IIPSettings
    {
        uint Address { get; set; }
        uint SubnetMask { get; set; }
        bool Fixed { get; set; }
        /// <summary>The address the device search reported.</summary>
        uint HardwareAddress { get; set; }

        /// <summary>Raised when Address, SubnetMask or Fixed change.</summary>
        event Action IPSettingsModified;
    }
}
