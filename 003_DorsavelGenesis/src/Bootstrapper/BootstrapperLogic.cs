/*
 * Runs a setup bootstrapper from start to finish. LoadBootstrapperConfiguration turns the command
 * line into a GlobalVariables object and rejects conflicting options. It holds a named mutex,
 * loads the installation configuration and default settings, and can replace the arguments with
 * saved resume arguments. It then builds an ordered PageContainer of wizard page types and runs
 * either a Windows Forms wizard or a tray-based silent run. The GoTo* methods move
 * currentPageIndex through that container and create page instances through SwitchToPage and
 * PageAtIndex. Package-specific pages, which may come from external assemblies, are inserted at a
 * moving insertion index. /Package arguments rewrite package selection, variables and feature
 * states in the default settings before the configuration is built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.Logic;
using DORSAVEL.Genesis.BootstrapperXml;
using DORSAVEL.GENESIS.Logger;
using Microsoft.Deployment.WindowsInstaller;
using Utilities.Common;
using WebInstaller.Common;
using AlternativeLanguage = Dorsavel.Genesis.BootstrapperConfiguration.AlternativeLanguage;
using BoolType = Dorsavel.Genesis.BootstrapperDefaultSettings.BoolType;
using EBuildType = DORSAVEL.GENESIS.Bootstrapper.Interfaces.EBuildType;
using EBootstrapperType = DORSAVEL.GENESIS.Bootstrapper.Interfaces.EBootstrapperType;
using ELogSeverity = DORSAVEL.GENESIS.Bootstrapper.Interfaces.ELogSeverity;
using EMaintenanceModeAction = DORSAVEL.GENESIS.Bootstrapper.Interfaces.EMaintenanceModeAction;
using EOperationMode = DORSAVEL.GENESIS.Bootstrapper.Interfaces.EOperationMode;
using Feature = Dorsavel.Genesis.BootstrapperDefaultSettings.Feature;
using IOPath = System.IO.Path;
using Package = Dorsavel.Genesis.BootstrapperDefaultSettings.Package;
using RegistryHelper = DORSAVEL.GENESIS.Bootstrapper.Utilities.RegistryHelper;
using Variable = Dorsavel.Genesis.BootstrapperDefaultSettings.Variable;
using VariableValidation = Dorsavel.Genesis.BootstrapperDefaultSettings.VariableValidation;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Holds the whole run state: the published global variables, the configuration, the page list
    /// and the navigation indexes. Static helpers such as GetPartialLogFilePath and
    /// GetCustomWizardPageAssemblyPath read this state through Instance rather than through a
    /// passed object, so they see whatever the singleton currently holds.
    /// </summary>
    [SuppressMessage("SonarLint", "S2952", Justification = "Disposable field is properly disposed in DisposeManagedObjects() override from DisposableBase")]
    public class BootstrapperLogic : DisposableBase, IBootstrapperLogic
    {
        /// <summary>
        /// Stays null while the constructor runs from Instance, because the field is assigned only
        /// after construction returns. CreateLocaleManager relies on this to tell the constructor
        /// call apart from later calls.
        /// </summary>
        private static IBootstrapperLogic _singleInstance;
        /// <summary>
        /// Static record of the full dotted feature paths that a command-line change has set.
        /// ModifyFeatures clears it for each package. SetDefaultParamsFeatureFromCmdLine uses it to
        /// detect whether a recursion level changed anything, and to keep an already set feature
        /// from being flipped back to the opposite value.
        /// </summary>
        private static List<string> modifiedFeature = new List<string>();
        /// <summary>
        /// Index into pageContainer of the page last switched to. GoToFirstPage sets it to -1 so
        /// that its first increment lands on index 0.
        /// </summary>
        private int currentPageIndex;
        /// <summary>
        /// Written by GoToFirstPage (reset to 0) and by GoToPreviousPage (the popped index being
        /// tried).
        /// </summary>
        private int previousPageIndex;
        /// <summary>
        /// Position where the next package page goes. RemoveCustomPages resets it to
        /// FirstCustomPageIndex, and each insert advances it by one, so pages keep the order in
        /// which they were added.
        /// </summary>
        private int currentPageInsertionIndex;
        /// <summary>
        /// Ordered list of page types. It is built by CreateWizardPages, or holds only HelpPage
        /// when help is requested, and is later extended or trimmed by the custom-page methods.
        /// </summary>
        private PageContainer pageContainer;
        /// <summary>
        /// Back-navigation history. GoToNextPage and GoToReadyToInstallPage push the index being
        /// left, and GoToPreviousPage pops it, so Back retraces the actual path instead of stepping
        /// through pages that were skipped.
        /// </summary>
        private Stack<int> previousVisitedPageIndexes = new Stack<int>();
        /// <summary>
        /// Look-ahead cache used only by CheckForMandatoryOrOptionalPage, so that each PageObject
        /// is instantiated at most once while scanning ahead.
        /// </summary>
        private Dictionary<PageObject, IWizardPage> pageObjectToWizardPage = new Dictionary<PageObject, IWizardPage>();
        /// <summary>
        /// Startup path as the freshly parsed GlobalVariables held it, before it is overwritten
        /// with the executable or extraction folder. ProcessWelcomeImage falls back to it.
        /// </summary>
        internal string initialApplicationStartupPath = string.Empty;
        /// <summary>
        /// Created only in silent mode and released in DisposeManagedObjects.
        /// </summary>
        private NotificationTrayAppContext notificationTrayAppContext;

        /// <summary>
        /// The constructor creates the locale manager through the virtual CreateLocaleManager. When
        /// reached through Instance, BootstrapperConfiguration, GlobalVariables and _singleInstance
        /// are all still null, so only the component resources and the OS-language attempt take
        /// effect.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "BootstrapperConfiguration is already created at this point, so it's save to call a virtual function.")]
        public BootstrapperLogic()
        {
            LocaleManager = CreateLocaleManager(typeof(BootstrapperLogic));
        }

        /// <summary>
        /// Creates the instance lazily on first access without a lock. Two threads hitting it at
        /// the same time for the first time could each construct an object.
        /// </summary>
        public static IBootstrapperLogic Instance
        {
            get
            {
                // After the first access, every later call returns the same object, so state such
                // as GlobalVariables is shared by all callers.
                if (_singleInstance == null)
                {
                    _singleInstance = new BootstrapperLogic();
                }

                return _singleInstance;
            }
        }

        /// <summary>
        /// Stays null until LoadBootstrapperConfiguration publishes the freshly parsed object.
        /// After a resume it is replaced with the reparsed one.
        /// </summary>
        public virtual IGlobalVariables GlobalVariables { get; private set; }

        /// <summary>
        /// May be replaced up to three times during loading: help-page settings, configuration
        /// only, then configuration plus default settings in Install mode.
        /// </summary>
        public virtual IBootstrapperConfiguration BootstrapperConfiguration { get; private set; }

        /// <summary>
        /// Set only by SwitchToPage. Navigation calls Apply on it before leaving it.
        /// </summary>
        public IWizardPage CurrentPage { get; private set; }

        internal ILocaleManager LocaleManager { get; set; }

        private SetupForm Form { get; set; }

        /// <summary>
        /// Applies the current page and restarts from index 0. It walks forward past every page
        /// flagged CanSkip, and past custom pages when the setup has resumed, and returns the first
        /// page that stays. It pushes nothing onto the back stack.
        /// </summary>
        public IWizardPage GoToFirstPage()
        {
            if (CurrentPage != null)
            {
                CurrentPage.Apply();
            }

            previousPageIndex = 0;
            currentPageIndex = -1;

            IWizardPage wizardPage;
            do
            {
                // The test comes before the increment, so it ends the walk once the last index has
                // been visited. With an empty container, Count-1 is -1 and equals the starting
                // index, so null is returned immediately. If every page is skipped, the method
                // also returns null.
                if (currentPageIndex == pageContainer.Count - 1)
                {
                    return null;
                }

                currentPageIndex++;
                wizardPage = SwitchToPage(currentPageIndex);
            }
            while ((wizardPage is ICustomWizardPage && GlobalVariables.HasSetupResumed) || wizardPage.CanSkip);

            return wizardPage;
        }

        /// <summary>
        /// Returns null in two cases: when validation of the current page fails, which leaves the
        /// index and CurrentPage untouched and does not call Apply, and when the end of the list is
        /// reached while skipping.
        /// </summary>
        public IWizardPage GoToNextPage()
        {
            bool wizardPageContentIsValid = true;

            if (CurrentPage != null)
            {
                // Validation runs only for pages that implement IValidateWizardPage. Other pages
                // are always treated as valid and applied.
                if (CurrentPage is IValidateWizardPage)
                {
                    wizardPageContentIsValid = (CurrentPage as IValidateWizardPage).ValidateContent();
                }

                if (wizardPageContentIsValid)
                {
                    CurrentPage.Apply();
                }
            }

            IWizardPage wizardPage = null;

            if (wizardPageContentIsValid)
            {
                // Pushes the page being left, not the skipped pages that follow, so
                // GoToPreviousPage jumps straight back here.
                previousVisitedPageIndexes.Push(currentPageIndex);

                do
                {
                    // Same end-of-list guard as GoToFirstPage: when the last index was the one
                    // just left or just skipped, the walk ends with null.
                    if (currentPageIndex == pageContainer.Count - 1)
                    {
                        return null;
                    }

                    currentPageIndex++;
                    wizardPage = SwitchToPage(currentPageIndex);
                }
                while ((wizardPage is ICustomWizardPage && GlobalVariables.HasSetupResumed) || wizardPage.CanSkip);
            }

            return wizardPage;
        }

        /// <summary>
        /// Stays put at index 0. Otherwise it pops the history until it reaches a page that is not
        /// skippable, or is mandatory, or is index 0. This assumes forward navigation pushed at
        /// least one index, because Stack.Pop throws InvalidOperationException on an empty stack.
        /// </summary>
        public IWizardPage GoToPreviousPage()
        {
            if (currentPageIndex == 0)
            {
                return null;
            }

            if (CurrentPage != null)
            {
                CurrentPage.Apply();
            }

            IWizardPage wizardPage;
            do
            {
                // SwitchToPage also sets currentPageIndex to the popped value, so the forward walk
                // continues from here.
                previousPageIndex = previousVisitedPageIndexes.Pop();
                wizardPage = SwitchToPage(previousPageIndex);
            }
            while (wizardPage.CanSkip && previousPageIndex != 0 && !wizardPage.IsMandatoryPage);

            return wizardPage;
        }

        /// <summary>
        /// Jumps forward toward ReadyToInstallPage and stops early at the first mandatory page on
        /// the way. Unlike the other walkers, it increments before testing the end. With pages [..,
        /// ComponentSelection=4, ReadyToInstall=5, ..] and a current index of 4, index 5 matches
        /// and ReadyToInstallPage is returned.
        /// </summary>
        public IWizardPage GoToReadyToInstallPage()
        {
            previousVisitedPageIndexes.Push(currentPageIndex);
            if (CurrentPage != null)
            {
                CurrentPage.Apply();
            }

            IWizardPage wizardPage;
            do
            {
                currentPageIndex++;
                // Reaching the last index returns null, so the final page itself is never switched
                // to by this method.
                if (currentPageIndex == pageContainer.Count - 1)
                {
                    return null;
                }

                if (currentPageIndex == pageContainer.FirstIndexOf(typeof(ReadyToInstallPage)))
                {
                    return SwitchToPage(pageContainer.FirstIndexOf(typeof(ReadyToInstallPage)));
                }

                // Pages passed on the way are instantiated and become CurrentPage, but Apply is
                // not called on them.
                wizardPage = SwitchToPage(currentPageIndex);
            }
            while (!wizardPage.IsMandatoryPage);

            return wizardPage;
        }

        public string ConfigSubPath
        {
            get { return "config"; }
        }

        /// <summary>
        /// Recomputed on every read, because ApplicationStartupPath can change during loading, for
        /// example to a registry source path in non-install modes.
        /// </summary>
        public string ConfigPath
        {
            get
            {
                return Path.Combine(GlobalVariables.ApplicationStartupPath, ConfigSubPath);
            }
        }

        /// <summary>
        /// Carries no extension and is combined as-is with ConfigPath in
        /// ParseInstallationConfiguration. The two static names below include ".xml".
        /// </summary>
        public string ConfigurationXmlName
        {
            get { return "InstallationConfiguration"; }
        }

        public static string InstallationDefaultSettingsXmlName
        {
            get { return "InstallationDefaultSettings.xml"; }
        }

        public static string BootstrapperDescriptionXmlName
        {
            get { return "BootstrapperDescription.xml"; }
        }

        public string PackagesSubPath
        {
            get { return "Packages"; }
        }

        public string ThirdPartySubPath
        {
            get { return "3rdParty"; }
        }

        private static string EULASubPath
        {
            get { return "EULA"; }
        }

        /// <summary>
        /// Resolves against the current ApplicationStartupPath. ReadEULAData reads it after the
        /// source-path check, so it already reflects any switch to the registry source path.
        /// </summary>
        public string EULAPath
        {
            get { return Path.Combine(GlobalVariables.ApplicationStartupPath, EULASubPath); }
        }

        public string InstDataSubPath
        {
            get { return "InstData"; }
        }

        private static string SafetyHintsSubPath
        {
            get { return "SafetyHints"; }
        }

        public string SafetyHintsPath
        {
            get
            {
                return Path.Combine(GlobalVariables.ApplicationStartupPath, SafetyHintsSubPath);
            }
        }

        private static string ReadmeSubPath
        {
            get { return "Readme"; }
        }

        /// <summary>
        /// Unlike EULA and safety hints, the readme folder lies under the resolved product
        /// installation directory. That directory comes from the setup package's PRODINSTDIR
        /// variable. When there is no setup package, an empty string is passed to ResolveLine
        /// instead.
        /// </summary>
        public string ReadmePath
        {
            get
            {
                var setupPackage = GetSetupPackage();
                var productInstallationFolder = string.Empty;
                if (setupPackage != null)
                {
                    productInstallationFolder = setupPackage.PackageVariables["PRODINSTDIR"];
                }

                productInstallationFolder = BootstrapperConfiguration.ResolveLine(productInstallationFolder, setupPackage);
                return Path.Combine(productInstallationFolder, ReadmeSubPath);
            }
        }

        /// <summary>
        /// Returns 0 or an error code after the wizard or silent run ends. Every early return
        /// leaves through the finally block, which releases the installer mutex if it was taken.
        /// Note that this.GlobalVariables is published only partway through, so some early returns
        /// leave it unset.
        /// </summary>
        public int LoadBootstrapperConfiguration(string[] args)
        {
            // A mutable copy is needed because each recognised argument is removed from the list
            // while it is parsed. Whatever remains is logged as ignored further down.
            var commandLineArguments = args.ToList();
            try
            {
                // Everything is parsed into a private object first and published later. Until then
                // this.GlobalVariables may be null, which is why ParseDefaultSettings, which reads
                // it, is called only after publishing.
                GlobalVariables newGlobalVariables = new GlobalVariables();
                // Must run first, because it also sets the log level and writes the startup log
                // lines that all later logging follows.
                ParseCommandLineArguments(commandLineArguments, newGlobalVariables);

                if (WebExtractor.Instance.IsWebInstaller)
                {
                    WebExtractor.Instance.OutputDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }

                // Captured before the assignment below so that ProcessWelcomeImage can still look
                // next to the original path.
                this.initialApplicationStartupPath = newGlobalVariables.ApplicationStartupPath;

                if (!newGlobalVariables.UnitTest)
                {
                    newGlobalVariables.ApplicationStartupPath =
                        !WebExtractor.Instance.IsWebInstaller ? Application.StartupPath : WebExtractor.Instance.OutputDirectory;
                }
                else
                {
                    newGlobalVariables.ApplicationStartupPath = Directory.GetCurrentDirectory();
                }

                LogWriter.WriteLogInfo("Setup is executed from '" + newGlobalVariables.ApplicationStartupPath + "'.");
                LogWriter.WriteLogInfo("Running in .Net Version " + Environment.Version);
                // Depends on both ApplicationStartupPath and OperationMode having been set. At
                // this point the mode is only what the command line gave, and the later switch by
                // EvaluateOperationMode does not re-run this.
                SetTemporaryRootPath(ref newGlobalVariables);

                // Logs the first Zone found in the assembly's evidence and stops, so at most one
                // zone line is written.
                foreach (var hostEvidence in GetType().Assembly.Evidence)
                {
                    var zone = hostEvidence as Zone;
                    if (zone != null)
                    {
                        Zone zoneInformation = zone;
                        LogWriter.WriteLogInfo("Security zone: " + zoneInformation.SecurityZone);
                        break;
                    }
                }

                // A GUI run implies /AllowRestart unless /NoRestart or /NoAutoResume was given.
                // The conflict checks that follow therefore treat an interactive run as if restart
                // were allowed.
                if (!newGlobalVariables.SilentMode && !newGlobalVariables.NoRestart && !newGlobalVariables.NoAutoResume)
                {
                    LogWriter.WriteLogDebug("Since the setup is started in GUI mode, considering it as allow restart");
                    newGlobalVariables.AllowRestart = true;
                }

                // Example: "/NoAutoResume /AllowRestart" returns 65549 here. A GUI run with only
                // /NoAutoResume passes, because AllowRestart was not forced on above.
                if (newGlobalVariables.NoAutoResume && newGlobalVariables.AllowRestart)
                {
                    newGlobalVariables.GlobalErrorCode = 65549;
                    return newGlobalVariables.GlobalErrorCode;
                }

                // Example: "/NoRestart /AllowRestart" or "/NoRestart /NoAutoResume" returns 65549.
                // A GUI run with only /NoRestart passes.
                if (newGlobalVariables.NoRestart && (newGlobalVariables.NoAutoResume || newGlobalVariables.AllowRestart))
                {
                    newGlobalVariables.GlobalErrorCode = 65549;
                    return newGlobalVariables.GlobalErrorCode;
                }

                // /VerySilent implies silent mode. Giving both switches is rejected with 65572
                // before anything else happens.
                if (newGlobalVariables.VerySilentMode)
                {
                    if (newGlobalVariables.SilentMode)
                    {
                        LogWriter.WriteLogInfo("Setup.exe aborted since /Silent and /VerySilent must not be set together.");
                        newGlobalVariables.GlobalErrorCode = 65572;
                        return newGlobalVariables.GlobalErrorCode;
                    }

                    newGlobalVariables.SilentMode = true;
                }

                // Reading IsInstallationRunning tries to take the named mutex. When it succeeds,
                // the mutex stays held through the whole wizard or silent run, because it is
                // released only in the finally block once Application.Run has returned.
                if (!newGlobalVariables.AllowSecondInstance && IsInstallationRunning)
                {
                    LogWriter.WriteLogInfo("Bootstrapper already running! -> Exit.");

                    if (!newGlobalVariables.UnitTest && !newGlobalVariables.SilentMode)
                    {
                        MessageBox.Show(
                            "Another DORSAVEL Product installation is already in progress. Please complete that installation before proceeding with this installation.",
                            "Setup aborted",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                    // This code is returned directly and is not stored in GlobalErrorCode.
                    return 65536;
                }

                newGlobalVariables.SystemCheckStatus = ESystemCheckStatus.NotEvaluated;
                // The value is later passed to Shutdown.CreateRegistryForShutDownTime. An empty
                // result, which is what uninstall runs and read failures produce, falls back to
                // "MajorMinor".
                newGlobalVariables.RememberPendingRebootCompatibilityMode = GetCompatibleModeFromBootstrapperDescriptionXml(newGlobalVariables);
                if (string.IsNullOrEmpty(newGlobalVariables.RememberPendingRebootCompatibilityMode))
                {
                    newGlobalVariables.RememberPendingRebootCompatibilityMode = "MajorMinor";
                }

                this.GlobalVariables = newGlobalVariables;
                // Help mode skips every path and configuration check. It loads the default
                // settings only in Install mode, because ParseDefaultSettings returns 0 with null
                // settings otherwise. It then shows a single HelpPage and returns its error code.
                if (this.GlobalVariables.HelpPage)
                {
                    Dorsavel.Genesis.BootstrapperDefaultSettings.DefaultSettings newDefaultSettings;
                    int parseDefaultSettingsReturnCode = ParseDefaultSettings(commandLineArguments, newGlobalVariables, out newDefaultSettings);
                    if (parseDefaultSettingsReturnCode != 0)
                    {
                        return parseDefaultSettingsReturnCode;
                    }

                    BootstrapperConfiguration = new BootstrapperConfiguration(null, newDefaultSettings);
                    pageContainer = new PageContainer();
                    pageContainer.Add(typeof(HelpPage));
                    return RunInGUIMode();
                }

                // The length of the interop DLL's path next to the startup folder serves as the
                // path-length probe. ValidatePathLength rejects paths longer than 260 characters,
                // and paths of exactly 260 characters that end in a long file name.
                var applicationStartupPath = IOPath.Combine(newGlobalVariables.ApplicationStartupPath, "Microsoft.Deployment.WindowsInstaller.dll");
                if (!ValidatePathLength(applicationStartupPath))
                {
                    LogWriter.WriteLogInfo(string.Format(CultureInfo.CurrentCulture, "Path is too long for the File: {0}.", applicationStartupPath));
                    if (!newGlobalVariables.SilentMode)
                    {
                        MessageBox.Show(
                            "The fully qualified file name to all components of setup has exceeded the maximum length of 260 characters allowed by operating system. Please restart the setup from a different location.",
                            "Setup aborted",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                    return 65553;
                }

                Dorsavel.Genesis.BootstrapperConfiguration.Configuration instConfiguration;
                int parseInstallationConfigurationReturnCode = ParseInstallationConfiguration(newGlobalVariables, out instConfiguration);
                if (parseInstallationConfigurationReturnCode != 0)
                {
                    return parseInstallationConfigurationReturnCode;
                }

                // A first configuration without default settings is built early so that
                // GetSetupPackage works for EvaluateOperationMode and the partial-log helpers. The
                // Install branch replaces it later.
                this.BootstrapperConfiguration = new BootstrapperConfiguration(instConfiguration, null);
                GetGlobalInstallationConfigurationVariables(newGlobalVariables, instConfiguration);

                // A failed ReadXmlData aborts with the error code it left behind, except when that
                // code is 65542. In that case loading continues, but the resume check below is
                // skipped because the code is non-zero.
                if (!((BootstrapperConfiguration)this.BootstrapperConfiguration).ReadXmlData() && this.GlobalVariables.GlobalErrorCode != 65542)
                {
                    return this.GlobalVariables.GlobalErrorCode;
                }

                // Resume is not attempted in dry runs, in unit tests, or when an error code is
                // already set. Instance is read here instead of this, which is the same object
                // when the class is used as the singleton.
                if (!((GlobalVariables)Instance.GlobalVariables).DryRun && !((GlobalVariables)Instance.GlobalVariables).UnitTest && this.GlobalVariables.GlobalErrorCode == 0)
                {
                    LogWriter.WriteLogInfo("Trying to fetch resume configuration.");
                    var resumeInformation = PauseResumeHelper.ResumeSetup();
                    // With 65569 an uninstall continues unless the saved arguments were themselves
                    // an uninstall. Any other mode aborts with the message.
                    if (resumeInformation.ErrorCode == 65569)
                    {
                        if (newGlobalVariables.OperationMode == EOperationMode.Uninstall)
                        {
                            if (resumeInformation.Arguments.Contains("/Uninstall"))
                            {
                                return this.ShowResumeFailure(resumeInformation.ErrorCode);
                            }

                            MovePartialInstallationLogsToLogFilePath();
                        }
                        else
                        {
                            return this.ShowResumeFailure(resumeInformation.ErrorCode);
                        }
                    }
                    else if (resumeInformation.ErrorCode != 0)
                    {
                        // Any other non-zero result aborts, except 65568 during an uninstall,
                        // which lets the uninstall continue without resuming.
                        if (resumeInformation.ErrorCode != 65568 || newGlobalVariables.OperationMode != EOperationMode.Uninstall)
                        {
                            return this.ShowResumeFailure(resumeInformation.ErrorCode);
                        }
                    }
                    else
                    {
                        // Resuming replaces the command line with the saved arguments. The reparse
                        // writes into the same object, so every switch flag is recomputed.
                        // OperationMode and RestartDelayTime keep their earlier values unless the
                        // saved arguments set them, and only the VerySilent-to-Silent rule is
                        // re-applied.
                        if (resumeInformation.Arguments != null && resumeInformation.Arguments.Any())
                        {
                            if ((newGlobalVariables.OperationMode == EOperationMode.Uninstall
                                && resumeInformation.Arguments.Contains("/Uninstall"))
                                || (newGlobalVariables.OperationMode != EOperationMode.Uninstall))
                            {
                                MovePartialInstallationLogsToLogFilePath();
                                LogWriter.WriteLogInfo(@"Retriggering the command line argument parsing to consider resume settings. Previously passed command line argument will be ignored.");
                                commandLineArguments = resumeInformation.Arguments.ToList();
                                ParseCommandLineArguments(commandLineArguments, newGlobalVariables);
                                if (newGlobalVariables.VerySilentMode)
                                {
                                    newGlobalVariables.SilentMode = true;
                                }

                                newGlobalVariables.HasSetupResumed = true;
                                this.GlobalVariables = newGlobalVariables;
                            }
                        }
                    }
                }

                // Runs after the resume decision, because a resumed run keeps the mode from the
                // saved arguments.
                this.EvaluateOperationMode(newGlobalVariables);

                Dorsavel.Genesis.BootstrapperDefaultSettings.DefaultSettings defaultSettings = null;
                // Default settings and /Package overrides apply only to fresh installs. The
                // configuration is then rebuilt with both inputs and re-read, using the same 65542
                // tolerance as before.
                if (newGlobalVariables.OperationMode == EOperationMode.Install)
                {
                    LogWriter.WriteLogInfo("Trying to parse InstallationDefaultSettings");

                    parseInstallationConfigurationReturnCode = ParseDefaultSettings(
                        commandLineArguments,
                        newGlobalVariables,
                        out defaultSettings);

                    if (parseInstallationConfigurationReturnCode != 0)
                    {
                        return parseInstallationConfigurationReturnCode;
                    }

                    List<CmdLinePackageParameters> customPackagesSelections;
                    // Consumes the /Package arguments from commandLineArguments, so they do not
                    // appear in the ignored-arguments log.
                    this.ParsePackageCommandLineArgs(
                        commandLineArguments,
                        newGlobalVariables,
                        out customPackagesSelections);

                    if (customPackagesSelections != null && customPackagesSelections.Count > 0)
                    {
                        parseInstallationConfigurationReturnCode = UpdateDefaultSettingsWithCmdLineChanges(customPackagesSelections, newGlobalVariables, ref defaultSettings);
                        if (parseInstallationConfigurationReturnCode != 0)
                        {
                            return parseInstallationConfigurationReturnCode;
                        }
                    }

                    this.BootstrapperConfiguration = new BootstrapperConfiguration(
                        instConfiguration,
                        defaultSettings);

                    if (!((BootstrapperConfiguration)this.BootstrapperConfiguration).ReadXmlData() && this.GlobalVariables.GlobalErrorCode != 65542)
                    {
                        return this.GlobalVariables.GlobalErrorCode;
                    }
                }

                // By now every recognised switch has been removed from the list, so anything left
                // was not understood by any parser.
                if (commandLineArguments.Count > 0)
                {
                    LogWriter.WriteLogInfo("Following command line arguments were not processed and therefore ignored: '" + string.Join(", ", commandLineArguments) + "'");
                }

                // Web installers unpack package files here, and unpack UI files only when a GUI
                // will be shown. An IOException becomes 65559, and other exception types are not
                // caught.
                try
                {
                    if (WebExtractor.Instance.IsWebInstaller)
                    {
                        WebExtractor.Instance.ExtractPackageRelatedFilesFromWebInstaller();
                        if (!newGlobalVariables.SilentMode)
                        {
                            WebExtractor.Instance.ExtractUiDetailsFromWebInstaller();
                        }
                    }
                }
                catch (IOException ioException)
                {
                    LogWriter.WriteLogError(ioException.Message);

                    return 65559;
                }

                var configWrapper = this.BootstrapperConfiguration as BootstrapperConfiguration;
                // Outside Install mode this assigns null, because defaultSettings was never
                // loaded.
                configWrapper.DefaultSettings = defaultSettings;
                
                // Assuming pending reboot is not enabled by default. Only if it is explicitly mentioned as "true" enable this option.
                newGlobalVariables.RememberPendingReboot = instConfiguration.Global.AdvancedBootstrapperOptions?.PendingReboot?.enable ?? false;
                // An empty or missing product name for the pending-reboot record falls back to the
                // ProductName variable, which GetGlobalInstallationConfigurationVariables read
                // from the configuration.
                var productName = instConfiguration.Global.AdvancedBootstrapperOptions?.PendingReboot?.productName;
                newGlobalVariables.RememberPendingRebootProductName = string.IsNullOrEmpty(productName) ? newGlobalVariables.ProductName : productName;
                newGlobalVariables.RememberPendingRebootUseX64Registry = instConfiguration.Global.AdvancedBootstrapperOptions?.PendingReboot?.x64 ?? false;

                // In maintenance and uninstall runs the setup may be started from somewhere other
                // than its source media. If the startup folder does not validate against the
                // package list, the source path stored in the registry is tried. When that one
                // validates, it replaces ApplicationStartupPath for every path derived later.
                if (newGlobalVariables.OperationMode != EOperationMode.Install)
                {
                    LogWriter.WriteLogDebug($"operationMode is {newGlobalVariables.OperationMode}. checking ApplicationStartupPath '${newGlobalVariables.ApplicationStartupPath}' for being source path");
                    newGlobalVariables.IsSourcePath = SourcePathValidator.ValidateSourcePath(
                        newGlobalVariables.ApplicationStartupPath,
                        this.BootstrapperConfiguration.Packages);

                    if (!newGlobalVariables.IsSourcePath)
                    {
                        var sourcePathFromRegistry = RegistryHelper.GetSourcePathFromRegistry();
                        LogWriter.WriteLogDebug($"checking Source path '{sourcePathFromRegistry}' acquired from registry");
                        newGlobalVariables.IsSourcePath = SourcePathValidator.ValidateSourcePath(
                            sourcePathFromRegistry,
                            this.BootstrapperConfiguration.Packages);

                        if (newGlobalVariables.IsSourcePath)
                        {
                            newGlobalVariables.ApplicationStartupPath = sourcePathFromRegistry;
                        }
                    }
                }

                // These read paths derived from ApplicationStartupPath, so they must follow the
                // source-path correction above.
                this.ProcessWelcomeImage(newGlobalVariables, instConfiguration);
                this.ReadEULAData(newGlobalVariables, instConfiguration);
                this.ReadSafetyHintsData(newGlobalVariables, instConfiguration);
                this.ReadReadmeData(newGlobalVariables, instConfiguration);
                // Starts from the Program Files folder of the running process.
                newGlobalVariables.InstallationPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                // Must follow ReadEULAData and ReadSafetyHintsData, because the page list depends
                // on whether those lists are empty.
                this.CreateWizardPages();

                // Unit tests without /DryRun stop here with success and show no UI.
                if (newGlobalVariables.UnitTest && !newGlobalVariables.DryRun)
                {
                    return 0;
                }

                if (newGlobalVariables.SilentMode)
                {
                    return this.RunInSilentMode();
                }
                else
                {
                    return this.RunInGUIMode();
                }
            }
            finally
            {
                // InstallerMutex is left non-null only when this process owns the mutex, so the
                // release runs only for a mutex taken in this run. It is cleared so that later
                // IsInstallationRunning calls start over.
                InstallerMutex?.ReleaseMutex();
                InstallerMutex = null;
            }
        }

        /// <summary>
        /// Moves every file from the per-product backup log folder into the main log folder, then
        /// deletes the backup folder with its contents. Any exception is only logged at debug
        /// level, so files moved before the failure stay moved.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static void MovePartialInstallationLogsToLogFilePath()
        {
            try
            {
                string partialLogFilePath = GetPartialLogFilePath();
                // Nothing happens when there is no setup package (empty path) or no backup folder.
                if (string.IsNullOrEmpty(partialLogFilePath) || !DorsavelDirectory.Exists(partialLogFilePath))
                {
                    return;
                }

                DorsavelDirectory.CreateDirectory(LogWriter.LogFilePath);

                var logFiles = DorsavelDirectory.GetFiles(partialLogFilePath);
                foreach (var logFile in logFiles)
                {
                    var fileName = Path.GetFileName(logFile);
                    var destFile = Path.Combine(LogWriter.LogFilePath, fileName);
                    DorsavelFile.Move(Path.Combine(partialLogFilePath, fileName), destFile);
                }

                DorsavelDirectory.Delete(partialLogFilePath, true);
            }
            catch
            {
                LogWriter.WriteLogDebug("Failed to move partial log files to %PROGRAMDATA%\\DORSAVEL\\SETUP\\Logs folder.");
            }
        }

        /// <summary>
        /// Builds the backup log folder from the setup package's Name and Version variables,
        /// removing every "_Setup" from the name. Example: Name "Tool_Setup" with Version "2.1"
        /// gives BackupLogFilePath\Tool_2.1. There is no setup package yields an empty string.
        /// </summary>
        internal static string GetPartialLogFilePath()
        {
            var setupPackage = Instance.GetSetupPackage();
            if (setupPackage == null)
            {
                return string.Empty;
            }

            var productName = setupPackage.PackageVariables["Name"].Replace("_Setup", string.Empty);
            var productVersion = setupPackage.PackageVariables["Version"];

            return Path.Combine(LogWriter.BackupLogFilePath, $"{productName}_{productVersion}");
        }

        /// <summary>
        /// Returns the given code unchanged in every case. A message box appears only outside
        /// silent mode, showing the translated error text, or a generic text pointing to the log
        /// folder when no translation exists.
        /// </summary>
        private int ShowResumeFailure(int returnCode)
        {
            if (this.GlobalVariables.SilentMode)
            {
                return returnCode;
            }

            string localizedErrorMessage = ErrorCode.TranslateErrorCode(returnCode);
            if (string.IsNullOrEmpty(localizedErrorMessage))
            {
                localizedErrorMessage = "Unknown error. Please check the log files at %ProgramData%\\DORSAVEL\\SETUP\\Logs for more details.";
            }

            MessageBox.Show(
                localizedErrorMessage,
                "Setup aborted",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return returnCode;
        }

        /// <summary>
        /// The resulting language comes, in order, from an explicit setup culture, else from the OS
        /// language, and then, once the singleton exists and no culture is set, from the user's
        /// preselected language, which overrides the OS attempt.
        /// </summary>
        public ILocaleManager CreateLocaleManager(Type type)
        {
            var newLocaleManager = new LocaleManager();
            newLocaleManager.AssignComponentAndMainResourceManager(type);

            if (this.BootstrapperConfiguration != null)
            {
                newLocaleManager.AssignFurtherAllowedLanguages(this.BootstrapperConfiguration.FurtherSupportedLanguages);
            }

            if (_singleInstance != null && this.GlobalVariables != null
                && this.GlobalVariables.SetupCultureInfo != null)
            {
                // Specific cultures are reduced to their neutral parent before conversion.
                // Example: de-DE is passed on as de, while a neutral fr is passed on as-is.
                ELocale locale = newLocaleManager.ConvertLanguage(
                    this.GlobalVariables.SetupCultureInfo.IsNeutralCulture
                    ? this.GlobalVariables.SetupCultureInfo
                    : this.GlobalVariables.SetupCultureInfo.Parent);
                newLocaleManager.SwitchLanguage(locale);
            }
            else
            {
                newLocaleManager.TryToSwitchToOSLanguage();
            }

            if (_singleInstance != null)
            {
                if (this.GlobalVariables == null || this.GlobalVariables.SetupCultureInfo == null)
                {
                    newLocaleManager.TryToSwitchToUserPreselectedLanguage();
                }
            }

            return newLocaleManager;
        }

        /// <summary>
        /// Sets ApplicationTemporaryRootPath to a new random folder name under the temp path when
        /// the setup runs from a UNC path, in any mode other than Install, or from a drive that is
        /// not fixed. Otherwise it stays empty. The folder itself is not created here.
        /// </summary>
        internal static void SetTemporaryRootPath(ref GlobalVariables globalVariables)
        {
            bool shadowCopyNeeded = false;

            globalVariables.ApplicationTemporaryRootPath = string.Empty;

            // The UNC test comes first, so DriveInfo is constructed only for local drive paths.
            if (globalVariables.ApplicationStartupPath.StartsWith("\\\\", StringComparison.OrdinalIgnoreCase)
                || globalVariables.OperationMode != EOperationMode.Install)
            {
                shadowCopyNeeded = true;
            }
            else
            {
                // Check whether we are running on a non-fixed drive and shadow copy if necessary
                var di = new DriveInfo(globalVariables.ApplicationStartupPath);
                if (di.DriveType != DriveType.Fixed)
                {
                    shadowCopyNeeded = true;
                }
            }

            if (shadowCopyNeeded)
            {
                globalVariables.ApplicationTemporaryRootPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                LogWriter.WriteLogInfo(@"Setups temporary files root Path is  '" + globalVariables.ApplicationTemporaryRootPath + "'.");
            }
        }

        /// <summary>
        /// Returns 0 with null settings outside Install mode. Otherwise it returns 0 with the
        /// deserialized settings, 65540 when the file is missing, or 65537 when deserialization
        /// throws or yields null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private int ParseDefaultSettings(List<string> args, IGlobalVariables globalVariables, out Dorsavel.Genesis.BootstrapperDefaultSettings.DefaultSettings defaultSettings)
        {
            defaultSettings = null;

            if (globalVariables.OperationMode != EOperationMode.Install)
            {
                return 0;
            }

            string defaultSettingFilePath = Path.Combine(this.GlobalVariables.ApplicationStartupPath, InstallationDefaultSettingsXmlName);

            // "/DefaultSettings:custom.xml" is consumed from the argument list. The raw value is
            // kept in CustomizedDefaultSettings, and a relative value is resolved against the
            // startup folder, so this example reads startupFolder\custom.xml.
            string customizedDefaultSettings = GetCommandLineArgumentValue("DefaultSettings", args);
            if (!string.IsNullOrEmpty(customizedDefaultSettings))
            {
                ((GlobalVariables)globalVariables).CustomizedDefaultSettings = customizedDefaultSettings;
                if (!Path.IsPathRooted(customizedDefaultSettings))
                {
                    customizedDefaultSettings = Path.Combine(this.GlobalVariables.ApplicationStartupPath, customizedDefaultSettings);
                }

                defaultSettingFilePath = customizedDefaultSettings;
            }

            if (!File.Exists(defaultSettingFilePath))
            {
                LogWriter.WriteLogError($"Specified default settings file \"{defaultSettingFilePath}\" does not exist!");

                if (!globalVariables.SilentMode)
                {
                    MessageBox.Show(
                        $"The installation default settings file \"{defaultSettingFilePath}\" does not exist!",
                        "Setup aborted",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                return 65540;
            }

            try
            {
                defaultSettings = InstallationDefaultSettingsHandler.Deserialize(defaultSettingFilePath);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogInfo("XML Deserialize error! (" + defaultSettingFilePath + ")" + ex.Message, ex);
                if (!globalVariables.SilentMode)
                {
                    MessageBox.Show(
                        $"The installation default settings file '{defaultSettingFilePath}' is not valid.\nDetails:" + ex.Message,
                        "Setup aborted",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                return 65537;
            }

            if (defaultSettings == null)
            {
                LogWriter.WriteLogError("Default settings file not found! (" + defaultSettingFilePath + ")");
                if (!globalVariables.SilentMode)
                {
                    MessageBox.Show(
                        "InstallationDefaultSettings.xml could not be read, please check if the file is valid or contact your package vendor.",
                        "Setup aborted",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                return 65537;
            }

            return 0;
        }

        /// <summary>
        /// Reads the description XML from the startup folder and returns the text of the last
        /// CompatibleMode element. Any failure, such as a missing file or malformed XML, is logged
        /// and yields an empty string, which the caller replaces with "MajorMinor". Uninstall runs
        /// skip the read.
        /// </summary>
        private string GetCompatibleModeFromBootstrapperDescriptionXml(IGlobalVariables globalVariables)
        {
            if (globalVariables.OperationMode == EOperationMode.Uninstall)
            {
                return string.Empty;
            }

            try
            {
                var fileContent = File.ReadAllText(Path.Combine(globalVariables.ApplicationStartupPath, BootstrapperDescriptionXmlName));
                XmlDocument doc = new XmlDocument();
                // A null XmlResolver stops XmlDocument from resolving external DTDs or entities
                // while loading.
                doc.XmlResolver = null;
                doc.LoadXml(fileContent);
                XmlNodeList nodes = doc.GetElementsByTagName("CompatibleMode");
                if (nodes.Count == 0)
                {
                    return string.Empty;
                }

                string mode = string.Empty;
                foreach (var node in nodes)
                {
                    mode = ((XmlNode)node).InnerText;
                }

                return mode;
            }
            catch
            {
                LogWriter.WriteLogError("Failed to get compatible mode from BootstrapperDescription.xml");
            }

            return string.Empty;
        }

        /// <summary>
        /// Collects one CmdLinePackageParameters per "/Package..." argument that parses and carries
        /// an ID. The output stays null when none qualifies. Consumed arguments are removed only
        /// after the loop, because removing items from a List during its own foreach makes the
        /// enumerator throw InvalidOperationException.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception while trying to parse package information can be handled, as wrong information can be ignored")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "There is no good reason to use static")]
        private void ParsePackageCommandLineArgs(
            List<string> arguments,
            IGlobalVariables globalVariables,
            out List<CmdLinePackageParameters> defaultSettingsParameters)
        {
            defaultSettingsParameters = null;
            if (arguments == null)
            {
                return;
            }

            if (globalVariables.OperationMode != EOperationMode.Install)
            {
                return;
            }

            List<string> processedArguments = new List<string>();
            foreach (var item in arguments)
            {
                if (item.StartsWith("/Package", StringComparison.OrdinalIgnoreCase))
                {
                    // The value is read from a one-element temporary list, so the removal inside
                    // GetCommandLineArgumentValue does not touch the real argument list.
                    string cmdLinePackageArgVal = GetCommandLineArgumentValue("Package", new List<string> { item });

                    // This is to avoid duplicate check from CommandLineArgumentList, if the value of package parameter is empty we will be handling it in actual method, and will show user an error message.
                    if (!string.IsNullOrWhiteSpace(cmdLinePackageArgVal))
                    {
                        processedArguments.Add(item);
                    }

                    try
                    {
                        CmdLinePackageParameters parameter = new CmdLinePackageParameters();
                        // A parse failure of one argument is logged, shown in GUI mode, and
                        // skipped. The remaining /Package arguments are still processed.
                        parameter.ProcessPackageArguments(cmdLinePackageArgVal);
                        if (string.IsNullOrEmpty(parameter.ID))
                        {
                            continue;
                        }

                        if (defaultSettingsParameters == null)
                        {
                            defaultSettingsParameters = new List<CmdLinePackageParameters>();
                        }

                        defaultSettingsParameters.Add(parameter);
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLogError($"Parsing the package information \"{item}\" failed. So ignoring the package information. Details for error as follows: \n{ex.Message} ");
                        if (!globalVariables.SilentMode)
                        {
                            MessageBox.Show(
                                $"The package information \"{item}\" in command line argument is not correct .\n Details: {ex.Message}",
                                "Parsing Package Info",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    }
                }
            }

            foreach (var item in processedArguments)
            {
                arguments.Remove(item);
            }
        }

        /// <summary>
        /// Deserializes ConfigPath joined with the configuration name. It returns 0 on success,
        /// 65553 for PathTooLongException (the same code as the explicit length probe), and 65537
        /// for any other exception or a null result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private int ParseInstallationConfiguration(IGlobalVariables globalVariables, out Dorsavel.Genesis.BootstrapperConfiguration.Configuration config)
        {
            config = null;
            var configFilepath = IOPath.Combine(this.ConfigPath, this.ConfigurationXmlName);
            try
            {
                config = InstallationConfigurationHandler.Deserialize(configFilepath);
            }
            catch (PathTooLongException ex)
            {
                LogWriter.WriteLogError($"XML deserialization failed as the Path is too long! File: {configFilepath}; Error: {ex.Message}", ex);
                if (!globalVariables.SilentMode)
                {
                    MessageBox.Show(
                        "The fully qualified file name to all components of setup has exceeded the maximum length of 260 characters allowed by operating system. Please restart the setup from a different location.",
                        "Setup aborted",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                return 65553;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogError($"XML deserialization error! File: {configFilepath}; Error: {ex.Message}", ex);
                if (!globalVariables.SilentMode)
                {
                    MessageBox.Show(
                        "The installation configuration file is not valid. Please contact the system administrator.",
                        "Setup aborted",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                return 65537;
            }

            if (config == null)
            {
                LogWriter.WriteLogInfo($"XML configuration file not found! File: {configFilepath}");

                if (!globalVariables.SilentMode)
                {
                    MessageBox.Show(
                        "Invalid or no configuration data. Please contact the system administrator",
                        "Setup aborted",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                return 65537;
            }

            return 0;
        }

        /// <summary>
        /// Example for an Install run with both safety hints and EULA files: Welcome,
        /// UninstallNeeded, SystemCheck, Eula, SafetyHints, ComponentSelection, ReadyToInstall,
        /// InstallationProgress, InstallationComplete. EULA lands before safety hints because both
        /// are inserted directly after SystemCheck and the EULA is inserted second. Uninstall gets
        /// only the first three pages and the last three.
        /// </summary>
        private void CreateWizardPages()
        {
            this.pageContainer = new PageContainer();
            if (this.GlobalVariables.OperationMode != EOperationMode.Maintenance)
            {
                this.pageContainer.Add(typeof(WelcomePage));
            }
            else
            {
                this.pageContainer.Add(typeof(MaintenanceModeSelectionPage));
            }

            pageContainer.Add(typeof(UninstallNeededPage));
            pageContainer.Add(typeof(SystemCheckPage));

            if (this.GlobalVariables.OperationMode == EOperationMode.Install)
            {
                // With no safety-hint or EULA files, the matching acceptance flag is set to true,
                // because no page exists to collect it.
                if (this.GlobalVariables.SafetyHints.Count > 0)
                {
                    AddSafetyHintsPage();
                }
                else
                {
                    ((GlobalVariables)this.GlobalVariables).SafetyHintsAccepted = true;
                }

                if (this.GlobalVariables.Eula.Count > 0)
                {
                    AddEulaPage();
                }
                else
                {
                    ((GlobalVariables)this.GlobalVariables).EulaAccepted = true;
                }

                this.pageContainer.Add(typeof(ComponentSelectionPage));
            }
            else if (this.GlobalVariables.OperationMode == EOperationMode.Maintenance)
            {
                this.pageContainer.Add(typeof(ComponentSelectionPage));

                /* We need select source path page only for maintenance mode */
                pageContainer.Add(typeof(SelectSourcePathPage));
            }

            this.pageContainer.Add(typeof(ReadyToInstallPage));
            this.pageContainer.Add(typeof(InstallationProgressPage));
            pageContainer.Add(typeof(InstallationCompletePage));
        }

        /// <summary>
        /// Sets WelcomeImageSource, or clears it to null when the configuration defines no welcome
        /// image. When a temporary SFX extraction folder is known, only that location is tried, and
        /// the value is left as it was if the file is missing there.
        /// </summary>
        internal void ProcessWelcomeImage(GlobalVariables globalVariables, Dorsavel.Genesis.BootstrapperConfiguration.Configuration config)
        {
            if (config.Global.UIElements == null || config.Global.UIElements.WelcomeImage == null)
            {
                globalVariables.WelcomeImageSource = null;
                return;
            }

            // for web installers the TempSFXExtractionLocation should be checked for welcome image before resolving with application startup path since initial config resolve might resolve to wrong paths
            if (!string.IsNullOrEmpty(SourcePathValidator.TempSFXExtractionLocation))
            {
                LogWriter.WriteLogInfo($"Config path for welcome image is {SourcePathValidator.TempSFXExtractionLocation}");
                var welcomeImageSourceLocation = IOPath.Combine(
                        SourcePathValidator.TempSFXExtractionLocation,
                        this.ConfigSubPath,
                        config.Global.UIElements.WelcomeImage.source);
                if (File.Exists(welcomeImageSourceLocation))
                {
                    LogWriter.WriteLogInfo($"Welcome image is loaded from {welcomeImageSourceLocation}");
                    globalVariables.WelcomeImageSource = welcomeImageSourceLocation;
                    return;
                }
            }
            else
            {
                // The config folder under the current startup path is stored first. It is replaced
                // only when the file is missing there but exists under the original startup path,
                // so a path to a missing file may remain.
                LogWriter.WriteLogInfo($"Config path for welcome image is {this.ConfigPath}");
                globalVariables.WelcomeImageSource = Path.Combine(this.ConfigPath, config.Global.UIElements.WelcomeImage.source);
                if (!File.Exists(globalVariables.WelcomeImageSource))
                {
                    var welcomeImageSourceLocation = IOPath.Combine(
                            this.initialApplicationStartupPath,
                            this.ConfigSubPath,
                            config.Global.UIElements.WelcomeImage.source);
                    if (File.Exists(welcomeImageSourceLocation))
                    {
                        LogWriter.WriteLogInfo($"Welcome image is loaded from {welcomeImageSourceLocation}");
                        globalVariables.WelcomeImageSource = welcomeImageSourceLocation;
                    }
                }
            }
        }

        /// <summary>
        /// Copies five named global configuration variables into GlobalVariables, ignoring any
        /// other name. For a repeated name, the last entry wins.
        /// </summary>
        private static void GetGlobalInstallationConfigurationVariables(GlobalVariables globalVariables, Dorsavel.Genesis.BootstrapperConfiguration.Configuration config)
        {
            foreach (Dorsavel.Genesis.BootstrapperConfiguration.Variable item in config.Global.Variables)
            {
                switch (item.name)
                {
                    case "ProductName": globalVariables.ProductName = item.defaultvalue; break;

                    case "ProductVersion": globalVariables.ProductVersion = item.defaultvalue; break;

                    case "ProductXYVersion": globalVariables.ProductXYVersion = item.defaultvalue; break;

                    case "ProductXYZVersion": globalVariables.ProductXYZVersion = item.defaultvalue; break;

                    case "ProductVersionLabel": globalVariables.ProductVersionLabel = item.defaultvalue; break;
                }
            }

            // The build type and bootstrapper type are mapped by enum member name, so a
            // configuration value without a same-named member makes Enum.Parse throw.
            globalVariables.ProductBuildType = MapBuildType(config.Global.PackageBuildType);
            globalVariables.BootstrapperType = MapBootstrapperType(config.Global.BootstrapperType.Type);
            // The number is parsed with int.Parse. Non-numeric text throws FormatException, which
            // leaves LoadBootstrapperConfiguration uncaught, since that method has only a finally
            // block.
            if (config.Global.BootstrapperType.HotfixOrServicePackNumber != null)
            {
                globalVariables.ServicePackOrHotfixNumber = int.Parse(config.Global.BootstrapperType.HotfixOrServicePackNumber, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Returns the first package whose ID starts with the setup-package prefix, compared
        /// case-insensitively. Returns null when the configuration or its package list is not
        /// loaded yet, or when no package matches. ReadmePath, EvaluateOperationMode and the
        /// partial-log helpers depend on it.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Design", "ConsiderConvertingMethodToPropertyRule", Justification = "implements external API, which is not supposed to change")]
        public virtual IInstallerPackage GetSetupPackage()
        {
            if (this.BootstrapperConfiguration == null || this.BootstrapperConfiguration.Packages == null)
            {
                return null;
            }

            foreach (IInstallerPackage package in this.BootstrapperConfiguration.Packages)
            {
                if (package.ID.StartsWith("GENESISBootstrapperSetup", StringComparison.OrdinalIgnoreCase))
                {
                    return package;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches the trimmed, upper-cased value. Example: " msidebug " gives Debug and also turns
        /// on MsiDebugActive. An empty or unknown value gives Information.
        /// </summary>
        private static ELogSeverity GetLogLevel(string loglevel, GlobalVariables globalVariables)
        {
            if (!string.IsNullOrEmpty(loglevel))
            {
                switch (loglevel.ToUpperInvariant().Trim())
                {
                    case "MSIDEBUG":
                        globalVariables.MsiDebugActive = true;
                        return ELogSeverity.Debug;

                    case "DEBUG":
                        return ELogSeverity.Debug;

                    case "INFORMATION":
                        return ELogSeverity.Information;

                    case "WARNING":
                        return ELogSeverity.Warning;

                    case "ERROR":
                        return ELogSeverity.Error;
                }
            }

            return ELogSeverity.Information;
        }

        /// <summary>
        /// Every lookup removes the argument it matched, so whatever is left afterwards counts as
        /// unprocessed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        [SuppressMessage("DORSAVEL Rules", "E0003:AvoidLongMethods", Justification = "Splitting this file will not help devs as command line arg management completely is done here.")]
        private static void ParseCommandLineArguments(List<string> args, GlobalVariables globalVariables)
        {
            globalVariables.CommandLineArguments = args;
            // Read first, so that the log level applies before StartupLog and every following log
            // line.
            LogWriter.LogLevel = GetLogLevel(GetCommandLineArgumentValue("LogLevel", args), globalVariables);
            LogWriter.StartupLog();
            LogWriter.WriteLogInfo($"Detected Operating System: {OsInfo.WindowsVersion}, Service Pack {OsInfo.ServicePack} ({OsInfo.WindowsVersionInfo})");
            // /LogLevel has already been removed at this point, so the logged command line leaves
            // it out.
            LogWriter.WriteLogInfo("Setup started with command line arguments '" + GetAllArgumentsAsString(args) + "'.");
            LogWriter.WriteLogDebug("Log Level is set to " + LogWriter.LogLevel);
            globalVariables.SetupLanguageInCommandLine = GetCommandLineArgumentValue("SetupLanguage", args);
            globalVariables.SilentMode = GetCommandLineArgument("silent", args, true);
            globalVariables.VerySilentMode = GetCommandLineArgument("verysilent", args, true);
            // The mode switches are checked in a fixed order, and a later one overwrites an
            // earlier one. Example: "/Uninstall /Repair" ends up as Maintenance with Repair. When
            // no mode switch is given, OperationMode keeps the value it already had.
            if (GetCommandLineArgument("uninstall", args, true))
            {
                globalVariables.OperationMode = EOperationMode.Uninstall;
            }

            if (GetCommandLineArgument("Repair", args, true))
            {
                globalVariables.OperationMode = EOperationMode.Maintenance;
                globalVariables.MaintenanceModeAction = EMaintenanceModeAction.Repair;
            }

            if (GetCommandLineArgument("resumeinstall", args, false))
            {
                globalVariables.OperationMode = EOperationMode.Install;
            }

            if (GetCommandLineArgument("resumemodify", args, false))
            {
                globalVariables.OperationMode = EOperationMode.Maintenance;
                globalVariables.MaintenanceModeAction = EMaintenanceModeAction.Modify;
            }

            globalVariables.WaitForPendingRestart = GetCommandLineArgument("WaitForPendingRestart", args, true);
            globalVariables.WaitForInstallationInProgress = GetCommandLineArgument("WaitForInstallationInProgress", args, true);
            globalVariables.EulaAccepted = GetCommandLineArgument("EULAAccepted", args, true);
            globalVariables.SafetyHintsAccepted = GetCommandLineArgument("SafetyHintsAccepted", args, true);
            globalVariables.BetaDisclaimerAccepted = GetCommandLineArgument("BETADisclaimerAccepted", args, true);
            globalVariables.NoAutoResume = GetCommandLineArgument("NoAutoResume", args, true);
            globalVariables.NoRestart = GetCommandLineArgument("NoRestart", args, true);
            globalVariables.AllowRestart = GetCommandLineArgument("AllowRestart", args, true);
            // A non-numeric delay becomes 1, and values above 180 are lowered to 180. When the
            // argument is absent, the existing value is kept.
            var restartDelayTime = GetCommandLineArgumentValue("RestartDelayTime", args);
            if (!string.IsNullOrEmpty(restartDelayTime))
            {
                try
                {
                    globalVariables.RestartDelayTime = Convert.ToInt32(restartDelayTime, CultureInfo.InvariantCulture);
                }
                catch
                {
                    globalVariables.RestartDelayTime = 1;
                }

                if (globalVariables.RestartDelayTime > 180)
                {
                    LogWriter.WriteLogInfo(string.Format(CultureInfo.CurrentCulture, "RestartDelay time is set to it's maximum value 180 instead of {0}", globalVariables.RestartDelayTime));
                    globalVariables.RestartDelayTime = 180;
                }
            }

            // /DryRun is looked up only in unit-test mode. Otherwise it stays in the list and is
            // reported as ignored.
            globalVariables.UnitTest = GetCommandLineArgument("testunit", args, false);
            if (globalVariables.UnitTest)
            {
                globalVariables.DryRun = GetCommandLineArgument("DryRun", args, false);
            }

            globalVariables.SystemTest = GetCommandLineArgument("SystemTest", args, false);
            globalVariables.SkipChecksumCheck = GetCommandLineArgument("SkipChecksum", args, false);
            globalVariables.SkipOSCheck = GetCommandLineArgument("SkipOSCheck", args, false);
            // Set to true whatever the command line says.
            globalVariables.ForceSharedComponentUpgrade = true;
            LogWriter.WriteLogInfo("ForceSharedComponentUpgrade Parameter is set");

            globalVariables.UninstallPreviousVersion = GetCommandLineArgument("UninstallPreviousVersion", args, true);

            globalVariables.AllowSecondInstance = GetCommandLineArgument("AllowSecondInstance", args, false);
            // "/help" or "/?" requests the help page. "/?" is looked up only when "/help" was
            // absent, so "/?" stays in the list when both are given.
            globalVariables.HelpPage = GetCommandLineArgument("help", args, true);
            if (!globalVariables.HelpPage)
            {
                globalVariables.HelpPage = GetCommandLineArgument("?", args, true);
            }
        }

        /// <returns>See ErrorCode.</returns>
        private int RunInGUIMode()
        {
            // SetCompatibleTextRenderingDefault has to run before the first window is created, and
            // Application.Run blocks until the setup form closes. The result is whatever
            // GlobalErrorCode the pages left behind.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form = new SetupForm();
            Application.Run(Form);
            return this.GlobalVariables.GlobalErrorCode;
        }

        /// <returns>See ErrorCode.</returns>
        private int RunInSilentMode()
        {
            // An error already recorded during loading, such as the tolerated 65542, is returned
            // without starting the silent run.
            if (this.GlobalVariables.GlobalErrorCode != 0)
            {
                return this.GlobalVariables.GlobalErrorCode;
            }

            Application.EnableVisualStyles();
            
            ShutdownHandlerForSilentMode shutdownHandlerForSilentMode = null;
            // The shutdown handler is created only in an interactive session. Otherwise the tray
            // context receives null.
            if (Environment.UserInteractive)
            {
                shutdownHandlerForSilentMode = new ShutdownHandlerForSilentMode();
            }
            this.notificationTrayAppContext = new NotificationTrayAppContext(shutdownHandlerForSilentMode);
            Application.Run(this.notificationTrayAppContext);
            return this.GlobalVariables.GlobalErrorCode;
        }

        /// <summary>
        /// Switches a fresh run to Maintenance when the setup package's MSI product is already
        /// installed. Uninstall runs, explicit /Repair or /resumemodify runs, and resumed runs keep
        /// their mode.
        /// </summary>
        private void EvaluateOperationMode(IGlobalVariables globalVariables)
        {
            if (globalVariables.HasSetupResumed)
            {
                return;
            }

            if (globalVariables.OperationMode != EOperationMode.Uninstall
                && globalVariables.MaintenanceModeAction == EMaintenanceModeAction.None)
            {
                var setupPackage = this.GetSetupPackage();
                if (setupPackage != null)
                {
                    ProductInstallation setupProductInstallation = new ProductInstallation(setupPackage.MSIProductCode);
                    if (setupProductInstallation.IsInstalled)
                    {
                        LogWriter.WriteLogInfo("Running in maintenance mode");
                        globalVariables.OperationMode = EOperationMode.Maintenance;
                    }
                }
            }
        }

        /// <summary>
        /// Appends the English readme and any alternative-language readmes to
        /// GlobalVariables.Readme, resolving each against ReadmePath. A configuration without a
        /// Readme section adds nothing.
        /// </summary>
        private void ReadReadmeData(GlobalVariables globalVariables, Dorsavel.Genesis.BootstrapperConfiguration.Configuration config)
        {
            if (config.Global.UIElements?.Readme == null)
            {
                LogWriter.WriteLogInfo("No Readme section defined");
                return;
            }

            ExtractLanguageSpecificFiles(
                                globalVariables.Readme,
                                config.Global.UIElements.Readme.English,
                                config.Global.UIElements.Readme.AlternativeLanguage,
                                this.ReadmePath,
                                "Readme");
        }

        /// <summary>
        /// Fills GlobalVariables.Eula. CreateWizardPages adds the EULA page only when this list is
        /// non-empty.
        /// </summary>
        private void ReadEULAData(GlobalVariables globalVariables, Dorsavel.Genesis.BootstrapperConfiguration.Configuration config)
        {
            if (config.Global.UIElements?.EULA == null)
            {
                LogWriter.WriteLogInfo("No EULA section defined");
                return;
            }

            ExtractLanguageSpecificFiles(
                                globalVariables.Eula,
                                config.Global.UIElements.EULA.English,
                                config.Global.UIElements.EULA.AlternativeLanguage,
                                this.EULAPath,
                                "EULA");
        }

        /// <summary>
        /// Fills GlobalVariables.SafetyHints. An empty list makes CreateWizardPages mark the hints
        /// as accepted.
        /// </summary>
        private void ReadSafetyHintsData(GlobalVariables globalVariables, Dorsavel.Genesis.BootstrapperConfiguration.Configuration config)
        {
            if (config.Global.UIElements?.SafetyHints == null)
            {
                LogWriter.WriteLogInfo("No Safety Hints section defined");
                return;
            }

            ExtractLanguageSpecificFiles(
                                globalVariables.SafetyHints,
                                config.Global.UIElements.SafetyHints.English,
                                config.Global.UIElements.SafetyHints.AlternativeLanguage,
                                this.SafetyHintsPath,
                                "Safety Hints");
        }

        /// <summary>
        /// Adds the English file first, then one entry per alternative language, all under
        /// basePath. Without an English source nothing is added, even if alternatives are
        /// configured.
        /// </summary>
        private static void ExtractLanguageSpecificFiles(
            ICollection<ILanguageSpecificFile> resultList,
            Dorsavel.Genesis.BootstrapperConfiguration.English englishSource,
            IEnumerable<AlternativeLanguage> alternativeLanguages,
            string basePath,
            string type)
        {
            if (englishSource == null || englishSource.source == null)
            {
                LogWriter.WriteLogInfo("No default (English) " + type + " defined in installation Configuration");
                return;
            }

            LanguageSpecificFile item = new LanguageSpecificFile();
            item.LanguageID = ELocale.English;
            item.Source = Path.Combine(basePath, englishSource.source);
            resultList.Add(item);

            if (alternativeLanguages == null)
            {
                LogWriter.WriteLogInfo("No alternative languages for " + type + " defined in installation configuration");
                return;
            }

            foreach (AlternativeLanguage alternativeLanguageEula in alternativeLanguages)
            {
                item = new LanguageSpecificFile();
                // An unsupported LCID maps to English, so the list can then hold two English
                // entries.
                item.LanguageID = MapLanguageLCID(alternativeLanguageEula);
                item.Source = Path.Combine(basePath, alternativeLanguageEula.source);
                resultList.Add(item);
            }
        }

        /// <summary>
        /// Maps four configuration LCIDs to locales. Any other value is logged as unsupported and
        /// mapped to English.
        /// </summary>
        private static ELocale MapLanguageLCID(AlternativeLanguage item)
        {
            switch (item.LCID)
            {
                case Dorsavel.Genesis.BootstrapperConfiguration.LanguageLCID.de: return ELocale.German;
                case Dorsavel.Genesis.BootstrapperConfiguration.LanguageLCID.fr: return ELocale.French;
                case Dorsavel.Genesis.BootstrapperConfiguration.LanguageLCID.ja: return ELocale.Japanese;
                case Dorsavel.Genesis.BootstrapperConfiguration.LanguageLCID.zhHans: return ELocale.ChineseSimplified;

                default:
                    LogWriter.WriteLogError("Language: '" + item.LCID.ToString() + "' is not supported.");
                    return ELocale.English;
            }
        }

        /// <summary>
        /// Converts by enum member name, so this works only while both enums keep matching member
        /// names.
        /// </summary>
        public static EBuildType MapBuildType(Dorsavel.Genesis.BootstrapperConfiguration.PackageBuildType inputState)
        {
            return (EBuildType)Enum.Parse(typeof(EBuildType), inputState.ToString());
        }

        private static EBootstrapperType MapBootstrapperType(Dorsavel.Genesis.BootstrapperConfiguration.BootstrapperTypeType inputType)
        {
            return (EBootstrapperType)Enum.Parse(typeof(EBootstrapperType), inputType.ToString());
        }

        /// <summary>
        /// Holds the named mutex from a successful IsInstallationRunning call until the finally
        /// block of LoadBootstrapperConfiguration releases it.
        /// </summary>
        private Mutex InstallerMutex
        {
            get;
            set;
        }

        /// <summary>
        /// Asks for initial ownership of the named mutex, then waits 100 ms if another process
        /// holds it. An AbandonedMutexException means the previous owner exited without releasing
        /// it. The waiting thread then owns the mutex, so this counts as owned.
        /// </summary>
        public bool IsInstallationRunning
        {
            get
            {
                if (InstallerMutex == null)
                {
                    bool isOwned;
                    InstallerMutex = new Mutex(true, "{34A81EEC-4538-417F-893B-8F2069BC0366}", out isOwned);
                    try
                    {
                        if (!isOwned)
                        {
                            isOwned = InstallerMutex.WaitOne(100);
                        }

                        mutexOwned = isOwned;
                    }
                    catch (AbandonedMutexException)
                    {
                        isOwned = true;
                        mutexOwned = true;
                    }

                    // When the mutex is not owned, the reference is dropped so that the next read
                    // tries again. The cached mutexOwned flag is what gets returned.
                    if (!isOwned)
                    {
                        InstallerMutex = null;
                    }
                }

                return !mutexOwned;
            }
        }

        /// <summary>
        /// Result of the last acquisition attempt, returned inverted by IsInstallationRunning.
        /// </summary>
        private bool mutexOwned;

        /// <summary>
        /// Recursively sets SelectForTypicalInstallation on features named by dotted paths. Listed
        /// features, and parents of changed children, get valueToSet, while unlisted ones get the
        /// opposite unless an earlier pass recorded them. Example for install with ["A.B"] and
        /// A{B,C}: B becomes true, C becomes false, and A becomes true because its child changed.
        /// </summary>
        private static bool SetDefaultParamsFeatureFromCmdLine(IList<string> item, ref Feature[] features, string id, string featureFullPath, BoolType valueToSet)
        {
            if (features == null)
            {
                LogWriter.WriteLogError($"Some Features for package id: {id} is ignored as this package doesn't contain any features");
                return false;
            }

            // The list size before this level, so the return value reports whether this call or
            // its recursion recorded any feature.
            int count = modifiedFeature.Count;
            foreach (Feature ft in features)
            {
                bool isChildFeatureModified = false;
                string fullFeatureName = string.IsNullOrEmpty(featureFullPath) ? ft.ID : featureFullPath + ft.ID;

                if (ft.Features != null)
                {
                    // Children are matched against "Parent.Child" paths. The prefix is extended
                    // for the recursion, the edited copy is written back, and the prefix is cut
                    // back before the next sibling.
                    featureFullPath = featureFullPath + ft.ID + ".";
                    Feature[] childFeatures = new Feature[ft.Features.Items.Length];
                    ft.Features.Items.CopyTo(childFeatures, 0);
                    isChildFeatureModified = SetDefaultParamsFeatureFromCmdLine(item, ref childFeatures, id, featureFullPath, valueToSet);
                    ft.Features.Items = childFeatures;
                    featureFullPath = featureFullPath.Substring(0, featureFullPath.IndexOf(ft.ID + ".", StringComparison.Ordinal));
                }

                if (ft.SelectForTypicalInstallationSpecified)
                {
                    // "All" in the list, compared case-insensitively, sets every feature at every
                    // level to valueToSet, without recording it.
                    if (item.Contains("All", StringComparer.OrdinalIgnoreCase))
                    {
                        ft.SelectForTypicalInstallation = valueToSet;
                    }
                    else if ((!isChildFeatureModified && item.Contains(fullFeatureName, StringComparer.OrdinalIgnoreCase))
                        || isChildFeatureModified)
                    {
                        ft.SelectForTypicalInstallation = valueToSet;
                        modifiedFeature.Add(fullFeatureName);
                    }
                    else if (!modifiedFeature.Contains(fullFeatureName))
                    {
                        ft.SelectForTypicalInstallation = (valueToSet == BoolType.@true) ? BoolType.@false : BoolType.@true;
                    }
                }
            }

            // When skipping, a level counts as changed only if every feature there is specified
            // and now false. Example: skip ["A.B"] with A{B,C} leaves C true, so A is not marked
            // and is set back to true. Skipping both "A.B" and "A.C" turns A off too.
            if (valueToSet == BoolType.@false)
            {
                foreach (Feature feature in features)
                {
                    if (!feature.SelectForTypicalInstallationSpecified || feature.SelectForTypicalInstallation == BoolType.@true)
                    {
                        return false;
                    }
                }
            }

            return count != modifiedFeature.Count;
        }

        /// <summary>
        /// Applies each parsed /Package parameter to the matching package in the default settings,
        /// changing the objects in place. Returns 0, or 65572 when anything throws; the exception
        /// text and stack trace are logged and, in GUI mode, shown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private static int UpdateDefaultSettingsWithCmdLineChanges(
            List<CmdLinePackageParameters> cmdLinePackageParameters,
            GlobalVariables globalVariables,
            ref Dorsavel.Genesis.BootstrapperDefaultSettings.DefaultSettings defaultSettings)
        {
            try
            {
                if (cmdLinePackageParameters == null)
                {
                    return 0;
                }

                // Command-line IDs are package display names without spaces. The map turns them
                // into real package IDs, matched case-insensitively.
                Dictionary<string, string> packageIdMap = PackageIdMap(defaultSettings);

                foreach (CmdLinePackageParameters parameter in cmdLinePackageParameters)
                {
                    if (parameter == null)
                    {
                        continue;
                    }

                    // We don't need this if not id is not specified.
                    if (string.IsNullOrEmpty(parameter.ID))
                    {
                        LogWriter.WriteLogDebug("The CmdLinePackage had a empty Id, so ignoring the same while updating default settings.");
                        continue;
                    }

                    string packageId = string.Empty;
                    // Unknown names, and names that map to no package, are skipped one by one
                    // without failing the run.
                    if (packageIdMap.ContainsKey(parameter.ID))
                    {
                        packageId = packageIdMap[parameter.ID];
                    }

                    if (string.IsNullOrEmpty(packageId))
                    {
                        LogWriter.WriteLogDebug($"The Package id from Package Id map for the command line package id {parameter.ID} is empty so ignoring the same while updating default settings.");
                        continue;
                    }

                    Package pkg = null;
                    foreach (Package package in defaultSettings.Package)
                    {
                        if (string.Equals(package.ID, packageId))
                        {
                            pkg = package;
                            break;
                        }
                    }

                    if (pkg == null)
                    {
                        LogWriter.WriteLogDebug($"There is no package with id \"{packageId}\", had a empty Id, so ignoring the same while updating default settings.");
                        continue;
                    }

                    // The selection changes only when the package declares a selection and the
                    // argument gave an action.
                    if (pkg.SelectForTypicalInstallationSpecified && parameter.IsActionSpecified)
                    {
                        pkg.SelectForTypicalInstallation = parameter.Action;
                    }

                    // Overwrites default values only for custom parameters the package already
                    // has. Names that are not present are ignored here, unlike the MSI properties
                    // below, which are appended.
                    if (parameter.Variables != null)
                    {
                        foreach (Variable variable in pkg.CustomParameters)
                        {
                            if (parameter.Variables.ContainsKey(variable.name))
                            {
                                variable.defaultValue = parameter.Variables[variable.name];
                            }
                        }
                    }

                    UpdateFeaturesInfo(pkg, parameter.InstallOptionalFeatures, parameter.SkipOptionalFeatures);
                    UpdateMsiDeveloperExtension(parameter.MsiDeveloperParameter, ref pkg);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLogError(
                    $"Updating default settings through command line arguments failed due to following error.\n Message : {e.Message} \n Trace : {e.StackTrace}");
                if (!globalVariables.SilentMode)
                {
                    MessageBox.Show(
                        $"Updating default settings through command line arguments failed due to following error.\n Message : {e.Message} \n Trace : {e.StackTrace}",
                        "Setup aborted",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                return 65572;
            }

            return 0;
        }

        /// <summary>
        /// Returns without change for packages with no features. An install list takes precedence,
        /// and a skip list is applied only when no install list was given.
        /// </summary>
        private static void UpdateFeaturesInfo(Package package, List<string> installOptionalFeatures, List<string> skipOptionalFeatures)
        {
            if (package.Features?.Items == null || package.Features.Items.Length < 1)
            {
                return;
            }

            if (installOptionalFeatures != null && installOptionalFeatures.Count > 0)
            {
                ModifyFeatures(package, installOptionalFeatures, BoolType.@true);
            }
            else if (skipOptionalFeatures != null && skipOptionalFeatures.Count > 0)
            {
                ModifyFeatures(package, skipOptionalFeatures, BoolType.@false);
            }
        }

        /// <summary>
        /// Works on a copy of the top-level feature array and writes it back afterwards.
        /// modifiedFeature is cleared first so that records from another package cannot block
        /// changes here. The display name is passed only for the log message.
        /// </summary>
        private static void ModifyFeatures(Package package, List<string> optionalFeatures, BoolType valueToSet)
        {
            Feature[] features = new Feature[package.Features.Items.Length];
            package.Features.Items.CopyTo(features, 0);
            modifiedFeature.Clear();
            SetDefaultParamsFeatureFromCmdLine(optionalFeatures, ref features, package.displayName, string.Empty, valueToSet);
            package.Features.Items = features;
        }

        /// <summary>
        /// Appends one custom parameter per "NAME=value" entry, trimming both parts and applying no
        /// validation. Example: " LOG = 1 " adds LOG with value 1. "A=b=c" splits into three parts
        /// and is skipped, as is an entry with an empty name.
        /// </summary>
        private static void UpdateMsiDeveloperExtension(List<string> msiDeveloperParam, ref Package package)
        {
            if (msiDeveloperParam == null)
            {
                return;
            }

            foreach (string propertyValue in msiDeveloperParam)
            {
                var nameValue = propertyValue.Split('=');
                if (nameValue.Length == 2)
                {
                    string name = nameValue[0].Trim();
                    string val = nameValue[1].Trim();
                    if (!string.IsNullOrEmpty(name))
                    {
                        Variable newParam = new Variable();
                        newParam.name = name;
                        newParam.defaultValue = val;
                        newParam.validation = VariableValidation.none;
                        var prevParameters = package.CustomParameters;
                        // Grows the array by one element per accepted entry and stores it back on
                        // the package.
                        Array.Resize(ref prevParameters, prevParameters.Length + 1);
                        prevParameters[prevParameters.Length - 1] = newParam;
                        package.CustomParameters = prevParameters;
                    }
                }
            }
        }

        /// <summary>
        /// Keys are display names without spaces. On a clash the first space-separated part of the
        /// ID is appended, and if that key is taken too, a counter shared across the whole call is
        /// appended. Example: "Data Svc" with IDs "A1 x" and "B2 y" gives DataSvc and DataSvcB2. A
        /// third entry with ID "B2 z" gives DataSvcB21.
        /// </summary>
        internal static Dictionary<string, string> PackageIdMap(Dorsavel.Genesis.BootstrapperDefaultSettings.DefaultSettings defaultSettings)
        {
            int packageNameClash = 0;
            Dictionary<string, string> idMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in defaultSettings.Package)
            {
                string displayName = item.displayName;
                displayName = displayName.Replace(" ", string.Empty);
                if (!idMap.ContainsKey(displayName))
                {
                    idMap.Add(displayName, item.ID);
                }
                else
                {
                    var versionString = item.ID.Split(' ')[0];
                    displayName = $"{displayName}{versionString}";
                    if (idMap.ContainsKey(displayName))
                    {
                        packageNameClash++;
                        displayName += packageNameClash.ToString();
                    }

                    idMap.Add(displayName, item.ID);
                }
            }

            return idMap;
        }

        /// <summary>
        /// Switches the page to index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The new page.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Will be catched by the receiver.")]
        private IWizardPage SwitchToPage(int index)
        {
            currentPageIndex = index;

            PageObject pageObject = pageContainer.PageObjectAtIndex(index);
            IWizardPage newPage = this.PageAtIndex(index);

            newPage.BootstrapperConfiguration = this.BootstrapperConfiguration;
            ICustomWizardPage customWizardPage = newPage as ICustomWizardPage;

            if (customWizardPage != null)
            {
                var localeManager = new LocaleManager();
                localeManager.AssignFurtherAllowedLanguages(this.BootstrapperConfiguration.FurtherSupportedLanguages);
                customWizardPage.SetLocaleManager(localeManager);
                customWizardPage.Package = pageObject.Package;
                customWizardPage.Feature = pageObject.Feature;
                customWizardPage.GlobalVariables = this.GlobalVariables;
            }
            else
            {
                newPage.GlobalVariables = this.GlobalVariables;
            }

            var writeableWizardPage = newPage as ILogWriter;
            if (writeableWizardPage != null)
            {
                writeableWizardPage.LogEvent += new LogEventHandler(WizardPageContainer.OnLogEvent);
            }

            OptionalPage optionalPage = newPage as OptionalPage;
            if (optionalPage != null)
            {
                optionalPage.Package = pageObject.Package;
                optionalPage.Feature = pageObject.Feature;
            }

            this.CurrentPage = newPage;
            return newPage;
        }

        private IWizardPage PageAtIndex(int index)
        {
            PageObject obj = this.pageContainer.PageObjectAtIndex(index);
            IWizardPage newPage;

            // Pages registered with this assembly's full name are created in the current AppDomain
            // by type name. Any other AssemblyName, which for custom pages is the DLL file path,
            // is loaded through AssemblyLoader.
            if (string.Compare(obj.AssemblyName, this.GetType().Assembly.FullName, StringComparison.Ordinal) == 0)
            {
                newPage = (IWizardPage)AppDomain.CurrentDomain.CreateInstanceAndUnwrap(obj.AssemblyName, obj.WizardPageType.FullName);
            }
            else
            {
                Assembly assembly = AssemblyLoader.LoadAssembly(obj.AssemblyName, AssemblyLoader.BootstrapperInterfaces);

                if (assembly == null)
                {
                    throw new FileLoadException(
                        string.Format(CultureInfo.CurrentCulture, "Can not load assembly {0}. In most cases Bootstrapper.Interfaces does not match the reference used by the CustomCheck.", obj.AssemblyName));
                }

                ICustomWizardPage customWizardPage = null;
                // Creates the first ICustomWizardPage type whose full name matches. When none
                // matches, null is returned.
                foreach (Type type in assembly.GetTypes())
                {
                    if (typeof(ICustomWizardPage).IsAssignableFrom(type)
                        && string.Compare(type.FullName, obj.WizardPageType.FullName, StringComparison.Ordinal) == 0)
                    {
                        customWizardPage = (ICustomWizardPage)AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(obj.AssemblyName, type.FullName);
                        break;
                    }
                }

                newPage = customWizardPage;
            }

            return newPage;
        }

        /// <summary>
        /// Presence is checked by prefix only, with no length check. The value comes from the last
        /// argument that contains the name anywhere, compared case-insensitively. That argument is
        /// removed, and the text after its first ':' is returned. Example: "/LogLevel:Debug" gives
        /// "Debug". An argument without ':' is returned whole.
        /// </summary>
        private static string GetCommandLineArgumentValue(string argument, List<string> args)
        {
            string value = string.Empty;
            if (args != null && GetCommandLineArgumentExt(argument, args, false, true, false))
            {
                LogWriter.WriteLogDebug("Found Parameter " + argument + ". now getting its value.");
                string parametervalueRaw = string.Empty;
                foreach (string arg in args)
                {
                    if (arg.ToUpper(CultureInfo.InvariantCulture).IndexOf(argument.ToUpper(CultureInfo.InvariantCulture), StringComparison.Ordinal) != -1)
                    {
                        parametervalueRaw = arg;
                    }
                }

                // Removing the Arguments from the list
                args.Remove(parametervalueRaw);
                value = parametervalueRaw.Remove(0, parametervalueRaw.IndexOf(':', 0) + 1);
            }

            LogWriter.WriteLogDebug("Command Line argument '" + argument + "' has value '" + value + "'.");
            return value;
        }

        /// <summary>
        /// Joins the arguments with one space after each, including the last.
        /// </summary>
        private static string GetAllArgumentsAsString(IEnumerable<string> args)
        {
            string tmp = string.Empty;

            foreach (string s in args)
            {
                tmp += s + " ";
            }

            return tmp;
        }

        /// <summary>
        /// A plain switch: the argument must be exactly the name plus one leading character, and it
        /// is removed when found.
        /// </summary>
        private static bool GetCommandLineArgument(string argument, List<string> args, bool enableLog)
        {
            return GetCommandLineArgumentExt(argument, args, true, enableLog, true);
        }

        /// <summary>
        /// Parse command line arguments for a given argument string
        /// Allow the the argument to be "of length compareLength-1" to get the value of the parameter without using a semicolon
        /// Example: C:\setup.exe /Path:"C:\Program Files"
        ///          C:\setup.exe /P:"C:\Program Files".
        /// </summary>
        /// <returns>True if the argument is found, else false.</returns>
        private static bool GetCommandLineArgumentExt(string argument, List<string> args, bool doLengthCheck, bool enableLog, bool removeFromArgs)
        {
            foreach (string arg in args)
            {
                if (string.Compare(arg, 1, argument, 0, argument.Length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!doLengthCheck || (argument.Length == (arg.Length - 1)))
                    {
                        if (enableLog)
                        {
                            LogWriter.WriteLogDebug("Command line argument '" + argument + "' accepted.");
                        }

                        if (removeFromArgs)
                        {
                            args.Remove(arg);
                        }

                        return true;
                    }
                }
            }

            if (enableLog)
            {
                LogWriter.WriteLogDebug("Command line argument '" + argument + "' not specified.");
            }

            return false;
        }

        /// <summary>
        /// Counts visible, installable packages that are selected and not yet installed. In
        /// Maintenance with Modify, it also counts installed packages that are not temporarily
        /// hidden. The two conditions cannot both hold, so each package is counted at most once.
        /// </summary>
        internal int NumberOfPackagesToProcess()
        {
            int packagesToProcess = 0;
            foreach (IInstallerPackage package in this.BootstrapperConfiguration.Packages)
            {
                bool packageAlreadyInstalled = IsPackageAlreadyInstalled(package);

                ESelectionState localInstallationState = package.UserSelection;

                if (localInstallationState != ESelectionState.DoNotTouch
                    && package.Visible && package.CanBeInstalled && !packageAlreadyInstalled)
                {
                    packagesToProcess++;
                }

                if (this.GlobalVariables.OperationMode == EOperationMode.Maintenance
                   && this.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify)
                {
                    if (localInstallationState != ESelectionState.TemporarilyHide
                        && package.Visible && package.CanBeInstalled && packageAlreadyInstalled)
                    {
                        packagesToProcess++;
                    }
                }
            }

            return packagesToProcess;
        }

        /// <summary>
        /// Unlike NumberOfPackagesToProcess, this ignores whether a package is already installed.
        /// </summary>
        internal int NumberOfSelectedPackages()
        {
            int singlePackages = 0;
            foreach (IInstallerPackage package in this.BootstrapperConfiguration.Packages)
            {
                if (package.UserSelection != ESelectionState.DoNotTouch && package.Visible && package.CanBeInstalled)
                {
                    singlePackages++;
                }
            }

            return singlePackages;
        }

        /// <summary>
        /// Counts visible, not yet installed packages that are optional or that have optional
        /// features.
        /// </summary>
        internal int NumberOfPackagesSelectionChangeable()
        {
            int singlePackages = 0;
            foreach (IInstallerPackage package in this.BootstrapperConfiguration.Packages)
            {
                if (package.Visible)
                {
                    // Since a mandatory package can have optional custom feature, even mandatory packages can be changed if the feature of a mandatory package is optional
                    if (!package.InstallationImportanceMandatory || package.HasOptionalFeatures)
                    {
                        if (!IsPackageAlreadyInstalled(package))
                        {
                            singlePackages++;
                        }
                    }
                }
            }

            return singlePackages;
        }

        /// <summary>
        /// Shared XY and XYZ components count as installed whenever their availability test passes.
        /// Other packages additionally must not be required to install by the reference manager.
        /// </summary>
        internal static bool IsPackageAlreadyInstalled(IInstallerPackage installerPackage)
        {
            var packageReferenceManager = InstallerPackageReferenceManager.Instance;
            return installerPackage.ComponentType == EComponentType.SharedOnXYComponents || installerPackage.ComponentType == EComponentType.SharedOnXYZComponents
                ? installerPackage.AvailabilityTest
                : installerPackage.AvailabilityTest && !packageReferenceManager.IsRequiredToInstall(installerPackage);
        }

        /// <summary>
        /// Example: a probe path of exactly 260 characters ending in the 41-character interop DLL
        /// name fails, so for that probe the path has to stay at 259 characters or fewer.
        /// </summary>
        private static bool ValidatePathLength(string path)
        {
            if (path.Length > 260)
            {
                return false;
            }

            if ((path.Length == 260) && (Path.GetFileName(path).Length >= 12))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inserts directly after SystemCheckPage. Because AddSafetyHintsPage is called first and
        /// inserts at the same spot, the EULA page ends up before the safety-hints page.
        /// </summary>
        internal void AddEulaPage()
        {
            Type itemToInsert = typeof(EulaPage);
            Type insertAfter = typeof(SystemCheckPage);
            this.InsertPage(insertAfter, itemToInsert);
        }

        internal void AddSafetyHintsPage()
        {
            Type itemToInsert = typeof(SafetyHintsPage);
            Type insertAfter = typeof(SystemCheckPage);
            this.InsertPage(insertAfter, itemToInsert);
        }

        /// <summary>
        /// Inserts only when the anchor page is found at an index above 0. An anchor at index 0 or
        /// a missing anchor (-1) inserts nothing. The page is tagged with this assembly's name so
        /// PageAtIndex creates it locally.
        /// </summary>
        private void InsertPage(Type insertAfterPage, Type pageToInsert)
        {
            var insertAfterIndex = this.pageContainer.FirstIndexOf(insertAfterPage);
            if (insertAfterIndex > 0)
            {
                this.pageContainer.Insert(insertAfterIndex + 1, pageToInsert, this.GetType().Assembly.FullName);
            }
        }

        /// <summary>
        /// Clears previously added package pages before adding them again, so repeated calls do not
        /// duplicate pages. Repair runs get no package pages.
        /// </summary>
        internal void ProcessProductSpecificWizardPages()
        {
            LogWriter.WriteLogDebug("Process Product Specific Wizard Pages - Begin");
            RemoveCustomPages();

            if (this.GlobalVariables.OperationMode == EOperationMode.Install ||
                (this.GlobalVariables.OperationMode == EOperationMode.Maintenance && this.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Modify) ||
                this.GlobalVariables.OperationMode == EOperationMode.Uninstall)
            {
                this.AddProductSpecificWizardPages();
            }

            LogWriter.WriteLogDebug("Process Product Specific Wizard Pages - End:");
        }

        /// <summary>
        /// Switches the language of every configured package, casting each to InstallerPackage.
        /// </summary>
        internal void SwitchLanguageOfPackages(ELocale locale)
        {
            if (this.BootstrapperConfiguration != null && this.BootstrapperConfiguration.Packages != null)
            {
                foreach (IInstallerPackage package in this.BootstrapperConfiguration.Packages)
                {
                    (package as InstallerPackage).SwitchLanguage(locale);
                }
            }
        }

        /// <summary>
        /// Gets the first index of the custom page.
        /// </summary>
        /// <value>The first index of the custom page.</value>
        private int FirstCustomPageIndex
        {
            get
            {
                int newIndex = this.pageContainer.FirstIndexOf(typeof(SelectSourcePathPage));
                if (newIndex < 0)
                {
                    newIndex = this.pageContainer.FirstIndexOf(typeof(ComponentSelectionPage));
                }

                if (this.GlobalVariables.OperationMode == EOperationMode.Uninstall)
                {
                    newIndex = this.pageContainer.FirstIndexOf(typeof(SystemCheckPage));
                }

                return newIndex + 1;
            }
        }

        /// <summary>
        /// The insertion index is computed before removal, which is safe because custom pages are
        /// always inserted after their anchor page. The removals are collected first, because the
        /// Pages collection is being enumerated.
        /// </summary>
        public virtual void RemoveCustomPages()
        {
            this.currentPageInsertionIndex = this.FirstCustomPageIndex;

            List<PageObject> removePages = new List<PageObject>();
            foreach (PageObject pageObject in this.pageContainer.Pages)
            {
                if (typeof(ICustomWizardPage).IsAssignableFrom(pageObject.WizardPageType) || pageObject.WizardPageType == typeof(InstallationPathPage))
                {
                    removePages.Add(pageObject);
                }
            }

            foreach (PageObject pageObject in removePages)
            {
                this.pageContainer.RemovePageObject(pageObject);
            }
        }

        /// <summary>
        /// Adds the product specific wizard pages.
        /// </summary>
        protected virtual void AddProductSpecificWizardPages()
        {
            LogWriter.WriteLogDebug("Add Product Specific Wizard Page Begin.");

            foreach (IInstallerPackage package in this.BootstrapperConfiguration.Packages)
            {
                LogWriter.WriteLogDebug(
                    $"Processing Wizard Page for Package '{package.DisplayNameWithVersionLabel}' with Selection '{package.UserSelection}'");

                if (package.UserSelection != ESelectionState.DoNotTouch)
                {
                    SortedList<int, PageObjectForSorting> packagePages = new SortedList<int, PageObjectForSorting>();
                    if (package.CustomWizardPages != null)
                    {
                        this.AddCustomWizardPages(package, packagePages);
                    }

                    foreach (KeyValuePair<int, PageObjectForSorting> item in packagePages)
                    {
                        this.AddCustomerOptionalWizardPage(item.Value.PageObject, item.Value.Feature, item.Value.Package);
                    }
                }
            }

            LogWriter.WriteLogDebug("Add Product Specific Wizard Page End.");
        }

        /// <summary>
        /// For packages with features, each page's FromFeature is searched through the whole
        /// feature tree. A name that matches neither a feature nor the package ID shows an error
        /// and drops the page. A page naming the package ID is added with no feature.
        /// </summary>
        private void AddCustomWizardPages(IInstallerPackage package, SortedList<int, PageObjectForSorting> packagePages)
        {
            if (package.Features.Count > 0)
            {
                foreach (IPackageCustomWizardPage page in package.CustomWizardPages)
                {
                    var feature = this.FindFeatureById(package.Features, page.FromFeature);
                    if (feature == null && string.Compare(page.FromFeature, package.ID, StringComparison.Ordinal) != 0)
                    {
                        string description = "Unexpected error. Search for featureID '" + page.FromFeature
                                             + "' returned no match.\nPlease check the features of package '" + package.DisplayNameInEnglishWithVersionLabel +
                                             "' and fix your installation.\nThe custom wizard page is skipped.";

                        MessageBox.Show(
                            this.Form,
                            description,
                            "Invalid feature reference",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    else
                    {
                        this.AddAndSortWizardPage(package, page, feature, packagePages);
                    }
                }
            }

            // Pages of prerequisite packages are passed on with no feature, in addition to
            // anything added in the branch above.
            if (package.PType == EPackageType.Prerequisite)
            {
                foreach (IPackageCustomWizardPage page in package.CustomWizardPages)
                {
                    this.AddAndSortWizardPage(package, page, null, packagePages);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private void AddAndSortWizardPage(
            IInstallerPackage package,
            IPackageCustomWizardPage page,
            IPackageFeature feature,
            SortedList<int, PageObjectForSorting> packagePages)
        {
            // Checks state against the feature when one is given, else against the package.
            var entity = feature ?? (IPackage)package;

            // Skips entities that are already installed, except during uninstall, and entities
            // marked DoNotTouch.
            if (entity.IsInstalled && (!entity.IsInstalled || this.GlobalVariables.OperationMode != EOperationMode.Uninstall)
                || entity.UserSelection == ESelectionState.DoNotTouch)
            {
                return;
            }

            int orderId;
            // When parsing fails, TryParse leaves 0 in orderId, so such pages sort as order 0.
            if (!int.TryParse(page.OrderId, out orderId))
            {
                try
                {
                    LogWriter.WriteLogWarning(this.AddMessageToLogs(package, feature) + ": CustomWizardPage orderID '" + page.OrderId + "'is not a valid int value.");
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLogError(ex.Message);
                }
            }

            // A taken order ID is raised by one until it is free. Example: IDs "10", "10" and "x"
            // are stored as 10, 11 and 0.
            while (packagePages.ContainsKey(orderId))
            {
                var message = "Double Defined Custom Wizard Page order ID";
                var logMessage = this.AddMessageToLogs(package, feature);
                LogWriter.WriteLogWarning(message + (string.IsNullOrEmpty(logMessage) ? string.Empty : $" in {logMessage}") + ".");
                orderId++;
            }

            packagePages.Add(orderId, new PageObjectForSorting(package, feature, page));
        }

        /// <summary>
        /// Produces " Package 'id'" and/or " Feature 'id'" with leading spaces, or an empty string
        /// when both are null.
        /// </summary>
        private string AddMessageToLogs(IInstallerPackage package, IPackageFeature feature)
        {
            var logMessage = string.Empty;
            if (package != null)
            {
                logMessage += @" Package '" + package.ID + "'";
            }

            if (feature != null)
            {
                logMessage += @" Feature '" + feature.ID + "'";
            }

            return logMessage;
        }

        /// <summary>
        /// Depth-first search that checks each feature before its subfeatures, comparing IDs
        /// case-insensitively with the current culture. Returns null when nothing matches.
        /// </summary>
        private IPackageFeature FindFeatureById(IEnumerable<IPackageFeature> features, string featureName)
        {
            foreach (IPackageFeature feature in features)
            {
                if (feature.ID.Equals(featureName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return feature;
                }

                IPackageFeature featureById = this.FindFeatureById(feature.SubFeatures, featureName);
                if (featureById != null)
                {
                    return featureById;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the Wizard page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="package">The package.</param>
        /// <param name="feature">The feature.</param>
        public void AddCustomerOptionalWizardPage(IPackageCustomWizardPage page, IPackageFeature feature, IInstallerPackage package)
        {
            if (page.GenesisPage == EWizardPageGENESISPage.InstallationDir
                && this.GlobalVariables.OperationMode != EOperationMode.Uninstall)
            {
                this.AddOptionalPage(page.GenesisPage, package, feature);
            }
            else if (page.GenesisPage == EWizardPageGENESISPage.CustomWizardPage)
            {
                this.AddCustomWizardPage(page, package, feature);
            }
        }

        /// <summary>
        /// Adds an optional wizard page like InstallationPath.
        /// </summary>
        /// <param name="pageType">Type of the page.</param>
        /// <param name="package">the page-related package</param>
        /// <param name="feature">the page-related feature</param>
        public void AddOptionalPage(EWizardPageGENESISPage pageType, IInstallerPackage package, IPackageFeature feature)
        {
            if (pageType == EWizardPageGENESISPage.InstallationDir)
            {
                this.pageContainer.Insert(this.currentPageInsertionIndex, new PageObject(typeof(InstallationPathPage), this.GetType().Assembly.FullName, package, feature));
                this.currentPageInsertionIndex++;
            }
            else
            {
                LogWriter.WriteLogDebug("PageType '" + pageType.ToString() + "' not supported. Do not add optional page.");
            }
        }

        /// <summary>
        /// Gets the custom wizard page assembly path.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="package">The package.</param>
        /// <returns>The assembly path.</returns>
        public static string GetCustomWizardPageAssemblyPath(IPackageCustomWizardPage page, IInstallerPackage package)
        {
            string shadowCopyFilepath;

            if (string.IsNullOrEmpty(Instance.GlobalVariables.ApplicationTemporaryRootPath))
            {
                // If no shadow copy is needed this path is valid,...
                shadowCopyFilepath = IOPath.Combine(Instance.GlobalVariables.PackagesFolder, package.SubFolderName);
            }
            else
            {
                // ...otherwise we have to adjust it.
                string packageFolder = IOPath.Combine(Instance.GlobalVariables.ApplicationTemporaryRootPath, Instance.PackagesSubPath);
                shadowCopyFilepath = IOPath.Combine(packageFolder, package.SubFolderName);
                ResourceManagerReader resourceManagerReader = new ResourceManagerReader();
                LogWriter.WriteLogDebug(
                                            string.Format(
                                            CultureInfo.CurrentCulture,
                                            "ApplicationTemporaryRootPath is set as '{0}', so making shadow copy of custom wizard page '{1}' and the current package folder is located at {2}.",
                                            Instance.GlobalVariables.ApplicationTemporaryRootPath,
                                            page.DllName,
                                            Instance.GlobalVariables.PackagesFolder));

                string sourcePath;

                if (System.IO.Directory.Exists(Instance.GlobalVariables.PackagesFolder))
                {
                    sourcePath = IOPath.Combine(Instance.GlobalVariables.PackagesFolder, package.SubFolderName);
                }
                else if (WebExtractor.Instance.IsWebInstaller && resourceManagerReader.Resources != null)
                {
                    sourcePath = WebExtractor.Instance.ExtractPackageRelatedFilesFromWebInstaller(package.ID);
                }
                else if (Instance.GlobalVariables.RollBack && DorsavelDirectory.Exists(packageFolder))
                {
                    sourcePath = shadowCopyFilepath;
                }
                else
                {
                    throw new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, "Required custom wizard pages can not be found for Package '{0}'.", package.ID));
                }

                // Throws when the chosen source folder is missing. On rollback nothing is copied,
                // because the source and the target are the same folder.
                if (!DorsavelDirectory.Exists(sourcePath))
                {
                    throw new DirectoryNotFoundException(string.Format(CultureInfo.CurrentCulture, "The source directory '{0}' for Custom wizard page are missing. Try to repair the product from the source location and try again. If the problem still persists contact customer support team or package vendor.", sourcePath));
                }

                if (!Instance.GlobalVariables.RollBack)
                {
                    FileSystemUtilities.CopyDirectoryRecursive(sourcePath, shadowCopyFilepath, false, "*.msi");
                }
            }

            return IOPath.Combine(shadowCopyFilepath, page.DllName);
        }

        /// <summary>
        /// Adds a custom wizard page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="package">the page-related package</param>
        /// <param name="feature">the page-related feature</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Thrown exception will be wrapped into a new one and throw to parent")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "CustomPage is created and hence we will get a unused variable")]
        public void AddCustomWizardPage(IPackageCustomWizardPage page, IInstallerPackage package, IPackageFeature feature)
        {
            // Runs outside the try, so file-copy and lookup errors from the path helper pass
            // through unwrapped.
            string pageFilepath = GetCustomWizardPageAssemblyPath(page, package);

            try
            {
                Assembly assembly;
                try
                {
                    assembly = AssemblyLoader.LoadAssembly(pageFilepath, AssemblyLoader.BootstrapperInterfaces);
                    if (assembly == null)
                    {
                        throw new FileLoadException(
                            string.Format(CultureInfo.CurrentCulture, "Can not load assembly {0}. In most cases Bootstrapper.Interfaces does not match the reference used by the CustomCheck.", pageFilepath));
                    }
                }
                catch (Exception ex)
                {
                    // Sets the error code and shows the message before rethrowing, so the failure
                    // is visible even if a caller swallows the exception.
                    GlobalVariables.GlobalErrorCode = 65537;

                    string message =
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "Could not load {0}. Reason: {1}",
                                pageFilepath,
                                ex.Message);

                    MessageBox.Show(
                            this.Form,
                            message,
                            "Custom wizard page assembly not found.",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                    throw new FileNotFoundException(@"Custom wizard page assembly not found. Expected to find dll at '" + pageFilepath + @"'.", ex);
                }

                var customWizardPageFilter = from type in assembly.GetTypes()
                                             where typeof(ICustomWizardPage).IsAssignableFrom(type)
                                             select type;

                foreach (Type type in customWizardPageFilter)
                {
                    if (string.Compare(type.FullName, page.FullyQualifiedClassType, StringComparison.Ordinal) != 0)
                    {
                        continue;
                    }

                    // The instance is created but not kept. The container stores only the type and
                    // path, and SwitchToPage creates a new instance later.
                    ICustomWizardPage localPage = (ICustomWizardPage)AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(pageFilepath, type.FullName);

                    // Install and Repair runs leave out uninstall-only pages, uninstall runs leave
                    // out install-only pages, and Modify keeps both. Returning here adds nothing
                    // and raises no error.
                    if ((this.GlobalVariables.OperationMode == EOperationMode.Install ||
                        (this.GlobalVariables.OperationMode == EOperationMode.Maintenance && this.GlobalVariables.MaintenanceModeAction == EMaintenanceModeAction.Repair)) &&
                        page.pageExecutionContext == ExecutionMode.InUninstaller)
                    {
                        return;
                    }

                    if (this.GlobalVariables.OperationMode == EOperationMode.Uninstall &&
                        page.pageExecutionContext == ExecutionMode.InInstaller)
                    {
                        return;
                    }

                    this.pageContainer.Insert(this.currentPageInsertionIndex, new PageObject(type, pageFilepath, package, feature));
                    this.currentPageInsertionIndex++;

                    return;
                }

                string description = string.Format(
                        CultureInfo.CurrentCulture,
                        "Cannot find Custom wizard page '{0}' in the assembly '{1}'.\nCheck class type in package '{2}'.",
                        page.FullyQualifiedClassType,
                        pageFilepath,
                        package.ID);
                LogWriter.WriteLogInfo(description);

                MessageBox.Show(
                        this.Form,
                        description,
                        "Can not load custom wizard page.",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                this.GlobalVariables.GlobalErrorCode = 65537;
                throw new TypeLoadException(description);
            }
            catch (ReflectionTypeLoadException e)
            {
                // GetTypes throws ReflectionTypeLoadException when some types cannot load. Each
                // loader exception's message is appended, so the rethrown TypeLoadException lists
                // every cause.
                string message = @"Invalid custom wizard page: '" + e.Message + @"'";
                message += "\nIn most cases Bootstrapper.Interfaces does not match the reference used by the CustomWizardPage.\n";
                message = e.LoaderExceptions.Aggregate(message, (current, le) => current + ("\nDetails: '" + le.Message + "'."));

                LogWriter.WriteLogInfo(message, e);
                throw new TypeLoadException(message, e);
            }
            catch (Exception e)
            {
                string errorMessage = @"Invalid custom wizard page: '" + e.Message + @"'";
                LogWriter.WriteLogInfo(errorMessage, e);
                throw new InvalidDataException(errorMessage, e);
            }
        }

        public event System.EventHandler<ProgressEventArgs> ProgressEvent;

        /// <summary>
        /// Returns true only when a restart was scheduled or a unit test stands in for one.
        /// Example: restart needed after install, the user clicks OK and Restart succeeds gives
        /// GlobalErrorCode 65571 and true. Declining gives 65566 and false.
        /// </summary>
        internal bool ShowRebootQuestionDialog(ILocaleManager localeManager)
        {
            bool unitTest = ((GlobalVariables)this.GlobalVariables).UnitTest;

            // Runs only after success (0) or after 65565, the code this method itself sets for an
            // immediate restart.
            if (this.GlobalVariables.GlobalErrorCode != 0 && this.GlobalVariables.GlobalErrorCode != 65565)
            {
                return false;
            }

            if (!this.GlobalVariables.RestartNeededAfterInstall && !this.GlobalVariables.RestartNeededImmediately)
            {
                return false;
            }

            // /NoRestart sets 65566, may record the pending reboot in the registry, and never
            // prompts.
            if (this.GlobalVariables.NoRestart)
            {
                this.GlobalVariables.GlobalErrorCode = 65566;
                if (this.GlobalVariables.RememberPendingReboot)
                {
                    Shutdown.CreateRegistryForShutDownTime(
                        this.GlobalVariables.RememberPendingRebootProductName,
                        this.GlobalVariables.RememberPendingRebootCompatibilityMode,
                        this.GlobalVariables.RememberPendingRebootUseX64Registry);
                }

                LogWriter.WriteLogWarning("Reboot is needed after installation, but '/NoRestart' cmdLine parameter set, so omitting restart.");
                return false;
            }

            this.GlobalVariables.GlobalErrorCode = 65571;

            if (unitTest)
            {
                LogWriter.WriteLogWarning("UNIT TEST MODE: Here a restart would happen!");
                return true;
            }

            // An immediate restart first pauses the setup so that it can resume after the reboot.
            // If pausing fails, its code replaces the error code and no dialog is shown.
            if (this.GlobalVariables.RestartNeededImmediately)
            {
                this.GlobalVariables.GlobalErrorCode = 65565;
                int pauseResult = PauseResumeHelper.PauseSetup(false);
                if (pauseResult != 0)
                {
                    this.GlobalVariables.GlobalErrorCode = pauseResult;
                    LogWriter.WriteLogError(ErrorCode.TranslateErrorCode(pauseResult));
                    return false;
                }
            }

            DialogResult restartAnswer = new RestartQuestion().ShowDialog();

            // For an immediate restart (65565), no pending-reboot record is written here.
            if (this.GlobalVariables.GlobalErrorCode != 65565 && this.GlobalVariables.RememberPendingReboot)
            {
                Shutdown.CreateRegistryForShutDownTime(
                    this.GlobalVariables.RememberPendingRebootProductName,
                    this.GlobalVariables.RememberPendingRebootCompatibilityMode,
                    this.GlobalVariables.RememberPendingRebootUseX64Registry);
            }

            if (restartAnswer != DialogResult.OK)
            {
                LogWriter.WriteLogWarning("Reboot is needed after installation, but user has chosen to reboot the system manually later. The installed application may not run as expected until reboot is done.");
                this.GlobalVariables.GlobalErrorCode = 65566;
                return false;
            }

            LogWriter.WriteLogInfo(string.Format(CultureInfo.InvariantCulture, "Scheduling system reboot in {0} minutes.", this.GlobalVariables.RestartDelayTime));
            if (Shutdown.Restart(this.GlobalVariables.RestartDelayTime))
            {
                return true;
            }

            // When Restart fails, 65550 is set, unless 65565 is already set, which is kept. The
            // warning is shown only when a locale manager was passed.
            if (this.GlobalVariables.GlobalErrorCode != 65565)
            {
                this.GlobalVariables.GlobalErrorCode = 65550;
            }

            if (localeManager != null)
            {
                MessageBox.Show(
                    string.Format(CultureInfo.CurrentCulture, localeManager.GetBestTranslation("RestartError.Text"), LogWriter.LogFilePath),
                    string.Format(CultureInfo.CurrentCulture, localeManager.GetBestTranslation("Title.Text"), this.GlobalVariables.ProductName + " " + this.GlobalVariables.ProductVersionLabel).Trim(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            return false;
        }

        /// <summary>
        /// Disposes only the tray context created by RunInSilentMode.
        /// </summary>
        protected override void DisposeManagedObjects()
        {
            this.notificationTrayAppContext?.Dispose();
        }

        #region Check more pages

        /// <summary>
        /// Checks for pages in the state you look for.
        /// </summary>
        /// <param name="isMandatoryPage">if set to <c>true</c> [keep force installation pages].</param>
        /// <returns><c>true</c> if a page with given state was found, <c>false</c> otherwise.</returns>
        internal bool CheckForMandatoryOrOptionalPage(bool isMandatoryPage)
        {
            // if mode is changed while wizard mode is running
            // e.g. if user select repair/modify/uninstall while running in installer mode
            if (this.pageContainer.Count == 0)
            {
                return false;
            }

            // The current index is saved and restored after each page creation, so the look-ahead
            // leaves navigation where it was.
            int tempCurrPageIndex = this.currentPageIndex + 1;
            int storeCurrentPageIndex = this.currentPageIndex;

            bool mandatoryPageFound = false;
            while (tempCurrPageIndex != this.pageContainer.Count)
            {
                if (tempCurrPageIndex == this.pageContainer.FirstIndexOf(typeof(ReadyToInstallPage)))
                {
                    break;
                }

                IWizardPage pageToIterate = null;
                PageObject pObj = this.pageContainer.PageObjectAtIndex(tempCurrPageIndex);

                // Each PageObject is instantiated once and cached, so repeated checks reuse the
                // same look-ahead instance.
                if (!this.pageObjectToWizardPage.ContainsKey(pObj))
                {
                    pageToIterate = this.PageAtIndex(tempCurrPageIndex);
                    this.currentPageIndex = storeCurrentPageIndex;
                    this.pageObjectToWizardPage.Add(pObj, pageToIterate);
                }
                else
                {
                    pageToIterate = this.pageObjectToWizardPage[pObj];
                }

                // A null page compares as unequal to either value and is passed over.
                if (isMandatoryPage == pageToIterate?.IsMandatoryPage)
                {
                    mandatoryPageFound = true;
                    break;
                }

                tempCurrPageIndex++;
            }

            return mandatoryPageFound;
        }
        #endregion
    }
}
