// Stand-in for the CFW logger COM interop (Cfw.Logging.interop): the ILogger members that write
// entries, as CFWLog (004), CfwLoggerPublisher (007) and the performance logger (019) call them.
using System.Runtime.InteropServices;

namespace Cfw.Logging
{
    public partial interface ILogger
    {
        void Initialize();
        void Uninitialize();
        /// <summary>Nonzero when an entry of this category from this module is to be logged.</summary>
        int CheckFilters(byte category, [MarshalAs(UnmanagedType.BStr)] string module);
        void WriteEntry([MarshalAs(UnmanagedType.BStr)] string moduleName, uint processGuid,
            [MarshalAs(UnmanagedType.BStr)] string methodName, uint threadGuid, byte msgType,
            [MarshalAs(UnmanagedType.BStr)] string msgText);
    }

    /// <summary>The coclass interface: "new CLogger()" creates a CLoggerClass.</summary>
    [ComImport, Guid("48E24567-46AE-4E83-AB12-E6293DDBAA4B"), CoClass(typeof(CLoggerClass))]
    public interface CLogger : ILogger
    {
    }
}
