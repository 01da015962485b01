/*
 * Two restart helpers: one records, in the 32-bit or 64-bit HKLM view under PendingReboot and the
 * product name, the compatibility mode and when the restart was requested. The other enables the
 * process's shutdown privilege and asks Windows to restart after a delay.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.Logic
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using DORSAVEL.GENESIS.Logger;
    using Microsoft.Win32;

    /// <summary>Restarts the system for the setup and remembers when a product asked for it.</summary>
    internal static class Shutdown
    {
        internal static void CreateRegistryForShutDownTime(string productName, string compatibilityMode, bool useX64Registry)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, useX64Registry ? RegistryView.Registry64 : RegistryView.Registry32))
            using (var key = baseKey.CreateSubKey(@"SOFTWARE\DORSAVEL\PendingReboot\" + productName))
            {
                key.SetValue("CompatibleMode", compatibilityMode ?? string.Empty);
                // Stored in the round-trip "o" format so the time can be parsed back exactly.
                key.SetValue("ShutdownRequestTime", DateTime.Now.ToString("o"));
            }
        }

        /// <summary>
        /// Returns true once Windows has accepted the request, not when the restart happens; any
        /// failure, including a missing privilege, is logged and returns false.
        /// </summary>
        internal static bool Restart(int delayTime)
        {
            try
            {
                LogWriter.WriteLogInfo("Restarting the system in " + delayTime + " seconds.");
                // The shutdown privilege of the process token is switched on first (TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, SE_PRIVILEGE_ENABLED).
                var privilege = new NativeMethods.TokenPrivilege { Count = 1, Attributes = 2 };
                // Each step runs only if the one before succeeded; the first failing call's Win32
                // error is thrown and ends in the catch.
                if (!NativeMethods.OpenProcessToken(Process.GetCurrentProcess().Handle, 0x28, out IntPtr token)
                    || !NativeMethods.LookupPrivilegeValue(null, "SeShutdownPrivilege", out privilege.Luid)
                    || !NativeMethods.AdjustTokenPrivileges(token, false, ref privilege, 0, IntPtr.Zero, IntPtr.Zero))
                {
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }

                // Reason: application, installation, planned.
                if (!NativeMethods.InitiateSystemShutdownEx(null, null, (uint)Math.Max(0, delayTime), false, true, 0x80040002))
                {
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }

                // Reached after Windows accepted a restart with the delay clamped to at least 0
                // seconds, without forcing applications to close, and as a reboot rather than a
                // power-off.
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogError("Restart failed.", ex);
                return false;
            }
        }
    }
}
