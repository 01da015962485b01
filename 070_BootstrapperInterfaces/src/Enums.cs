/*
 * Enumerations the setup and its package DLLs share; they hold values only and have no behaviour.
 * Members without an explicit value are numbered from 0 in declaration order, so inserting or
 * reordering one renumbers every member after it. An alias declared as Name = Other has exactly
 * Other's value, so the two compare equal and a switch may list only one of them. Where several
 * names share a value, Enum.ToString may return any of them, so the printed name of an aliased
 * value is not fixed.
 */
using System.ComponentModel;

namespace DORSAVEL.GENESIS.Bootstrapper.Interfaces
{
    // The enumerations of the setup (BootstrapperLogic, 003) and its package DLLs.
    // Where callers name one member in two spellings, the second name is an alias of the first.

    /// <summary>Setup languages; the description is the culture name given on the command line (/SetupLanguage).</summary>
    public enum ELocale
    {
        /// <summary>
        /// Only these five primary members carry a Description; the aliases below are separate
        /// fields without the attribute, so reading the attribute by field name finds it only under
        /// the primary name.
        /// </summary>
        [Description("en-us")] en_us,
        [Description("de")] de,
        [Description("fr")] fr,
        [Description("ja")] ja,
        [Description("zh-Hans")] zh_Hans,
        /// <summary>
        /// Several aliases share one line here; en_US, English and Default all equal en_us, which
        /// is 0.
        /// </summary>
        en_US = en_us, English = en_us, Default = en_us,
        de_DE = de, German = de,
        fr_FR = fr, French = fr,
        ja_JP = ja, Japanese = ja,
        ChineseSimplified = zh_Hans
    }

    /// <summary>What the setup does in this run.</summary>
    public enum EOperationMode
    {
        /// <summary>
        /// Install is 0 and Silent is 6; the values follow the order of this list.
        /// </summary>
        Install,
        Maintenance,
        Uninstall,
        Modify,
        Update,
        Lcm,
        Silent
    }

    /// <summary>The action chosen on the maintenance mode page.</summary>
    public enum EMaintenanceModeAction
    {
        None,
        Modify,
        Repair,
        Uninstall
    }

    /// <summary>Selection state of a package or feature in the component tree.</summary>
    public enum ESelectionState
    {
        NotInstalled,
        Installed,
        InstalledWithCustomFeatures,
        DoNotTouch,
        TemporarilyHide,
        /// <summary>
        /// ePARTLY_SELECTED is 5 and has no alias, while NotInstalled (0) and Installed (1) each
        /// have several.
        /// </summary>
        ePARTLY_SELECTED,
        UnSelected = NotInstalled, Unselected = NotInstalled, NotSelected = NotInstalled, eNOT_SELECTED = NotInstalled,
        Selected = Installed, eSELECTED = Installed
    }

    /// <summary>Which parts a (selective) install, repair or uninstall touches.</summary>
    public enum ESelectiveInstallType
    {
        Typical,
        Components,
        Internals,
        ExeAndService,
        Modify,
        Repair,
        MaintenanceAdd,
        SelectiveInstall,
        SelectiveRepair,
        SelectiveUninstall
    }

    public enum EProcessorArchitecture
    {
        Unknown,
        Any,
        X86,
        X64,
        NotDepended,
        Only32Bit,
        /// <summary>
        /// C# names are case-sensitive, so x86 and X86 are two names for the value 2, and x64 and
        /// X64 are two names for 3.
        /// </summary>
        x86 = X86, x64 = X64
    }

    public enum EPackageType
    {
        MSI,
        MSP,
        EXE,
        InstallerPackage,
        AdditionalPackage,
        PatchPackage,
        Prerequisite,
        Service
    }

    public enum EInstallerType
    {
        MSI,
        FullSoftware,
        CombinedPackage,
        ServicePackPackage,
        HotFixPackage,
        HotFixOnServicePackPackage,
        PatchHotfix,
        ServicepackAndPatch,
        ServicepackWithoutPatch,
        HotfixWithoutServicePack
    }

    public enum EComponentType
    {
        Undefined,
        Local,
        GlobalSingleton,
        GlobalMultipleMajorVersions,
        GlobalMultipleMajorMinorVersions,
        LocalMultipleMajorMinorRefreshVersions,
        Item3rdParty,
        Exe,
        GenesisServices,
        SharedOnXYComponents,
        SharedOnXYZComponents,
        Tools
    }

    public enum EInstallationOriginType
    {
        Bundle,
        External,
        Selective,
        Both,
        SingleMSIPackage,
        SharedSetupMedia,
        SharedWebInstaller,
        ThirdParty
    }

    public enum EWindowsVersion
    {
        /// <summary>
        /// Values run in list order from Unknown (0) to Win2025 (14), so Win11 is 13 and comes
        /// after Win2022 (12); appending a new version at the end keeps all earlier numbers.
        /// </summary>
        Unknown,
        NotSupported,
        WinXP,
        Win2003,
        Vista,
        Win2008,
        Win7,
        Win8,
        Win2012,
        Win10,
        Win2016,
        Win2019,
        Win2022,
        Win11,
        Win2025,
        /// <summary>
        /// Each long name equals its short name; for example, Windows7 equals Win7, which is 6.
        /// </summary>
        WindowsXP = WinXP, Windows2003 = Win2003, WindowsVista = Vista, WindowsServer2008 = Win2008,
        Windows7 = Win7, Windows8 = Win8, WindowsServer2012 = Win2012, WindowsServer2016 = Win2016,
        WindowsServer2019 = Win2019, WindowsServer2022 = Win2022, WindowsServer2025 = Win2025
    }

    public enum EWizardPageGENESISPage
    {
        InstallationDir,
        CustomWizardPage,
        OEMPage,
        /// <summary>
        /// InstallationPath is an alias of InstallationDir, so both are 0.
        /// </summary>
        InstallationPath = InstallationDir
    }

    /// <summary>Build state of a product (configuration PackageBuildType, registry "State").</summary>
    public enum EBuildType
    {
        DevBld,
        RelBld
    }

    public enum EBootstrapperType
    {
        Product,
        AddOn,
        Patch
    }

    public enum ESystemCheckStatus
    {
        NotEvaluated,
        Checking,
        OK,
        Error
    }

    public enum EValidationResult
    {
        NotValidated,
        Success,
        Failed
    }

    public enum ERebootTime
    {
        AtEndOfProductInstall,
        Immediate
    }

    public enum ExecutionMode
    {
        InInstaller,
        InUninstaller
    }

    /// <summary>
    /// Exit codes of the setup; the failures share the numbers of the setup's own error codes (65535 + n).
    /// </summary>
    public enum EExitReturnType
    {
        /// <summary>
        /// Success is 0 and every other member is above 65535; by the rule in the summary,
        /// AnotherInstanceRunning (65536) is 65535 + 1 and NotValidSignatureOfSetupMsi (65559) is
        /// 65535 + 24. All values are distinct, so each maps back to one name.
        /// </summary>
        Success = 0,
        AnotherInstanceRunning = 65536,
        SilentInstallAbortedWithoutEnforceEulaAccept = 65538,
        PackageBlocksSetup = 65539,
        NoAdministratorRights = 65544,
        SilentInstallAbortedWithoutEnforceSafetyHintsAccept = 65545,
        SilentInstallAbortedBecauseOfInstallFailure = 65546,
        ExitBecauseOfOldVersionInstalled = 65551,
        PathLengthsMustNotExceedMaxPath = 65553,
        SilentInstallationABortedBecauseThirdPartyPackageIsUnavailable = 65560,
        PreviousInstallationPendingRestart = 65561,
        PreviousSetupStillInProgress = 65562,
        SilentSetupResumeAndReboot = 65565,
        SilentInstallAbortedButRestartNeeded = 65566,
        SilentInstallAbortedButRestartingSystemNow = 65571,
        /// <summary>
        /// Members are not in numeric order: 65569 and 65568 follow 65571, so declaration order
        /// tells nothing about the values.
        /// </summary>
        PreviousVersionVilentUninstallNeedsInstantyReboot = 65569,
        SilentInstallAbortedButUninstalledPreviousVersionRestartRequired = 65568,
        NotValidSignatureOfSetupMsi = 65559
    }
}
