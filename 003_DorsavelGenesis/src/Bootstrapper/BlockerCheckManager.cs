/*
 * Runs the blocker checks of one installer package and decides whether setup may go on.
 * CheckBuilder turns each deserialized configuration entry into a Check object and files it in
 * BlockerChecks as Block. ExecuteChecks then runs every registered check for the given mode and
 * overwrites its entry with Continue or Block, using one ExecuteCheck overload per check type. A
 * failed check adds localized messages to BlockerMessages and to the shared bootstrapper
 * configuration's message lists, and logs an English line. OverallCheckResult and SendReport read
 * the final map, so their answers reflect the checks only after ExecuteChecks has run; in
 * uninstall mode ExecuteChecks also records a replacement OS in the registry first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorsavel.Genesis.BootstrapperConfiguration;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Derives from CheckManagerBase and overrides CheckBuilder, ExecuteChecks and
    /// GetResultIfCheckNotExecutable. One instance serves one InstallerPackage, and several checks
    /// and messages read that package's fields. The order the code relies on is: construct,
    /// register checks through CheckBuilder, run ExecuteChecks, then read OverallCheckResult or
    /// call SendReport.
    /// </summary>
    internal class BlockerCheckManager : CheckManagerBase
    {
        /// <summary>
        /// Verdict kept per check. Continue is the first member and so the enum's default value.
        /// Block stops setup as soon as any entry holds it, as OverallCheckResult shows.
        /// </summary>
        [Serializable]
        public enum EBlockerCheckResult
        {
            Continue,
            Block
        }

        #region protected members


        /// <summary>
        /// Shared bootstrapper configuration, cast from the singleton's property. It supplies the
        /// package sets for the uninstall OS lookup. AddBlockMessage appends the blocker message
        /// texts to it and, in silent mode, the failure message texts as well.
        /// </summary>
        private BootstrapperConfiguration bootstrapperConfiguration;
        /// <summary>
        /// The manager's own locale manager, created with a null argument. Its CurrentLocale
        /// decides which translation AddBlockMessage forwards. Its default translations give the
        /// English text for log lines and for named pipe output.
        /// </summary>
        private Interfaces.ILocaleManager localeManager;

        #endregion


        #region internal properties

        /// <summary>
        /// Maps each registered check to its verdict. CheckBuilder enters every check as Block, so
        /// a check counts as blocking until ExecuteChecks visits it. A check whose context does not
        /// apply becomes Continue without running.
        /// </summary>
        internal Dictionary<Check, EBlockerCheckResult> BlockerChecks { get; private set; }

        // format: message text => key is culture.. value is the replaced translated text.
        internal List<Dictionary<Interfaces.ELocale, string>> BlockerMessages { get; private set; }
        /// <summary>
        /// Package the checks belong to. It is passed into the constructors of path, registry and
        /// custom DLL checks, and it is read for display names, installer type, version and locale
        /// support when messages are built.
        /// </summary>
        internal InstallerPackage Package { get; private set; }

        /// <summary>
        /// Starts with empty check and message collections. BootstrapperLogic.Instance must already
        /// hold a configuration of type BootstrapperConfiguration, because an object of another
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        internal BlockerCheckManager(InstallerPackage package)
        {
            this.Package = package;
            this.BlockerChecks = new Dictionary<Check, EBlockerCheckResult>();
            this.BlockerMessages = new List<Dictionary<Interfaces.ELocale, string>>();
            this.bootstrapperConfiguration = (BootstrapperConfiguration)BootstrapperLogic.Instance.BootstrapperConfiguration;
            this.localeManager = BootstrapperLogic.Instance.CreateLocaleManager(null);
        }

        #endregion


        #region internal methods

        /// <summary>
        /// Maps one deserialized configuration entry to its runtime check by type test, lets the
        /// check read its settings through Deserialize and registers it as Block. An entry of none
        /// of the tested types is ignored. Because Dictionary.Add is used, registering a key equal
        /// to one already present throws ArgumentException.
        /// </summary>
        internal override void CheckBuilder(object newCheck)
        {
            if (newCheck is CheckFileVersion)
            {
                FileVersionCheck newFileVersionCheck = new FileVersionCheck();
                newFileVersionCheck.Deserialize(newCheck);
                this.BlockerChecks.Add(newFileVersionCheck, EBlockerCheckResult.Block);
                return;
            }

            if (newCheck is CheckMsiProductVersion)
            {
                MSIProductVersionCheck newMsiProductVersionCheck = new MSIProductVersionCheck();
                newMsiProductVersionCheck.Deserialize(newCheck);
                this.BlockerChecks.Add(newMsiProductVersionCheck, EBlockerCheckResult.Block);
                return;
            }

            if (newCheck is CheckPathExistence)
            {
                // Path, registry and custom DLL checks receive the package in their constructor;
                // the other checks built here are constructed without it.
                PathExistanceCheck app = new PathExistanceCheck(this.Package);
                app.Deserialize(newCheck);
                this.BlockerChecks.Add(app, EBlockerCheckResult.Block);
                return;
            }

            if (newCheck is CheckRegistryKeyValue)
            {
                RegistryCheck newRegistryCheck = new RegistryCheck(this.Package);
                newRegistryCheck.Deserialize(newCheck);
                this.BlockerChecks.Add(newRegistryCheck, EBlockerCheckResult.Block);
                return;
            }

            if (newCheck is CheckParallelInstallation)
            {
                ParallelInstallationCheck newRegistryCheck = new ParallelInstallationCheck();
                newRegistryCheck.Deserialize(newCheck);
                this.BlockerChecks.Add(newRegistryCheck, EBlockerCheckResult.Block);
                return;
            }

            if (newCheck is CheckBaseProduct)
            {
                BaseProductCheck newRegistryCheck = new BaseProductCheck();
                newRegistryCheck.Deserialize(newCheck);
                this.BlockerChecks.Add(newRegistryCheck, EBlockerCheckResult.Block);
                return;
            }

            if (newCheck is CheckForRunningProcess)
            {
                ProcessCheck newRegistryCheck = new ProcessCheck();
                newRegistryCheck.Deserialize(newCheck);
                this.BlockerChecks.Add(newRegistryCheck, EBlockerCheckResult.Block);
                return;
            }

            if (newCheck is CustomCheckDll)
            {
                CustomDllCheck newRegistryCheck = new CustomDllCheck(this.Package);
                newRegistryCheck.Deserialize(newCheck);
                this.BlockerChecks.Add(newRegistryCheck, EBlockerCheckResult.Block);
            }

            if (newCheck is CheckMSIProductInstalled)
            {
				System.Version packageVersion = new System.Version(Package.Version);
				CheckMsiProductInstalled newRegistryCheck = new CheckMsiProductInstalled(packageVersion);
                newRegistryCheck.Deserialize(newCheck);
                this.BlockerChecks.Add(newRegistryCheck, EBlockerCheckResult.Block);
            }

            if (newCheck is CheckMsiProductInstalledByRange)
            {
                CheckMsiProductInstalledByRange newMsiProductInstalledByRangeCheck = new CheckMsiProductInstalledByRange();
                newMsiProductInstalledByRangeCheck.Deserialize(newCheck);
                BlockerChecks.Add(newMsiProductInstalledByRangeCheck, EBlockerCheckResult.Block);
                return;
            }

            if (newCheck is CheckFileInUse)
            {
                Checks.FileInUseCheck newMsiProductInstalledByRangeCheck = new Checks.FileInUseCheck();
                newMsiProductInstalledByRangeCheck.Deserialize(newCheck);
                BlockerChecks.Add(newMsiProductInstalledByRangeCheck, EBlockerCheckResult.Block);
            }
        }


        /// <summary>
        /// Runs every registered check for the given mode and stores its verdict back into
        /// BlockerChecks. Checks are visited in the dictionary's enumeration order, and the first
        /// matching type test picks the overload, which matters if one check type derives from
        /// another. A check of a type not tested here keeps its current entry. The ExecuteCheck
        /// overloads also write the verdict themselves, so the assignment here stores the same
        /// value they return.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1800:DoNotCastUnnecessarily", Justification = "Casting is required to be able to use polymorphism.")]
        internal override void ExecuteChecks(Interfaces.EOperationMode mode)
        {
            // In uninstall mode a replacement OS is looked up and saved before any check runs. If
            // none is found, this is only logged and the checks still run.
            if (mode == Interfaces.EOperationMode.Uninstall)
            {
                List<SupportedOS[]> tempSupportOS = new List<SupportedOS[]>();
                // Inside this loop the name Package is the PackageSet being read, not the Package
                // property. Each set's OSSupport array is collected so that ReplaceOS can search
                // all sets together.
                foreach (PackageSet Package in this.bootstrapperConfiguration.configDetails.PackageSets)
                {
                    tempSupportOS.Add(Package.OSSupport);
                }

                // The search starts with the running system's processor architecture and service
                // pack.
                Dorsavel.Genesis.BootstrapperConfiguration.SupportedOS replacedOs = ReplaceOS(tempSupportOS, OsInfo.ProcessorArchitecture, OsInfo.ServicePack);
                if (replacedOs == null)
                {
                    Logger.LogWriter.WriteLogError("Not able to find alternate OS for installer. Skipping os check doesn't work for this installer");
                }
                else
                {
                    var globalVariables = BootstrapperLogic.Instance.GlobalVariables;
                    // The product name and version from the global variables become the last two
                    // parts of the registry key path.
                    SaveSkipOsCheckDetailsInRegistry(replacedOs, globalVariables.ProductName, globalVariables.ProductVersion, true);
                }
            }

            // Iterates a copy of the keys because the loop body and the ExecuteCheck overloads
            // assign values in BlockerChecks. Changing a dictionary while enumerating its own Keys
            // collection can invalidate the enumerator.
            foreach (Check currCheck in new List<Check>(this.BlockerChecks.Keys))
            {
                // skip executing the check if CheckContext() returns false
                if (!currCheck.CheckContext(mode))
                {
                    // A check that does not apply in this mode replaces the Block that
                    // CheckBuilder set with Continue, so it never holds up setup.
                    this.BlockerChecks[currCheck] = EBlockerCheckResult.Continue;
                    continue;
                }

                if (currCheck is CustomDllCheck)
                {
                    CustomDllCheck check = (CustomDllCheck)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                    continue;
                }

                if (currCheck is BaseProductCheck)
                {
                    BaseProductCheck check = (BaseProductCheck)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                    // The upgrade code is copied to the package after the check runs, whether the
                    // check blocked or not, so later steps can read it from Package.
                    this.Package.MSIUpgradeCode = check.GetMSIUpgradeCode();
                    continue;
                }

                if (currCheck is ParallelInstallationCheck)
                {
                    ParallelInstallationCheck check = (ParallelInstallationCheck)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                    continue;
                }

                if (currCheck is RegistryCheck)
                {
                    RegistryCheck check = (RegistryCheck)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                    continue;
                }

                if (currCheck is MSIProductVersionCheck)
                {
                    MSIProductVersionCheck check = (MSIProductVersionCheck)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                    continue;
                }

                if (currCheck is FileVersionCheck)
                {
                    FileVersionCheck check = (FileVersionCheck)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                    continue;
                }

                if (currCheck is PathExistanceCheck)
                {
                    PathExistanceCheck check = (PathExistanceCheck)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                    continue;
                }

                if (currCheck is ProcessCheck)
                {
                    ProcessCheck check = (ProcessCheck)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                    continue;
                }

                if (currCheck is CheckMsiProductInstalled)
                {
                    CheckMsiProductInstalled check = (CheckMsiProductInstalled)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                    continue;
                }

                if (currCheck is CheckMsiProductInstalledByRange)
                {
                    CheckMsiProductInstalledByRange check = (CheckMsiProductInstalledByRange)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                }

                if (currCheck is Checks.FileInUseCheck)
                {
                    Checks.FileInUseCheck check = (Checks.FileInUseCheck)currCheck;
                    this.BlockerChecks[currCheck] = this.ExecuteCheck(check);
                }
            }
        }

        /// <summary>
        /// Picks one supported OS entry for the system. It flattens all arrays and keeps entries
        /// whose mapped architecture equals systemArchitecture or is Any and whose minimum service
        /// pack OsInfo accepts. It then returns the entry with the highest OSType, or null when
        /// nothing matches. Example: an x64 system has entries {OSType A, x86} and {OSType B, x86}.
        /// The first pass finds nothing, the x86 retry keeps both entries, and the one whose OSType
        /// sorts higher wins.
        /// </summary>
        private SupportedOS ReplaceOS(List<SupportedOS[]> supportedOS, Interfaces.EProcessorArchitecture systemArchitecture, int minimumServicePack)
        {
            List<SupportedOS> supportedList = new List<SupportedOS>();

            foreach (SupportedOS[] typeOfOSSupported in supportedOS)
            {
                // GetProcessorArchitecture maps unknown architecture values to Any, so such
                // entries pass the architecture part of this filter on every system.
                List<SupportedOS> supportedOsForArch = typeOfOSSupported.Where(x => (GetProcessorArchitecture(x.architecture) == systemArchitecture || GetProcessorArchitecture(x.architecture) == Interfaces.EProcessorArchitecture.Any) && OsInfo.CheckMinimumServicePack(x.minimumServicePack)).ToList();
                supportedList.AddRange(supportedOsForArch);
            }

            // If no supported OS was found and the system is x64
            // then try to see if there is an alternate OS for x86 for same OS.
            if (supportedList.Count == 0 && systemArchitecture == Interfaces.EProcessorArchitecture.x64)
            {
                // The retry runs with x86, which can never meet the x64 condition again, so
                // recursion stops after one level. Its result, including null, is returned as it
                // is.
                return ReplaceOS(supportedOS, Interfaces.EProcessorArchitecture.x86, minimumServicePack);
            }

            // Descending order puts the largest OSType enum value first. Entries with equal
            // OSTypes keep their collected order, because LINQ OrderByDescending is a stable sort.
            List<SupportedOS> supportedOrdered = supportedList?.OrderByDescending(x => x.OSType)?.ToList();

            // Take first OS
            if (supportedOrdered != null && supportedOrdered.Count > 0)
            {
                return supportedOrdered.First();
            }

            // this should not ideally happen.
            Logger.LogWriter.WriteLogError("There is no supported OS which matches system architecture. Skipping OS check is not possible");
            return null;
        }

        /// <summary>
        /// Translates the configuration's architecture enum into the bootstrapper's own. x64 and
        /// x86 map to themselves, and Any or any other value maps to Any.
        /// </summary>
        private static Interfaces.EProcessorArchitecture GetProcessorArchitecture(SupportedOSArchitecture architecture)
        {
            switch (architecture)
            {
                case SupportedOSArchitecture.x64:
                    return Interfaces.EProcessorArchitecture.x64;
                case SupportedOSArchitecture.x86:
                    return Interfaces.EProcessorArchitecture.x86;
                case SupportedOSArchitecture.Any:
                    return Interfaces.EProcessorArchitecture.Any;
                default:
                    return Interfaces.EProcessorArchitecture.Any;
            }
        }

        /// <summary>
        /// Records the chosen replacement OS under HKLM. The key path is built from the product
        /// name and version: for a product named P at version 1.0 it is
        /// SOFTWARE\DORSAVEL\OSCheck\P\1.0. Three values are written: the skip flag, the OSType as
        /// text and the architecture.
        /// </summary>
        private void SaveSkipOsCheckDetailsInRegistry(SupportedOS replacedOS, string productName, string productVersion, bool skipOSCheck)
        {
            // Registry32 selects the 32-bit registry view, which 64-bit Windows redirects under
            // Wow6432Node, so the key sits where 32-bit processes see HKLM\SOFTWARE.
            Utilities.IRegistryKey localMachine = Utilities.DorsavelRegistry.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
            string osCheckkey = @"SOFTWARE\DORSAVEL\OSCheck\" + productName + "\\" + productVersion;

            Utilities.IRegistryKey dorsavelSubKey = null;

            // A subkey is created only when the key does not exist yet. If it already exists,
            // dorsavelSubKey stays null and the method logs the warning and returns without
            // writing any values.
            if (localMachine.OpenSubKey(osCheckkey) == null)
            {
                dorsavelSubKey = localMachine.CreateSubKey(osCheckkey);
            }

            // CreateSubKey returning null also ends the method here, with the same warning and no
            // values written.
            if (dorsavelSubKey == null)
            {
                Logger.LogWriter.WriteLogWarning("BaseKey '" + localMachine.View.ToString() + "' '" + osCheckkey + "' could not be created or opened, stopping here. Check that you have access to registry");
                return;
            }

            dorsavelSubKey.SetValue("SkipOSCheckEnabled", skipOSCheck);
            dorsavelSubKey.SetValue("ReplacedOS", replacedOS.OSType.ToString());
            dorsavelSubKey.SetValue("ReplacedOS_Architecture", replacedOS.architecture);

            Logger.LogWriter.WriteLogInfo("Saved replaced OS details in registry");
        }

        /// <summary>
        /// Asks the locale manager to translate msg, a resource key, into each available culture
        /// and to format it with parameters. It then hands the resulting dictionary to
        /// AddBlockMessage. Callers pass keys such as "CheckFileInUse.Text" together with the
        /// display name and the check details that fill the text's placeholders.
        /// </summary>
        internal void AddBlockMessgage(System.IFormatProvider formatProvider, string msg, params string[] parameters)
        {
            Dictionary<Interfaces.ELocale, string> blockMessageDictionary = this.localeManager.GetTranslatedMessageWithCultureInfo(formatProvider, msg, parameters);

            AddBlockMessage(blockMessageDictionary);
        }


        /// <summary>
        /// Runs a custom DLL check. A result returned by a normal run is used as it is, so
        /// NotExecutable from Result counts as Continue here. Only when Execute or Result throws is
        /// the value mapped through GetResultIfCheckNotExecutable. On Error it adds the generic
        /// custom DLL message, the check's own translated result messages and, when present, the
        /// product specific error. The English text is logged and written to the named pipe.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(CustomDllCheck check)
        {
            // Starts as NotExecutable so that, if Execute or Result throws, the catch block maps
            // this value to the check's configured ResultIfCheckNotExecutable.
            ECheckResult checkResult = ECheckResult.NotExecutable;

            try
            {
                check.Execute();
                checkResult = check.Result;
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} can not be executed", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            // Only Error blocks; a success result and NotExecutable alike lead to Continue.
            if (checkResult == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckCustomDll.Text", Package.DisplayNameWithVersionLabel);
                // TranslatedResultMessages is passed straight to AddBlockMessage, which ignores it
                // when it is null or empty.
                this.AddBlockMessage(check.TranslatedResultMessages);

                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckCustomDll.Text"), Package.DisplayNameInEnglishWithVersionLabel));
			    // Besides the log line, the English message is sent over the named pipe right
			    // away. SendReport can later write the check's ErrorMessage and ResultMessage as
			    // well.
			    DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC.NamedPipe.Write(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckCustomDll.Text"), Package.DisplayNameInEnglishWithVersionLabel));

                // Here the product specific message is added on top of the generic one. In most
                // other overloads it replaces the generic message instead.
                if (!string.IsNullOrEmpty(check.ErrorMessage))
                {
                    AddProductSpecificErrorMessage(check.ErrorMessage);
                }
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Setup can continue.");
            }

            return this.BlockerChecks[check];
        }

        /// <summary>
        /// Runs the base product check. Packages that are not full software call the Execute
        /// overload that takes whether any linked parent packages exist and the package's MSP
        /// version. Full software calls the parameterless Execute. The result is mapped through
        /// GetResultIfCheckNotExecutable on both the normal and the exception path. The check's
        /// state machine then picks the handler that sets the verdict and the message.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(BaseProductCheck check)
        {
            ECheckResult checkResult = ECheckResult.NotExecutable;

            try
            {
                if (Package.InstallerType != Interfaces.EInstallerType.FullSoftware)
                {
                    check.Execute((Package.LinkedParentPackages.Count > 0), Package.MspVersion);
                }
                else
                {
                    check.Execute();
                }
                checkResult = check.Result;
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} can not be executed", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            // PathExecuted and SearchExecuted share one handler. Every other state goes to the not
            // executed handler, including the state left when Execute threw.
            switch (check.StateMachine)
            {
                case BaseProductCheck.EStateMachine.PathExecuted:
                case BaseProductCheck.EStateMachine.SearchExecuted:
                    this.BaseProductCheck_SearchExecuted(checkResult, check);
                    break;
                case BaseProductCheck.EStateMachine.CheckExecuted:
                    this.BaseProductCheck_CheckExecuted(checkResult, check);
                    break;
                default:
                    this.BaseProductCheck_NotExecuted(checkResult, check);
                    break;
            }

            return this.BlockerChecks[check];
        }
        /// <summary>
        /// Handles a base product search that ran. On Error it blocks with a message chosen by
        /// package kind. Additional packages get the general text with the compatible version
        /// string. Patch hotfix and combined packages get the hotfix text, and all other installer
        /// types get the service pack text; both of these carry the minimum MSI version. Any other
        /// result sets Continue.
        /// </summary>
        private void BaseProductCheck_SearchExecuted(ECheckResult result, BaseProductCheck check)
        {
            // base product has been found and its version number is at least the required one
            if (result == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;

                if (Package.PType == Interfaces.EPackageType.AdditionalPackage)
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "SearchMSIBaseProductNotExecuted.Text", Package.DisplayNameWithVersionLabel, check.MSIProductName, check.CompatibleVersionString);
                    Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("SearchMSIBaseProductNotExecuted.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.MSIProductName, check.CompatibleVersionString));
                }
                else
                {
                    // Example: an InstallerType of CombinedPackage selects the Hotfix key, while
                    // FullSoftware selects the ServicePack key. The same choice is repeated for
                    // the log line below.
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, (Package.InstallerType == Interfaces.EInstallerType.PatchHotfix || Package.InstallerType == Interfaces.EInstallerType.CombinedPackage) ? "SearchMSIBaseProductForHotfixNotExecuted.Text" : "SearchMSIBaseProductForServicePackNotExecuted.Text", Package.DisplayNameWithVersionLabel, check.MSIProductName, check.MinimumMSIProductVersion);
                    Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, (Package.InstallerType == Interfaces.EInstallerType.PatchHotfix || Package.InstallerType == Interfaces.EInstallerType.CombinedPackage) ? this.localeManager.GetDefaultTranslation("SearchMSIBaseProductForHotfixNotExecuted.Text") : this.localeManager.GetDefaultTranslation("SearchMSIBaseProductForServicePackNotExecuted.Text"), Package.DisplayNameWithVersionLabel, check.MSIProductName, check.MinimumMSIProductVersion));
                }
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
        }

        /// <summary>
        /// Handles a base product check that reached the version comparison. On Error the message
        /// also carries the installed version. For additional packages it also carries the best
        /// translation of the compatible versions. The choice of key by package kind and installer
        /// type follows the search handler.
        /// </summary>
        private void BaseProductCheck_CheckExecuted(ECheckResult result, BaseProductCheck check)
        {
            // base product has been found and it's version number is equal the required one
            if (result == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (Package.PType == Interfaces.EPackageType.AdditionalPackage)
                {
                    // ActualInstalledVersion is dereferenced for ToString, so it must be set
                    // whenever the state is CheckExecuted and the result is Error.
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "SearchMSIBaseProduct.Text", Package.DisplayNameWithVersionLabel, check.ActualInstalledVersion.ToString(), check.MSIProductName, check.BestTranslationCompatibleVersions, check.MinimumMSIProductVersion);
                    Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("SearchMSIBaseProduct.Text"), Package.DisplayNameWithVersionLabel, check.ActualInstalledVersion, check.MSIProductName, check.BestTranslationCompatibleVersions, check.MinimumMSIProductVersion));
                }
                else
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, (Package.InstallerType == Interfaces.EInstallerType.PatchHotfix || Package.InstallerType == Interfaces.EInstallerType.CombinedPackage) ? "SearchMSIBaseProductForHotfix.Text" : "SearchMSIBaseProductForServicePack.Text", Package.DisplayNameWithVersionLabel, check.ActualInstalledVersion.ToString(), check.MSIProductName, check.MinimumMSIProductVersion);
                    Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, (Package.InstallerType == Interfaces.EInstallerType.PatchHotfix || Package.InstallerType == Interfaces.EInstallerType.CombinedPackage) ? this.localeManager.GetDefaultTranslation("SearchMSIBaseProductForHotfix.Text") : this.localeManager.GetBestTranslation("SearchMSIBaseProductForServicePack.Text"), Package.DisplayNameWithVersionLabel, check.ActualInstalledVersion, check.MSIProductName, check.MinimumMSIProductVersion));
                }
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue. Valid Base product found.");
            }
        }

        /// <summary>
        /// Handles a base product check that reached neither search nor comparison, including one
        /// whose Execute threw. Error blocks with an invalid data text that carries only the
        /// display name, with the key chosen by the same package kind and installer type rules.
        /// Other results set Continue.
        /// </summary>
        private void BaseProductCheck_NotExecuted(ECheckResult result, BaseProductCheck check)
        {
            // base product has not been found .. this could be a fatal error, it depends if no other check says that the Hotfix is ok
            if (result == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (Package.PType == Interfaces.EPackageType.AdditionalPackage)
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "SearchMSIBaseProductInvalidData.Text", Package.DisplayNameWithVersionLabel);
                    Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("SearchMSIBaseProductInvalidData.Text"), Package.DisplayNameWithVersionLabel));
                }
                else
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, (Package.InstallerType == Interfaces.EInstallerType.PatchHotfix || Package.InstallerType == Interfaces.EInstallerType.CombinedPackage) ? "SearchMSIBaseProductForHotfixInvalidData.Text" : "SearchMSIBaseProductForServicePackInvalidData.Text", Package.DisplayNameWithVersionLabel);
                    Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, (Package.InstallerType == Interfaces.EInstallerType.PatchHotfix || Package.InstallerType == Interfaces.EInstallerType.CombinedPackage) ? this.localeManager.GetDefaultTranslation("SearchMSIBaseProductForHotfixInvalidData.Text") : this.localeManager.GetDefaultTranslation("SearchMSIBaseProductForServicePackInvalidData.Text"), Package.DisplayNameWithVersionLabel));
                }
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
        }

        /// <summary>
        /// Runs the parallel installation check through ExexuteParallelInstallationCheck and sets
        /// the verdict from the mapped result and the state machine. In SearchExecuted, an Error
        /// uses the product specific message or, without one, a generic text. In CheckExecuted, an
        /// Error adds one message per incompatible installed version.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(ParallelInstallationCheck check)
        {
            ECheckResult checkResult = ECheckResult.NotExecutable;
            // NotExecutable is passed in so that the helper's catch block has a start value to map
            // when Execute throws.
            checkResult = this.ExexuteParallelInstallationCheck(check, checkResult);
            // Any state other than SearchExecuted or CheckExecuted takes its verdict from the
            // mapped result alone, without a user message.
            switch (check.StateMachine)
            {
                case ParallelInstallationCheck.EStateMachine.SearchExecuted:
                    // check was successful
                    if (checkResult == ECheckResult.Error)
                    {
                        this.BlockerChecks[check] = EBlockerCheckResult.Block;
                        if (!string.IsNullOrEmpty(check.ErrorMessage))
                        {
                            AddProductSpecificErrorMessage(check.ErrorMessage);
                        }
                        else
                        {
                            this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckParallelInstallationNotFound.Text", Package.DisplayNameWithVersionLabel);
                        }

                        // The log line always uses the generic text, even when the user saw the
                        // product specific message.
                        Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckParallelInstallationNotFound.Text"), Package.DisplayNameInEnglishWithVersionLabel));
                    }
                    else
                    {
                        this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                        Logger.LogWriter.WriteLogInfo("Installation can continue. No parallel Installations found.");
                    }
                    break;

                case ParallelInstallationCheck.EStateMachine.CheckExecuted:
                    // check was successful
                    if (checkResult == ECheckResult.Error)
                    {
                        this.BlockerChecks[check] = EBlockerCheckResult.Block;
                        AddErrorMessageForAllIncompatibleInstalledVersions(check);
                    }
                    else
                    {
                        this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                        Logger.LogWriter.WriteLogInfo("Installation can continue. Only allowed parallel installations found");
                    }
                    break;

                default:
                    this.BlockerChecks[check] = (checkResult == ECheckResult.Error) ? EBlockerCheckResult.Block : EBlockerCheckResult.Continue;
                    break;
            }
            return this.BlockerChecks[check];
        }

        /// <summary>
        /// Adds one message for each incompatible installed version. If the check has a product
        /// specific error message, that same message is added once per version; without one, the
        /// generic text names the version. Example: versions 1.0 and 1.2 with no error message give
        /// two entries, one naming 1.0 and one naming 1.2. The English log line for each version
        /// also carries check.MSIProductVersion. An empty list adds nothing, which leaves a Block
        /// with no message.
        /// </summary>
        private void AddErrorMessageForAllIncompatibleInstalledVersions(ParallelInstallationCheck check)
        {
            foreach (System.Version compatibleRegistryVersion in check.IncompatibleProductInstalledVersions)
            {
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckParallelInstallation.Text", Package.DisplayNameWithVersionLabel, compatibleRegistryVersion.ToString());
                }

                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                             this.localeManager.GetDefaultTranslation("CheckParallelInstallation.Text"),
                                                             Package.DisplayNameInEnglishWithVersionLabel,
                                                             check.MSIProductVersion,
                                                             compatibleRegistryVersion));
            }
        }

        /// <summary>
        /// Executes the check and maps its result. On an exception it maps the caller's result
        /// argument instead, logs that the check could not run and returns without rethrowing.
        /// </summary>
        private ECheckResult ExexuteParallelInstallationCheck(ParallelInstallationCheck check, ECheckResult result)
        {
            ECheckResult checkResult;
            try
            {
                check.Execute();
                checkResult = check.Result;
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref result);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                             "Check {0} for {1} can not be executed",
                                                             check.GetType().Name,
                                                             Package.DisplayNameInEnglishWithVersionLabel));
            }

            return checkResult;
        }

        /// <example>HKEY_LOCAL_MACHINE/Software/Microsoft/Windows NT/CurrentVersion ProductName&gt;=v5.0</example>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(RegistryCheck check)
        {
            // Runs the registry check, mapping NotExecutable on both paths, then lets the check
            // type pick the handler that sets the verdict and the message. VersionCheck and
            // ValueCheck share one handler. A check type not listed in the switch leaves the entry
            // as it was, which is Block when CheckBuilder set it.
            ECheckResult checkResult = ECheckResult.NotExecutable;
            try
            {
                check.Execute();
                checkResult = check.Result;
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} can not be executed", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            switch (check.CheckType)
            {
                case RegistryCheck.ERegistryCheckType.KeyPathExists:
                    this.RegistryCheck_KeyPathExists(checkResult, check);
                    break;
                case RegistryCheck.ERegistryCheckType.KeyNameExists:
                    this.RegistryCheck_KeyNameExists(checkResult, check);
                    break;
                case RegistryCheck.ERegistryCheckType.ValueExists:
                    this.RegistryCheck_ValueExists(checkResult, check);
                    break;
                case RegistryCheck.ERegistryCheckType.VersionCheck:
                case RegistryCheck.ERegistryCheckType.ValueCheck:
                    this.RegistryCheck_ValueAndVersionCheck(checkResult, check);
                    break;
                case RegistryCheck.ERegistryCheckType.KeyNameNotExists:
                    this.RegistryCheck_KeyNameNotExists(checkResult, check);
                    break;
                case RegistryCheck.ERegistryCheckType.KeyPathNotExists:
                    this.RegistryCheck_KeyPathNotExists(checkResult, check);
                    break;
                default:
                    break;
            }

            return this.BlockerChecks[check];
        }

        /// <summary>
        /// Blocks on Error for the key path condition. The user sees the product specific message
        /// when the check has one. Otherwise the user sees a generic text naming root and path,
        /// such as "&lt;root&gt; / SOFTWARE\Vendor". The English log line always uses the generic
        /// text.
        /// </summary>
        private void RegistryCheck_KeyPathExists(ECheckResult result, RegistryCheck check)
        {
            if (result == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckRegistryKeyPathExists.Text", Package.DisplayNameWithVersionLabel, check.KeyRoot.ToString() + " / " + check.KeyPath);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckRegistryKeyPathExists.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.KeyRoot.ToString() + " / " + check.KeyPath));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }

        }

        /// <summary>
        /// Same pattern as the key path handler, but the location string appends the key name after
        /// a forward slash, giving "&lt;root&gt; / &lt;path&gt;/&lt;name&gt;".
        /// </summary>
        private void RegistryCheck_KeyNameExists(ECheckResult result, RegistryCheck check)
        {
            if (result == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckRegistryKeyNameExists.Text", Package.DisplayNameWithVersionLabel, check.KeyRoot.ToString() + " / " + check.KeyPath + "/" + check.KeyName);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckRegistryKeyNameExists.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.KeyRoot.ToString() + " / " + check.KeyPath + "/" + check.KeyName));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
        }

        /// <summary>
        /// Unlike the other registry handlers, the value-exists text receives name, path and root
        /// as three separate arguments, in that order.
        /// </summary>
        private void RegistryCheck_ValueExists(ECheckResult result, RegistryCheck check)
        {
            if (result == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckRegistryValueExists.Text", Package.DisplayNameWithVersionLabel, check.KeyName, check.KeyPath, check.KeyRoot.ToString());
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckRegistryValueExists.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.KeyName, check.KeyPath, check.KeyRoot));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
        }

        /// <summary>
        /// Shared by VersionCheck and ValueCheck. On Error the text gets root, path, name, the
        /// comparison operator and the expected value, so it can state the condition that was not
        /// met, for example a value compared with "&gt;=" against 5.0.
        /// </summary>
        private void RegistryCheck_ValueAndVersionCheck(ECheckResult result, RegistryCheck check)
        {
            if (result == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckRegistryValue.Text", Package.DisplayNameWithVersionLabel, check.KeyRoot.ToString(), check.KeyPath, check.KeyName, check.Operator, check.Value);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckRegistryValue.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.KeyRoot, check.KeyPath, check.KeyName, check.Operator, check.Value));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
        }

        /// <summary>
        /// Uses the same location format and argument order as the key name handler, with the
        /// KeyNameNotExists text.
        /// </summary>
        private void RegistryCheck_KeyNameNotExists(ECheckResult result, RegistryCheck check)
        {
            if (result == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckRegistryKeyNameNotExists.Text", Package.DisplayNameWithVersionLabel, check.KeyRoot.ToString() + " / " + check.KeyPath + "/" + check.KeyName);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckRegistryKeyNameNotExists.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.KeyRoot.ToString() + " / " + check.KeyPath + "/" + check.KeyName));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
        }

        /// <summary>
        /// Uses the same location format as the key path handler, with the KeyPathNotExists text.
        /// </summary>
        private void RegistryCheck_KeyPathNotExists(ECheckResult result, RegistryCheck check)
        {
            if (result == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckRegistryKeyPathNotExists.Text", Package.DisplayNameWithVersionLabel, check.KeyRoot.ToString() + " / " + check.KeyPath);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckRegistryKeyPathNotExists.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.KeyRoot.ToString() + " / " + check.KeyPath));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
        }

        /// <summary>
        /// Runs the MSI product version check, mapping NotExecutable on both paths, and sets the
        /// verdict by state machine. SearchExecuted with Error names the product code in its
        /// message. CheckExecuted with Error reports the expected and the installed version, using
        /// the display name without its version label.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(MSIProductVersionCheck check)
        {
            ECheckResult checkResult = ECheckResult.NotExecutable;

            try
            {
                check.Execute();
                checkResult = check.Result;
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} can not be executed", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            // Any state other than SearchExecuted or CheckExecuted takes its verdict from the
            // mapped result alone, without a user message.
            if (check.StateMachine == MSIProductVersionCheck.EStateMachine.SearchExecuted)
            {
                // product was not found
                if (checkResult == ECheckResult.Error)
                {
                    this.BlockerChecks[check] = EBlockerCheckResult.Block;
                    if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                    {
                        this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckMSIProductVersionNotExecuted.Text", Package.DisplayNameWithVersionLabel, check.MSIProductCode);
                    }
                    Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckMSIProductVersionNotExecuted.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.MSIProductCode));
                }
                else
                {
                    this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                    Logger.LogWriter.WriteLogInfo("Installation can continue. No Installation found.");
                }
            }
            else if (check.StateMachine == MSIProductVersionCheck.EStateMachine.CheckExecuted)
            {
                // check was successful
                if (checkResult == ECheckResult.Error)
                {
                    this.BlockerChecks[check] = EBlockerCheckResult.Block;
                    if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                    {
                        // ActualInstalledVersion is dereferenced for ToString, so it must be set
                        // whenever this state reports Error.
                        this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckMSIProductVersion.Text", Package.DisplayName, check.MSIProductVersion, check.ActualInstalledVersion.ToString());
                    }
                    Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckMSIProductVersion.Text"), Package.DisplayName, check.MSIProductVersion, check.ActualInstalledVersion));
                }
                else
                {
                    this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                    Logger.LogWriter.WriteLogInfo("Installation can continue.");
                }
            }
            else
            {
                this.BlockerChecks[check] = (checkResult == ECheckResult.Error) ? EBlockerCheckResult.Block : EBlockerCheckResult.Continue;
            }
            return this.BlockerChecks[check];
        }

        /// <summary>
        /// Runs the file version check with NotExecutable mapped on both paths. It has no state
        /// machine, so only Error blocks. The message shows the path, the actual file version, the
        /// operator and the expected version. It reads check.ActualFileVersionInfo.FileVersion,
        /// which needs ActualFileVersionInfo set whenever the result is Error.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(FileVersionCheck check)
        {
            ECheckResult checkResult = ECheckResult.NotExecutable;
            try
            {
                check.Execute();
                checkResult = check.Result;
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} can not be executed", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            // check was successful
            if (checkResult == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckFileVersion.Text", Package.DisplayNameWithVersionLabel, check.Path, check.ActualFileVersionInfo.FileVersion, check.Operator, check.ExpectedFileVersion);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckFileVersion.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.Path, check.ActualFileVersionInfo.FileVersion, check.Operator, check.ExpectedFileVersion));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }

            return this.BlockerChecks[check];
        }

        /// <summary>
        /// Runs the file in use check. A result from a normal run is taken as it is, so only an
        /// exception leads through GetResultIfCheckNotExecutable. Any value other than Error,
        /// NotExecutable included, counts as Continue. The user message carries only the display
        /// name, while the English log line is also given check.FilePath.
        /// </summary>
        private EBlockerCheckResult ExecuteCheck(Checks.FileInUseCheck check)
        {
            ECheckResult checkResult = ECheckResult.NotExecutable;
            try
            {
                check.Execute();
                checkResult = check.Result;
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} cannot be execute", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            if (checkResult == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckFileInUse.Text", Package.DisplayNameWithVersionLabel);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckFileInUse.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.FilePath));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }

            return this.BlockerChecks[check];
        }

        /// <summary>
        /// Runs the path existence check with the same flow as the file in use check. On Error the
        /// generic text names check.Path, unless a product specific message replaces it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(PathExistanceCheck check)
        {
            ECheckResult checkResult = ECheckResult.NotExecutable;
            try
            {
                check.Execute();
                checkResult = check.Result;
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} can not be executed", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            // check was successful
            if (checkResult == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckFileExists.Text", Package.DisplayNameWithVersionLabel, check.Path);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckFileExists.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.Path));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
            return this.BlockerChecks[check];
        }

        /// <summary>
        /// Same flow as the path existence check; the generic text names check.ProcessName.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(ProcessCheck check)
        {
            ECheckResult checkResult = ECheckResult.NotExecutable;
            try
            {
                check.Execute();
                checkResult = check.Result;
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} can not be executed", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            // check was successful
            if (checkResult == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;
                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckProcessExists.Text", Package.DisplayNameWithVersionLabel, check.ProcessName);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckProcessExists.Text"), Package.DisplayNameInEnglishWithVersionLabel, check.ProcessName));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
            return this.BlockerChecks[check];
        }

        /// <summary>
        /// Same flow as the path existence check; the CheckMsiProductInstalled text is filled with
        /// only the display name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(CheckMsiProductInstalled check)
        {
            ECheckResult checkResult = ECheckResult.NotExecutable;
            try
            {
                check.Execute();
                checkResult = check.Result;
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} can not be executed", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            if (checkResult == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;

                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {

                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckMsiProductInstalled.Text", Package.DisplayNameWithVersionLabel);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckMsiProductInstalled.Text"), Package.DisplayNameInEnglishWithVersionLabel));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
            return this.BlockerChecks[check];
        }

        /// <summary>
        /// The range variant uses the same flow and the same CheckMsiProductInstalled text as the
        /// single product check, so both read alike to the user.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this function should not throw any exceptions.")]
        private EBlockerCheckResult ExecuteCheck(CheckMsiProductInstalledByRange check)
        {
            ECheckResult checkResult = ECheckResult.NotExecutable;
            try
            {
                check.Execute();
                checkResult = check.Result;
            }
            catch
            {
                // otherwise the check could not be executed; this is fatal
                checkResult = this.GetResultIfCheckNotExecutable(check, ref checkResult);
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Check {0} for {1} can not be executed", check.GetType().Name, Package.DisplayNameInEnglishWithVersionLabel));
            }

            if (checkResult == ECheckResult.Error)
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Block;

                if (!AddProductSpecificErrorMessage(check.ErrorMessage))
                {
                    this.AddBlockMessgage(System.Globalization.CultureInfo.CurrentCulture, "CheckMsiProductInstalled.Text", Package.DisplayNameWithVersionLabel);
                }
                Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, this.localeManager.GetDefaultTranslation("CheckMsiProductInstalled.Text"), Package.DisplayNameInEnglishWithVersionLabel));
            }
            else
            {
                this.BlockerChecks[check] = EBlockerCheckResult.Continue;
                Logger.LogWriter.WriteLogInfo("Installation can continue.");
            }
            return this.BlockerChecks[check];
        }


        #endregion


        #region protected members

        /// <summary>
        /// Returns Block if any entry is Block and Continue otherwise, including for an empty map.
        /// Read before ExecuteChecks, it reports Block whenever any check is registered, since
        /// CheckBuilder enters each one as Block.
        /// </summary>
        internal EBlockerCheckResult OverallCheckResult
        {
            get
            {
                // ok .. that is a bit hacky .. basically all checks should return
                // some result status based on the check state machine but why write
                // so much code when this simple iteration can check the whole result set
                // and determine if setup has to block and show info about failed checks to
                // user
                foreach (KeyValuePair<Check, EBlockerCheckResult> entry in this.BlockerChecks)
                {
                    if (entry.Value == EBlockerCheckResult.Block)
                    {
                        return EBlockerCheckResult.Block;
                    }
                }

                return EBlockerCheckResult.Continue;
            }
        }

        /// <summary>
        /// Writes each blocked check's ErrorMessage and ResultMessage to the named pipe, each one
        /// followed by CR LF and skipped when null or empty. Checks are written in the dictionary's
        /// enumeration order, and Continue entries write nothing.
        /// </summary>
        internal void SendReport()
        {
            foreach (KeyValuePair<Check, EBlockerCheckResult> entry in this.BlockerChecks)
            {
                if (entry.Value == EBlockerCheckResult.Block)
                {
                    if (!string.IsNullOrEmpty(entry.Key.ErrorMessage))
                    {
                        Utilities.IPC.NamedPipe.Write(entry.Key.ErrorMessage);
                        Utilities.IPC.NamedPipe.Write("\r\n");
                    }
                    if (!string.IsNullOrEmpty(entry.Key.ResultMessage))
                    {
                        Utilities.IPC.NamedPipe.Write(entry.Key.ResultMessage);
                        Utilities.IPC.NamedPipe.Write("\r\n");
                    }
                }
            }
        }

        /// <summary>
        /// Adds the block message for a product specific error id and returns true. For a null or
        /// empty id it returns false, so the caller adds its generic text instead. The text is the
        /// package's best translation when the package supports NLS, otherwise the id itself, and
        /// the English default translation is logged.
        /// </summary>
        private bool AddProductSpecificErrorMessage(string errorMessageId)
        {
            if (string.IsNullOrEmpty(errorMessageId))
            {
                return false;
            }

            // Formatting with "{0}" yields the translated text unchanged.
            string productSpecificErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}", this.GetBestTranslatedErrorMessage(errorMessageId));

            // If the package's locale differs from the manager's, AddBlockMessage finds no entry
            // for its current locale and adds all values, which here is still this one text.
            if (this.Package != null && this.Package.SupportsNLS)
            {
                // package installer has a language resource, we can pass the messages with the translations
                this.AddBlockMessage(new Dictionary<Interfaces.ELocale, string>() { { this.Package.LocaleManager.CurrentLocale, productSpecificErrorMessage } });
            }
            else
            {
                // package installer does not contain a language resource, we pass the Id as message
                this.AddBlockMessage(new Dictionary<Interfaces.ELocale, string>() { { this.localeManager.CurrentLocale, productSpecificErrorMessage } });
            }

            Logger.LogWriter.WriteLogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}", this.GetDefaultTranslatedErrorMessage(errorMessageId)));
            return true;
        }

        /// <summary>
        /// Uses the package locale manager's GetBestTranslationOrID when the package supports NLS;
        /// otherwise it returns the id unchanged.
        /// </summary>
        private string GetBestTranslatedErrorMessage(string productsSpecificErrorInfo)
        {
            if (this.Package.SupportsNLS)
            {
                return this.Package.LocaleManager.GetBestTranslationOrID(productsSpecificErrorInfo);
            }
            return productsSpecificErrorInfo;
        }

        /// <summary>
        /// Same choice as the best translation helper, but with the package's default translation;
        /// its result feeds the log line.
        /// </summary>
        private string GetDefaultTranslatedErrorMessage(string productsSpecificErrorInfo)
        {
            if (this.Package.SupportsNLS)
            {
                return this.Package.LocaleManager.GetDefaultTranslationOrID(productsSpecificErrorInfo);
            }
            return productsSpecificErrorInfo;
        }

        /// <summary>
        /// Records one message in all its translations, and ignores null or empty dictionaries. The
        /// dictionary is kept in BlockerMessages. The text for the manager's current locale goes to
        /// the configuration's BlockerCheckMessages, and also to FailureMessages in silent mode.
        /// Example: with {X: A, Y: B} and current locale Y, only B is added; with current locale Z,
        /// both A and B are added.
        /// </summary>
        private void AddBlockMessage(Dictionary<Interfaces.ELocale, string> blockMessageDictionary)
        {
            if ((blockMessageDictionary == null) || (blockMessageDictionary.Count <= 0))
            {
                return;
            }

            this.BlockerMessages.Add(blockMessageDictionary);
            if (blockMessageDictionary.ContainsKey(this.localeManager.CurrentLocale))
            {
                // add the message in the current locale
                this.bootstrapperConfiguration.BlockerCheckMessages.Add(blockMessageDictionary[this.localeManager.CurrentLocale]);
                if (BootstrapperLogic.Instance.GlobalVariables.SilentMode)
                {
                    this.bootstrapperConfiguration.FailureMessages.Add(blockMessageDictionary[this.localeManager.CurrentLocale]);
                }
            }
            else
            {
                // add all the translations.. this will be the case if we do not have any language resource
                this.bootstrapperConfiguration.BlockerCheckMessages.AddRange(blockMessageDictionary.Values.ToList());
                if (BootstrapperLogic.Instance.GlobalVariables.SilentMode)
                {
                    this.bootstrapperConfiguration.FailureMessages.AddRange(blockMessageDictionary.Values.ToList());
                }
            }
        }

        /// <summary>
        /// Turns NotExecutable into the check's configured ResultIfCheckNotExecutable. It logs an
        /// error when that value is Error and a warning otherwise. Every other result passes
        /// through unchanged. The ref argument is read but never assigned, so callers must use the
        /// return value.
        /// </summary>
        protected override ECheckResult GetResultIfCheckNotExecutable(Check check, ref ECheckResult result)
        {
            ECheckResult checkResult = result;
            // the Check.Result property only submits the internal result.. if the check
            // was not executed it will submit ECheckResult.NotExecutable.. in that case the check is
            // not deemed to have faild; it is ignored
            if (checkResult == ECheckResult.NotExecutable)
            {
                checkResult = check.ResultIfCheckNotExecutable;
                if (checkResult == ECheckResult.Error)
                {
                    Logger.LogWriter.WriteLogError("The blocker check could not be executed. Details: '" + check.ResultMessage + "'. Considering the result as error.");
                }
                else
                {
                    Logger.LogWriter.WriteLogWarning("The blocker check could not be executed. Details: '" + check.ResultMessage + "'. Ignoring the check result, Setup can continue.");
                }
            }
            return checkResult;
        }
        #endregion
    }
}
