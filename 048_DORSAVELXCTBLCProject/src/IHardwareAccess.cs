using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Organizing the Hardware Connection
    /// </summary>
    public interface IHardwareAccess
    {
        /// <summary>
        /// Initializes the Hardware.
        /// </summary>
        void Initialize(IWorkspace workspace);

        /// <summary>
        /// Search For Hardware in the Network and give the Status of HardWare and Get the ECU Information
        /// </summary>
        void SearchForHardware(IDeviceList devices, IProjectList projects);

        /// <summary>
        /// Updates the connection states for all devices.
        /// </summary>
        void UpdateConnectionStates();

        /// <summary>
        /// Updates the connection state of one device.
        /// </summary>
        void UpdateHardwareState(IHardwareDevice device);

        /// <summary>
        /// Updates the hardware events for the active device.
        /// </summary>
        void UpdateHardwareEvents();

        /// <summary>
        /// Uploads the data from the given device into the specified configuration.
        /// </summary>
        void Upload(IConfiguration configuration, IDevice device);

        /// <summary>
        /// Downloads the configuration to the device; the bool result reports whether the download
        /// succeeded, and false for downloadPhysicalConfiguration leaves out the physical part.
        /// </summary>
        bool Download(IConfiguration configuration, IDevice device, bool downloadPhysicalConfiguration);

        /// <summary>
        /// Unitialize the specified device.
        /// </summary>
        void UninitializeDevice(IDevice device);

        /// <summary>
        /// Check for Hardware Update Status in Background Thread and update the designated properties
        /// </summary>
        void StartPeriodicalHardwareUpdate();

        /// <summary>
        /// Stop the periodical update (in case of debug or to make it faster when the closing Xct project)
        /// </summary>
        void StopPeriodicalHardwareUpdate();

        /// <summary>
        /// Just set device and activate current device before performing read/write ECU Reset API. 
        /// This methid is introduced to reduce the Error count.
        /// </summary>
        /// <param name="device"></param>
        void SetActiveDevice(IDevice device);

        /// <summary>
        /// Sets the user mode of the current xetk session (server or client)
        /// </summary>
        /// <param name="userMode"></param>
        void SetUserMode(UserMode userMode);
    }     
}
