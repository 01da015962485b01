/*
 * These types are what XmlSerializer reads the bootstrapper's configuration XML into. The root
 * Configuration holds a Global section, package sets and packages, and the nested classes mirror
 * the element tree below them. Properties marked XmlAttribute map to attributes and all others map
 * to child elements. XmlArrayItem adds a wrapper element whose children carry the given item name,
 * while XmlElement puts repeated elements directly under the parent. A missing element or
 * attribute leaves the property at its default: null for classes and arrays, false for bool, and
 * the first member for an enum.
 */
namespace Dorsavel.Genesis.BootstrapperConfiguration
{
    // The parts of the installation configuration model (InstallationConfiguration) that the xsd-generated files
    // in this folder do not hold; XmlSerializer names are the element and attribute names.
    using System.Xml.Serialization;
    using DORSAVEL.GENESIS.Bootstrapper;

    /// <summary>
    /// Written as the bare words false and true; the @ only lets C# keywords serve as member names.
    /// UI.ShowInComponentsList and AdminRights.required use this enum instead of bool.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum BoolType
    {
        @false,
        @true
    }

    /// <summary>
    /// Enum tokens are matched by exact, case-sensitive member name, and a token that matches no
    /// member makes XmlSerializer throw InvalidOperationException.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum InstallationImportance
    {
        Mandatory,
        Optional
    }

    /// <summary>
    /// Read from the PackageBuildType element's text. A missing element gives DevBld, the first
    /// member.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum PackageBuildType
    {
        DevBld,
        RelBld
    }

    /// <summary>
    /// Type of the BootstrapperType element's Type attribute. A missing attribute gives Product.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum BootstrapperTypeType
    {
        Product,
        AddOn,
        Patch
    }

    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum InstallationOriginValues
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

    /// <summary>
    /// Without an XmlEnum attribute, the XML token is the member name itself, so the last value
    /// must be written as Item3rdParty.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum ComponentTypeValues
    {
        Local,
        GlobalSingleton,
        GlobalMultipleMajorVersions,
        GlobalMultipleMajorMinorVersions,
        LocalMultipleMajorMinorRefreshVersions,
        Item3rdParty
    }

    /// <summary>
    /// Used by CheckMSIProductInstalled.ExpectedResult, where a missing attribute means Installed.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum InstallResultType
    {
        Installed,
        NotInstalled
    }

    /// <summary>
    /// The tokens are Item32Bit and Item64Bit, written exactly as declared.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum RegistryType
    {
        Item32Bit,
        Item64Bit
    }

    /// <summary>
    /// Registry hive names for GetRegistryKeyValue.keyRoot. A missing keyRoot gives
    /// HKEY_LOCAL_MACHINE.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum RegistryRootTypeGenesis
    {
        HKEY_LOCAL_MACHINE,
        HKEY_CURRENT_USER,
        HKEY_CLASSES_ROOT,
        HKEY_USERS
    }

    /// <summary>
    /// Type of RegistryKey.keyValueType. The first token is written as string, without the @.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum RegistryKeyKeyValueType
    {
        @string,
        binary,
        unsignedInteger
    }

    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum ExecutionContext
    {
        InInstaller,
        InUninstaller
    }

    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum WizardPageGENESISPage
    {
        InstallationPath,
        CustomWizardPage,
        OEMPage
    }

    /// <summary>
    /// The tokens are lower-case x86, x64 and both, and matching is case-sensitive.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum EXEPackagePackageArchitecture
    {
        x86,
        x64,
        both
    }

    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum VersionCheckCondition
    {
        IncludeMinAndMaxVersions,
        IncludeMinVersionOnly,
        IncludeMaxVersionOnly,
        ExcludeMinAndMaxVersions
    }

    /// <summary>
    /// Shared by CheckFileVersion and CheckMsiProductVersion as compareOperator. A missing
    /// attribute gives Equal.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum CompareType
    {
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual
    }

    /// <summary>
    /// Spellings are not uniform, for example GreaterThanOrEqual next to LessThanOrEquals, and the
    /// XML must use each one exactly as declared.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum CheckRegistryKeyValueCompareOperator
    {
        KeyNameExists,
        KeyNameNotExists,
        KeyPathExists,
        KeyPathNotExists,
        ValueContains,
        ValueEquals,
        ValueExists,
        ValueGreaterThan,
        ValueGreaterThanOrEqual,
        ValueLessThan,
        ValueLessThanOrEquals,
        ValueNotEquals,
        VersionEquals,
        VersionGreaterThan,
        VersionGreaterThanOrEqual,
        VersionLessThan,
        VersionLessThanOrEquals,
        VersionNotEquals
    }

    /// <summary>
    /// Type of SupportedOS.OSType. A missing attribute gives WinXP.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum SupportedOSOSType
    {
        WinXP,
        WinServer2003,
        WinVista,
        WinServer2008,
        Win7,
        Win8,
        WinServer2012,
        Win10,
        WinServer2016,
        WinServer2019,
        WinServer2022,
        Win11,
        WinServer2025
    }

    /// <summary>
    /// Type of SupportedOS.architecture. A missing attribute gives Any.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum SupportedOSArchitecture
    {
        Any,
        x86,
        x64
    }

    /// <summary>
    /// A missing value gives ExactVersion, the first member.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum SearchBaseProductCompatibleVersions
    {
        ExactVersion,
        AllPatchVersion,
        AllRefreshVersions,
        AllMinorVersions,
        AllMajorVersions,
        AllVersions
    }

    /// <summary>
    /// A missing value gives AtEndOfProductInstall.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum RebootRebootTime
    {
        AtEndOfProductInstall,
        Immediate
    }

    /// <summary>
    /// A missing value gives MajorVersion.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum CheckParallelInstallationRelevantVersionNumber
    {
        MajorVersion,
        MinorVersion,
        RefreshVersion
    }

    /// <summary>
    /// Type of CheckMSIProductInstalled.FilterSettings. A missing attribute gives None.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true)]
    public enum FilterSettingType
    {
        None,
        IgnoreLowerVersions,
        IgnoreLowerOrSameVersions,
        IgnoreSameVersion,
        IgnoreHigherVersions,
        IgnoreHigherOrSameVersions
    }

    [System.SerializableAttribute()]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class Configuration
    {
        /// <summary>
        /// The root element is named Configuration and has no namespace. Global and Packages are
        /// single child elements, while PackageSets is a wrapper whose children are PackageSet
        /// elements.
        /// </summary>
        public Global Global { get; set; }
        [XmlArrayItem("PackageSet", IsNullable = false)]
        public PackageSet[] PackageSets { get; set; }
        public Packages Packages { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Global
    {
        /// <summary>
        /// Variables and CustomParameters both hold Variable items, so only the name of the wrapper
        /// element tells them apart.
        /// </summary>
        [XmlArrayItem("Variable", IsNullable = false)]
        public Variable[] Variables { get; set; }
        [XmlArrayItem("Variable", IsNullable = false)]
        public Variable[] CustomParameters { get; set; }
        public PackageBuildType PackageBuildType { get; set; }
        /// <summary>
        /// A child element that carries its data in attributes.
        /// </summary>
        public BootstrapperType BootstrapperType { get; set; }
        public UIElements UIElements { get; set; }
        public Behaviour Behaviour { get; set; }
        public AdvancedBootstrapperOptions AdvancedBootstrapperOptions { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class BootstrapperType
    {
        [XmlAttribute]
        public BootstrapperTypeType Type { get; set; }
        /// <summary>
        /// Kept as a string, so the value is not parsed when read.
        /// </summary>
        [XmlAttribute]
        public string HotfixOrServicePackNumber { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class UIElements
    {
        /// <summary>
        /// EULA, Readme and SafetyHints share one shape: an English file plus any number of
        /// per-language alternatives.
        /// </summary>
        public WelcomeImage WelcomeImage { get; set; }
        public LanguageSpecificFiles EULA { get; set; }
        public LanguageSpecificFiles Readme { get; set; }
        public LanguageSpecificFiles SafetyHints { get; set; }
        /// <summary>
        /// The items are Language elements, even though they deserialize into AlternativeLanguage
        /// objects.
        /// </summary>
        [XmlArrayItem("Language", IsNullable = false)]
        public AlternativeLanguage[] FurtherSupportedLanguages { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class WelcomeImage
    {
        [XmlAttribute]
        public string source { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class LanguageSpecificFiles
    {
        public English English { get; set; }
        /// <summary>
        /// AlternativeLanguage elements repeat directly under the parent. When there are none the
        /// array stays null rather than empty.
        /// </summary>
        [XmlElement("AlternativeLanguage")]
        public AlternativeLanguage[] AlternativeLanguage { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class English
    {
        [XmlAttribute]
        public string source { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class AlternativeLanguage
    {
        [XmlAttribute]
        public LanguageLCID LCID { get; set; }
        [XmlAttribute]
        public string source { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Behaviour
    {
        public InstallationBehaviour InstallationBehaviour { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class InstallationBehaviour
    {
        [XmlAttribute]
        public string allowedExecutionFrequency { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class AdvancedBootstrapperOptions
    {
        public PendingReboot PendingReboot { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class PendingReboot
    {
        [XmlAttribute]
        public bool enable { get; set; }
        [XmlAttribute]
        public string productName { get; set; }
        [XmlAttribute]
        public bool x64 { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Packages
    {
        /// <summary>
        /// Each array collects its own element name. On writing, all EXEPackage elements come
        /// first, then MSIPackage, then MSPPackage, so any interleaving in the source is not kept.
        /// </summary>
        [XmlElement("EXEPackage")]
        public EXEPackage[] EXEPackage { get; set; }
        [XmlElement("MSIPackage")]
        public MSIPackage[] MSIPackage { get; set; }
        [XmlElement("MSPPackage")]
        public MSPPackage[] MSPPackage { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class PackageSet
    {
        /// <summary>
        /// Both are wrappers, holding SupportedOS and PackageRef items respectively.
        /// </summary>
        [XmlArrayItem("SupportedOS", IsNullable = false)]
        public SupportedOS[] OSSupport { get; set; }
        [XmlArrayItem("PackageRef", IsNullable = false)]
        public PackageRef[] PackageOrder { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class PackageRef
    {
        [XmlAttribute]
        public string ID { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class SupportedOS
    {
        [XmlAttribute]
        public SupportedOSOSType OSType { get; set; }
        [XmlAttribute]
        public SupportedOSArchitecture architecture { get; set; }
        [XmlAttribute]
        public string minimumServicePack { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CheckBase
    {
        /// <summary>
        /// A plain-text attribute.
        /// </summary>
        [XmlAttribute]
        public string errorMessage { get; set; }
        /// <summary>
        /// Each flag is a separate attribute, and any flag left out reads as false.
        /// </summary>
        [XmlAttribute]
        public bool executeOnInstall { get; set; }
        [XmlAttribute]
        public bool executeOnUninstall { get; set; }
        [XmlAttribute]
        public bool executeOnModify { get; set; }
        [XmlAttribute]
        public bool executeOnRepair { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CheckBaseProduct : CheckBase
    {
        /// <summary>
        /// Holds at most one SearchBaseProduct child, plus any number of CheckRegistryKeyValue
        /// elements directly under the check.
        /// </summary>
        public SearchBaseProduct SearchBaseProduct { get; set; }
        [XmlElement("CheckRegistryKeyValue")]
        public CheckRegistryKeyValue[] CheckRegistryKeyValue { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CheckBaseProductAndOtherVersions : CheckBase
    {
        /// <summary>
        /// Besides its own flags from CheckBase, it nests a complete CheckBaseProduct element.
        /// </summary>
        public CheckBaseProduct CheckBaseProduct { get; set; }
        public CheckMsiProductInstalledByRange CheckMsiProductInstalledByRange { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CheckFileInUse : CheckBase
    {
        [XmlAttribute]
        public string fileName { get; set; }
        [XmlAttribute]
        public string filePath { get; set; }
        /// <summary>
        /// An ECheckResult value, read as a token like the enums in this file.
        /// </summary>
        [XmlAttribute]
        public ECheckResult resultIfCheckNotExecutable { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CheckFileVersion : CheckBase
    {
        [XmlAttribute]
        public CompareType compareOperator { get; set; }
        [XmlAttribute]
        public string filePath { get; set; }
        [XmlAttribute]
        public string fileVersion { get; set; }
        [XmlAttribute]
        public ECheckResult resultIfCheckNotExecutable { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CheckForRunningProcess : CheckBase
    {
        [XmlAttribute]
        public string processName { get; set; }
        [XmlAttribute]
        public ECheckResult resultIfCheckNotExecutable { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CheckMSIProductInstalled : CheckBase
    {
        [XmlAttribute]
        public InstallResultType ExpectedResult { get; set; }
        [XmlAttribute]
        public FilterSettingType FilterSettings { get; set; }
        [XmlAttribute]
        public string MSIUpgradeCode { get; set; }
        [XmlAttribute]
        public ushort resultIfCheckNotExecutable { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CheckMsiProductVersion : CheckBase
    {
        [XmlAttribute]
        public string MSIProductCode { get; set; }
        [XmlAttribute]
        public string MSIProductVersion { get; set; }
        [XmlAttribute]
        public CompareType compareOperator { get; set; }
        [XmlAttribute]
        public ECheckResult resultIfCheckNotExecutable { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CommandLineComplexType
    {
        [XmlAttribute]
        public string applicationFullPath { get; set; }
        [XmlAttribute]
        public string parameters { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CommandLineWithResultCheckComplexType : CommandLineComplexType
    {
        [XmlAttribute]
        public bool checkForReturn { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class CustomCheckDll : CheckBase
    {
        [XmlAttribute]
        public string dllName { get; set; }
        [XmlAttribute]
        public string fullyQualifiedClassType { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class NLSResourceDLL
    {
        [XmlAttribute]
        public string dllName { get; set; }
        [XmlAttribute]
        public string fullyQualifiedClassType { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class DependentPackages
    {
        /// <summary>
        /// PackageRef elements repeat directly inside DependentPackages.
        /// </summary>
        [XmlElement("PackageRef")]
        public PackageRef[] PackageRef { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Execution
    {
        /// <summary>
        /// Each operation is an optional child element and stays null when it is absent.
        /// </summary>
        public Install Install { get; set; }
        public Repair Repair { get; set; }
        public Uninstall Uninstall { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Install
    {
        /// <summary>
        /// The command and its parameters are separate attributes, followed by any number of
        /// Extension elements.
        /// </summary>
        [XmlAttribute]
        public string installationCommand { get; set; }
        [XmlAttribute]
        public string installationCommandParameters { get; set; }
        [XmlElement("Extension")]
        public Extension[] Extension { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Repair
    {
        [XmlAttribute]
        public string repairCommand { get; set; }
        [XmlAttribute]
        public string repairCommandParameters { get; set; }
        [XmlElement("Extension")]
        public Extension[] Extension { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Uninstall
    {
        [XmlAttribute]
        public string uninstallationCommand { get; set; }
        [XmlAttribute]
        public string uninstallationCommandParameters { get; set; }
        [XmlElement("Extension")]
        public Extension[] Extension { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Extension
    {
        /// <summary>
        /// Combines an optional GetRegistryKeyValue child with a value attribute.
        /// </summary>
        public GetRegistryKeyValue GetRegistryKeyValue { get; set; }
        [XmlAttribute]
        public string value { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class GetRegistryKeyValue
    {
        [XmlAttribute]
        public RegistryRootTypeGenesis keyRoot { get; set; }
        /// <summary>
        /// A child element, unlike keyRoot, which is an attribute.
        /// </summary>
        public RegistryKey RegistryKey { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Features
    {
        /// <summary>
        /// The property is named Items, but its XML elements are named Feature.
        /// </summary>
        [XmlElement("Feature")]
        public Feature[] Items { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class RegistryKey
    {
        [XmlAttribute]
        public string keyName { get; set; }
        [XmlAttribute]
        public string keyPath { get; set; }
        [XmlAttribute]
        public string keyValue { get; set; }
        [XmlAttribute]
        public RegistryKeyKeyValueType keyValueType { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class UI
    {
        /// <summary>
        /// The items are WizardPage elements inside the CustomWizardPages wrapper. Note that the
        /// attribute is spelled Displayname, with a lower-case n.
        /// </summary>
        [XmlArrayItem("WizardPage", IsNullable = false)]
        public WizardPage[] CustomWizardPages { get; set; }
        [XmlAttribute]
        public string DisplayDescription { get; set; }
        [XmlAttribute]
        public string Displayname { get; set; }
        [XmlAttribute]
        public BoolType ShowInComponentsList { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class Variable
    {
        [XmlAttribute]
        public string name { get; set; }
        [XmlAttribute]
        public string defaultvalue { get; set; }
        /// <summary>
        /// A missing attribute gives none.
        /// </summary>
        [XmlAttribute]
        public VariableValidation validation { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class FurtherFile
    {
        [XmlAttribute]
        public string source { get; set; }
    }

    [System.SerializableAttribute()]
    public partial class AdminRights
    {
        [XmlAttribute]
        public BoolType required { get; set; }
    }

    /// <summary>
    /// The tokens are the member names, so Chinese is written zhHans, without a hyphen.
    /// </summary>
    public enum LanguageLCID
    {
        de,
        fr,
        ja,
        zhHans
    }

    /// <summary>
    /// Lower-case tokens, matched case-sensitively.
    /// </summary>
    public enum VariableValidation
    {
        none,
        path,
        fileexists
    }
}
