/*
 * Picks the first package set in the configuration that has a supported-OS entry matching the
 * running Windows version, processor architecture and service pack, and appends that set's package
 * IDs to the caller's list. FindCompatiblePackageSet drives the search: it tries the real OS
 * first, then a substitute OS stored in the registry for the product and version, and finally, if
 * skipping the OS check is requested and no OS type has matched, it picks a substitute with
 * ReplaceOS and stores it. CheckOSAndArchitectureMatches and CheckOsAttributesCompatible share the
 * ref flags isOsMatches and isArchitectureMatches and the last mismatched entry.
 * UpdateIncompatibleOsErrorLog reads these to choose the message when nothing matches. A
 * successful match also sets PackageSetProcessorArchitecture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Dorsavel.Genesis.BootstrapperConfiguration;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.Utilities;
using DORSAVEL.GENESIS.Logger;
using Microsoft.Win32;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Find compatible PackageSet as per the current system configuration.
    /// </summary>
    internal class PackageSetHandler : PackageIndependentCheck
    {
        /// <summary>
        /// Processor architecture of current PackageSet
        /// </summary>
        internal EProcessorArchitecture PackageSetProcessorArchitecture { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        internal PackageSetHandler()
        {
            // Stays Any until a match copies the matching entry's architecture, which can itself
            // be Any.
            PackageSetProcessorArchitecture = EProcessorArchitecture.Any;
        }

        /// <summary>
        /// Find compatible package set
        /// </summary>
        internal bool FindCompatiblePackageSet(Configuration config, List<string> packagesOfPackageSet, bool skipOSCheck, string productName, string productVersion)
        {
            // Get the system configuration.
            EWindowsVersion osType = OsInfo.WindowsVersion;
            EProcessorArchitecture systemArchitecture = OsInfo.ProcessorArchitecture;
            int currentSp = OsInfo.ServicePack;
            // These three values are passed by ref to every check below and are never reset
            // between them, so a flag set while checking the real OS stays set during the checks
            // on a substitute OS.
            bool isOsMatches = false;
            bool isArchitectureMatches = false;
            SupportedOS osMismatched = null;

            // The 32-bit registry view is also used when the substitute is saved, so the stored
            // values are read back from the same place they were written.
            IRegistryKey baseKey = DorsavelRegistry.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            // The key is per product name and version, so a substitute chosen for one version is
            // not reused by another. Example: product "Foo", version "2.1" gives
            // SOFTWARE\DORSAVEL\OSCheck\Foo\2.1.
            string skipSubKey = @"SOFTWARE\DORSAVEL\OSCheck\" + productName + "\\" + productVersion;

            // Check if current system supports os type and architecture
            bool result = CheckOSAndArchitectureMatches(config, packagesOfPackageSet, osType, systemArchitecture, ref isOsMatches, ref isArchitectureMatches, ref osMismatched);

            // If skip OS check is already done (skip is disabled, but still check ) for this product with specific version, get those details from registry
            if (!result && baseKey.OpenSubKey(skipSubKey) != null)
            {
                // The subkey is opened again here, because the null test above discards the key it
                // opened.
                IRegistryKey skipOSRegKey = baseKey.OpenSubKey(skipSubKey);
                // The comparison is with the text a bool true gives, which is the value that
                // SaveSkipOsCheckDetailsInRegistry writes from skipOSCheck.
                if (skipOSRegKey != null && skipOSRegKey.GetValue("SkipOSCheckEnabled").ToString() == "True")
                {
                    string replacedOSAsString = skipOSRegKey.GetValue("ReplacedOS").ToString();
                    // The stored name is parsed without regard to case into SupportedOSOSType and
                    // then mapped to EWindowsVersion, because the checks take the EWindowsVersion
                    // form.
                    EWindowsVersion replacedOs = GetWindowsVersion((SupportedOSOSType)Enum.Parse(typeof(SupportedOSOSType), replacedOSAsString, ignoreCase: true));

                    string replacedArchAsString = skipOSRegKey.GetValue("ReplacedOS_Architecture").ToString();
                    // The architecture is stored from a SupportedOSArchitecture value, and
                    // ignoreCase lets a name such as x64 parse as the EProcessorArchitecture
                    // member X64.
                    EProcessorArchitecture replacedArch = (EProcessorArchitecture)Enum.Parse(typeof(EProcessorArchitecture), replacedArchAsString, ignoreCase: true);

                    // This overwrites result, so the stored substitute decides the outcome
                    // whenever it exists and is enabled.
                    result = CheckOSAndArchitectureMatches(config, packagesOfPackageSet, replacedOs, replacedArch, ref isOsMatches, ref isArchitectureMatches, ref osMismatched);
                }
            }

            // This runs only when no entry of any checked OS type was found. If the real OS
            // matched by type but failed on architecture or service pack, isOsMatches is already
            // true and no substitute is tried.
            if (!isOsMatches && skipOSCheck)
            {
                LogWriter.WriteLogInfo("Skip os check is enabled. Finding alternative OS ");
                // Every package set's OSSupport array is gathered, so the substitute can come from
                // any set, not only the one that later matches.
                List<SupportedOS[]> supportedOSArray = new List<SupportedOS[]>();
                foreach(PackageSet osBasedSet in config.PackageSets)
                {
                    supportedOSArray.Add(osBasedSet.OSSupport);
                }
                SupportedOS replacedOS = ReplaceOS(supportedOSArray, systemArchitecture, currentSp);
                // Null means no entry fits the machine's architecture, or x86 on an x64 machine,
                // together with its service pack. The method then fails without writing the error
                // log below.
                if (replacedOS == null)
                {
                    LogWriter.WriteLogError("Not able to find alternate OS for installer. Skipping os check doesn't work for this installer");
                    return false;
                }

                LogWriter.WriteLogError("Found alternate OS " + replacedOS.OSType + " with architecture " + replacedOS.architecture);
                // If the substitute's architecture is Any, CheckOsAttributesCompatible uses the
                // running machine's architecture in its place.
                result = CheckOSAndArchitectureMatches(config, packagesOfPackageSet, GetWindowsVersion(replacedOS.OSType), GetProcessorArchitecture(replacedOS.architecture), ref isOsMatches, ref isArchitectureMatches, ref osMismatched);
                // The substitute is saved whether or not the check above succeeded, so the next
                // run for this product and version starts from it through the registry branch.
                SaveSkipOsCheckDetailsInRegistry(replacedOS, productName, productVersion, skipOSCheck);
            }

            // The result indicates whether the OS version and architecture is compatible
            // If false, identify the reason for incompatibility of OS version and architecture
            // Return true, if it is compatible
            if(result)
            {
                return true;
            }

            // The error text is chosen from the flags and the mismatched entry left by the last
            // check that ran.
            UpdateIncompatibleOsErrorLog(isOsMatches, isArchitectureMatches, osMismatched);
            return false;
        }

        /// <summary>
        /// Writes the substitute OS under the same per-product and per-version key that
        /// FindCompatiblePackageSet reads.
        /// </summary>
        private void SaveSkipOsCheckDetailsInRegistry(SupportedOS replacedOS, string productName, string productVersion, bool skipOSCheck)
        {
            IRegistryKey baseKey = DorsavelRegistry.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            string keyPath = @"SOFTWARE\DORSAVEL\OSCheck\" + productName + "\\" + productVersion;
            IRegistryKey writeRegKey = null;
            // A key is created only when none exists yet. If the key already exists, writeRegKey
            // stays null, the warning below is logged, and the stored values are left unchanged.
            if (baseKey.OpenSubKey(keyPath) == null)
            {
                writeRegKey = baseKey.CreateSubKey(keyPath);
            }
       
            if (writeRegKey == null)
            {
                LogWriter.WriteLogWarning("BaseKey '" + baseKey.View + "' '" + keyPath + "' could not be created or opened, stopping here. Check that you have access to registry");
                return;
            }

            writeRegKey.SetValue("SkipOSCheckEnabled", skipOSCheck);
            writeRegKey.SetValue("ReplacedOS", replacedOS.OSType.ToString());
            // The architecture is written as the SupportedOSArchitecture value and is parsed back
            // in FindCompatiblePackageSet as EProcessorArchitecture.
            writeRegKey.SetValue("ReplacedOS_Architecture", replacedOS.architecture);

            LogWriter.WriteLogInfo("Saved replaced OS details in registry");
        }

        /// <summary>
        /// Check if currently running Os matches the SupportedOs conditions
        /// </summary>
        private bool CheckOSAndArchitectureMatches(Configuration config,List<string> packagesOfPackageSet, EWindowsVersion os, EProcessorArchitecture architecture, ref bool isOsMatches, ref bool isArchitectureMatches, ref SupportedOS osMismatched)
        {
            // Package sets are tried in configuration order and their entries in OSSupport order,
            // and the first entry that passes ends the search. Later sets are not examined.
            foreach (var packageSet in config.PackageSets)
            {
                // A set with no entry of the requested OS type contributes nothing here and leaves
                // every flag unchanged.
                var supportedOSList = packageSet.OSSupport.Where(supportedOs => IsOsTypeEqual(os, supportedOs.OSType));

                foreach (var supportedOs in supportedOSList)
                {
                    // This is set as soon as an entry of the right type exists, even if its
                    // architecture or service pack then fails. UpdateIncompatibleOsErrorLog relies
                    // on this to report the narrower reason.
                    isOsMatches = true;

                    // Check if the OS version and architecture are as required to validate the package set.
                    if (CheckOsAttributesCompatible(packagesOfPackageSet, supportedOs, architecture, packageSet,ref isArchitectureMatches, ref osMismatched))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a list of entries whose architecture equals the machine's or is Any and whose
        /// minimum service pack the running OS satisfies, then returns the entry with the highest
        /// OS type.
        /// </summary>
        private SupportedOS ReplaceOS(List<SupportedOS[]> supportedOS, EProcessorArchitecture systemArchitecture, int minimumServicePack)
        {
            List<SupportedOS> resultList = new List<SupportedOS>();
            foreach(SupportedOS[] supportedOSList in supportedOS)
            {
                // The service-pack test asks OsInfo about the running OS, not about
                // minimumServicePack.
                List<SupportedOS> filtered = supportedOSList.Where(x => (GetProcessorArchitecture(x.architecture) == systemArchitecture || GetProcessorArchitecture(x.architecture) == EProcessorArchitecture.Any)
                && OsInfo.CheckMinimumServicePack(x.minimumServicePack) == true).ToList();
                resultList?.AddRange(filtered);
            }

            // On an x64 machine with no fitting entry, the search is repeated as x86. For example,
            // if every entry is x64-only on another OS type, this call returns the best x86 or Any
            // entry. The recursion stops after one step because X86 never meets this condition.
            if(resultList.Count == 0 && systemArchitecture == EProcessorArchitecture.X64)
            {
                return ReplaceOS(supportedOS, EProcessorArchitecture.X86, minimumServicePack);
            }

            // Sorting the supported OS list based on OS Type value, so that the supported OSs are replaced based on the highest OS Type value
            List<SupportedOS> finalList = resultList?.OrderByDescending(x => x.OSType).ToList();

            if(finalList != null && finalList.Count > 0)
            {
                // Because OrderByDescending keeps the original order among equal keys, the
                // first-listed entry wins a tie on OS type.
                return finalList.First();
            }

            LogWriter.WriteLogError("There is no supported OS which matches system architecture. Skipping OS check is not possible");
            return null;
        }

        /// <summary>
        /// Decides whether a single entry of the right OS type accepts the given architecture and
        /// the running service pack. On success it records the entry's architecture and appends the
        /// set's package IDs.
        /// </summary>
        private bool CheckOsAttributesCompatible(List<string> packagesOfPackageSet, SupportedOS supportedOs, EProcessorArchitecture architecture, PackageSet packageSet ,ref bool isArchitectureMatches, ref SupportedOS osMismatched)
        {
            // architecture=any || architecture= installerArchitecture
            if (architecture == EProcessorArchitecture.Any)
            {
                // Any becomes the running machine's architecture, so the comparison below is
                // always made against a concrete value.
                architecture = OsInfo.ProcessorArchitecture;
            }

            var supportedArch = GetProcessorArchitecture(supportedOs.architecture);
            // An entry marked Any accepts every architecture. Otherwise the entry's architecture
            // must equal the requested one exactly.
            if (supportedArch == EProcessorArchitecture.Any || supportedArch == architecture)
            {
                isArchitectureMatches = true;
                // The minimum service pack is always checked against the running OS, even when a
                // substitute OS is being checked.
                if (OsInfo.CheckMinimumServicePack(supportedOs.minimumServicePack))
                {
                    PackageSetProcessorArchitecture = supportedArch;

                    // The required OS configuration is found.
                    // Remove already existing packages from package order as it will be added again when in 'AddPackagesToBootstrapper'
                    packagesOfPackageSet.AddRange(packageSet.PackageOrder.Where(packageRef => !packagesOfPackageSet.Contains(packageRef.ID)).Select(packageRef => packageRef.ID));
                    return true;
                }

                // Store the number of service pack of OS which has matched so far along with the OS
                osMismatched = supportedOs;
            }
            else
            {
                // Once some entry has matched architecture and failed only on its service pack,
                // architecture mismatches from later entries leave that recorded entry in place,
                // so the message can show the service pack it needs.
                if (!isArchitectureMatches)
                {
                    // OS Mismatch
                    osMismatched = supportedOs;
                }
            }

            return false;
        }

        /// <summary>
        /// Chooses one of four messages: service pack too low, wrong architecture, unknown Windows
        /// version, or unsupported Windows version. The translated text is added to the blocker
        /// messages, and the default-language text goes to the log.
        /// </summary>
        private void UpdateIncompatibleOsErrorLog(bool isOsMatches, bool isArchitectureMatches, SupportedOS osMismatched)
        {
            string errorText;
            string infoText;

            if (isOsMatches)
            {
                if(isArchitectureMatches)
                {
                    // This message shows the current service pack as converted by
                    // GetCurrentSpForBuildNumber, and the minimum from the last recorded
                    // mismatched entry.
                    infoText = string.Format(CultureInfo.CurrentCulture, LocaleManager.GetBestTranslation("CheckOsVersionSP.Text"), BootstrapperLogic.Instance.GlobalVariables.ProductName,
                        OsInfo.WindowsVersion, OsInfo.ProcessorArchitecture, OsInfo.GetCurrentSpForBuildNumber(OsInfo.ServicePack), osMismatched.minimumServicePack);
                    errorText = string.Format(CultureInfo.CurrentCulture, LocaleManager.GetDefaultTranslation("CheckOsVersionSP.Text"), BootstrapperLogic.Instance.GlobalVariables.ProductName,
                                            OsInfo.WindowsVersion, OsInfo.ProcessorArchitecture, OsInfo.GetCurrentSpForBuildNumber(OsInfo.ServicePack), osMismatched.minimumServicePack);
                }
                else
                {
                    // This message shows the architecture of the last recorded entry.
                    infoText = string.Format(CultureInfo.CurrentCulture, LocaleManager.GetBestTranslation("CheckOsVersionArchitecture.Text"), BootstrapperLogic.Instance.GlobalVariables.ProductName,
                        OsInfo.WindowsVersion, OsInfo.ProcessorArchitecture, OsInfo.ServicePack, osMismatched.architecture);
                    errorText = string.Format(CultureInfo.CurrentCulture, LocaleManager.GetDefaultTranslation("CheckOsVersionArchitecture.Text"), BootstrapperLogic.Instance.GlobalVariables.ProductName,
                                            OsInfo.WindowsVersion, OsInfo.ProcessorArchitecture, OsInfo.ServicePack, osMismatched.architecture);
                }
            }
            else
            {
                // An Unknown running version can never equal an entry's type in IsOsTypeEqual, so
                // it gets its own message.
                if (OsInfo.WindowsVersion == EWindowsVersion.Unknown)
                {
                    infoText = string.Format(CultureInfo.CurrentCulture, LocaleManager.GetBestTranslation("CheckOsVersionUnknownType.Text"), BootstrapperLogic.Instance.GlobalVariables.ProductName,
                        OsInfo.WindowsVersion, OsInfo.ProcessorArchitecture, OsInfo.ServicePack);
                    errorText = string.Format(CultureInfo.CurrentCulture, LocaleManager.GetDefaultTranslation("CheckOsVersionUnknownType.Text"), BootstrapperLogic.Instance.GlobalVariables.ProductName,
                                                OsInfo.WindowsVersion, OsInfo.ProcessorArchitecture, OsInfo.ServicePack);
                }
                else
                {
                    infoText = string.Format(CultureInfo.CurrentCulture, LocaleManager.GetBestTranslation("CheckOsVersionType.Text"), BootstrapperLogic.Instance.GlobalVariables.ProductName,
                        OsInfo.WindowsVersion, OsInfo.ProcessorArchitecture, OsInfo.ServicePack);
                    errorText = string.Format(CultureInfo.CurrentCulture, LocaleManager.GetDefaultTranslation("CheckOsVersionType.Text"), BootstrapperLogic.Instance.GlobalVariables.ProductName,
                                                OsInfo.WindowsVersion, OsInfo.ProcessorArchitecture, OsInfo.ServicePack);
                }
            }

            BootstrapperConfiguration.BlockerCheckMessages.Add(infoText);
            LogWriter.WriteLogError(errorText);
            // The error code is stored in the shared global variables, next to the blocker message
            // added above.
            BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65542;
        }

        /// <summary>
        /// Get the processor architecture from Genesis.Configuration.SupportedOS -> architecture
        /// </summary>
        private static EProcessorArchitecture GetProcessorArchitecture(SupportedOSArchitecture architecture)
        {
            // Both enums are shown only with x64 and x86 members. Any other value is treated as
            // Any, which matches every architecture in CheckOsAttributesCompatible and ReplaceOS.
            switch (architecture)
            {
                case SupportedOSArchitecture.x64:
                    return EProcessorArchitecture.X64;
                case SupportedOSArchitecture.x86:
                    return EProcessorArchitecture.X86;
                default:
                    return EProcessorArchitecture.Any;
            }
        }

        /// <summary>
        /// Maps a configuration OS type to the enum that OsInfo reports, and is used for substitute
        /// OS values read from the registry or chosen by ReplaceOS.
        /// </summary>
        private static EWindowsVersion GetWindowsVersion(SupportedOSOSType osType)
        {
            if(osType == SupportedOSOSType.WinXP)
            {
                return EWindowsVersion.WinXP;
            }
            else if (osType == SupportedOSOSType.WinVista)
            {
                return EWindowsVersion.Vista;
            }
            else if (osType == SupportedOSOSType.WinServer2003)
            {
                return EWindowsVersion.Win2003;
            }
            else if (osType == SupportedOSOSType.WinServer2008)
            {
                return EWindowsVersion.Win2008;
            }
            else if(osType == SupportedOSOSType.WinServer2012)
            {
                return EWindowsVersion.Win2012;
            }
            else if(osType == SupportedOSOSType.WinServer2016)
            {
                return EWindowsVersion.Win2016;
            }
            else if (osType == SupportedOSOSType.WinServer2019)
            {
                return EWindowsVersion.Win2019;
            }
            else if (osType == SupportedOSOSType.Win7)
            {
                return EWindowsVersion.Win7;
            }
            else if(osType == SupportedOSOSType.Win8)
            {
                return EWindowsVersion.Win8;
            }
            else if(osType == SupportedOSOSType.Win10)
            {
                return EWindowsVersion.Win10;
            }
            else if(osType == SupportedOSOSType.Win11)
            {
                return EWindowsVersion.Win11;
            }
            else if(osType == SupportedOSOSType.WinServer2022)
            {
                return EWindowsVersion.Win2022;
            }
            else if(osType == SupportedOSOSType.WinServer2025)
            {
                return EWindowsVersion.Win2025;
            }

            // Any type not listed above becomes Unknown, and IsOsTypeEqual never matches Unknown.
            return EWindowsVersion.Unknown;
        }

        /// <summary>
        /// Compares values across the two enums pair by pair. Server types pair with their
        /// EWindowsVersion names, for example WinServer2016 with Win2016. Any pair not listed,
        /// including Unknown, is unequal.
        /// </summary>
        private static bool IsOsTypeEqual(EWindowsVersion os1, SupportedOSOSType os2)
        {
            if(EWindowsVersion.WinXP == os1 && os2 == SupportedOSOSType.WinXP
                || EWindowsVersion.Vista == os1 && os2 == SupportedOSOSType.WinVista
                || EWindowsVersion.Win7 == os1 && os2 == SupportedOSOSType.Win7
                || EWindowsVersion.Win8 == os1 && os2 == SupportedOSOSType.Win8
                || EWindowsVersion.Win10 == os1 && os2 == SupportedOSOSType.Win10
                || EWindowsVersion.Win2003 == os1 && os2 == SupportedOSOSType.WinServer2003
                || EWindowsVersion.Win2008 == os1 && os2 == SupportedOSOSType.WinServer2008
                || EWindowsVersion.Win2012 == os1 && os2 == SupportedOSOSType.WinServer2012
                || EWindowsVersion.Win2016 == os1 && os2 == SupportedOSOSType.WinServer2016
                || EWindowsVersion.Win2019 == os1 && os2 == SupportedOSOSType.WinServer2019
                || EWindowsVersion.Win11 == os1 && os2 == SupportedOSOSType.Win11
                || EWindowsVersion.Win2022 == os1 && os2 == SupportedOSOSType.WinServer2022
                || EWindowsVersion.Win2025 == os1 && os2 == SupportedOSOSType.WinServer2025)
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        internal override void Deserialize(object rootDataModelObject)
        {
        }

        /// <inheritdoc />
        internal override void Execute()
        {
        }
    }
}
