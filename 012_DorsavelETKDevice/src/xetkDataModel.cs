namespace Dorsavel.ETKDevice {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class ETK_XETK_HWC {
        
        private ETK_XETK_HWCPARAMETER[] dISPLAY_PARAMETERSField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PARAMETER", IsNullable=false)]
        public ETK_XETK_HWCPARAMETER[] DISPLAY_PARAMETERS {
            get {
                return this.dISPLAY_PARAMETERSField;
            }
            set {
                this.dISPLAY_PARAMETERSField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ETK_XETK_HWCPARAMETER {
        
        private string kEYField;

        private string vALUEField;

        private string sUGGESTED_CHANGEField;

        /// <remarks/>
        public string KEY {
            get {
                return this.kEYField;
            }
            set {
                this.kEYField = value;
            }
        }
        
        /// <remarks/>
        public string VALUE {
            get {
                return this.vALUEField;
            }
            set {
                this.vALUEField = value;
            }
        }
        
        /// <remarks/>
        public string SUGGESTED_CHANGE {
            get {
                return this.sUGGESTED_CHANGEField;
            }
            set {
                this.sUGGESTED_CHANGEField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class XETKApplicationInformation {
        
        private string deviceTypeField;

        private XETKFunctionality xETKFunctionalityField;

        private FETKFunctionality fETKFunctionalityField;
        
        private string[] requiredParametersField;

        private string dataVersionField;

        private string structureVersionField;

        private XETKApplicationInformationAsap1b asap1bField;

        private HWCOptions hWCOptionsField;

        private string cidField;

        /// <remarks/>
        public string DeviceType {
            get {
                return this.deviceTypeField;
            }
            set {
                this.deviceTypeField = value;
            }
        }
        
        /// <remarks/>
        public XETKFunctionality XETKFunctionality {
            get {
                return this.xETKFunctionalityField;
            }
            set {
                this.xETKFunctionalityField = value;
            }
        }
        
        /// <remarks/>
        public FETKFunctionality FETKFunctionality {
            get {
                return this.fETKFunctionalityField;
            }
            set {
                this.fETKFunctionalityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Parameter", IsNullable=false)]
        public string[] RequiredParameters {
            get {
                return this.requiredParametersField;
            }
            set {
                this.requiredParametersField = value;
            }
        }

        /// <remarks/>
        public XETKApplicationInformationAsap1b Asap1b {
            get {
                return this.asap1bField;
            }
            set {
                this.asap1bField = value;
            }
        }
        
        /// <remarks/>
        public HWCOptions HWCOptions
        {
            get {
                return this.hWCOptionsField;
            }
            set {
                this.hWCOptionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DataVersion {
            get {
                return this.dataVersionField;
            }
            set {
                this.dataVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StructureVersion {
            get {
                return this.structureVersionField;
            }
            set {
                this.structureVersionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Cid {
            get {
                return this.cidField;
            }
            set {
                this.cidField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class XETKFunctionality {
        
        private XETKFunctionalityDynamicEmulationRam dynamicEmulationRamField;

        private XETKFunctionalityStartOnWp startOnWpField;

        private XETKFunctionalityColdStartMeasurement coldStartMeasurementField;

        private XETKFunctionalityCreateDefaultOverlayConfig createDefaultOverlayConfigField;

        private XETKFunctionalityGenerateCpuDescriptionFile generateCpuDescriptionFileField;
        
        private XETKFunctionalityPriorityMapping priorityMappingField;

        private XETKFunctionalityXcpEventGeneration xcpEventGenerationField;
        
       /// <remarks/>
        public XETKFunctionalityDynamicEmulationRam DynamicEmulationRam
        {
            get {
                return this.dynamicEmulationRamField;
            }
            set {
                this.dynamicEmulationRamField = value;
            }
        }

       /// <remarks/>
        public XETKFunctionalityStartOnWp StartOnWp
        {
            get {
                return this.startOnWpField;
            }
            set {
                this.startOnWpField = value;
            }
        }
        
       /// <remarks/>
        public XETKFunctionalityColdStartMeasurement ColdStartMeasurement
        {
            get {
                return this.coldStartMeasurementField;
            }
            set {
                this.coldStartMeasurementField = value;
            }
        }
        
       /// <remarks/>
        public XETKFunctionalityCreateDefaultOverlayConfig CreateDefaultOverlayConfig {
            get {
                return this.createDefaultOverlayConfigField;
            }
            set {
                this.createDefaultOverlayConfigField = value;
            }
        }
        
       /// <remarks/>
        public XETKFunctionalityGenerateCpuDescriptionFile GenerateCpuDescriptionFile {
            get {
                return this.generateCpuDescriptionFileField;
            }
            set {
                this.generateCpuDescriptionFileField = value;
            }
        }
        
       /// <remarks/>
        public XETKFunctionalityPriorityMapping PriorityMapping {
            get {
                return this.priorityMappingField;
            }
            set {
                this.priorityMappingField = value;
            }
        }
        
       /// <remarks/>
        public XETKFunctionalityXcpEventGeneration XcpEventGeneration {
            get {
                return this.xcpEventGenerationField;
            }
            set {
                this.xcpEventGenerationField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class XETKFunctionalityDynamicEmulationRam {
        
        private bool supportedField;

        private XETKFunctionalityDynamicEmulationRamConfigurationMethod configurationMethodField;

        private bool configurationMethodFieldSpecified;

        /// <remarks/>
        public bool Supported {
            get {
                return this.supportedField;
            }
            set {
                this.supportedField = value;
            }
        }
        
        /// <remarks/>
        public XETKFunctionalityDynamicEmulationRamConfigurationMethod ConfigurationMethod {
            get {
                return this.configurationMethodField;
            }
            set {
                this.configurationMethodField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConfigurationMethodSpecified {
            get {
                return this.configurationMethodFieldSpecified;
            }
            set {
                this.configurationMethodFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class XETKFunctionalityStartOnWp {
        
        private bool supportedField;
        
        /// <remarks/>
        public bool Supported {
            get {
                return this.supportedField;
            }
            set {
                this.supportedField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class XETKFunctionalityColdStartMeasurement {
        
        private bool supportedField;
        
        /// <remarks/>
        public bool Supported {
            get {
                return this.supportedField;
            }
            set {
                this.supportedField = value;
            }
        }
    }
    
}
