namespace Dorsavel.Genesis.BootstrapperConfiguration
{


    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class EXEPackage
    {

        private InstallationImportance installationImportanceField;

        private PackageBuildType packageBuildTypeField;

        private DependentPackages dependentPackagesField;

        private AdminRights adminRightsField;

        private Reboot rebootField;

        private UI uiField;

        private NLSResourceDLL nLSResourceDLLField;

        private Execution executionField;

        private CheckBase[] installationBlockerChecksField;

        private CheckBase[] availabilityChecksField;

        private Variable[] variablesField;

        private ErrorCode[] ignorableErrorCodesField;

        private string idField;

        private string namespaceIDField;

        private string combinationIDField;

        private string subFolderField;

        private ComponentTypeValues componentTypeField;

        private InstallationOriginValues installationOriginField;

        private EXEPackagePackageArchitecture packageArchitectureField;

        private long sizeField;

        private long genesisCacheSizeField;

        public EXEPackage()
        {
            this.sizeField = 0L;
            this.genesisCacheSizeField = 0L;
        }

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
        public long size
        {
            get
            {
                return this.sizeField;
            }
            set
            {
                this.sizeField = value;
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


    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Reboot
    {

        private ErrorCode[] rebootErrorCodesField;

        private RebootRebootTime rebootTimeField;

        private bool rebootTimeFieldSpecified;

        private BoolType rebootNeededAfterInstallField;

        public Reboot()
        {
            this.rebootTimeField = RebootRebootTime.AtEndOfProductInstall;
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("ErrorCode", IsNullable = false)]
        public ErrorCode[] RebootErrorCodes
        {
            get
            {
                return this.rebootErrorCodesField;
            }
            set
            {
                this.rebootErrorCodesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(RebootRebootTime.AtEndOfProductInstall)]
        public RebootRebootTime rebootTime
        {
            get
            {
                return this.rebootTimeField;
            }
            set
            {
                this.rebootTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rebootTimeSpecified
        {
            get
            {
                return this.rebootTimeFieldSpecified;
            }
            set
            {
                this.rebootTimeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType rebootNeededAfterInstall
        {
            get
            {
                return this.rebootNeededAfterInstallField;
            }
            set
            {
                this.rebootNeededAfterInstallField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ErrorCode
    {
        private long codeField;

        private string errorMessageField;

        private BoolType onInstallField;

        private BoolType onUninstallField;

        private BoolType onRepairField;

        private BoolType onModifyField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string errorMessage
        {
            get
            {
                return this.errorMessageField;
            }
            set
            {
                this.errorMessageField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType onInstall
        {
            get
            {
                return this.onInstallField;
            }
            set
            {
                this.onInstallField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType onUninstall
        {
            get
            {
                return this.onUninstallField;
            }
            set
            {
                this.onUninstallField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType onRepair
        {
            get
            {
                return this.onRepairField;
            }
            set
            {
                this.onRepairField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoolType onModify
        {
            get
            {
                return this.onModifyField;
            }
            set
            {
                this.onModifyField = value;
            }
        }
    }


    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class WizardPage
    {

        private FurtherFile[] furtherFilesField;

        private string orderIdField;

        private WizardPageGENESISPage gENESISPageField;

        private bool gENESISPageFieldSpecified;

        private string fullyQualifiedClassTypeField;

        private string dLLNameField;

        private string fromFeatureField;

        private ExecutionContext pageExecutionContextField;

        [System.Xml.Serialization.XmlArrayItemAttribute("FurtherFile", IsNullable = false)]
        public FurtherFile[] FurtherFiles
        {
            get
            {
                return this.furtherFilesField;
            }
            set
            {
                this.furtherFilesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string orderId
        {
            get
            {
                return this.orderIdField;
            }
            set
            {
                this.orderIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public WizardPageGENESISPage GENESISPage
        {
            get
            {
                return this.gENESISPageField;
            }
            set
            {
                this.gENESISPageField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GENESISPageSpecified
        {
            get
            {
                return this.gENESISPageFieldSpecified;
            }
            set
            {
                this.gENESISPageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fullyQualifiedClassType
        {
            get
            {
                return this.fullyQualifiedClassTypeField;
            }
            set
            {
                this.fullyQualifiedClassTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DLLName
        {
            get
            {
                return this.dLLNameField;
            }
            set
            {
                this.dLLNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fromFeature
        {
            get
            {
                return this.fromFeatureField;
            }
            set
            {
                this.fromFeatureField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ExecutionContext pageExecutionContext
        {
            get
            {
                return this.pageExecutionContextField;
            }
            set
            {
                this.pageExecutionContextField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class SearchBaseProduct
    {
        private string mSIUpgradeCodeField;

        private SearchBaseProductCompatibleVersions compatibleVersionsField;

        private string minimumMSIProductVersionField;

        private string mSIProductCodeField;

        private BoolType resultIfCheckNotExecutableField;

        private string mSIProductNameField;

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
        public SearchBaseProductCompatibleVersions compatibleVersions
        {
            get
            {
                return this.compatibleVersionsField;
            }
            set
            {
                this.compatibleVersionsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string minimumMSIProductVersion
        {
            get
            {
                return this.minimumMSIProductVersionField;
            }
            set
            {
                this.minimumMSIProductVersionField = value;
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MSIProductName
        {
            get
            {
                return this.mSIProductNameField;
            }
            set
            {
                this.mSIProductNameField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class CheckRegistryKeyValue : CheckBase
    {
        private RegistryKey itemField;

        private CheckRegistryKeyValueCompareOperator compareOperatorField;

        private RegistryType registryTypeField;

        private RegistryRootTypeGenesis keyRootField;

        private BoolType resultIfCheckNotExecutableField;

        public CheckRegistryKeyValue()
        {
            this.registryTypeField = RegistryType.Item32Bit;
        }

        [System.Xml.Serialization.XmlElementAttribute("RegistryKey")]
        public RegistryKey Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CheckRegistryKeyValueCompareOperator compareOperator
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
        [System.ComponentModel.DefaultValueAttribute(RegistryType.Item32Bit)]
        public RegistryType registryType
        {
            get
            {
                return this.registryTypeField;
            }
            set
            {
                this.registryTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RegistryRootTypeGenesis keyRoot
        {
            get
            {
                return this.keyRootField;
            }
            set
            {
                this.keyRootField = value;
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
}
