namespace Dorsavel.ETKDevice
{
    [System.Serializable]
    [System.Xml.Serialization.XmlRoot(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class HWCOptions {
        
        private HWCOptionsFeature[] featuresField;

        private HWCOptionsPlausibilityTableValidCombinationValidState[][][] plausibilityTablesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Feature", IsNullable=false)]
        public HWCOptionsFeature[] Features {
            get {
                return this.featuresField;
            }
            set {
                this.featuresField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PlausibilityTable", IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ValidCombination", IsNullable=false, NestingLevel=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ValidState", IsNullable=false, NestingLevel=2)]
        public HWCOptionsPlausibilityTableValidCombinationValidState[][][] PlausibilityTables {
            get {
                return this.plausibilityTablesField;
            }
            set {
                this.plausibilityTablesField = value;
            }
        }
    }

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class HWCOptionsFeature {
        
        private string nameField;

        private Availability availabilityField;

        private SelectionType selectionTypeField;

        private bool selectionTypeFieldSpecified;

        private HWCOptionsFeatureState[] statesField;

        private string startupValueXPathField;

        private string startupValueUserOptionsField;

        private uint inputMaxRangeField;

        private bool inputMaxRangeFieldSpecified;

        private uint inputMinRangeField;

        private bool inputMinRangeFieldSpecified;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public Availability Availability {
            get {
                return this.availabilityField;
            }
            set {
                this.availabilityField = value;
            }
        }
        
        /// <remarks/>
        public SelectionType SelectionType {
            get {
                return this.selectionTypeField;
            }
            set {
                this.selectionTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SelectionTypeSpecified {
            get {
                return this.selectionTypeFieldSpecified;
            }
            set {
                this.selectionTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("State", IsNullable=false)]
        public HWCOptionsFeatureState[] States {
            get {
                return this.statesField;
            }
            set {
                this.statesField = value;
            }
        }
        
        /// <remarks/>
        public string StartupValueXPath {
            get {
                return this.startupValueXPathField;
            }
            set {
                this.startupValueXPathField = value;
            }
        }

        public string StartupValueUserOptions
        {
            get
            {
                return this.startupValueUserOptionsField;
            }
            set
            {
                this.startupValueUserOptionsField = value;
            }
        }

        /// <remarks/>
        public uint InputMaxRange {
            get {
                return this.inputMaxRangeField;
            }
            set {
                this.inputMaxRangeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InputMaxRangeSpecified {
            get {
                return this.inputMaxRangeFieldSpecified;
            }
            set {
                this.inputMaxRangeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public uint InputMinRange {
            get {
                return this.inputMinRangeField;
            }
            set {
                this.inputMinRangeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InputMinRangeSpecified {
            get {
                return this.inputMinRangeFieldSpecified;
            }
            set {
                this.inputMinRangeFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class HWCOptionsFeatureState {
        
        private string nameField;

        private HWCOptionsFeatureStateAvailability availabilityField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public HWCOptionsFeatureStateAvailability Availability {
            get {
                return this.availabilityField;
            }
            set {
                this.availabilityField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class HWCOptionsFeatureStateAvailability {
        
        private string xPathField;

        private string[] valuesField;
        
        /// <remarks/>
        public string XPath {
            get {
                return this.xPathField;
            }
            set {
                this.xPathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Value", IsNullable=false)]
        public string[] Values {
            get {
                return this.valuesField;
            }
            set {
                this.valuesField = value;
            }
        }
    }

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class XETKApplicationInformationAsap1b {
        
        private XETKApplicationInformationAsap1bTargetRunningStateModel targetRunningStateModelField;

        private uint transmitTimeField;

        private InterfacesParametersTypeInterface[] enhancedXcpTimeoutField;

        private string[] ecuResetIrrelevantFeaturesField;

        private string[] softwareScopeFeaturesField;
        
        /// <remarks/>
        public XETKApplicationInformationAsap1bTargetRunningStateModel TargetRunningStateModel {
            get {
                return this.targetRunningStateModelField;
            }
            set {
                this.targetRunningStateModelField = value;
            }
        }
        
        /// <remarks/>
        public uint TransmitTime {
            get {
                return this.transmitTimeField;
            }
            set {
                this.transmitTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Interface", IsNullable=false)]
        public InterfacesParametersTypeInterface[] EnhancedXcpTimeout {
            get {
                return this.enhancedXcpTimeoutField;
            }
            set {
                this.enhancedXcpTimeoutField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ConfigFeature", IsNullable=false)]
        public string[] EcuResetIrrelevantFeatures {
            get {
                return this.ecuResetIrrelevantFeaturesField;
            }
            set {
                this.ecuResetIrrelevantFeaturesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ConfigFeature", IsNullable=false)]
        public string[] SoftwareScopeFeatures {
            get {
                return this.softwareScopeFeaturesField;
            }
            set {
                this.softwareScopeFeaturesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class InterfacesParametersTypeInterface {
        
        private string nameField;

        private InterfacesParametersTypeInterfaceParameters parametersField;

        private ConfigFeatureTypeConfigFeature[] configFeaturesField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public InterfacesParametersTypeInterfaceParameters Parameters {
            get {
                return this.parametersField;
            }
            set {
                this.parametersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ConfigFeature", IsNullable=false)]
        public ConfigFeatureTypeConfigFeature[] ConfigFeatures {
            get {
                return this.configFeaturesField;
            }
            set {
                this.configFeaturesField = value;
            }
        }
    }
}
