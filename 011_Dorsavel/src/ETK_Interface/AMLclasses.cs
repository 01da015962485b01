// Global namespace: the users name these generated classes as global::<name>.

    using System.Xml.Serialization;
    #pragma warning disable
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GlobalOverlay {
        
        private uint hANDLE_START_INDEXField;
        
        private uint hANDLE_COUNTField;
        
        private ulong hANDLE_MIN_PAGE_SIZEField;
        
        private ulong hANDLE_MAX_PAGE_SIZEField;
        
        private uint eMULATION_RANGE_COUNTField;
        
        private RangePair[] eMULATION_RANGESField;
        
        private ulong tARGET_RANGE_COUNTField;
        
        private RangePair[] tARGET_RANGESField;
        
        /// <remarks/>
        public uint HANDLE_START_INDEX {
            get {
                return this.hANDLE_START_INDEXField;
            }
            set {
                this.hANDLE_START_INDEXField = value;
            }
        }
        
        /// <remarks/>
        public uint HANDLE_COUNT {
            get {
                return this.hANDLE_COUNTField;
            }
            set {
                this.hANDLE_COUNTField = value;
            }
        }
        
        /// <remarks/>
        public ulong HANDLE_MIN_PAGE_SIZE {
            get {
                return this.hANDLE_MIN_PAGE_SIZEField;
            }
            set {
                this.hANDLE_MIN_PAGE_SIZEField = value;
            }
        }
        
        /// <remarks/>
        public ulong HANDLE_MAX_PAGE_SIZE {
            get {
                return this.hANDLE_MAX_PAGE_SIZEField;
            }
            set {
                this.hANDLE_MAX_PAGE_SIZEField = value;
            }
        }
        
        /// <remarks/>
        public uint EMULATION_RANGE_COUNT {
            get {
                return this.eMULATION_RANGE_COUNTField;
            }
            set {
                this.eMULATION_RANGE_COUNTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RANGE", IsNullable=false)]
        public RangePair[] EMULATION_RANGES {
            get {
                return this.eMULATION_RANGESField;
            }
            set {
                this.eMULATION_RANGESField = value;
            }
        }
        
        /// <remarks/>
        public ulong TARGET_RANGE_COUNT {
            get {
                return this.tARGET_RANGE_COUNTField;
            }
            set {
                this.tARGET_RANGE_COUNTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RANGE", IsNullable=false)]
        public RangePair[] TARGET_RANGES {
            get {
                return this.tARGET_RANGESField;
            }
            set {
                this.tARGET_RANGESField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RangePair {
        
        private ulong sTART_ADDRESSField;
        
        private ulong sIZEField;
        
        /// <remarks/>
        public ulong START_ADDRESS {
            get {
                return this.sTART_ADDRESSField;
            }
            set {
                this.sTART_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        public ulong SIZE {
            get {
                return this.sIZEField;
            }
            set {
                this.sIZEField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ClusterOverlay {
        
        private uint hANDLE_START_INDEXField;
        
        private uint hANDLE_COUNTField;
        
        private ulong hANDLE_GROUP_SIZEField;
        
        private ulong hANDLE_PAGE_SIZEField;
        
        private ulong hANDLE_ALIGNMENTField;
        
        private uint eMULATION_RANGE_COUNTField;
        
        private RangePair[] eMULATION_RANGESField;
        
        private ulong tARGET_RANGE_COUNTField;
        
        private RangePair[] tARGET_RANGESField;
        
        /// <remarks/>
        public uint HANDLE_START_INDEX {
            get {
                return this.hANDLE_START_INDEXField;
            }
            set {
                this.hANDLE_START_INDEXField = value;
            }
        }
        
        /// <remarks/>
        public uint HANDLE_COUNT {
            get {
                return this.hANDLE_COUNTField;
            }
            set {
                this.hANDLE_COUNTField = value;
            }
        }
        
        /// <remarks/>
        public ulong HANDLE_GROUP_SIZE {
            get {
                return this.hANDLE_GROUP_SIZEField;
            }
            set {
                this.hANDLE_GROUP_SIZEField = value;
            }
        }
        
        /// <remarks/>
        public ulong HANDLE_PAGE_SIZE {
            get {
                return this.hANDLE_PAGE_SIZEField;
            }
            set {
                this.hANDLE_PAGE_SIZEField = value;
            }
        }
        
        /// <remarks/>
        public ulong HANDLE_ALIGNMENT {
            get {
                return this.hANDLE_ALIGNMENTField;
            }
            set {
                this.hANDLE_ALIGNMENTField = value;
            }
        }
        
        /// <remarks/>
        public uint EMULATION_RANGE_COUNT {
            get {
                return this.eMULATION_RANGE_COUNTField;
            }
            set {
                this.eMULATION_RANGE_COUNTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RANGE", IsNullable=false)]
        public RangePair[] EMULATION_RANGES {
            get {
                return this.eMULATION_RANGESField;
            }
            set {
                this.eMULATION_RANGESField = value;
            }
        }
        
        /// <remarks/>
        public ulong TARGET_RANGE_COUNT {
            get {
                return this.tARGET_RANGE_COUNTField;
            }
            set {
                this.tARGET_RANGE_COUNTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RANGE", IsNullable=false)]
        public RangePair[] TARGET_RANGES {
            get {
                return this.tARGET_RANGESField;
            }
            set {
                this.tARGET_RANGESField = value;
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
    public partial class MEMORY_SEGMENT {
        
        private string nAMEField;
        
        private string lONG_IDField;
        
        private prgType pRG_TYPEField;
        
        private memoryType mEMORY_TYPEField;
        
        private locationType aTTRIBUTEField;
        
        private ulong aDDRESSField;
        
        private ulong sIZEField;
        
        private IF_DATA_ETK_XETK iF_DATA_ETK_XETKField;
        
        /// <remarks/>
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
        
        /// <remarks/>
        public string LONG_ID {
            get {
                return this.lONG_IDField;
            }
            set {
                this.lONG_IDField = value;
            }
        }
        
        /// <remarks/>
        public prgType PRG_TYPE {
            get {
                return this.pRG_TYPEField;
            }
            set {
                this.pRG_TYPEField = value;
            }
        }
        
        /// <remarks/>
        public memoryType MEMORY_TYPE {
            get {
                return this.mEMORY_TYPEField;
            }
            set {
                this.mEMORY_TYPEField = value;
            }
        }
        
        /// <remarks/>
        public locationType ATTRIBUTE {
            get {
                return this.aTTRIBUTEField;
            }
            set {
                this.aTTRIBUTEField = value;
            }
        }
        
        /// <remarks/>
        public ulong ADDRESS {
            get {
                return this.aDDRESSField;
            }
            set {
                this.aDDRESSField = value;
            }
        }
        
        /// <remarks/>
        public ulong SIZE {
            get {
                return this.sIZEField;
            }
            set {
                this.sIZEField = value;
            }
        }
        
        /// <remarks/>
        public IF_DATA_ETK_XETK IF_DATA_ETK_XETK {
            get {
                return this.iF_DATA_ETK_XETKField;
            }
            set {
                this.iF_DATA_ETK_XETKField = value;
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
    public partial class IF_DATA_ETK_XETK {
        
        private ADDRESS_MAPPING[] aDDRESS_MAPPINGField;
        
        private ETK_XETK_ACCESS[] eTK_XETK_ACCESSField;
        
        private IF_DATA_ETK_XETKSOFTWARE_REVISION sOFTWARE_REVISIONField;
        
        private IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE wRITE_AT_DATA_UPDATEField;
        
        private bool wRITE_AT_DATA_UPDATEFieldSpecified;
        
        private TRACE_WINDOW[] tRACE_WINDOWField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ADDRESS_MAPPING")]
        public ADDRESS_MAPPING[] ADDRESS_MAPPING {
            get {
                return this.aDDRESS_MAPPINGField;
            }
            set {
                this.aDDRESS_MAPPINGField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ETK_XETK_ACCESS")]
        public ETK_XETK_ACCESS[] ETK_XETK_ACCESS {
            get {
                return this.eTK_XETK_ACCESSField;
            }
            set {
                this.eTK_XETK_ACCESSField = value;
            }
        }
        
        /// <remarks/>
        public IF_DATA_ETK_XETKSOFTWARE_REVISION SOFTWARE_REVISION {
            get {
                return this.sOFTWARE_REVISIONField;
            }
            set {
                this.sOFTWARE_REVISIONField = value;
            }
        }
        
        /// <remarks/>
        public IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE WRITE_AT_DATA_UPDATE {
            get {
                return this.wRITE_AT_DATA_UPDATEField;
            }
            set {
                this.wRITE_AT_DATA_UPDATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WRITE_AT_DATA_UPDATESpecified {
            get {
                return this.wRITE_AT_DATA_UPDATEFieldSpecified;
            }
            set {
                this.wRITE_AT_DATA_UPDATEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TRACE_WINDOW")]
        public TRACE_WINDOW[] TRACE_WINDOW {
            get {
                return this.tRACE_WINDOWField;
            }
            set {
                this.tRACE_WINDOWField = value;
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
    public partial class ADDRESS_MAPPING {
        
        private ulong aSAP2StartAddressField;
        
        private ulong deviceStartAddressField;
        
        private ulong lengthField;
        
        private prgType programTypeField;
        
        private ulong[] eTK_XETK_REFField;
        
        /// <remarks/>
        public ulong ASAP2StartAddress {
            get {
                return this.aSAP2StartAddressField;
            }
            set {
                this.aSAP2StartAddressField = value;
            }
        }
        
        /// <remarks/>
        public ulong DeviceStartAddress {
            get {
                return this.deviceStartAddressField;
            }
            set {
                this.deviceStartAddressField = value;
            }
        }
        
        /// <remarks/>
        public ulong Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        public prgType ProgramType {
            get {
                return this.programTypeField;
            }
            set {
                this.programTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("DEVICE_ID", IsNullable=false)]
        public ulong[] ETK_XETK_REF {
            get {
                return this.eTK_XETK_REFField;
            }
            set {
                this.eTK_XETK_REFField = value;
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
    public partial class ETK_XETK_ACCESS {
        
        private xetkAccessType eMULATION_TYPEField;
        
        private ulong pHYSICAL_ADDRESSField;
        
        private bool pHYSICAL_ADDRESSFieldSpecified;
        
        private ulong[] eTK_XETK_REFField;
        
        /// <remarks/>
        public xetkAccessType EMULATION_TYPE {
            get {
                return this.eMULATION_TYPEField;
            }
            set {
                this.eMULATION_TYPEField = value;
            }
        }
        
        /// <remarks/>
        public ulong PHYSICAL_ADDRESS {
            get {
                return this.pHYSICAL_ADDRESSField;
            }
            set {
                this.pHYSICAL_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PHYSICAL_ADDRESSSpecified {
            get {
                return this.pHYSICAL_ADDRESSFieldSpecified;
            }
            set {
                this.pHYSICAL_ADDRESSFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("DEVICE_ID", IsNullable=false)]
        public ulong[] ETK_XETK_REF {
            get {
                return this.eTK_XETK_REFField;
            }
            set {
                this.eTK_XETK_REFField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class IF_DATA_ETK_XETKSOFTWARE_REVISION {
        
        private ulong addressField;
        
        private string patternField;
        
        /// <remarks/>
        public ulong Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        public string Pattern {
            get {
                return this.patternField;
            }
            set {
                this.patternField = value;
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
    public partial class TRACE_WINDOW {
        
        private ulong startAddressField;
        
        private ulong sizeField;
        
        private ulong pHYSICAL_ADDRESSField;

        private bool pHYSICAL_ADDRESSFieldSpecified;

        private TRACE_WINDOWCONFIG[] xETK_CONFIG_PAIRSField;
        
        private ulong[] eTK_XETK_REFField;
        
        /// <remarks/>
        public ulong StartAddress {
            get {
                return this.startAddressField;
            }
            set {
                this.startAddressField = value;
            }
        }
        
        /// <remarks/>
        public ulong Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        /// <remarks/>
        public ulong PHYSICAL_ADDRESS {
            get {
                return this.pHYSICAL_ADDRESSField;
            }
            set {
                this.pHYSICAL_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PHYSICAL_ADDRESSSpecified {
            get {
                return this.pHYSICAL_ADDRESSFieldSpecified;
            }
            set {
                this.pHYSICAL_ADDRESSFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CONFIG", IsNullable=false)]
        public TRACE_WINDOWCONFIG[] XETK_CONFIG_PAIRS {
            get {
                return this.xETK_CONFIG_PAIRSField;
            }
            set {
                this.xETK_CONFIG_PAIRSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("DEVICE_ID", IsNullable=false)]
        public ulong[] ETK_XETK_REF {
            get {
                return this.eTK_XETK_REFField;
            }
            set {
                this.eTK_XETK_REFField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class TRACE_WINDOWCONFIG {
        
        private string pARAMETERField;
        
        private string vALUEField;
        
        /// <remarks/>
        public string PARAMETER {
            get {
                return this.pARAMETERField;
            }
            set {
                this.pARAMETERField = value;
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
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class CALIBRATION_HANDLE {
        
        private uint hANDLEField;
        
        private ulong oRIGINAL_ADDRESSField;
        
        private uint sIZEField;
        
        private ulong eMULATED_ADDRESSField;
        
        private CALIBRATION_HANDLEUSAGE uSAGEField;
        
        /// <remarks/>
        public uint HANDLE {
            get {
                return this.hANDLEField;
            }
            set {
                this.hANDLEField = value;
            }
        }
        
        /// <remarks/>
        public ulong ORIGINAL_ADDRESS {
            get {
                return this.oRIGINAL_ADDRESSField;
            }
            set {
                this.oRIGINAL_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        public uint SIZE {
            get {
                return this.sIZEField;
            }
            set {
                this.sIZEField = value;
            }
        }
        
        /// <remarks/>
        public ulong EMULATED_ADDRESS {
            get {
                return this.eMULATED_ADDRESSField;
            }
            set {
                this.eMULATED_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        public CALIBRATION_HANDLEUSAGE USAGE {
            get {
                return this.uSAGEField;
            }
            set {
                this.uSAGEField = value;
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
    public partial class ETK_XETK_DATA {
        
        private string uNIQUE_DATA_IDField;
        
        private string pROJECT_IDField;
        
        private ETK_XETK_DEVICES eTK_XETK_DEVICESField;
        
        private TP_BLOB tP_BLOBField;
        
        private string pROJECT_CONFIGURATION_EXTENSIONField;
        
        private RASTERSRASTER[] rASTERSField;
        
        private ETK_XETK_DATABYPASS_METHODS bYPASS_METHODSField;
        
        private ETK_XETK_DATAXCP_SETTINGS xCP_SETTINGSField;
        
        private MEMORY_SEGMENT[] mEMORY_SEGMENTSField;
        
        private CALIBRATION_HANDLE[] cALIBRATION_HANDLESField;
        
        private ETK_XETK_DATACALIBRATION_HANDLE_SINGLE_POINTERED cALIBRATION_HANDLE_SINGLE_POINTEREDField;
        
        private CALIBRATION_HANDLE[] cALIBRATION_HANDLES_NON_MOVEABLEField;
        
        private ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHOD rECONFIGURABLE_CALIBRATION_METHODField;
        
        private ETK_XETK_DATAFLASHRANGE_SPECIFIC_CALIBRATION_METHOD fLASHRANGE_SPECIFIC_CALIBRATION_METHODField;
        
        private object eCU_BUFFERED_CALIBRATION_METHODField;
        
        private ETK_XETK_DATAXCP_LOGGER xCP_LOGGERField;
        
        private ETK_XETK_DATAXCT_PROJECT_DATA xCT_PROJECT_DATAField;
        
        private ETK_XETK_DATAXCT_INFO xCT_INFOField;
        
        private DynamicParameters dynamicParametersField;
        
        /// <remarks/>
        public string UNIQUE_DATA_ID {
            get {
                return this.uNIQUE_DATA_IDField;
            }
            set {
                this.uNIQUE_DATA_IDField = value;
            }
        }
        
        /// <remarks/>
        public string PROJECT_ID {
            get {
                return this.pROJECT_IDField;
            }
            set {
                this.pROJECT_IDField = value;
            }
        }
        
        /// <remarks/>
        public ETK_XETK_DEVICES ETK_XETK_DEVICES {
            get {
                return this.eTK_XETK_DEVICESField;
            }
            set {
                this.eTK_XETK_DEVICESField = value;
            }
        }
        
        /// <remarks/>
        public TP_BLOB TP_BLOB {
            get {
                return this.tP_BLOBField;
            }
            set {
                this.tP_BLOBField = value;
            }
        }
        
        /// <remarks/>
        public string PROJECT_CONFIGURATION_EXTENSION {
            get {
                return this.pROJECT_CONFIGURATION_EXTENSIONField;
            }
            set {
                this.pROJECT_CONFIGURATION_EXTENSIONField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RASTER", IsNullable=false)]
        public RASTERSRASTER[] RASTERS {
            get {
                return this.rASTERSField;
            }
            set {
                this.rASTERSField = value;
            }
        }
        
        /// <remarks/>
        public ETK_XETK_DATABYPASS_METHODS BYPASS_METHODS {
            get {
                return this.bYPASS_METHODSField;
            }
            set {
                this.bYPASS_METHODSField = value;
            }
        }
        
        /// <remarks/>
        public ETK_XETK_DATAXCP_SETTINGS XCP_SETTINGS {
            get {
                return this.xCP_SETTINGSField;
            }
            set {
                this.xCP_SETTINGSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("MEMORY_SEGMENT", IsNullable=false)]
        public MEMORY_SEGMENT[] MEMORY_SEGMENTS {
            get {
                return this.mEMORY_SEGMENTSField;
            }
            set {
                this.mEMORY_SEGMENTSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CALIBRATION_HANDLE", IsNullable=false)]
        public CALIBRATION_HANDLE[] CALIBRATION_HANDLES {
            get {
                return this.cALIBRATION_HANDLESField;
            }
            set {
                this.cALIBRATION_HANDLESField = value;
            }
        }
        
        /// <remarks/>
        public ETK_XETK_DATACALIBRATION_HANDLE_SINGLE_POINTERED CALIBRATION_HANDLE_SINGLE_POINTERED {
            get {
                return this.cALIBRATION_HANDLE_SINGLE_POINTEREDField;
            }
            set {
                this.cALIBRATION_HANDLE_SINGLE_POINTEREDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CALIBRATION_HANDLE", IsNullable=false)]
        public CALIBRATION_HANDLE[] CALIBRATION_HANDLES_NON_MOVEABLE {
            get {
                return this.cALIBRATION_HANDLES_NON_MOVEABLEField;
            }
            set {
                this.cALIBRATION_HANDLES_NON_MOVEABLEField = value;
            }
        }
        
        /// <remarks/>
        public ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHOD RECONFIGURABLE_CALIBRATION_METHOD {
            get {
                return this.rECONFIGURABLE_CALIBRATION_METHODField;
            }
            set {
                this.rECONFIGURABLE_CALIBRATION_METHODField = value;
            }
        }
        
        /// <remarks/>
        public ETK_XETK_DATAFLASHRANGE_SPECIFIC_CALIBRATION_METHOD FLASHRANGE_SPECIFIC_CALIBRATION_METHOD {
            get {
                return this.fLASHRANGE_SPECIFIC_CALIBRATION_METHODField;
            }
            set {
                this.fLASHRANGE_SPECIFIC_CALIBRATION_METHODField = value;
            }
        }
        
        /// <remarks/>
        public object ECU_BUFFERED_CALIBRATION_METHOD {
            get {
                return this.eCU_BUFFERED_CALIBRATION_METHODField;
            }
            set {
                this.eCU_BUFFERED_CALIBRATION_METHODField = value;
            }
        }
        
        /// <remarks/>
        public ETK_XETK_DATAXCP_LOGGER XCP_LOGGER {
            get {
                return this.xCP_LOGGERField;
            }
            set {
                this.xCP_LOGGERField = value;
            }
        }
        
        /// <remarks/>
        public ETK_XETK_DATAXCT_PROJECT_DATA XCT_PROJECT_DATA {
            get {
                return this.xCT_PROJECT_DATAField;
            }
            set {
                this.xCT_PROJECT_DATAField = value;
            }
        }
        
        /// <remarks/>
        public ETK_XETK_DATAXCT_INFO XCT_INFO {
            get {
                return this.xCT_INFOField;
            }
            set {
                this.xCT_INFOField = value;
            }
        }
        
        /// <remarks/>
        public DynamicParameters DynamicParameters {
            get {
                return this.dynamicParametersField;
            }
            set {
                this.dynamicParametersField = value;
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
    public partial class ETK_XETK_DEVICES {
        
        private string aMLVersionField;
        
        private ETK_XETK_DEVICESETK[] eTKSField;
        
        private ETK_XETK_DEVICESXETK[] xETKSField;
        
        private ETK_XETK_DEVICESXETKM[] xETKMSField;
        
        private ETK_XETK_DEVICESFETK[] fETKSField;

        private ETK_XETK_DEVICESFETKM[] fETKMSField;

        private ETK_XETK_DEVICESMETK[] mETKSField;
        
        /// <remarks/>
        public string AMLVersion {
            get {
                return this.aMLVersionField;
            }
            set {
                this.aMLVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ETK", IsNullable=false)]
        public ETK_XETK_DEVICESETK[] ETKS {
            get {
                return this.eTKSField;
            }
            set {
                this.eTKSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("XETK", IsNullable=false)]
        public ETK_XETK_DEVICESXETK[] XETKS {
            get {
                return this.xETKSField;
            }
            set {
                this.xETKSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("XETKM", IsNullable=false)]
        public ETK_XETK_DEVICESXETKM[] XETKMS {
            get {
                return this.xETKMSField;
            }
            set {
                this.xETKMSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FETK", IsNullable=false)]
        public ETK_XETK_DEVICESFETK[] FETKS {
            get {
                return this.fETKSField;
            }
            set {
                this.fETKSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FETKM", IsNullable=false)]
        public ETK_XETK_DEVICESFETKM[] FETKMS {
            get {
                return this.fETKMSField;
            }
            set {
                this.fETKMSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("METK", IsNullable=false)]
        public ETK_XETK_DEVICESMETK[] METKS {
            get {
                return this.mETKSField;
            }
            set {
                this.mETKSField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ETK_XETK_DEVICESETK {
        
        private ulong dEVICE_IDField;
        
        private interfaceSpeed iNTERFACE_SPEEDField;
        
        private ulong[] eTK_CONFIGField;
        
        private ETK_XETK_DEVICESETKCONFIG[] xETK_CONFIG_PAIRSField;
        
        private long rESET_CFGField;
        
        private bool rESET_CFGFieldSpecified;
        
        private string dISPLAY_NAMEField;
        
        /// <remarks/>
        public ulong DEVICE_ID {
            get {
                return this.dEVICE_IDField;
            }
            set {
                this.dEVICE_IDField = value;
            }
        }
        
        /// <remarks/>
        public interfaceSpeed INTERFACE_SPEED {
            get {
                return this.iNTERFACE_SPEEDField;
            }
            set {
                this.iNTERFACE_SPEEDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ITEM", IsNullable=false)]
        public ulong[] ETK_CONFIG {
            get {
                return this.eTK_CONFIGField;
            }
            set {
                this.eTK_CONFIGField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CONFIG", IsNullable=false)]
        public ETK_XETK_DEVICESETKCONFIG[] XETK_CONFIG_PAIRS {
            get {
                return this.xETK_CONFIG_PAIRSField;
            }
            set {
                this.xETK_CONFIG_PAIRSField = value;
            }
        }
        
        /// <remarks/>
        public long RESET_CFG {
            get {
                return this.rESET_CFGField;
            }
            set {
                this.rESET_CFGField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RESET_CFGSpecified {
            get {
                return this.rESET_CFGFieldSpecified;
            }
            set {
                this.rESET_CFGFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string DISPLAY_NAME {
            get {
                return this.dISPLAY_NAMEField;
            }
            set {
                this.dISPLAY_NAMEField = value;
            }
        }
    }
#pragma warning restore
