namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using DORSAVEL.GENESIS.Bootstrapper.Checks;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    /// <summary>
    /// Manages access to the operating system information.
    /// </summary>
    internal static class OsInfo
    {
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "system constant uses this notation")]
        private const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "system constant uses this notation")]
        private const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "system constant uses this notation")]
        private const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "system constant uses this notation")]
        private const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;

        /// <summary>
        /// Gets the current processor architecture of the system
        /// </summary>
        internal static EProcessorArchitecture ProcessorArchitecture
        {
            get
            {
                // The struct is filled by the native call; if neither call sets the field it stays
                // 0, which the switch below reads as X86.
                var sysInfo = new NativeMethods.SYSTEM_INFO();

                // WOW64: Function is supported on XP or higher.
                if (Environment.OSVersion.Version.Major > 5 ||
                    (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor >= 1))
                {
                    // GetNativeSystemInfo reports the real architecture even when this process
                    // runs under WOW64; GetSystemInfo would report INTEL for a 32-bit process on a
                    // 64-bit system.
                    NativeMethods.GetNativeSystemInfo(ref sysInfo);
                }
                else
                {
                    NativeMethods.GetSystemInfo(ref sysInfo);
                }

                // IA64 and AMD64 both map to X64, so callers cannot tell an Itanium system from an
                // x64 one.
                switch (sysInfo.wProcessorArchitecture)
                {
                    case PROCESSOR_ARCHITECTURE_IA64:
                    case PROCESSOR_ARCHITECTURE_AMD64:
                        return EProcessorArchitecture.X64;

                    case PROCESSOR_ARCHITECTURE_INTEL:
                        return EProcessorArchitecture.X86;

                    default:
                        return EProcessorArchitecture.Unknown;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating the Windows version running on the system
        /// </summary>
        internal static EWindowsVersion WindowsVersion
        {
            get
            {
                OperatingSystem osInfo = Environment.OSVersion;

                // Identify Windows 9x which is not supported by GENESIS.
                if (osInfo.Platform == PlatformID.Win32Windows)
                {
                    int minorVersion = osInfo.Version.Minor;
                    // Minor 10 and 90 are the Win32Windows releases that are rejected here; any
                    // other minor falls through to the final NotSupported as well.
                    if ((minorVersion == 90) || (minorVersion == 10))
                    {
                        return EWindowsVersion.NotSupported;
                    }
                }
                else if (osInfo.Platform == PlatformID.Win32NT)
                {
                    if (osInfo.Version.Major == 4)
                    {
                        return EWindowsVersion.NotSupported;
                    }
                    else
                    {
                        // The OS version can be overwritten by compatibility manifest.
                        // Therefore the previous way should not be used.
                        var osVersionInfo = new NativeMethods.OSVERSIONINFOEX();
                        // GetVersionEx needs the structure size set before the call so it knows
                        // which layout to fill.
                        osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(NativeMethods.OSVERSIONINFOEX));
                        // The return value is ignored; on failure wProductType keeps its default
                        // and the product type checks below will not match.
                        NativeMethods.GetVersionEx(ref osVersionInfo);
                        // The major, minor and build numbers still come from
                        // Environment.OSVersion; only the product type is taken from GetVersionEx.
                        return IdentifyWindowsVersion(osVersionInfo.wProductType);
                    }
                }

                return EWindowsVersion.NotSupported;
            }
        }

        /// <summary>
        /// Gets the windows service pack version
        /// </summary>
        internal static int ServicePack
        {
            get
            {
                string servicePack = Environment.OSVersion.ServicePack;
                // On Windows 10 and 11 the build number stands in for the service pack, so a build can be
                // compared with the build looked up for a release id, for example 19041 for
                // "2004".
                EWindowsVersion windowsVersion = WindowsVersion;
                if (windowsVersion == EWindowsVersion.Win10 || windowsVersion == EWindowsVersion.Win11)
                {
                    return Environment.OSVersion.Version.Build;
                }
                else if (servicePack.StartsWith("Service Pack", StringComparison.OrdinalIgnoreCase))
                {
                    // Expects text such as "Service Pack 2", which gives 2; text with anything
                    // after the number makes int.Parse throw FormatException.
                    return int.Parse(servicePack.Replace("Service Pack ", string.Empty), CultureInfo.CurrentCulture);
                }

                // Returned when there is no service pack text and the system is not Win10 or
                // Win11.
                return 0;
            }
        }

        /// <summary>
        /// Gets the windows version and additional information in a string format.
        /// </summary>
        internal static string WindowsVersionInfo
        {
            get
            {
                return Environment.OSVersion.VersionString + " Release " + ReleaseId;
            }
        }

        /// <summary>
        /// Maps a Windows 10 release id to its first build number; the "0" entry lets a minimum of
        /// "0" pass every build.
        /// </summary>
        private static Dictionary<string, int> Win10SpToBuildNumber = new Dictionary<string, int>
        {
            { "0", 0 },
            { "1507", 10240 },
            { "1607", 14393 },
            { "1809", 17763 },
            { "1909", 18363 },
            { "2004", 19041 },
            { "20H2", 19042 },
            { "21H1", 19043 },
        };

        /// <summary>
        /// Gets the release id
        /// </summary>
        internal static string ReleaseId
        {
            get
            {
                string currentSp = GetCurrentSpForBuildNumber(Environment.OSVersion.Version.Build);
                // The lookup returns the build number as text when it knows no release id, so an
                // unknown build gives an empty release id rather than the bare number.
                if (!currentSp.Equals(Environment.OSVersion.Version.Build.ToString()))
                {
                    return currentSp;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the build number for the given service pack
        /// </summary>
        /// <param name="minimumServicePack">Service pack in string format</param>
        /// <returns>Returns the build number for the given service pack</returns>
        internal static int GetCurrentBuildForSp(string minimumServicePack)
        {
            // Outside Windows 10 and 11, or for an id missing from the table, the value must be a plain
            // integer; "21H2", for example, makes int.Parse throw FormatException.
            EWindowsVersion windowsVersion = WindowsVersion;
            if ((windowsVersion == EWindowsVersion.Win10 || windowsVersion == EWindowsVersion.Win11) && Win10SpToBuildNumber.ContainsKey(minimumServicePack))
            {
                return Win10SpToBuildNumber[minimumServicePack];
            }
            else
            {
                return int.Parse(minimumServicePack);
            }
        }

        /// <summary>
        /// Returns the service pack number for a given build number
        /// </summary>
        /// <param name="buildNumber">Build number in decimal format</param>
        /// <returns>Returns the service pack number for the given build number</returns>
        public static string GetCurrentSpForBuildNumber(int buildNumber)
        {
            if (WindowsVersion == EWindowsVersion.Win10 && Win10SpToBuildNumber.ContainsValue(buildNumber))
            {
                // Build numbers are unique in the table, so First returns the one matching release
                // id.
                return Win10SpToBuildNumber.First(x => x.Value == buildNumber).Key;
            }
            else
            {
                return buildNumber.ToString();
            }
        }

        /// <summary>
        /// Check if the current service pack fullfills the minimum service pack requested
        /// </summary>
        /// <param name="minimumServicePack">The minimum service pack that is requested</param>
        /// <returns>returns true and service pack is valid</returns>
        public static bool CheckMinimumServicePack(string minimumServicePack)
        {
            int buildNumberOfMinSp = GetCurrentBuildForSp(minimumServicePack);

            // Example: a minimum of "1909" maps to 18363, and build 19041 meets it because 18363
            // <= 19041.
            return buildNumberOfMinSp <= ServicePack;
        }

        /// <summary>
        /// Identify the Windows version by the result of the calls to .NET and system API functions
        /// </summary>
        /// <param name="productType">The type of the product reported by Windows.</param>
        /// <returns>The Windows version which is running.</returns>
        private static EWindowsVersion IdentifyWindowsVersion(NativeMethods.ProductType productType)
        {
            OperatingSystem osInfo = Environment.OSVersion;
            int majorVersion = osInfo.Version.Major;

            switch (majorVersion)
            {
                case 5:
                    switch (osInfo.Version.Minor)
                    {
                        case 0: return EWindowsVersion.NotSupported;
                        case 1: return EWindowsVersion.WindowsXP;
                        case 2: return EWindowsVersion.Windows2003;
                    }

                    break;

                case 6:
                    EWindowsVersion mayVersion = IdentifyWindowsMajor6Version(productType, osInfo);

                    if (mayVersion != EWindowsVersion.NotSupported)
                    {
                        return mayVersion;
                    }

                    break;

                case 10:
                    // Product types other than workstation and server, such as a domain
                    // controller, fall through to NotSupported.
                    if (productType == NativeMethods.ProductType.VER_NT_WORKSTATION)
                    {
                        // Windows 11 reports major version 10 with a build number of 22000 or higher.
                        if (osInfo.Version.Build >= 22000)
                        {
                            return EWindowsVersion.Win11;
                        }

                        return EWindowsVersion.Win10;
                    }
                    else if (productType == NativeMethods.ProductType.VER_NT_SERVER)
                    {
                        // for build numbers see https://en.wikipedia.org/wiki/Windows_Server_2016
                        switch (osInfo.Version.Build)
                        {
                            case 14393: return EWindowsVersion.WindowsServer2016;
                            case 17763: return EWindowsVersion.WindowsServer2019;
                            case 20348: return EWindowsVersion.WindowsServer2022;
                            case 26100: return EWindowsVersion.WindowsServer2025;
                        }
                    }

                    break;
            }

            return EWindowsVersion.NotSupported;
        }

        /// <summary>
        ///     Identify the Windows Version beginning with 6.0 (Vista)
        /// </summary>
        /// <param name="productType">
        ///     Type of the product.
        /// </param>
        /// <param name="osInfo">
        ///     Operating system information retrieved from the Environment class
        /// </param>
        /// <returns>
        ///     Operating system version
        /// </returns>
        private static EWindowsVersion IdentifyWindowsMajor6Version(NativeMethods.ProductType productType, OperatingSystem osInfo)
        {
            switch (osInfo.Version.Minor)
            {
                case 0:
                    switch (productType)
                    {
                        case NativeMethods.ProductType.VER_NT_WORKSTATION:
                            return EWindowsVersion.WindowsVista;
                        case NativeMethods.ProductType.VER_NT_SERVER:
                            return EWindowsVersion.WindowsServer2008;
                    }

                    break;

                case 1:
                    switch (productType)
                    {
                        case NativeMethods.ProductType.VER_NT_WORKSTATION:
                            return EWindowsVersion.Windows7;
                        case NativeMethods.ProductType.VER_NT_SERVER:
                            // Server 6.1 is reported with the same value as server 6.0.
                            return EWindowsVersion.WindowsServer2008;
                    }

                    break;

                case 2:
                // 6.2 and 6.3 are treated as the same version, so 6.3 is reported as Windows8 and
                // WindowsServer2012.
                case 3:
                    switch (productType)
                    {
                        case NativeMethods.ProductType.VER_NT_WORKSTATION:
                            return EWindowsVersion.Windows8;
                        case NativeMethods.ProductType.VER_NT_SERVER:
                            return EWindowsVersion.WindowsServer2012;
                    }

                    break;
            }

            return EWindowsVersion.NotSupported;
        }
    }
}
