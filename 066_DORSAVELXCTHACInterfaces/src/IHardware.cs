/*
 * Declares the device search, which keeps the found devices, refreshes their list and conflicts,
 * and creates a device object from its identifying data.
 */
namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// Hardware access (SAF node XCT.HAC.Hardware): searches the devices and keeps their list.
    /// </summary>
    public interface IHardware
    {
        IHardwareDeviceList Devices { get; }
        ISynchronization Synchronization { get; }
        bool ConflictLogFlag { get; set; }

        void SetUserMode(bool isExtendedMode);
        /// <summary>
        /// Takes the IP address as a uint, the same type the CurrentIP property of IHardwareDevice
        /// uses.
        /// </summary>
        IHardwareDevice CreateHardwareDevice(string serialNumber, string systemSerialNumber, uint systemType, uint etkPortNum,
                                             int fetkPortID, uint ipAddress, EDeviceType deviceType, int ecuIndex);
        void UpdateDeviceList();
        void UpdateConflicts();
        string GetShortSerialNumber(string serialNumber, EDeviceType deviceType);
        bool RequestXcpDeviceConfigurationFromDriver(ETK_XETK_DATA ohiData, string additionalData, string outpath);
    }
}
