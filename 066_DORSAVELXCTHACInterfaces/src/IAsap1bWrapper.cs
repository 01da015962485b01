/*
 * Declares the calls that reach one device through the ASAP1b driver: setup and teardown with a
 * driver and ini file, device and connection queries, raw service exchange, hardware info, state
 * and events, and ECU wakeup and reset.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// Access of one device through the ASAP1b driver.
    /// </summary>
    public interface IAsap1bWrapper
    {
        uint BaseID { get; }
        uint ExtensionID { get; }
        string HardwareName { get; }

        bool Initialize(string driverName, string iniFileName, EDeviceType deviceType);
        void Uninitialize();
        void WriteIniFile();
        bool GetDeviceInfo();
        bool UpdateConnectionState();

        /// <summary>
        /// Both byte arrays are passed by reference, and the second overload adds a flag for
        /// logging errors.
        /// </summary>
        bool GeneralAsapService(ref byte[] input, ref byte[] output);
        bool GeneralAsapService(ref byte[] input, ref byte[] output, bool logErrors);

        IDictionary<int, string> GetHwInfo();
        IDictionary<int, string> GetHwState();
        IDictionary<int, object> GetHwEvents();
        IHwLoggingEvent[] GetHwLoggingEvents();
        void ResetXetk();
        bool CalibrationWakeup(bool pinEnabled, ulong patternAddress = 0, ulong pattern = 0, uint ecuTimeout = 0);
        bool GetDeviceCapability(string capability);
        void GetDebugInfo(uint key, uint subKey, out uint address, out uint size);
    }
}
