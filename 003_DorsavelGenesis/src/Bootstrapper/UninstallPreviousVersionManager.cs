/*
 * Finds previously installed versions that must be removed before an install, runs their
 * uninstallers, and reports the outcome. BuildListOfPackagesToUninstall works only in Install
 * mode. For each configured package whose uninstall-needed checks require it, it picks one of
 * three lookups: the setup package itself (version subkeys in the registry), a patch package
 * (service pack and patch subkeys under the package's bootstrapper setup key), or any other
 * package (one entry with the bootstrapper path the Installer reports). UninstallPreviousVersions
 * then runs each distinct bootstrapper path once and records the result on each entry, and
 * CheckIfUninstallPreviousVersionsFailed reads those results. The static localeManager is set by
 * BuildListOfPackagesToUninstall and read by CalculateProductName.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using Microsoft.Win32;
    using System;
    using Logger;
    using System.Diagnostics;
    using DORSAVEL.GENESIS.Bootstrapper.Utilities;
    using System.Globalization;

    /// <summary>
    /// The static class to check which previous versions should be uninstalled.
    /// </summary>
    internal static class UninstallPreviousVersionManager
    {
        /// <summary>
        /// Stays null until BuildListOfPackagesToUninstall sets it; CalculateProductName then has
        /// no translated fallback label.
        /// </summary>
        private static ILocaleManager localeManager;

        /// <summary>
        /// The delegate for notifying the progress of uninstall process
        /// </summary>
        internal delegate void UninstallPreviousVersionProgressNotifier(UninstallationNeededPackage packageInProcess);

        /// <summary>
        /// Builds the list of packages to uninstall.
        /// </summary>
        /// <param name="bootstrapperConfiguration">The bootstrapper configuration.</param>
        /// <param name="locale">The locale manager.</param>
        /// <returns></returns>
        internal static IList<UninstallationNeededPackage> BuildListOfPackagesToUninstall(IBootstrapperConfiguration bootstrapperConfiguration, ILocaleManager locale)
        {
            List<UninstallationNeededPackage> packagesToUninstall = new List<UninstallationNeededPackage>();
            localeManager = locale;

            // In any other operation mode, the method returns an empty list.
            if (BootstrapperLogic.Instance.GlobalVariables.OperationMode == EOperationMode.Install)
            {
                foreach (IInstallerPackage package in bootstrapperConfiguration.Packages)
                {
                    package.ExecuteUninstallationNeededChecks();
                    // UninstallationNeeded reflects the checks that
                    // ExecuteUninstallationNeededChecks has just run.
                    if (package.UninstallationNeeded)
                    {
                        // If the package is not an InstallerPackage, the cast yields null, and the
                        // null-conditional DisplayName makes the comparison below false.
                        var installerPackage = package as InstallerPackage;
                        // The package whose display name matches the setup package is handled
                        // through registry version subkeys instead of the bootstrapper path.
                        if (BootstrapperLogic.Instance.GetSetupPackage().DisplayName.Equals(installerPackage?.DisplayName))
                        {
                            IdentifyPreviousStandaloneSingletonPackages(installerPackage, packagesToUninstall);
                        }
                        else if (package.PType == EPackageType.PatchPackage)
                        {
                            // for patch packages ALL bootstrapper paths need to be returned
                            IList<UninstallationNeededPackage> bootstrapperPaths = IdentifyPreviousMspPackages(installerPackage);
                            // IdentifyPreviousMspPackages returns null rather than an empty list
                            // when nothing is found.
                            if (bootstrapperPaths != null && bootstrapperPaths.Any())
                            {
                                packagesToUninstall.AddRange(bootstrapperPaths);
                            }
                        }
                        else
                        {
                            // The display name combines the configured "Name" with the label found
                            // in the package's base registry key.
                            string productName = CalculateProductName(package.PackageVariables["Name"], Installer.GetBaseRegistryItemForPackage(package));
                            UninstallationNeededPackage pkg = IdentifyPreviousMsiPackage(installerPackage, productName);
                            if (pkg != null)
                            {
                                packagesToUninstall.Add(pkg);
                            }
                        }
                    }
                }
            }

            // Reversing makes later-configured packages uninstall first. Each patch group, sorted
            // ascending by IdentifyPreviousMspPackages, then runs from highest to lowest; for
            // example, SP1, SP1/Patch2, SP2 becomes SP2, SP1/Patch2, SP1.
            packagesToUninstall.Reverse();

            return packagesToUninstall;
        }

        /// <summary>
        /// Calculates the name of the product.
        /// </summary>
        /// <param name="productName">Name of the product from the bootstrapper config.</param>
        /// <param name="registryKey">The registry key.</param>
        /// <returns></returns>
        internal static string CalculateProductName(string productName, IRegistryKey registryKey)
        {
            // The label is taken first from the registry value ProductLabel, then from Version,
            // and finally from the translated "PreviousVersion.Text". A null registryKey skips
            // straight to the translation.
            var productNameInKey = registryKey?.GetValue("ProductLabel", string.Empty).ToString();
            var parameter = productNameInKey ?? string.Empty;
            string productLabel = parameter;
            if (string.IsNullOrEmpty(productLabel))
            {
                var versionInRegistry = registryKey?.GetValue("Version", string.Empty).ToString();
                var stringValue = versionInRegistry ?? string.Empty;
                productLabel = stringValue;
                if (string.IsNullOrEmpty(productLabel))
                {
                    productLabel = localeManager?.GetBestTranslation("PreviousVersion.Text");
                }

            }

            // The configured name is prefixed only when the label does not already contain it. For
            // example, name "App" with label "2.1" gives "App 2.1", while label "App 2.1" stays as
            // it is.
            if (productLabel?.Contains(productName) == false)
            {
                productLabel = productName + " " + productLabel;
            }

            // When no label was found, including a null label with no locale manager, the
            // configured name is returned unchanged.
            if (!string.IsNullOrEmpty(productLabel))
            {
                productName = productLabel;
            }

            return productName;
        }

        /// <summary>
        /// Identifies the previous standalone singleton packages.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="packagesToUninstall">The packages to uninstall.</param>
        internal static void IdentifyPreviousStandaloneSingletonPackages(InstallerPackage package, IList<UninstallationNeededPackage> packagesToUninstall)
        {
            // PRODREGBASE must contain a backslash; its last segment is removed so that the parent
            // key's version subkeys can be listed. For example, "A\\B\\C" becomes "A\\B".
            string bootstrapperBaseRegistry = package.PackageVariables["PRODREGBASE"];
            bootstrapperBaseRegistry = bootstrapperBaseRegistry.Substring(0, bootstrapperBaseRegistry.LastIndexOf('\\'));
            // x86 packages are looked up in the 32-bit registry view, and all other architectures
            // in the 64-bit view.
            RegistryView view = package.ProcessorArchitecture == EProcessorArchitecture.x86 ? RegistryView.Registry32 : RegistryView.Registry64;
            using (IRegistryKey registryKey = DorsavelRegistry.OpenBaseKey(RegistryHive.LocalMachine, view).OpenSubKey(bootstrapperBaseRegistry, false))
            {
                if (registryKey == null)
                {
                    return;
                }

                // Each version name collected by the package's check manager during ExecuteChecks
                // is opened as a subkey; names without a subkey are skipped.
                foreach (var uninstallableVersion in package.UninstallationNeededCheckManager.VersionsToUninstall)
                {
                    using (IRegistryKey key = registryKey.OpenSubKey(uninstallableVersion))
                    {
                        if (key == null)
                        {
                            continue;
                        }

                        UninstallationNeededPackage uninstallablePackage = new UninstallationNeededPackage();
                        string packagePath = key.GetValue("Path") as string;
                        string productLabel = key.GetValue("ProductLabel") as string;
                        // Each version subkey must have a Path value; the uninstaller is taken as
                        // setup.exe in that folder.
                        uninstallablePackage.BootstrapperPath = Path.Combine(packagePath, "setup.exe");
                        // The "_Setup" suffix is cut from the display name, ignoring case. For
                        // example, "Tool_Setup" with label "1.2" gives "Tool 1.2". When the suffix
                        // is absent or at position 0, the whole name is kept.
                        int suffixStart = package.DisplayName.LastIndexOf("_Setup", StringComparison.OrdinalIgnoreCase);
                        suffixStart = suffixStart > 0 ? suffixStart : package.DisplayName.Length;
                        uninstallablePackage.ProductName = package.DisplayName.Substring(0, suffixStart) + " " + productLabel;
                        uninstallablePackage.ShowInComponentsList = true;
                        packagesToUninstall.Add(uninstallablePackage);
                    }
                }
            }
        }

        /// <summary>
        /// Identifies the previous msi package.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="productName">Name of the product.</param>
        /// <returns></returns>
        internal static UninstallationNeededPackage IdentifyPreviousMsiPackage(InstallerPackage package, string productName)
        {
            // This method always returns an entry; visibility in the components list follows the
            // package's Visible flag.
            UninstallationNeededPackage itemToUninstall = new UninstallationNeededPackage { ProductName = productName, ShowInComponentsList = package.Visible };

            string bootstrapperPath = Installer.GetBootstrapperPathForPackage(package);
            itemToUninstall.BootstrapperPath = bootstrapperPath;

            return itemToUninstall;
        }

        /// <summary>
        /// Identifies the previous MSP packages.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns></returns>
        internal static IList<UninstallationNeededPackage> IdentifyPreviousMspPackages(InstallerPackage package)
        {
            IList<UninstallationNeededPackage> packagesToUninstall = new List<UninstallationNeededPackage>();
            using (IRegistryKey setupKey = Installer.GetBootstrapperSetupRegistryItemForPackage(package))
            {
                // Returns null when the setup key is missing or has no subkeys.
                if (setupKey != null && setupKey.GetSubKeyNames().Length != 0)
                {
                    // The package's own patch and service pack numbers must be present and
                    // numeric, or int.Parse throws.
                    int packagePatchNumber = int.Parse(package.PackageVariables[BasePackage.PatchNumberVariableName], CultureInfo.CurrentCulture);
                    int packageServicePackNumber = int.Parse(package.PackageVariables[BasePackage.ServicePackNumberVariableName], CultureInfo.CurrentCulture);

                    foreach (string keyString in setupKey.GetSubKeyNames())
                    {
                        switch (package.InstallerType)
                        {
                            case EInstallerType.HotFixPackage:
                            case EInstallerType.ServicePackPackage:
                                // A hotfix is compared by its patch number and a service pack by
                                // its service pack number.
                                UninstallationNeededPackage packageinfo =
                                    GetUninstallInformationForPatch(keyString, setupKey, package, package.InstallerType == EInstallerType.HotFixPackage ? packagePatchNumber : packageServicePackNumber);

                                if (packageinfo != null)
                                {
                                    packagesToUninstall.Add(packageinfo);
                                }

                                break;
                            case EInstallerType.HotFixOnServicePackPackage:
                                // A hotfix on a service pack is considered only if a subkey for
                                // its own service pack exists; for example, package SP 2 requires
                                // "ServicePack2".
                                if (setupKey.GetSubKeyNames().Contains("ServicePack" + packageServicePackNumber))
                                {
                                    UninstallationNeededPackage hotfixPackage =
                                        IdentifyPackageToUninstallForHfOnSp(package, setupKey, keyString, packageServicePackNumber, packagePatchNumber);
                                    if (hotfixPackage != null)
                                    {
                                        packagesToUninstall.Add(hotfixPackage);
                                    }
                                }

                                break;
                            default:
                                // Packages of any other installer type cause an exception.
                                throw new InvalidEnumArgumentException("Cannot handle MSI packages");
                        }
                    }
                }
                else
                {
                    return null;
                }
            }

            // An empty result becomes null, matching the null returned above for a missing key.
            if (!packagesToUninstall.Any())
            {
                return null;
            }

            // Sorts by the service pack number, then the patch number, both read from the
            // PackageVariables that UpdateUninstallInformationForPatch stores.
            return packagesToUninstall.OrderBy(item => Convert.ToInt16(item.PackageVariables[BasePackage.ServicePackNumberVariableName], CultureInfo.InvariantCulture)).ThenBy(item => Convert.ToInt16(item.PackageVariables[BasePackage.PatchNumberVariableName], CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>
        /// Gets the uninstall information for patch.
        /// </summary>
        /// <param name="regString">The registry string.</param>
        /// <param name="registryKey">The registry key.</param>
        /// <param name="package">The package.</param>
        /// <param name="packageNumber">The package number.</param>
        /// <returns></returns>
        internal static UninstallationNeededPackage GetUninstallInformationForPatch(string regString, IRegistryKey registryKey, IInstallerPackage package, int packageNumber)
        {
            // Both numbers stay 0 unless they are parsed from the key names below; a name that
            // does not parse returns null.
            int patchNumber = 0;
            int servicePackNumber = 0;
            EInstallerType installerType = package.InstallerType;
            switch (installerType)
            {
                case EInstallerType.HotFixPackage:
                case EInstallerType.ServicePackPackage:
                    // "ServicePack3" gives service pack 3 with type ServicePackPackage, and
                    // "Patch5" gives patch 5 with type HotFixPackage. A name with neither text
                    // keeps both numbers at 0 and the package's own type.
                    if (regString.Contains("ServicePack"))
                    {
                        if (!int.TryParse(regString.Replace("ServicePack", string.Empty), out servicePackNumber))
                        {
                            return null;
                        }

                        installerType = EInstallerType.ServicePackPackage;
                    }
                    else if (regString.Contains("Patch"))
                    {
                        if (!int.TryParse(regString.Replace("Patch", string.Empty), out patchNumber))
                        {
                            return null;
                        }

                        installerType = EInstallerType.HotFixPackage;
                    }

                    break;
                case EInstallerType.HotFixOnServicePackPackage:
                    if (regString.Contains("Patch"))
                    {
                        // For a patch under a service pack, the service pack number comes from the
                        // last segment of the parent key's name. For example, a parent
                        // "…\\ServicePack2" with "Patch4" gives SP 2, patch 4.
                        if (!int.TryParse(registryKey.Name.Substring(registryKey.Name.LastIndexOf('\\') + 1).Replace("ServicePack", string.Empty), out servicePackNumber))
                        {
                            return null;
                        }

                        if (!int.TryParse(regString.Replace("Patch", string.Empty), out patchNumber))
                        {
                            return null;
                        }

                        installerType = EInstallerType.HotFixOnServicePackPackage;
                    }
                    else
                    {
                        // Any name other than a patch is read as a service pack subkey of the
                        // setup key.
                        if (!int.TryParse(regString.Replace("ServicePack", string.Empty), out servicePackNumber))
                        {
                            return null;
                        }

                        installerType = EInstallerType.ServicePackPackage;
                    }

                    break;
            }

            // A subkey that cannot be opened yields null.
            using (IRegistryKey patchKey = registryKey.OpenSubKey(regString))
            {
                return patchKey != null ? UpdateUninstallInformationForPatch(package, patchKey, packageNumber, patchNumber, servicePackNumber, installerType) : null;
            }
        }

        /// <summary>
        /// Uninstalls the previous versions.
        /// </summary>
        /// <param name="packagesToUninstall">The packages to uninstall.</param>
        /// <param name="notifier">The notifier.</param>
        internal static void UninstallPreviousVersions(IList<UninstallationNeededPackage> packagesToUninstall, UninstallPreviousVersionProgressNotifier notifier)
        {
            // Paths are stored upper-cased, so each bootstrapper path runs at most once,
            // regardless of case.
            var uninstalledPackages = new Dictionary<string, bool>();
            BootstrapperLogic.Instance.GlobalVariables.IsPreviousVersionUninstallInitiated = true;
            // In a dry run, the pause step is skipped and the dry-run flag is passed to the
            // uninstaller.
            bool dryRun = ((GlobalVariables)BootstrapperLogic.Instance.GlobalVariables).DryRun;
            foreach (UninstallationNeededPackage uninstallablePackage in packagesToUninstall)
            {
                int uninstallationExitCode = 0;
                if (notifier != null)
                {
                    notifier?.Invoke(uninstallablePackage);
                }
                
                // An entry with an empty or missing bootstrapper path is logged and marked failed,
                // with exit code 0.
                if (string.IsNullOrEmpty(uninstallablePackage.BootstrapperPath) || !File.Exists(uninstallablePackage.BootstrapperPath))
                {
                    LogWriter.WriteLogInfo("Could not find Setup.exe path '" + uninstallablePackage.BootstrapperPath + "' for previous version of Package '" + uninstallablePackage.ProductNameWithVersionLabel + "'. Uninstall of previous version failed. Please do manual uninstall.");
                    uninstallablePackage.UninstallSuccessful = false;
                }

                else if (!uninstalledPackages.ContainsKey(uninstallablePackage.BootstrapperPath.ToUpperInvariant()))
                {
                    // PauseSetup msi was introduced in Setup 1.6.4.0 
                    if (!dryRun && File.Exists(uninstallablePackage.BootstrapperPath))
                    {
                        var minSetupVersionforPauseResumeSetup = new Version("1.6.4.0");

                        if (new Version(FileVersionInfo.GetVersionInfo(uninstallablePackage.BootstrapperPath).FileVersion) >= minSetupVersionforPauseResumeSetup)
                        {
                            PauseResumeHelper.PauseSetup(true);
                        }
                    }

                    uninstallablePackage.UninstallSuccessful = Installer.UninstallBootstrapperFile(uninstallablePackage.BootstrapperPath, dryRun, out uninstallationExitCode);
                    // This particular exit code sets RestartNeededAfterInstall.
                    if (uninstallationExitCode == 65566)
                    {
                        BootstrapperLogic.Instance.GlobalVariables.RestartNeededAfterInstall = true;
                    }
                }
                else
                {
                    // A path that already ran counts as successful without running again, even if
                    // the earlier run failed; its exit code stays 0.
                    uninstallablePackage.UninstallSuccessful = true;
                }
                
                uninstallablePackage.UninstallationExitCode = uninstallationExitCode;
                uninstallablePackage.UninstallFinished = true;
                // The path is recorded after its first attempt, whatever the result.
                if (!string.IsNullOrEmpty(uninstallablePackage.BootstrapperPath) && !uninstalledPackages.ContainsKey(uninstallablePackage.BootstrapperPath.ToUpperInvariant()))
                {
                    uninstalledPackages.Add(uninstallablePackage.BootstrapperPath.ToUpperInvariant(), true);
                    LogWriter.WriteLogDebug("added '" + uninstallablePackage.BootstrapperPath + "' to processed Bootstrapper list");
                }

                // The notifier is called twice per entry: before processing, and after
                // UninstallFinished is set.
                if (notifier != null)
                {
                    notifier?.Invoke(uninstallablePackage);
                }
            }

            // After all entries are processed, the files under the DORSAVEL\SETUP folder in the
            // user's application data are passed to LogArchive.MoveFiles together with the current
            // log file path.
            LogArchive.MoveFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DORSAVEL\\SETUP"), LogWriter.LogFilePath);
        }

        /// <summary>
        /// Checks the if uninstall previous versions failed.
        /// </summary>
        /// <param name="packagesToUninstall">The packages to uninstall.</param>
        /// <returns><c>true</c> if failed; else <c>false</c>.</returns>
        internal static bool CheckIfUninstallPreviousVersionsFailed(IList<UninstallationNeededPackage> packagesToUninstall)
        {
            // Returns true if any entry is not successful, including entries that never ran; an
            // empty list gives false.
            bool previousVersionsUninstallFailed = false;
            foreach (UninstallationNeededPackage packageToUninstall in packagesToUninstall)
            {
                if (!packageToUninstall.UninstallSuccessful)
                {
                    previousVersionsUninstallFailed = true;
                }
            }

            return previousVersionsUninstallFailed;
        }

        /// <summary>
        /// Identifies the package to uninstall for hot fix on service pack.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="setupKey">The setup key.</param>
        /// <param name="patchString">The patch name.</param>
        /// <param name="servicePackNumber">The service pack number.</param>
        /// <param name="patchNumber">The patch number.</param>
        /// <returns></returns>
        private static UninstallationNeededPackage IdentifyPackageToUninstallForHfOnSp(IInstallerPackage package, IRegistryKey setupKey, string patchString, int servicePackNumber, int patchNumber)
        {
            // The subkey name is read as a service pack number, so "Patch…" names fail to parse
            // and give null.
            int packageNumber;
            if (!int.TryParse(patchString.Replace("ServicePack", string.Empty), out packageNumber))
            {
                return null;
            }

            // Service packs older than the package's service pack are never uninstalled.
            if (packageNumber < servicePackNumber)
            {
                return null;
            }
            
            // For the same service pack, the method returns on the first patch subkey it reads;
            // with no patch subkeys, it falls through and returns null.
            if (packageNumber == servicePackNumber)
            {
                using (IRegistryKey patchKey = setupKey.OpenSubKey(patchString))
                {
                    if (patchKey == null)
                    {
                        return null;
                    }

                    string[] finalPatches = patchKey.GetSubKeyNames();
                    foreach (string finalPatch in finalPatches)
                    {
                        return GetUninstallInformationForPatch(finalPatch, patchKey, package, patchNumber);
                    }
                }
            }

            // A newer service pack goes through the service pack branch of
            // GetUninstallInformationForPatch and is compared against the package's service pack
            // number.
            return packageNumber > servicePackNumber ? GetUninstallInformationForPatch(patchString, setupKey, package, servicePackNumber) : null;
        }

        /// <summary>
        /// Updates the uninstall information for patch.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="patchKey">The patch key.</param>
        /// <param name="packageNumber">The package number.</param>
        /// <param name="installedPatchNumber">The installed patch number.</param>
        /// <param name="installedServicePackNumber">The installed service pack number.</param>
        /// <param name="installedInstallerType">Type of the installed installer.</param>
        /// <returns></returns>
        private static UninstallationNeededPackage UpdateUninstallInformationForPatch(
            IInstallerPackage package,
            IRegistryKey patchKey,
            int packageNumber,
            int installedPatchNumber,
            int installedServicePackNumber,
            EInstallerType installedInstallerType)
        {
            // The path defaults to an empty string when the value is absent;
            // UninstallPreviousVersions then marks the entry failed.
            var valueInRegistry = patchKey.GetValue("BootstrapperPath", string.Empty);
            string bootstrapperPath = Convert.ToString(valueInRegistry, CultureInfo.CurrentCulture);
            // The numbers are stored as strings so that IdentifyPreviousMspPackages can sort on
            // them.
            var itemToUninstall = new UninstallationNeededPackage { ShowInComponentsList = package.Visible, PackageVariables = new StringDictionary
                {
                { BasePackage.PatchNumberVariableName, installedPatchNumber.ToString(CultureInfo.CurrentCulture) },
                { BasePackage.ServicePackNumberVariableName, installedServicePackNumber.ToString(CultureInfo.CurrentCulture) }
            }
            };

            // A missing or unrecognized State value gives DevBld.
            if (!Enum.TryParse(patchKey.GetValue("State", string.Empty).ToString(), out EBuildType buildType))
            {
                buildType = EBuildType.DevBld;
            }

            itemToUninstall.PackageBuildType = buildType;
            itemToUninstall.ProductName = CalculateProductName(package.PackageVariables["Name"], patchKey);

            // When a package that is not a service pack finds an installed service pack, the
            // service pack is always included, whatever the numbers.
            if (package.InstallerType != EInstallerType.ServicePackPackage && installedInstallerType == EInstallerType.ServicePackPackage)
            {
                LogWriter.WriteLogDebug("Found Patch to uninstall. BootstrapperPath= " + bootstrapperPath);
                itemToUninstall.BootstrapperPath = bootstrapperPath;
                return itemToUninstall;
            }

            int numberToCompare = package.InstallerType == EInstallerType.ServicePackPackage ? installedServicePackNumber : installedPatchNumber;

            // Entries numbered at or above the package's number are included. For example, for
            // package patch 3, Patch2 gives null, while Patch3 or Patch5 are included.
            if (packageNumber > numberToCompare)
            {
                return null;
            }

            LogWriter.WriteLogDebug("Found Patch to uninstall. BootstrapperPath= " + bootstrapperPath);
            itemToUninstall.BootstrapperPath = bootstrapperPath;
            return itemToUninstall;
        }
    }
}
