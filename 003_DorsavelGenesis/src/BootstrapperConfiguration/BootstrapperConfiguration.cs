namespace Dorsavel.Genesis.BootstrapperConfiguration
{
  using System.Xml.Serialization;

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
  public class MSIPackage {
    
    private InstallationImportance installationImportanceField;
    
    private PackageBuildType packageBuildTypeField;
    
    private DependentPackages dependentPackagesField;
    
    private AdminRights adminRightsField;
    
    private Reboot rebootField;
    
    private Execution executionField;
    
    private UI uiField;
    
    private NLSResourceDLL nLSResourceDLLField;
    
    private Features featuresField;
    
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
    
    private ComponentTypeValues componentTypeField;
    
    private InstallationOriginValues installationOriginField;
    
    private EXEPackagePackageArchitecture packageArchitectureField;
    
    private long sizeField;

    private long msiCacheSizeField;

    private long genesisCacheSizeField;

    public MSIPackage() {
      this.sizeField = ((long)(0));
      this.msiCacheSizeField = ((long)(0));
      this.genesisCacheSizeField = ((long)(0));
    }
    
    /// <remarks/>
    public InstallationImportance InstallationImportance {
      get {
        return this.installationImportanceField;
      }
      set {
        this.installationImportanceField = value;
      }
    }
    
    /// <remarks/>
    public PackageBuildType PackageBuildType {
      get {
        return this.packageBuildTypeField;
      }
      set {
        this.packageBuildTypeField = value;
      }
    }
    
    /// <remarks/>
    public DependentPackages DependentPackages {
      get {
        return this.dependentPackagesField;
      }
      set {
        this.dependentPackagesField = value;
      }
    }
    
    /// <remarks/>
    public AdminRights AdminRights {
      get {
        return this.adminRightsField;
      }
      set {
        this.adminRightsField = value;
      }
    }
    
    /// <remarks/>
    public Reboot Reboot {
      get {
        return this.rebootField;
      }
      set {
        this.rebootField = value;
      }
    }
    
    /// <remarks/>
    public Execution Execution {
      get {
        return this.executionField;
      }
      set {
        this.executionField = value;
      }
    }
    
    /// <remarks/>
    public UI UI {
      get {
        return this.uiField;
      }
      set {
        this.uiField = value;
      }
    }
    
    /// <remarks/>
    public NLSResourceDLL NLSResourceDLL {
      get {
        return this.nLSResourceDLLField;
      }
      set {
        this.nLSResourceDLLField = value;
      }
    }
    
    /// <remarks/>
    public Features Features {
      get {
        return this.featuresField;
      }
      set {
        this.featuresField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckBaseProduct", typeof(CheckBaseProduct), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckFileVersion", typeof(CheckFileVersion), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckForRunningProcess", typeof(CheckForRunningProcess), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckMSIProductInstalled", typeof(CheckMSIProductInstalled), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductInstalledByRange", typeof(CheckMsiProductInstalledByRange), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductVersion", typeof(CheckMsiProductVersion), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckParallelInstallation", typeof(CheckParallelInstallation), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckPathExistence", typeof(CheckPathExistence), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckRegistryKeyValue", typeof(CheckRegistryKeyValue), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CustomCheckDll", typeof(CustomCheckDll), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckFileInUse", typeof(CheckFileInUse), IsNullable=false)]
    public CheckBase[] InstallationBlockerChecks {
      get {
        return this.installationBlockerChecksField;
      }
      set {
        this.installationBlockerChecksField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckFileVersion", typeof(CheckFileVersion), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductInstalledByRange", typeof(CheckMsiProductInstalledByRange), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductVersion", typeof(CheckMsiProductVersion), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckPathExistence", typeof(CheckPathExistence), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckRegistryKeyValue", typeof(CheckRegistryKeyValue), IsNullable=false)]
    public CheckBase[] AvailabilityChecks {
      get {
        return this.availabilityChecksField;
      }
      set {
        this.availabilityChecksField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckBaseProductAndOtherVersions", typeof(CheckBaseProductAndOtherVersions), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckMSIProductInstalled", typeof(CheckMSIProductInstalled), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductInstalledByRange", typeof(CheckMsiProductInstalledByRange), IsNullable=false)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CheckMsiProductVersion", typeof(CheckMsiProductVersion), IsNullable=false)]
    public CheckBase[] UninstallationNeededChecks {
      get {
        return this.uninstallationNeededChecksField;
      }
      set {
        this.uninstallationNeededChecksField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("Variable", IsNullable=false)]
    public Variable[] Variables {
      get {
        return this.variablesField;
      }
      set {
        this.variablesField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("ErrorCode", IsNullable=false)]
    public ErrorCode[] IgnorableErrorCodes {
      get {
        return this.ignorableErrorCodesField;
      }
      set {
        this.ignorableErrorCodesField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ID {
      get {
        return this.idField;
      }
      set {
        this.idField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string namespaceID {
      get {
        return this.namespaceIDField;
      }
      set {
        this.namespaceIDField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string combinationID {
      get {
        return this.combinationIDField;
      }
      set {
        this.combinationIDField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string subFolder {
      get {
        return this.subFolderField;
      }
      set {
        this.subFolderField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string MSIVersion {
      get {
        return this.mSIVersionField;
      }
      set {
        this.mSIVersionField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string MSIProductCode {
      get {
        return this.mSIProductCodeField;
      }
      set {
        this.mSIProductCodeField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ComponentTypeValues componentType {
      get {
        return this.componentTypeField;
      }
      set {
        this.componentTypeField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public InstallationOriginValues installationOrigin {
      get {
        return this.installationOriginField;
      }
      set {
        this.installationOriginField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public EXEPackagePackageArchitecture packageArchitecture {
      get {
        return this.packageArchitectureField;
      }
      set {
        this.packageArchitectureField = value;
      }
    }
    
    /// <remarks/>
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

    /// <remarks/>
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

    /// <remarks/>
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
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
  public class InstallationBlockerChecks {
    
    private CheckBase[] itemsField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CheckBaseProduct", typeof(CheckBaseProduct))]
    [System.Xml.Serialization.XmlElementAttribute("CheckFileVersion", typeof(CheckFileVersion))]
    [System.Xml.Serialization.XmlElementAttribute("CheckForRunningProcess", typeof(CheckForRunningProcess))]
    [System.Xml.Serialization.XmlElementAttribute("CheckMSIProductInstalled", typeof(CheckMSIProductInstalled))]
    [System.Xml.Serialization.XmlElementAttribute("CheckMsiProductInstalledByRange", typeof(CheckMsiProductInstalledByRange))]
    [System.Xml.Serialization.XmlElementAttribute("CheckMsiProductVersion", typeof(CheckMsiProductVersion))]
    [System.Xml.Serialization.XmlElementAttribute("CheckParallelInstallation", typeof(CheckParallelInstallation))]
    [System.Xml.Serialization.XmlElementAttribute("CheckPathExistence", typeof(CheckPathExistence))]
    [System.Xml.Serialization.XmlElementAttribute("CheckRegistryKeyValue", typeof(CheckRegistryKeyValue))]
    [System.Xml.Serialization.XmlElementAttribute("CustomCheckDll", typeof(CustomCheckDll))]
    [System.Xml.Serialization.XmlElementAttribute("CheckFileInUse", typeof(CheckFileInUse))]
    public CheckBase[] Items {
      get {
        return this.itemsField;
      }
      set {
        this.itemsField = value;
      }
    }
  }
}
