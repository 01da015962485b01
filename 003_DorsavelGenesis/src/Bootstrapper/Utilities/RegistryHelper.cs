/*
 * Reads the product source path from the local machine registry, using the 64-bit or 32-bit view
 * to match the setup package's processor architecture. The key is the parent of the package's
 * PRODREGBASE path, then a subkey named after the package version, and the value read is
 * ProductSourcePath.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.Utilities
{
    using System.Diagnostics.CodeAnalysis;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Logger;
    using Microsoft.Win32;

    /// <summary>
    /// Registry helper.
    /// </summary>
    internal class RegistryHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryHelper" /> class.
        /// </summary>
        protected RegistryHelper()
        {
        }

        /// <summary>
        /// Gets the source path from registry.
        /// </summary>
        /// <returns>path from registry.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception can occur when argument to RegKey is not proper.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "System.IDisposable.Dispose", Justification = "never created")]
        internal static string GetSourcePathFromRegistry()
        {
            // Stays empty when either the base key or the version subkey is missing.
            string sourcePath = string.Empty;
            LogWriter.WriteLogDebug("GetSourcePathFromRegistry - Begin.");
            try
            {
                LogWriter.WriteLogDebug("GetSourcePathFromRegistry -  Accessing Registry ");
                IInstallerPackage installerPackage = BootstrapperLogic.Instance.GetSetupPackage();
                string regPath = installerPackage.PackageVariables["PRODREGBASE"];
                // Drops the last path segment, e.g. A\B\C becomes A\B; a path with no backslash
                // makes Substring throw, which the catch turns into an empty result.
                regPath = regPath.Substring(0, regPath.LastIndexOf('\\'));
                RegistryView registryView = installerPackage.ProcessorArchitecture == EProcessorArchitecture.X64 ? RegistryView.Registry64 : RegistryView.Registry32;
                IRegistryKey regKeyBase = DorsavelRegistry.OpenBaseKey(RegistryHive.LocalMachine, registryView).OpenSubKey(regPath, false);
                if (regKeyBase != null)
                {
                    LogWriter.WriteLogDebug("GetSourcePathFromRegistry -  Registry exists");
                    IRegistryKey regKey = regKeyBase.OpenSubKey(installerPackage.Version);
                    if (regKey != null)
                    {
                        // Yields null rather than an empty string when the value is absent or not
                        // a string.
                        sourcePath = regKey.GetValue("ProductSourcePath") as string;
                        LogWriter.WriteLogDebug("GetSourcePathFromRegistry -  Registry Value is " + sourcePath);
                        regKey.Dispose();
                    }

                    regKeyBase.Dispose();
                }
            }
            catch
            {
                // Any exception on the way, such as from reading the package or opening the keys,
                // gives an empty string instead of reaching the caller.
                return string.Empty;
            }

            return sourcePath;
        }
    }
}
