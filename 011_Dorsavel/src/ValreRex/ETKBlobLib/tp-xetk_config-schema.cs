// Global namespace: the users name these generated classes as global::<name>.

using System.Xml.Serialization;

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESETKCONFIG {
    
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
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESXETK {
    
    private ulong dEVICE_IDField;
    
    private ETK_XETK_DEVICESXETKCONFIG[] xETK_CONFIG_PAIRSField;
    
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
    [System.Xml.Serialization.XmlArrayItemAttribute("CONFIG", IsNullable=false)]
    public ETK_XETK_DEVICESXETKCONFIG[] XETK_CONFIG_PAIRS {
        get {
            return this.xETK_CONFIG_PAIRSField;
        }
        set {
            this.xETK_CONFIG_PAIRSField = value;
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

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESXETKCONFIG {
    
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
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESXETKM {
    
    private ulong dEVICE_IDField;
    
    private ETK_XETK_DEVICESXETKMCONFIG[] xETK_CONFIG_PAIRSField;
    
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
    [System.Xml.Serialization.XmlArrayItemAttribute("CONFIG", IsNullable=false)]
    public ETK_XETK_DEVICESXETKMCONFIG[] XETK_CONFIG_PAIRS {
        get {
            return this.xETK_CONFIG_PAIRSField;
        }
        set {
            this.xETK_CONFIG_PAIRSField = value;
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

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESXETKMCONFIG {
    
    private string pARAMETERField;
    
    private string vALUEField;
    
    private bool lOGICALField;
    
    private bool lOGICALFieldSpecified;
    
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
    
    /// <remarks/>
    public bool LOGICAL {
        get {
            return this.lOGICALField;
        }
        set {
            this.lOGICALField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LOGICALSpecified {
        get {
            return this.lOGICALFieldSpecified;
        }
        set {
            this.lOGICALFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESFETK {
    
    private ulong dEVICE_IDField;
    
    private ETK_XETK_DEVICESFETKCONFIG[] xETK_CONFIG_PAIRSField;
    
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
    [System.Xml.Serialization.XmlArrayItemAttribute("CONFIG", IsNullable=false)]
    public ETK_XETK_DEVICESFETKCONFIG[] XETK_CONFIG_PAIRS {
        get {
            return this.xETK_CONFIG_PAIRSField;
        }
        set {
            this.xETK_CONFIG_PAIRSField = value;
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

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESFETKCONFIG {
    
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
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESFETKM {
    
    private ulong dEVICE_IDField;
    
    private ETK_XETK_DEVICESFETKMCONFIG[] xETK_CONFIG_PAIRSField;
    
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
    [System.Xml.Serialization.XmlArrayItemAttribute("CONFIG", IsNullable=false)]
    public ETK_XETK_DEVICESFETKMCONFIG[] XETK_CONFIG_PAIRS {
        get {
            return this.xETK_CONFIG_PAIRSField;
        }
        set {
            this.xETK_CONFIG_PAIRSField = value;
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

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESFETKMCONFIG {
    
    private string pARAMETERField;
    
    private string vALUEField;
    
    private bool lOGICALField;
    
    private bool lOGICALFieldSpecified;
    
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
    
    /// <remarks/>
    public bool LOGICAL {
        get {
            return this.lOGICALField;
        }
        set {
            this.lOGICALField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LOGICALSpecified {
        get {
            return this.lOGICALFieldSpecified;
        }
        set {
            this.lOGICALFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESMETK {
    
    private ulong dEVICE_IDField;
    
    private ETK_XETK_DEVICESMETKCONFIG[] xETK_CONFIG_PAIRSField;
    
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
    [System.Xml.Serialization.XmlArrayItemAttribute("CONFIG", IsNullable=false)]
    public ETK_XETK_DEVICESMETKCONFIG[] XETK_CONFIG_PAIRS {
        get {
            return this.xETK_CONFIG_PAIRSField;
        }
        set {
            this.xETK_CONFIG_PAIRSField = value;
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

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ETK_XETK_DEVICESMETKCONFIG {
    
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
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class TP_BLOB {
    
    private byteOrder bYTE_ORDERField;
    
    private TP_BLOBML_ECU_DATA mL_ECU_DATAField;
    
    private TP_BLOBDISTAB_CFG dISTAB_CFGField;
    
    private TP_BLOBTIMER_CFG[] tIMER_CFGField;
    
    private TP_BLOBTRACE_TRIGGER_CFG[] tRACE_TRIGGER_CFGField;
    
    private TP_BLOBRESERVED_MEMORY[] rESERVED_MEMORIESField;
    
    private TP_BLOBMAILBOX[] mAILBOXESField;
    
    private TP_BLOBTRIGGER_SEGMENT_BASE tRIGGER_SEGMENT_BASEField;
    
    private TP_BLOBECU_EVENT_LIST eCU_EVENT_LISTField;
    
    private ALIGNMENT_BYTES tABLE_ALIGNMENTField;
    
    private bool tABLE_ALIGNMENTFieldSpecified;
    
    private TP_BLOBEVENT_CONFIG_OUTPUT_AREA[] eVENT_CONFIG_OUTPUT_AREAField;
    
    private TP_BLOBDATA_ACQUISITION[] dATA_ACQUISITIONField;
    
    private TP_BLOBECU_PROPERTY[] eCU_PROPERTYField;
    
    private TP_BLOBTRIGGER_CFG[] tRIGGER_CFGField;
    
    private TP_BLOBCODE_CHK cODE_CHKField;
    
    private TP_BLOBPRESENCE_PATTERN[] pRESENCE_PATTERNSField;
    
    private TP_BLOBCOLDSTART_PATTERN cOLDSTART_PATTERNField;
    
    private TP_BLOBPAGE_SWITCH_METHOD pAGE_SWITCH_METHODField;
    
    private TP_BLOBCAL_WAKEUP cAL_WAKEUPField;
    
    private TP_BLOBDATA_FREEZE dATA_FREEZEField;
    
    private ERROR_ENTRY[] eCU_DEFINED_ERRORCODESField;
    
    /// <remarks/>
    public byteOrder BYTE_ORDER {
        get {
            return this.bYTE_ORDERField;
        }
        set {
            this.bYTE_ORDERField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBML_ECU_DATA ML_ECU_DATA {
        get {
            return this.mL_ECU_DATAField;
        }
        set {
            this.mL_ECU_DATAField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBDISTAB_CFG DISTAB_CFG {
        get {
            return this.dISTAB_CFGField;
        }
        set {
            this.dISTAB_CFGField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("TIMER_CFG")]
    public TP_BLOBTIMER_CFG[] TIMER_CFG {
        get {
            return this.tIMER_CFGField;
        }
        set {
            this.tIMER_CFGField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("TRACE_TRIGGER_CFG")]
    public TP_BLOBTRACE_TRIGGER_CFG[] TRACE_TRIGGER_CFG {
        get {
            return this.tRACE_TRIGGER_CFGField;
        }
        set {
            this.tRACE_TRIGGER_CFGField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("RESERVED_MEMORY", IsNullable=false)]
    public TP_BLOBRESERVED_MEMORY[] RESERVED_MEMORIES {
        get {
            return this.rESERVED_MEMORIESField;
        }
        set {
            this.rESERVED_MEMORIESField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("MAILBOX", IsNullable=false)]
    public TP_BLOBMAILBOX[] MAILBOXES {
        get {
            return this.mAILBOXESField;
        }
        set {
            this.mAILBOXESField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBTRIGGER_SEGMENT_BASE TRIGGER_SEGMENT_BASE {
        get {
            return this.tRIGGER_SEGMENT_BASEField;
        }
        set {
            this.tRIGGER_SEGMENT_BASEField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBECU_EVENT_LIST ECU_EVENT_LIST {
        get {
            return this.eCU_EVENT_LISTField;
        }
        set {
            this.eCU_EVENT_LISTField = value;
        }
    }
    
    /// <remarks/>
    public ALIGNMENT_BYTES TABLE_ALIGNMENT {
        get {
            return this.tABLE_ALIGNMENTField;
        }
        set {
            this.tABLE_ALIGNMENTField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TABLE_ALIGNMENTSpecified {
        get {
            return this.tABLE_ALIGNMENTFieldSpecified;
        }
        set {
            this.tABLE_ALIGNMENTFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("EVENT_CONFIG_OUTPUT_AREA")]
    public TP_BLOBEVENT_CONFIG_OUTPUT_AREA[] EVENT_CONFIG_OUTPUT_AREA {
        get {
            return this.eVENT_CONFIG_OUTPUT_AREAField;
        }
        set {
            this.eVENT_CONFIG_OUTPUT_AREAField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("DATA_ACQUISITION")]
    public TP_BLOBDATA_ACQUISITION[] DATA_ACQUISITION {
        get {
            return this.dATA_ACQUISITIONField;
        }
        set {
            this.dATA_ACQUISITIONField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ECU_PROPERTY")]
    public TP_BLOBECU_PROPERTY[] ECU_PROPERTY {
        get {
            return this.eCU_PROPERTYField;
        }
        set {
            this.eCU_PROPERTYField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("TRIGGER_CFG")]
    public TP_BLOBTRIGGER_CFG[] TRIGGER_CFG {
        get {
            return this.tRIGGER_CFGField;
        }
        set {
            this.tRIGGER_CFGField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBCODE_CHK CODE_CHK {
        get {
            return this.cODE_CHKField;
        }
        set {
            this.cODE_CHKField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("PRESENCE_PATTERN", IsNullable=false)]
    public TP_BLOBPRESENCE_PATTERN[] PRESENCE_PATTERNS {
        get {
            return this.pRESENCE_PATTERNSField;
        }
        set {
            this.pRESENCE_PATTERNSField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBCOLDSTART_PATTERN COLDSTART_PATTERN {
        get {
            return this.cOLDSTART_PATTERNField;
        }
        set {
            this.cOLDSTART_PATTERNField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBPAGE_SWITCH_METHOD PAGE_SWITCH_METHOD {
        get {
            return this.pAGE_SWITCH_METHODField;
        }
        set {
            this.pAGE_SWITCH_METHODField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBCAL_WAKEUP CAL_WAKEUP {
        get {
            return this.cAL_WAKEUPField;
        }
        set {
            this.cAL_WAKEUPField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBDATA_FREEZE DATA_FREEZE {
        get {
            return this.dATA_FREEZEField;
        }
        set {
            this.dATA_FREEZEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("ERROR_ENTRY", IsNullable=false)]
    public ERROR_ENTRY[] ECU_DEFINED_ERRORCODES {
        get {
            return this.eCU_DEFINED_ERRORCODESField;
        }
        set {
            this.eCU_DEFINED_ERRORCODESField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class TP_BLOBML_ECU_DATA {
    
    private uint iNDEXField;
    
    private uint pERFORMANCE_LIMITField;
    
    private bool pERFORMANCE_LIMITFieldSpecified;
    
    /// <remarks/>
    public uint INDEX {
        get {
            return this.iNDEXField;
        }
        set {
            this.iNDEXField = value;
        }
    }
    
    /// <remarks/>
    public uint PERFORMANCE_LIMIT {
        get {
            return this.pERFORMANCE_LIMITField;
        }
        set {
            this.pERFORMANCE_LIMITField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PERFORMANCE_LIMITSpecified {
        get {
            return this.pERFORMANCE_LIMITFieldSpecified;
        }
        set {
            this.pERFORMANCE_LIMITFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class TP_BLOBDISTAB_CFG {
    
    private uint vERSIONField;
    
    private dataMod dATA_MODField;
    
    private bool dATA_MODFieldSpecified;
    
    private TP_BLOBDISTAB_CFGDISTAB_COLLECTION_VERSION dISTAB_COLLECTION_VERSIONField;
    
    private bool dISTAB_COLLECTION_VERSIONFieldSpecified;
    
    /// <remarks/>
    public uint VERSION {
        get {
            return this.vERSIONField;
        }
        set {
            this.vERSIONField = value;
        }
    }
    
    /// <remarks/>
    public dataMod DATA_MOD {
        get {
            return this.dATA_MODField;
        }
        set {
            this.dATA_MODField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DATA_MODSpecified {
        get {
            return this.dATA_MODFieldSpecified;
        }
        set {
            this.dATA_MODFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBDISTAB_CFGDISTAB_COLLECTION_VERSION DISTAB_COLLECTION_VERSION {
        get {
            return this.dISTAB_COLLECTION_VERSIONField;
        }
        set {
            this.dISTAB_COLLECTION_VERSIONField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DISTAB_COLLECTION_VERSIONSpecified {
        get {
            return this.dISTAB_COLLECTION_VERSIONFieldSpecified;
        }
        set {
            this.dISTAB_COLLECTION_VERSIONFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class TP_BLOBTIMER_CFG {
    
    private TP_BLOBTIMER_CFGTIMER[] tIMERField;
    
    private ulong[] eTK_XETK_REFField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("TIMER")]
    public TP_BLOBTIMER_CFGTIMER[] TIMER {
        get {
            return this.tIMERField;
        }
        set {
            this.tIMERField = value;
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
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class TP_BLOBTIMER_CFGTIMER {
    
    private ulong tIMER_IDField;
    
    private ulong tIMER_PERIODField;
    
    /// <remarks/>
    public ulong TIMER_ID {
        get {
            return this.tIMER_IDField;
        }
        set {
            this.tIMER_IDField = value;
        }
    }
    
    /// <remarks/>
    public ulong TIMER_PERIOD {
        get {
            return this.tIMER_PERIODField;
        }
        set {
            this.tIMER_PERIODField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class TP_BLOBTRACE_TRIGGER_CFG {
    
    private TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER[] tRACE_TRIGGERField;
    
    private ulong[] eTK_XETK_REFField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("TRACE_TRIGGER")]
    public TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER[] TRACE_TRIGGER {
        get {
            return this.tRACE_TRIGGERField;
        }
        set {
            this.tRACE_TRIGGERField = value;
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
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER {
    
    private ulong tRACE_TRIGGER_IDField;
    
    private ulong aDDRESSField;
    
    private TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG[] xETK_CONFIG_PAIRSField;
    
    private TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERECU_ID eCU_IDField;
    
    /// <remarks/>
    public ulong TRACE_TRIGGER_ID {
        get {
            return this.tRACE_TRIGGER_IDField;
        }
        set {
            this.tRACE_TRIGGER_IDField = value;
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
    [System.Xml.Serialization.XmlArrayItemAttribute("CONFIG", IsNullable=false)]
    public TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG[] XETK_CONFIG_PAIRS {
        get {
            return this.xETK_CONFIG_PAIRSField;
        }
        set {
            this.xETK_CONFIG_PAIRSField = value;
        }
    }
    
    /// <remarks/>
    public TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERECU_ID ECU_ID {
        get {
            return this.eCU_IDField;
        }
        set {
            this.eCU_IDField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG {
    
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
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERECU_ID {
    
    private ulong eCU_ID_VALUEField;
    
    /// <remarks/>
    public ulong ECU_ID_VALUE {
        get {
            return this.eCU_ID_VALUEField;
        }
        set {
            this.eCU_ID_VALUEField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class TP_BLOBRESERVED_MEMORY {
    
    private ulong sTART_ADDRESSField;
    
    private uint lENGTHField;
    
    private frameLocation lOCATIONField;
    
    private amlApplication aPPLICATIONField;
    
    private frameUsage uSAGEField;
    
    private ulong[] eTK_XETK_REFField;
    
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
    public uint LENGTH {
        get {
            return this.lENGTHField;
        }
        set {
            this.lENGTHField = value;
        }
    }
    
    /// <remarks/>
    public frameLocation LOCATION {
        get {
            return this.lOCATIONField;
        }
        set {
            this.lOCATIONField = value;
        }
    }
    
    /// <remarks/>
    public amlApplication APPLICATION {
        get {
            return this.aPPLICATIONField;
        }
        set {
            this.aPPLICATIONField = value;
        }
    }
    
    /// <remarks/>
    public frameUsage USAGE {
        get {
            return this.uSAGEField;
        }
        set {
            this.uSAGEField = value;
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
