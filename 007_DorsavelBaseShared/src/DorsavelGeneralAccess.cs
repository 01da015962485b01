using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// .NET wrapper class for unmanaged DORSAVEL functions (new dorsavelGeneral.dll)
    /// </summary>
    public class DorsavelGeneralAccess
    {
        #region MarshalDorsavelGenaral.h

        /// <summary>
        /// All entry points use the Cdecl calling convention; the native exports must match it or
        /// the stack is unbalanced on return.
        /// </summary>
        private static class DorsavelGeneralExternal
        {
            /// <summary>
            /// The library is resolved by file name through the normal DLL search order, so it must
            /// sit beside the executable or on the search path.
            /// </summary>
            private const string DorsavelGeneralDll = "DorsavelGeneral143.dll";

            /// <summary>
            /// Without an explicit CharSet the strings are marshalled as ANSI, and the bool return
            /// is marshalled as a 4-byte Win32 BOOL.
            /// </summary>
            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool RegisterApp(string appName, string appPath);

            /// <summary>
            /// Native functions return raw char pointers owned by the native side; the wrappers
            /// copy them into managed strings and never free them.
            /// </summary>
            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr getAppDataPath();

            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetAppPathFromRegistry();

            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr getDORSAVELLogFilePath();

            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr getDORSAVELTempFilePath();

            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr getDORSAVELSharedFilePath();

            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetDORSAVELSharedRegKeyName(string dllName);

            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetSharedDllPathFromRegistry(string dllName);

            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetAppRegKeyName();

            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr getAppVersion();

            [DllImport(DorsavelGeneralDll, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetAppVersionFromRegistry();

            /// <summary>
            /// EntryPoint maps the differently named managed method onto the native export
            /// getAppOnlineHelpPath.
            /// </summary>
            [DllImport(DorsavelGeneralDll, EntryPoint = "getAppOnlineHelpPath", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr getAppOnlineHelpPathInt();

            /// <summary>
            /// The native side writes into a caller-provided buffer of at most nMaxCount
            /// characters.
            /// </summary>
            [DllImport(DorsavelGeneralDll, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetRegisteredAppName(StringBuilder lpString, int nMaxCount);
        }

        /// <summary>
        /// Registers the application.
        /// </summary>
        /// <param name="appName">The application name that should be registered</param>
        /// <param name="appPath">The application's EXE file path</param>
        /// <returns>
        /// <c>true</c> if the application has been registered;
        /// otherwise, <c>false</c>.
        /// </returns>
        public static bool RegisterApp(string appName, string appPath)
        {
            return DorsavelGeneralExternal.RegisterApp(appName, appPath);
        }

        /// <summary>
        /// Gets the application data path.
        /// </summary>
        /// <returns></returns>
        public static string GetAppDataPath()
        {
            IntPtr strPtr = DorsavelGeneralExternal.getAppDataPath();
            // A null pointer from the native side yields a null string, so callers must handle
            // null as well as empty.
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the application data folder from System Registry.
        /// </summary>
        /// <returns></returns>
        public static string GetAppPathFromRegistry()
        {
            IntPtr strPtr = DorsavelGeneralExternal.GetAppPathFromRegistry();
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the full path to log file name.
        /// /// </summary>
        /// <returns>Full path.</returns>
        public static string GetDORSAVELLogFilePath()
        {
            IntPtr strPtr = DorsavelGeneralExternal.getDORSAVELLogFilePath();
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the full path to temporary DORSAVEL file name.
        /// </summary>
        /// <returns>File path.</returns>
        public static string GetDORSAVELTempFilePath()
        {
            IntPtr strPtr = DorsavelGeneralExternal.getDORSAVELTempFilePath();
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the shared DORSAVEL folder.
        /// </summary>
        /// <returns></returns>
        public static string GetDORSAVELSharedFilePath()
        {
            IntPtr strPtr = DorsavelGeneralExternal.getDORSAVELSharedFilePath();
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the DORSAVEL shared registry key name.
        /// </summary>
        /// <returns></returns>
        public static string GetDORSAVELSharedRegKeyName(string dllName)
        {
            IntPtr strPtr = DorsavelGeneralExternal.GetDORSAVELSharedRegKeyName(dllName);
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the shared DLL path.
        /// </summary>
        /// <returns></returns>
        public static string GetSharedDllPathFromRegistry(string dllName)
        {
            IntPtr strPtr = DorsavelGeneralExternal.GetSharedDllPathFromRegistry(dllName);
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the application registry key name.
        /// </summary>
        /// <returns></returns>
        public static string GetAppRegKeyName()
        {
            IntPtr strPtr = DorsavelGeneralExternal.GetAppRegKeyName();
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the application version number.
        /// </summary>
        /// <returns></returns>
        public static string GetAppVersion()
        {
            IntPtr strPtr = DorsavelGeneralExternal.getAppVersion();
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the application short version number.
        /// </summary>
        /// <returns></returns>
        public static string GetAppVersionShort()
        {
            // The short version comes from the registry export, not from the getAppVersion export.
            IntPtr strPtr = DorsavelGeneralExternal.GetAppVersionFromRegistry();
            return Marshal.PtrToStringAnsi(strPtr);
        }

        /// <summary>
        /// Gets the application online help path.
        /// </summary>
        /// <returns></returns>
        public static string GetAppOnlineHelpPath()
        {
            IntPtr strPtr = DorsavelGeneralExternal.getAppOnlineHelpPathInt();
            return Marshal.PtrToStringAnsi(strPtr);
        }



        /// <summary>
        /// Gets the registered application name.
        /// </summary>
        /// <returns></returns>
        public static string GetRegisteredAppName()
        {
            // Capacity 257 gives room for 256 characters plus a terminating null; the same
            // capacity is passed as the maximum count.
            StringBuilder sb = new StringBuilder(257);

            DorsavelGeneralExternal.GetRegisteredAppName(sb, sb.Capacity);

            // ToString returns the text up to the native null terminator; if the native call
            // writes nothing the result is empty.
            return sb.ToString();
        }

        #endregion
    }
}
