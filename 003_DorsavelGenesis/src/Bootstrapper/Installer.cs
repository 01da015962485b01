/*
 * Runs the packages of a configuration for install, repair, modify and uninstall, and executes
 * each package's command. ProcessPackageTree and UninstallPackages walk the packages, call each
 * package's own Install, Repair or Uninstall, and stop at the first failure. InstallPackage,
 * UninstallPackage and RepairPackage resolve command lines through the configuration, run an EXE
 * as a hidden process or call msi.dll for other types, and pass the result through Evaluate.
 * Evaluate turns the reboot and ignorable codes a package lists into success.
 * InstallerPackageReferenceManager records in the registry which products use each package, so
 * removal is refused while another product still uses it.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Bootstrapper.Utilities;
    using DORSAVEL.GENESIS.Logger;
    using Microsoft.Win32;

    /// <summary>
    /// The installer engine: runs the packages of the configuration in order (install, repair, modify) or in
    /// reverse order (uninstall), and hands each MSI/MSP/EXE to Windows Installer or starts it.
    /// </summary>
    internal class Installer
    {
        /// <summary>
        /// Per-package keys under HKLM; each package's Setup subkey holds the SetupPath, Type and
        /// State values read by the getters below.
        /// </summary>
        private const string SetupRegistryRoot = @"SOFTWARE\DORSAVEL\SETUP";
        private static Installer instance;

        /// <summary>
        /// Created on first use and then shared through the static field by every caller.
        /// </summary>
        internal static Installer Instance => instance ?? (instance = new Installer());

        /// <summary>The page that shows the progress; null in silent mode.</summary>
        internal InstallationProgressPage ProgressPage { get; set; }

        /// <summary>
        /// The mode decides the path: Maintenance with Repair repairs, Maintenance with Modify
        /// first uninstalls and then installs, and every other mode installs. After all packages
        /// succeed it returns GlobalErrorCode, which may itself be non-zero. As soon as one package
        /// fails it returns the code from ErrorOf and leaves the later packages untouched.
        /// </summary>
        internal int ProcessPackageTree(IBootstrapperConfiguration configuration)
        {
            var globalVariables = BootstrapperLogic.Instance.GlobalVariables;
            bool repair = globalVariables.OperationMode == EOperationMode.Maintenance && globalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair;
            bool modify = globalVariables.OperationMode == EOperationMode.Maintenance && globalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify;
            var selectiveInstallType = repair ? ESelectiveInstallType.Repair : modify ? ESelectiveInstallType.Modify : ESelectiveInstallType.Typical;

            if (modify)
            {
                // Packages the user deselected are removed first, in reverse order.
                foreach (var package in configuration.Packages.AsEnumerable().Reverse().Where(ShallPackageBeUninstalled))
                {
                    // A failed removal stops the whole run before any install starts.
                    if (!package.Uninstall(ProgressPage))
                    {
                        return ErrorOf(globalVariables);
                    }
                }
            }

            // In this forward pass, a package that needs no work counts as success: in repair, one
            // that is not installed or not selected; otherwise, one whose selection is not
            // Installed. Selected packages get Install even when already installed, and the
            // package decides what that does. Example: in repair, an installed and selected
            // package calls Repair, while an unselected one is skipped without a call.
            foreach (var package in configuration.Packages)
            {
                bool succeeded = repair
                    ? !ShallPackageBeRepaired(package) || package.Repair(ProgressPage, selectiveInstallType)
                    : package.UserSelection != ESelectionState.Installed || package.Install(ProgressPage, selectiveInstallType);
                if (!succeeded)
                {
                    return ErrorOf(globalVariables);
                }
            }

            return globalVariables.GlobalErrorCode;
        }

        /// <summary>
        /// Walks the packages in reverse of their configured order and calls Uninstall only for
        /// installed ones; the first failure stops the walk and returns the code from ErrorOf.
        /// </summary>
        internal int UninstallPackages(IBootstrapperConfiguration configuration)
        {
            var globalVariables = BootstrapperLogic.Instance.GlobalVariables;
            foreach (var package in configuration.Packages.AsEnumerable().Reverse())
            {
                if (package.IsInstalled && !package.Uninstall(ProgressPage))
                {
                    return ErrorOf(globalVariables);
                }
            }

            return globalVariables.GlobalErrorCode;
        }

        /// <summary>
        /// The source comes from PackageFile, so a relative command is looked for in the package's
        /// subfolder of the packages folder. EXE packages run as a process with the resolved
        /// parameters, and every other type goes to MsiInstallProduct with them as its command
        /// line. The result passes through Evaluate with each listed code's OnInstall flag.
        /// </summary>
        internal int InstallPackage(InstallerPackage package)
        {
            string source = PackageFile(package, package.InstallationCommand);
            string parameters = Resolve(package, package.InstallationCommandParameters);
            LogWriter.WriteLogInfo("Installing '" + package.DisplayName + "' from '" + source + "' " + parameters);
            int returnCode = package.PType == EPackageType.EXE
                ? RunCommand(source, parameters)
                : (int)NativeMsi.MsiInstallProduct(source, parameters);
            return Evaluate(package, returnCode, code => code.OnInstall);
        }

        /// <summary>
        /// For an EXE, the program is the resolved uninstall command as it stands and is not joined
        /// with the packages folder as the install source is. Other types are removed through
        /// MsiConfigureProductEx by product code, so no package file is needed. The result is
        /// evaluated with OnUninstall.
        /// </summary>
        internal int UninstallPackage(InstallerPackage package)
        {
            string parameters = Resolve(package, package.UninstallationCommandParameters);
            LogWriter.WriteLogInfo("Uninstalling '" + package.DisplayName + "'.");
            int returnCode = package.PType == EPackageType.EXE
                ? RunCommand(Resolve(package, package.UninstallationCommand), parameters)
                : (int)NativeMsi.MsiConfigureProductEx(package.MSIProductCode, 0, 2, parameters);
            return Evaluate(package, returnCode, code => code.OnUninstall);
        }

        /// <summary>
        /// An EXE is repaired by running the resolved repair command with its parameters; other
        /// types are reinstalled through MsiReinstallProduct by product code with a fixed mode
        /// mask, and the result is evaluated with OnRepair.
        /// </summary>
        internal static int RepairPackage(InstallerPackage package)
        {
            string parameters = Resolve(package, package.RepairCommandParameters);
            LogWriter.WriteLogInfo("Repairing '" + package.DisplayName + "'.");
            int returnCode = package.PType == EPackageType.EXE
                ? RunCommand(Resolve(package, package.RepairCommand), parameters)
                : (int)NativeMsi.MsiReinstallProduct(package.MSIProductCode, 0x1 | 0x4 | 0x8 | 0x10 | 0x40 | 0x80);
            return Evaluate(package, returnCode, code => code.OnRepair);
        }

        /// <summary>
        /// A return code the package lists as a reboot code means success that needs a restart (RebootRequested; at the end of the
        /// product installation unless the package restarts immediately); an ignorable code means success.
        /// </summary>
        private static int Evaluate(InstallerPackage package, int returnCode, Func<global::Utilities.Common.IErrorCode, bool> appliesNow)
        {
            if (returnCode != ErrorCode.OK && package.RebootErrorCodes?.Any(code => code.Code == returnCode && appliesNow(code)) == true)
            {
                LogWriter.WriteLogInfo("'" + package.DisplayName + "' returned " + returnCode + ": it needs a restart.");
                package.RebootRequested = true;
                // RebootRequested is already set either way, so a package that restarts
                // immediately still records its own request.
                if (package.RebootNeededAfterInstall && package.RebootTime != ERebootTime.Immediate)
                {
                    BootstrapperLogic.Instance.GlobalVariables.RestartNeededAfterInstall = true;
                }

                return ErrorCode.OK;
            }

            if (returnCode != ErrorCode.OK && package.IgnorableErrorCodes?.Any(code => code.Code == returnCode && appliesNow(code)) == true)
            {
                LogWriter.WriteLogWarning("'" + package.DisplayName + "' returned " + returnCode + ", which it lists as ignorable.");
                return ErrorCode.OK;
            }

            // Any other code, including one that is not listed, is returned unchanged.
            return returnCode;
        }

        /// <summary>A previous version of a shared package is left to Windows Installer's upgrade; 0 = go on.</summary>
        internal int UninstallPreviousVersion(InstallerPackage package, IBootstrapperConfiguration configuration)
        {
            return ErrorCode.OK;
        }

        /// <summary>
        /// EXE packages are run again even when already installed, while MSI and MSP packages are
        /// installed only when they are not installed yet; an unselected package is never
        /// installed.
        /// </summary>
        internal static bool ShallPackageBeInstalled(IInstallerPackage package)
        {
            return package.UserSelection == ESelectionState.Installed && (!package.IsInstalled || package.PType == EPackageType.EXE);
        }

        /// <summary>
        /// True for an installed package in uninstall mode, or in any mode when its selection is
        /// not Installed; a package that is not installed is never uninstalled.
        /// </summary>
        internal static bool ShallPackageBeUninstalled(IInstallerPackage package)
        {
            var globalVariables = BootstrapperLogic.Instance.GlobalVariables;
            return package.IsInstalled && (globalVariables.OperationMode == EOperationMode.Uninstall || package.UserSelection != ESelectionState.Installed);
        }

        /// <summary>
        /// A repair touches only packages that are both installed and still selected.
        /// </summary>
        internal static bool ShallPackageBeRepaired(IInstallerPackage package)
        {
            return package.IsInstalled && package.UserSelection == ESelectionState.Installed;
        }

        /// <summary>Copies the package's files into the setup cache so repair and uninstall find them later.</summary>
        internal static void CacheData(InstallerPackage package)
        {
            try
            {
                // Only the files directly in the folder of the install command are copied,
                // overwriting earlier copies, and subfolders are left out. A missing source folder
                // returns without creating the cache, and any failure is logged as a warning, not
                // thrown.
                string source = Path.GetDirectoryName(PackageFile(package, package.InstallationCommand));
                // The cache lives under the common application data folder, in DORSAVEL, SETUP,
                // Cache and then the package ID.
                string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DORSAVEL", "SETUP", "Cache", package.ID);
                if (!Directory.Exists(source))
                {
                    return;
                }

                Directory.CreateDirectory(cache);
                foreach (var file in Directory.GetFiles(source))
                {
                    File.Copy(file, Path.Combine(cache, Path.GetFileName(file)), true);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogWarning("Caching package '" + package.ID + "' failed.", ex);
            }
        }

        /// <summary>
        /// Opens the package's key under SOFTWARE\DORSAVEL\SETUP; the caller owns the returned key
        /// and disposes it.
        /// </summary>
        internal static IRegistryKey GetBaseRegistryItemForPackage(IInstallerPackage package)
        {
            return DorsavelRegistry.LocalMachine.OpenSubKey(SetupRegistryRoot + @"\" + package.ID);
        }

        internal static IRegistryKey GetBootstrapperSetupRegistryItemForPackage(IInstallerPackage package)
        {
            return DorsavelRegistry.LocalMachine.OpenSubKey(SetupRegistryRoot + @"\" + package.ID + @"\Setup");
        }

        /// <summary>
        /// SetupPath, Type and State come from the package's Setup subkey through ValueOf; each is
        /// the empty string when the key cannot be opened or the value is absent.
        /// </summary>
        internal static string GetBootstrapperPathForPackage(IInstallerPackage package)
        {
            return ValueOf(package, "SetupPath");
        }

        internal static string GetBootstrapperTypeForPackage(IInstallerPackage package)
        {
            return ValueOf(package, "Type");
        }

        internal static string GetBootstrapperStateForPackage(IInstallerPackage package)
        {
            return ValueOf(package, "State");
        }

        /// <summary>Runs an older setup.exe silently to remove its product.</summary>
        internal static bool UninstallBootstrapperFile(string bootstrapperPath, bool dryRun, out int exitCode)
        {
            // A dry run starts nothing, reports success and leaves the exit code at OK.
            exitCode = ErrorCode.OK;
            if (dryRun)
            {
                return true;
            }

            // Runs the old setup with uninstall and very silent switches and blocks until it
            // exits; only exit code OK counts as success.
            exitCode = RunCommand(bootstrapperPath, "/uninstall /verysilent");
            return exitCode == ErrorCode.OK;
        }

        /// <summary>
        /// The key is disposed after the read, and a value that is not a string is returned through
        /// ToString.
        /// </summary>
        private static string ValueOf(IInstallerPackage package, string name)
        {
            using (var key = GetBootstrapperSetupRegistryItemForPackage(package))
            {
                return key?.GetValue(name)?.ToString() ?? string.Empty;
            }
        }

        private static int ErrorOf(IGlobalVariables globalVariables)
        {
            // Keeps a stopped run from ever reporting OK: when no global error has been recorded,
            // it returns UnknownError.
            return globalVariables.GlobalErrorCode != ErrorCode.OK ? globalVariables.GlobalErrorCode : ErrorCode.UnknownError;
        }

        /// <summary>
        /// Example: command setup.msi with SubFolderName Runtime gives PackagesFolder, then
        /// Runtime, then setup.msi; a command that resolves to a rooted path is used unchanged, and
        /// a null SubFolderName places the file directly in the packages folder.
        /// </summary>
        private static string PackageFile(InstallerPackage package, string command)
        {
            string resolved = Resolve(package, command);
            if (Path.IsPathRooted(resolved))
            {
                return resolved;
            }

            return Path.Combine(BootstrapperLogic.Instance.GlobalVariables.PackagesFolder, package.SubFolderName ?? string.Empty, resolved);
        }

        private static string Resolve(IInstallerPackage package, string line)
        {
            // A null or empty line returns the empty string without calling ResolveLine; every
            // other line goes through the configuration's ResolveLine for this package.
            return string.IsNullOrEmpty(line) ? string.Empty : BootstrapperLogic.Instance.BootstrapperConfiguration.ResolveLine(line, package);
        }

        private static int RunCommand(string fileName, string arguments)
        {
            // Without shell execute, fileName must be an executable rather than a document. No
            // window is created, and the call blocks until the process exits.
            var startInfo = new ProcessStartInfo(fileName, arguments ?? string.Empty) { UseShellExecute = false, CreateNoWindow = true };
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>Windows Installer (msi.dll); off Windows the msi stand-in of stubs/Native.Setup (dllmap).</summary>
        private static class NativeMsi
        {
            /// <summary>
            /// ANSI entry points, so paths, product codes and command lines are marshalled as ANSI
            /// strings; callers cast the uint results to int.
            /// </summary>
            [DllImport("msi.dll", CharSet = CharSet.Ansi, EntryPoint = "MsiInstallProductA")]
            internal static extern uint MsiInstallProduct(string packagePath, string commandLine);

            [DllImport("msi.dll", CharSet = CharSet.Ansi, EntryPoint = "MsiConfigureProductExA")]
            internal static extern uint MsiConfigureProductEx(string productCode, int installLevel, int installState, string commandLine);

            [DllImport("msi.dll", CharSet = CharSet.Ansi, EntryPoint = "MsiReinstallProductA")]
            internal static extern uint MsiReinstallProduct(string productCode, uint reinstallMode);
        }
    }

    /// <summary>
    /// Counts which installed products use a shared package, in the registry, so a package is removed only
    /// when no product needs it any more.
    /// </summary>
    internal class InstallerPackageReferenceManager
    {
        /// <summary>
        /// One subkey per package ID. Each value name is a product that uses the package, given as
        /// name and version, or a parent package ID, and the value's data is the package version.
        /// </summary>
        private const string ReferencesKey = @"SOFTWARE\DORSAVEL\SETUP\References";
        private static InstallerPackageReferenceManager instance;

        /// <summary>
        /// IsAllowedToRemove returns Yes1619 instead of Yes for MSP packages.
        /// </summary>
        internal enum EUninstallAllowed
        {
            No,
            Yes,
            Yes1619
        }

        internal static InstallerPackageReferenceManager Instance => instance ?? (instance = new InstallerPackageReferenceManager());

        /// <summary>
        /// The value name for the running product is ProductName and ProductVersion joined by one
        /// space, so two versions of the same product hold separate references.
        /// </summary>
        private static string Product => BootstrapperLogic.Instance.GlobalVariables.ProductName + " " + BootstrapperLogic.Instance.GlobalVariables.ProductVersion;

        /// <summary>
        /// Creates the package's subkey if needed and sets this product's value; a repeated call
        /// overwrites the same value, so a product is never recorded twice.
        /// </summary>
        internal void RegisterPackage(IInstallerPackage package)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(ReferencesKey + @"\" + package.ID))
            {
                key.SetValue(Product, package.Version ?? string.Empty);
            }
        }

        /// <summary>
        /// Deleting a value that is missing, or from a key that is missing, does nothing.
        /// </summary>
        internal void UnregisterPackage(IInstallerPackage package)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(ReferencesKey + @"\" + package.ID, true))
            {
                key?.DeleteValue(Product, false);
            }
        }

        /// <summary>
        /// Each linked child is registered under the running product, not under the parent package.
        /// </summary>
        internal void RegisterPackageDependencies(IInstallerPackage package)
        {
            foreach (var child in package.LinkedChildPackages)
            {
                RegisterPackage(child);
            }
        }

        internal void UnregisterPackageDependencies(IInstallerPackage package)
        {
            foreach (var child in package.LinkedChildPackages)
            {
                UnregisterPackage(child);
            }
        }

        /// <summary>The parent (e.g. the setup package) holds a reference to the child package.</summary>
        internal void RegisterPackageDependencies(IInstallerPackage parent, IInstallerPackage child)
        {
            // A null parent stores the reference under the running product, as RegisterPackage
            // does.
            using (var key = Registry.LocalMachine.CreateSubKey(ReferencesKey + @"\" + child.ID))
            {
                key.SetValue(parent?.ID ?? Product, child.Version ?? string.Empty);
            }
        }

        internal void UnregisterPackageDependencies(IInstallerPackage parent, IInstallerPackage child)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(ReferencesKey + @"\" + child.ID, true))
            {
                key?.DeleteValue(parent?.ID ?? Product, false);
            }
        }

        internal bool IsRequiredToInstall(IInstallerPackage package)
        {
            // Only the installed state decides; the references of other products are not read.
            return !package.IsInstalled;
        }

        /// <summary>
        /// Every value name other than the running product and the setup package's ID counts as
        /// another user, and then removal is refused; a missing key means no other users. Example:
        /// a package key with values for the running product and for X 1.0 gives No.
        /// </summary>
        internal EUninstallAllowed IsAllowedToRemove(IInstallerPackage package)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(ReferencesKey + @"\" + package.ID))
            {
                var setupPackageId = BootstrapperLogic.Instance.GetSetupPackage()?.ID;
                var others = key?.GetValueNames().Where(name => name != Product && name != setupPackageId).ToList() ?? new List<string>();
                if (others.Count > 0)
                {
                    return EUninstallAllowed.No;
                }
            }

            return package.PType == EPackageType.MSP ? EUninstallAllowed.Yes1619 : EUninstallAllowed.Yes;
        }

        internal bool IsPatchAlreadyUninstalled(IInstallerPackage package)
        {
            return package.PType == EPackageType.MSP && !package.IsInstalled;
        }

        /// <summary>Makes the package variables stored at install time available to an uninstall command.</summary>
        internal void CustomVariablesRequiredInUninstall(IInstallerPackage package)
        {
            if (package == null)
            {
                return;
            }

            // Names already in PackageVariables keep their current values, and only missing names
            // are taken from the Variables subkey; a value that reads as null is added as null.
            using (var key = Registry.LocalMachine.OpenSubKey(ReferencesKey + @"\" + package.ID + @"\Variables"))
            {
                if (key == null)
                {
                    return;
                }

                foreach (var name in key.GetValueNames().Where(name => !package.PackageVariables.ContainsKey(name)))
                {
                    package.PackageVariables.Add(name, key.GetValue(name)?.ToString());
                }
            }
        }
    }
}
