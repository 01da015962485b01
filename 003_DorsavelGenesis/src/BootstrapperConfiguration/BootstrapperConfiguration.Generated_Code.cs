namespace Dorsavel.Genesis.BootstrapperConfiguration
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class CheckMsiProductInstalledByRange : CheckBase
    {
        private string minMsiProductVersionField;
        private string mSIUpgradeCodeField;
        private string maxMsiProductVersionField;
        private VersionCheckCondition versionCheckConditionField;
        private InstallResultType expectedResultField;
        private BoolType resultIfCheckNotExecutableField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string minMsiProductVersion
        {
            get
            {
                return this.minMsiProductVersionField;
            }
            set
            {
                this.minMsiProductVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MSIUpgradeCode
        {
            get
            {
                return this.mSIUpgradeCodeField;
            }
            set
            {
                this.mSIUpgradeCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string maxMsiProductVersion
        {
            get
            {
                return this.maxMsiProductVersionField;
            }
            set
            {
                this.maxMsiProductVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public VersionCheckCondition versionCheckCondition
        {
            get
            {
                return this.versionCheckConditionField;
            }
            set
            {
                this.versionCheckConditionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InstallResultType expectedResult
        {
            get
            {
                return this.expectedResultField;
            }
            set
            {
                this.expectedResultField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType resultIfCheckNotExecutable
        {
            get
            {
                return this.resultIfCheckNotExecutableField;
            }
            set
            {
                this.resultIfCheckNotExecutableField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class CheckParallelInstallation : CheckBase
    {
        private string mSIUpgradeCodeField;
        private CheckParallelInstallationRelevantVersionNumber relevantVersionNumberField;
        private string mSIProductVersionField;
        private string mSIProductCodeField;
        private CompareType compareOperatorField;
        private BoolType resultIfCheckNotExecutableField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MSIUpgradeCode
        {
            get
            {
                return this.mSIUpgradeCodeField;
            }
            set
            {
                this.mSIUpgradeCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CheckParallelInstallationRelevantVersionNumber relevantVersionNumber
        {
            get
            {
                return this.relevantVersionNumberField;
            }
            set
            {
                this.relevantVersionNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MSIProductVersion
        {
            get
            {
                return this.mSIProductVersionField;
            }
            set
            {
                this.mSIProductVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MSIProductCode
        {
            get
            {
                return this.mSIProductCodeField;
            }
            set
            {
                this.mSIProductCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CompareType compareOperator
        {
            get
            {
                return this.compareOperatorField;
            }
            set
            {
                this.compareOperatorField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType resultIfCheckNotExecutable
        {
            get
            {
                return this.resultIfCheckNotExecutableField;
            }
            set
            {
                this.resultIfCheckNotExecutableField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class CheckPathExistence : CheckBase {
        
        private string pathField;
        
        private BoolType emtpyPathDoesNotExistField;
        
        private BoolType pathIsFileField;
        
        private BoolType checkForExistenceField;
        
        public CheckPathExistence() {
            this.checkForExistenceField = BoolType.@true;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType emtpyPathDoesNotExist {
            get {
                return this.emtpyPathDoesNotExistField;
            }
            set {
                this.emtpyPathDoesNotExistField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType pathIsFile {
            get {
                return this.pathIsFileField;
            }
            set {
                this.pathIsFileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BoolType.@true)]
        public BoolType checkForExistence {
            get {
                return this.checkForExistenceField;
            }
            set {
                this.checkForExistenceField = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class MSPPackage
    {
        private InstallationImportance installationImportanceField;
        private PackageBuildType packageBuildTypeField;
        private DependentPackages dependentPackagesField;
        private AdminRights adminRightsField;
        private Reboot rebootField;
        private UI uiField;
        private NLSResourceDLL nLSResourceDLLField;
        private Features featuresField;
        private Execution executionField;
        private CheckBase[] installationBlockerChecksField;
        private CheckBase[] availabilityChecksField;
        private CheckBase[] uninstallationNeededChecksField;
        private Variable[] variablesField;
        private ErrorCode[] ignorableErrorCodesField;
        private string idField;
        private string namespaceIDField;
        private string combinationIDField;
        private string subFolderField;
        private string mSIVersionField;
        private string mSIProductCodeField;
        private string mSPPatchCodeField;
        private ComponentTypeValues componentTypeField;
        private InstallationOriginValues installationOriginField;
        private EXEPackagePackageArchitecture packageArchitectureField;
        private long msiCacheSizeField = 0L;
        private long genesisCacheSizeField = 0L;

        public InstallationImportance InstallationImportance
        {
            get
            {
                return this.installationImportanceField;
            }
            set
            {
                this.installationImportanceField = value;
            }
        }

        public PackageBuildType PackageBuildType
        {
            get
            {
                return this.packageBuildTypeField;
            }
            set
            {
                this.packageBuildTypeField = value;
            }
        }

        public DependentPackages DependentPackages
        {
            get
            {
                return this.dependentPackagesField;
            }
            set
            {
                this.dependentPackagesField = value;
            }
        }

        public AdminRights AdminRights
        {
            get
            {
                return this.adminRightsField;
            }
            set
            {
                this.adminRightsField = value;
            }
        }

        public Reboot Reboot
        {
            get
            {
                return this.rebootField;
            }
            set
            {
                this.rebootField = value;
            }
        }

        public UI UI
        {
            get
            {
                return this.uiField;
            }
            set
            {
                this.uiField = value;
            }
        }

        public NLSResourceDLL NLSResourceDLL
        {
            get
            {
                return this.nLSResourceDLLField;
            }
            set
            {
                this.nLSResourceDLLField = value;
            }
        }

        public Features Features
        {
            get
            {
                return this.featuresField;
            }
            set
            {
                this.featuresField = value;
            }
        }

        public Execution Execution
        {
            get
            {
                return this.executionField;
            }
            set
            {
                this.executionField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("CheckBaseProduct", typeof(CheckBaseProduct), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckFileVersion", typeof(CheckFileVersion), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckForRunningProcess", typeof(CheckForRunningProcess), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckMSIProductInstalled", typeof(CheckMSIProductInstalled), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductInstalledByRange", typeof(CheckMsiProductInstalledByRange), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductVersion", typeof(CheckMsiProductVersion), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckParallelInstallation", typeof(CheckParallelInstallation), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckPathExistence", typeof(CheckPathExistence), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckRegistryKeyValue", typeof(CheckRegistryKeyValue), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CustomCheckDll", typeof(CustomCheckDll), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckFileInUse", typeof(CheckFileInUse), IsNullable = false)]
        public CheckBase[] InstallationBlockerChecks
        {
            get
            {
                return this.installationBlockerChecksField;
            }
            set
            {
                this.installationBlockerChecksField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("CheckFileVersion", typeof(CheckFileVersion), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductInstalledByRange", typeof(CheckMsiProductInstalledByRange), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductVersion", typeof(CheckMsiProductVersion), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckPathExistence", typeof(CheckPathExistence), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckRegistryKeyValue", typeof(CheckRegistryKeyValue), IsNullable = false)]
        public CheckBase[] AvailabilityChecks
        {
            get
            {
                return this.availabilityChecksField;
            }
            set
            {
                this.availabilityChecksField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("CheckBaseProductAndOtherVersions", typeof(CheckBaseProductAndOtherVersions), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckMSIProductInstalled", typeof(CheckMSIProductInstalled), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductInstalledByRange", typeof(CheckMsiProductInstalledByRange), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductVersion", typeof(CheckMsiProductVersion), IsNullable = false)]
        public CheckBase[] UninstallationNeededChecks
        {
            get
            {
                return this.uninstallationNeededChecksField;
            }
            set
            {
                this.uninstallationNeededChecksField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Variable", IsNullable = false)]
        public Variable[] Variables
        {
            get
            {
                return this.variablesField;
            }
            set
            {
                this.variablesField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("ErrorCode", IsNullable = false)]
        public ErrorCode[] IgnorableErrorCodes
        {
            get
            {
                return this.ignorableErrorCodesField;
            }
            set
            {
                this.ignorableErrorCodesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string namespaceID
        {
            get
            {
                return this.namespaceIDField;
            }
            set
            {
                this.namespaceIDField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string combinationID
        {
            get
            {
                return this.combinationIDField;
            }
            set
            {
                this.combinationIDField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string subFolder
        {
            get
            {
                return this.subFolderField;
            }
            set
            {
                this.subFolderField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MSIVersion
        {
            get
            {
                return this.mSIVersionField;
            }
            set
            {
                this.mSIVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MSIProductCode
        {
            get
            {
                return this.mSIProductCodeField;
            }
            set
            {
                this.mSIProductCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MSPPatchCode
        {
            get
            {
                return this.mSPPatchCodeField;
            }
            set
            {
                this.mSPPatchCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ComponentTypeValues componentType
        {
            get
            {
                return this.componentTypeField;
            }
            set
            {
                this.componentTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InstallationOriginValues installationOrigin
        {
            get
            {
                return this.installationOriginField;
            }
            set
            {
                this.installationOriginField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EXEPackagePackageArchitecture packageArchitecture
        {
            get
            {
                return this.packageArchitectureField;
            }
            set
            {
                this.packageArchitectureField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "0")]
        public long msiCacheSize
        {
            get
            {
                return this.msiCacheSizeField;
            }
            set
            {
                this.msiCacheSizeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "0")]
        public long genesisCacheSize
        {
            get
            {
                return this.genesisCacheSizeField;
            }
            set
            {
                this.genesisCacheSizeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Feature {
        
        private InstallationImportance installationImportanceField;
        
        private DependentPackages dependentPackagesField;
        
        private NLSResourceDLL nLSResourceDLLField;
        
        private CommandLineWithResultCheckComplexType[] executeBeforeInstallField;
        
        private CommandLineWithResultCheckComplexType[] executeAfterInstallField;
        
        private CommandLineComplexType[] executeBeforeUninstallField;
        
        private CommandLineComplexType[] executeAfterUninstallField;

        private Features featuresField;
        
        private string idField;
        
        private string displayNameField;
        
        private BoolType visibleField;
        
        private string descriptionField;
        
        private long sizeField = 0L;

        public Feature() {
            this.sizeField = 0L;
        }

        public InstallationImportance InstallationImportance {
            get {
                return this.installationImportanceField;
            }
            set {
                this.installationImportanceField = value;
            }
        }
        
        public DependentPackages DependentPackages {
            get {
                return this.dependentPackagesField;
            }
            set {
                this.dependentPackagesField = value;
            }
        }
        
        public NLSResourceDLL NLSResourceDLL {
            get {
                return this.nLSResourceDLLField;
            }
            set {
                this.nLSResourceDLLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ExecuteBeforeInstall", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommandLineWithResultCheckComplexType[] ExecuteBeforeInstall {
            get {
                return this.executeBeforeInstallField;
            }
            set {
                this.executeBeforeInstallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ExecuteAfterInstall", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommandLineWithResultCheckComplexType[] ExecuteAfterInstall {
            get {
                return this.executeAfterInstallField;
            }
            set {
                this.executeAfterInstallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ExecuteBeforeUninstall", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommandLineComplexType[] ExecuteBeforeUninstall {
            get {
                return this.executeBeforeUninstallField;
            }
            set {
                this.executeBeforeUninstallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ExecuteAfterUninstall", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommandLineComplexType[] ExecuteAfterUninstall {
            get {
                return this.executeAfterUninstallField;
            }
            set {
                this.executeAfterUninstallField = value;
            }
        }

        public Features Features {
            get {
                return this.featuresField;
            }
            set {
                this.featuresField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType visible {
            get {
                return this.visibleField;
            }
            set {
                this.visibleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "0")]
        public long size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
    }
}
