/*
 * Declares the Windows API entry points, structures and constants the setup calls through
 * P/Invoke, for system and version queries, system-menu state, named pipes, file paths and
 * privileged shutdown. Several calls belong together in an order: a shutdown first opens the
 * process token, looks up the privilege LUID and enables it through AdjustTokenPrivileges before
 * InitiateSystemShutdownEx. Calls declared with SetLastError = true keep their Win32 error for
 * Marshal.GetLastWin32Error.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using Microsoft.Win32.SafeHandles;
    using DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC;

    /// <summary>
    /// The Windows API calls of the setup (kernel32, user32, advapi32). Off Windows the calls reach the
    /// stand-in library of stubs/Native.Setup through the dllmap lines of this assembly's .config file.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// The system-menu Close command id and the EnableMenuItem flags that enable it or grey it
        /// out.
        /// </summary>
        internal const int ScClose = 0xF060;
        internal const int MfEnabled = 0x0;
        internal const int MfGrayed = 0x1;

        /// <summary>
        /// Backed by byte so the field matches the one-byte wProductType of OSVERSIONINFOEX; the
        /// values are those Windows returns.
        /// </summary>
        internal enum ProductType : byte
        {
            VER_NT_WORKSTATION = 1,
            VER_NT_DOMAIN_CONTROLLER = 2,
            VER_NT_SERVER = 3
        }

        /// <summary>
        /// Sequential layout must mirror the native SYSTEM_INFO field for field, because both
        /// system-info calls fill it by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct SYSTEM_INFO
        {
            /// <summary>
            /// Holds Windows processor architecture codes, e.g. 9 for x64 and 0 for x86.
            /// </summary>
            internal ushort wProcessorArchitecture;
            internal ushort wReserved;
            internal uint dwPageSize;
            internal IntPtr lpMinimumApplicationAddress;
            internal IntPtr lpMaximumApplicationAddress;
            /// <summary>
            /// UIntPtr because the native mask is pointer-sized, 4 bytes in a 32-bit process and 8
            /// in a 64-bit one.
            /// </summary>
            internal UIntPtr dwActiveProcessorMask;
            internal uint dwNumberOfProcessors;
            internal uint dwProcessorType;
            internal uint dwAllocationGranularity;
            internal ushort wProcessorLevel;
            internal ushort wProcessorRevision;
        }

        /// <summary>
        /// Unicode CharSet matches the Unicode GetVersionEx import, so szCSDVersion marshals as 128
        /// UTF-16 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct OSVERSIONINFOEX
        {
            /// <summary>
            /// Windows requires this to hold the structure size (Marshal.SizeOf) before
            /// GetVersionEx is called; otherwise the call fails.
            /// </summary>
            internal int dwOSVersionInfoSize;
            internal int dwMajorVersion;
            internal int dwMinorVersion;
            internal int dwBuildNumber;
            internal int dwPlatformId;
            /// <summary>
            /// Inline fixed buffer of 128 characters, the native szCSDVersion size; the service
            /// pack text is cut to fit it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            internal string szCSDVersion;
            internal short wServicePackMajor;
            internal short wServicePackMinor;
            internal short wSuiteMask;
            internal ProductType wProductType;
            internal byte wReserved;
        }

        /// <summary>
        /// Reports the real processor architecture; GetSystemInfo below reports the emulated one
        /// when a 32-bit process runs under WOW64.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        [DllImport("kernel32.dll")]
        internal static extern void GetSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        internal static extern int EnableMenuItem(IntPtr hMenu, int uIDEnableItem, int uEnable);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool InitializeSecurityDescriptor(out NamedPipeCommunicationBase.SecurityDescriptor securityDescriptor, uint revision);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool SetSecurityDescriptorDacl(ref NamedPipeCommunicationBase.SecurityDescriptor securityDescriptor, bool daclPresent, IntPtr dacl, bool daclDefaulted);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern IntPtr CreateNamedPipe(string lpName, uint dwOpenMode, uint dwPipeMode, uint nMaxInstances, uint nOutBufferSize, uint nInBufferSize, uint nDefaultTimeOut, IntPtr lpSecurityAttributes);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ConnectNamedPipe(IntPtr hNamedPipe, NamedPipeCommunicationBase.Overlapped lpOverlapped);

        [DllImport("kernel32.dll")]
        internal static extern uint GetLastError();

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hHandle);

        /// <summary>
        /// lpNumberOfBytesRead receives a 32-bit count, so the array needs at least 4 bytes and is
        /// read back as a UInt32.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ReadFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, byte[] lpNumberOfBytesRead, NamedPipeCommunicationBase.Overlapped lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, byte[] lpNumberOfBytesWritten, uint lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool FlushFileBuffers(IntPtr hFile);

        /// <summary>
        /// Returns a raw handle that the caller must release with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, NamedPipeCommunicationBase.SecurityAttributes lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, uint hTemplateFile);

        /// <summary>
        /// Same native function as above; the parameter types pick this overload, whose
        /// SafeFileHandle closes the handle on Dispose.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "CreateFileW")]
        internal static extern SafeFileHandle CreateFile(string lpFileName, int dwDesiredAccess, FileShare dwShareMode, IntPtr lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool WaitNamedPipe(string name, int timeout);

        /// <summary>
        /// The return value is the path length; when it is not smaller than cchFilePath, the buffer
        /// was too small and the call must be repeated with a larger StringBuilder. The path may
        /// begin with the \\?\ prefix.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "GetFinalPathNameByHandleW")]
        internal static extern uint GetFinalPathNameByHandle(SafeFileHandle hFile, StringBuilder lpszFilePath, uint cchFilePath, uint dwFlags);

        /// <summary>Milliseconds since the system started (Shutdown, PauseResumeHelper).</summary>
        [DllImport("kernel32.dll")]
        internal static extern ulong GetTickCount64();

        /// <summary>
        /// The token handle comes back through out and must be closed with CloseHandle after the
        /// privilege change.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        /// <summary>
        /// A LUID is two 32-bit parts, so one 64-bit long holds it in the layout that
        /// TokenPrivilege expects.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "LookupPrivilegeValueW")]
        internal static extern bool LookupPrivilegeValue(string systemName, string name, out long luid);

        /// <summary>
        /// Returns true even when the privilege was not granted; only the last error
        /// (ERROR_NOT_ALL_ASSIGNED) shows that case.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges, ref TokenPrivilege newState, uint bufferLength, IntPtr previousState, IntPtr returnLength);

        /// <summary>
        /// Needs the shutdown privilege enabled on the process token first; the timeout is in
        /// seconds.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "InitiateSystemShutdownExW")]
        internal static extern bool InitiateSystemShutdownEx(string machineName, string message, uint timeout, bool forceAppsClosed, bool rebootAfterShutdown, uint reason);

        /// <summary>One privilege (TOKEN_PRIVILEGES with a single LUID_AND_ATTRIBUTES).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct TokenPrivilege
        {
            /// <summary>
            /// Number of entries; it is 1 here because the struct holds one privilege.
            /// </summary>
            internal int Count;
            /// <summary>
            /// Pack = 4 places this long at offset 4 rather than 8, as in the native layout: Count
            /// at 0, Luid at 4, Attributes at 12, 16 bytes in all.
            /// </summary>
            internal long Luid;
            /// <summary>
            /// SE_PRIVILEGE_ENABLED (2) here turns the privilege on.
            /// </summary>
            internal int Attributes;
        }
    }
}
