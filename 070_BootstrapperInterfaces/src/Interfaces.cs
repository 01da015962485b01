/*
 * Contracts through which the setup engine and package DLLs reach each other. IBootstrapperLogic
 * exposes the configuration, the global variables and a locale manager factory. The configuration
 * lists IInstallerPackage objects, and each has a tree of IPackageFeature through SubFeatures,
 * plus custom page descriptors. Packages and features both extend IPackage, so selection, install
 * state and mandatory importance are read the same way at either level. Custom pages and checks
 * get the package, the globals and the locale manager through setters and SetLocaleManager, and
 * they report results, events and log entries back.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.Interfaces
{
    // The interfaces between the setup (BootstrapperLogic, 003) and the package DLLs (custom pages and checks).
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;

    /// <summary>
    /// Several IPackage members are redeclared with identical signatures. One public implementation
    /// satisfies both interfaces.
    /// </summary>
    public interface IInstallerPackage : IPackage
    {
        bool AvailabilityTest { get; }
        void CalculateUserSelection();
        bool CanBeInstalled { get; }
        string CombinationID { get; }
        EComponentType ComponentType { get; }
        List<IPackageCustomWizardPage> CustomWizardPages { get; }
        string DisplayName { get; }
        string DisplayNameInEnglishWithVersionLabel { get; }
        string DisplayNameWithVersionLabel { get; }
        void ExecuteAvailabilityChecks();
        void ExecuteBlockerChecks();
        void ExecuteUninstallationNeededChecks();
        List<IPackageFeature> Features { get; }
        long GenesisCacheSize { get; }
        bool HasOptionalFeatures { get; }
        string ID { get; }
        /// <summary>
        /// Install, Repair and Uninstall return success as a bool. They take the wizard page in
        /// effect during the operation.
        /// </summary>
        bool Install(IWizardPage page, ESelectiveInstallType selectiveInstallType);
        bool InstallationImportanceMandatory { get; }
        EInstallerType InstallerType { get; }
        bool IsInstalled { get; }
        /// <summary>
        /// Links are held in both directions, child and parent, as lists of other packages.
        /// </summary>
        IList<IInstallerPackage> LinkedChildPackages { get; }
        IList<IInstallerPackage> LinkedParentPackages { get; }
        string MSIProductCode { get; }
        string MSIUpgradeCode { get; }
        long MsiCacheSize { get; }
        EPackageType PType { get; }
        StringDictionary PackageVariables { get; }
        EProcessorArchitecture ProcessorArchitecture { get; }
        bool RebootNeededAfterInstall { get; }
        bool RebootRequested { get; }
        ERebootTime RebootTime { get; }
        bool Repair(IWizardPage page, ESelectiveInstallType selectiveInstallType);
        string RepairCommand { get; }
        void ResetSetupBlocker();
        long Size { get; }
        string SubFolderName { get; }
        bool Uninstall(IWizardPage page);
        string UninstallationCommand { get; set; }
        bool UninstallationNeeded { get; }
        /// <summary>
        /// Settable, unlike DefaultSelection in IPackage, so the user's choice is kept apart from
        /// the default.
        /// </summary>
        ESelectionState UserSelection { get; set; }
        string Version { get; }
        bool Visible { get; }
        string DisplayNameInEnglish { get; }
        EInstallationOriginType InstallationOrigin { get; }
    }

    public interface IGlobalVariables
    {
        bool AllowRestart { get; set; }
        bool AllowSecondInstance { get; }
        string ApplicationStartupPath { get; set; }
        List<ILanguageSpecificFile> Eula { get; }
        bool EulaAccepted { get; set; }
        int GlobalErrorCode { get; set; }
        bool HasSetupResumed { get; }
        bool HelpPage { get; set; }
        EMaintenanceModeAction MaintenanceModeAction { get; set; }
        bool NoAutoResume { get; }
        bool NoRestart { get; set; }
        EOperationMode OperationMode { get; set; }
        bool OperationSuccessful { get; }
        string PackagesFolder { get; }
        string ProductName { get; set; }
        string ProductVersion { get; set; }
        string ProductVersionLabel { get; set; }
        bool RememberPendingReboot { get; set; }
        string RememberPendingRebootCompatibilityMode { get; set; }
        string RememberPendingRebootProductName { get; set; }
        bool RememberPendingRebootUseX64Registry { get; set; }
        int RestartDelayTime { get; set; }
        bool RestartNeededAfterInstall { get; set; }
        bool RestartNeededImmediately { get; set; }
        bool RollBack { get; set; }
        List<ILanguageSpecificFile> SafetyHints { get; }
        bool SendMailForPreviousVersionFailure { get; set; }
        CultureInfo SetupCultureInfo { get; set; }
        bool SilentMode { get; set; }
        ESystemCheckStatus SystemCheckStatus { get; set; }
        bool ThirdPartyRepairFail { get; set; }
        string ApplicationTemporaryRootPath { get; set; }
        EBootstrapperType BootstrapperType { get; }
        bool ForceSharedComponentUpgrade { get; }
        bool IsPreviousVersionUninstallInitiated { get; set; }
        string ProductXYVersion { get; set; }
        bool SafetyHintsAccepted { get; set; }
        string SetupLanguageInCommandLine { get; set; }
        bool SkipOSCheck { get; set; }
        bool UninstallPreviousVersion { get; }
        bool UnitTest { get; set; }
        bool WaitForInstallationInProgress { get; }
        bool WaitForPendingRestart { get; }
    }

    /// <summary>
    /// CanBeInstalled gains a setter here, while IPackage declares only a getter. An implementation
    /// provides one property with both accessors.
    /// </summary>
    public interface IPackageFeature : IPackage
    {
        bool CanBeInstalled { get; set; }
        IList<IInstallerPackage> Dependencies { get; }
        string DisplayName { get; }
        List<IExecutableCommand> ExecutableCommands { get; }
        string ID { get; }
        bool Install(IWizardPage page, ESelectiveInstallType selectiveInstallType);
        bool InstallationImportanceMandatory { get; }
        bool IsInstalled { get; }
        List<string> LinkIDs { get; }
        /// <summary>
        /// installStateChanged tells the feature whether its install state changed before this
        /// call.
        /// </summary>
        bool PostInstall(bool installStateChanged);
        void PreUninstall();
        bool Repair(IWizardPage page, ESelectiveInstallType selectiveInstallType);
        long Size { get; }
        List<IPackageFeature> SubFeatures { get; }
        bool Uninstall(IWizardPage page);
        /// <summary>
        /// Takes a page like Uninstall, and also returns success as a bool.
        /// </summary>
        bool UninstallDependencies(IWizardPage page);
        ESelectionState UserSelection { get; set; }
        bool Visible { get; }
    }

    public interface ILocaleManager
    {
        IList<ELocale> AllowedLanguages { get; }
        ELocale CurrentLocale { get; }
        string GetBestTranslation(string key);
        string GetDefaultTranslation(string id);
        /// <summary>
        /// Returns one message per locale, built from the id and the format parameters with the
        /// given provider.
        /// </summary>
        Dictionary<ELocale, string> GetTranslatedMessageWithCultureInfo(IFormatProvider formatProvider, string id, params string[] parameters);
        string SwitchLanguage(ELocale locale);
    }

    public interface IBootstrapperConfiguration
    {
        bool CheckIfToAbortSetup(IInstallerPackage package);
        List<string> FailureMessages { get; }
        IList<ELocale> FurtherSupportedLanguages { get; }
        List<IInstallerPackage> Packages { get; }
        /// <summary>
        /// Takes the package whose context applies when the line is resolved.
        /// </summary>
        string ResolveLine(string line, IInstallerPackage installerPackage);
    }

    public interface IBootstrapperLogic
    {
        IBootstrapperConfiguration BootstrapperConfiguration { get; }
        /// <summary>
        /// type is optional and defaults to null.
        /// </summary>
        ILocaleManager CreateLocaleManager(Type type = null);
        IInstallerPackage GetSetupPackage();
        IGlobalVariables GlobalVariables { get; }
        /// <summary>
        /// Takes the command-line arguments and reports its outcome as an int.
        /// </summary>
        int LoadBootstrapperConfiguration(string[] args);
        string PackagesSubPath { get; }
    }

    public interface IPackageCustomWizardPage
    {
        string DllName { get; }
        string FromFeature { get; }
        string FullyQualifiedClassType { get; }
        EWizardPageGENESISPage GenesisPage { get; }
        string OrderId { get; }
        ExecutionMode pageExecutionContext { get; }
    }

    public interface ILanguageSpecificFile
    {
        ELocale LanguageID { get; set; }
        string Source { get; set; }
    }

    public interface IExecutableCommand
    {
        string ApplicationFullPath { get; }
        bool CheckForReturn { get; }
        IInstallerPackage Context { get; }
        string Parameters { get; }
        string WorkingDirectory { get; }
    }

    public interface IWizardPage
    {
        void Apply();
        /// <summary>
        /// Configuration and globals are settable, so the host injects them into a page after
        /// creating it.
        /// </summary>
        IBootstrapperConfiguration BootstrapperConfiguration { get; set; }
        bool CanSkip { get; }
        IGlobalVariables GlobalVariables { get; set; }
        bool IsMandatoryPage { get; }
        ContainerPageSettings ContainerPageSettings { get; }
        string GetMainHeadline();
        string GetSubHeadline();
        void Initialize();
        /// <summary>
        /// Two events let a page signal the host: a container page change and a move to the next
        /// page.
        /// </summary>
        event EventHandler ContainerPageChangeEvent;
        event EventHandler NextPageEvent;
    }

    public interface IPackage
    {
        bool AvoidBackCoupling { get; set; }
        bool CanBeInstalled { get; }
        ESelectionState DefaultSelection { get; }
        string Description { get; }
        string ID { get; }
        bool InstallationImportanceMandatory { get; }
        ESelectionState UserSelection { get; set; }
        bool IsInstalled { get; }
    }

    public interface IWizardPageWithCustomFocus : IWizardPage
    {
        void SetFocus();
    }

    /// <summary>A page that lets the user change the setup language.</summary>
    public interface ILocaleSelector
    {
        event EventHandler<LocaleEventArgs> ChangeLocaleEvent;
    }

    public class LocaleEventArgs : EventArgs
    {
        public LocaleEventArgs(ELocale locale)
        {
            Locale = locale;
        }

        /// <summary>
        /// Set only in the constructor, so the chosen locale cannot change after the event is
        /// raised.
        /// </summary>
        public ELocale Locale { get; }
    }

    /// <summary>A wizard page from a package DLL (the package's CustomWizardPages).</summary>
    public interface ICustomWizardPage : IWizardPage
    {
        IInstallerPackage Package { get; set; }
        IPackageFeature Feature { get; set; }
        /// <summary>
        /// The new modifier hides IWizardPage.GlobalVariables with the same type. A single public
        /// property can serve both, while explicit implementations could return different objects.
        /// </summary>
        new IGlobalVariables GlobalVariables { get; set; }
        void SetLocaleManager(ILocaleManager localeManager);
    }

    /// <summary>
    /// Four outcomes: passed, failed, a forced success and could-not-run. Callers must handle each
    /// separately.
    /// </summary>
    public enum ECustomCheckResult
    {
        CheckPassed,
        CheckFailed,
        CheckForcedSuccess,
        CheckNotExecutable
    }

    /// <summary>A package check from a package DLL (CustomCheckDll).</summary>
    public interface ICustomCheck
    {
        IGlobalVariables GlobalVariables { get; set; }
        IInstallerPackage Package { get; set; }
        void SetLocaleManager(ILocaleManager localeManager);
        void Initialize();
        /// <summary>
        /// C# requires an implementation to assign resultMessages before returning, so callers
        /// always receive a value with any result.
        /// </summary>
        ECustomCheckResult Execute(out Dictionary<ELocale, string> resultMessages);
    }

    public interface ILogEventArgs
    {
        ELogSeverity LogSeverity { get; }
        string Message { get; }
        Exception LoggedException { get; }
    }

    /// <summary>
    /// Takes a sender and ILogEventArgs, which carry severity, message and an optional exception.
    /// </summary>
    public delegate void LogEventHandler(object sender, ILogEventArgs args);

    /// <summary>A custom page or check that writes to the setup log.</summary>
    public interface ILogWriter
    {
        /// <summary>
        /// Hosts subscribe here to collect log entries from pages and checks.
        /// </summary>
        event LogEventHandler LogEvent;
    }

    public interface IVariableValidator
    {
        /// <summary>
        /// The validation method is given as a string, and the result comes back as an
        /// EValidationResult.
        /// </summary>
        EValidationResult ValidateVariable(string variableValue, string validationMethod);
    }
}
