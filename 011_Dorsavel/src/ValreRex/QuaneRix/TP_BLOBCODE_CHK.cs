// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBCODE_CHK {
        
        /// <summary>
        /// This field and the other plain value fields in this class have no Specified flag. Each
        /// is therefore written on every serialization and reads as 0 when its element is missing.
        /// </summary>
        private ulong dATA_ADDRESSField;
        
        /// <summary>
        /// The length is a uint from 0 to 4294967295. It is stored separately from DATA_ADDRESS,
        /// and any address and length pair is kept exactly as given.
        /// </summary>
        private uint dATA_LENGTHField;
        
        private ulong eXRAM_ADDRESSField;
        
        /// <summary>
        /// By XmlSerializer's Specified naming convention, this value is written only when
        /// REFRESH_TIMEOUTSpecified is true.
        /// </summary>
        private uint rEFRESH_TIMEOUTField;
        
        /// <summary>
        /// XmlSerializer sets this flag to true on read when REFRESH_TIMEOUT is present. For
        /// example, setting REFRESH_TIMEOUT to 500 while leaving the flag false omits the element,
        /// and reading that output back gives 0 and false. Code that sets the timeout must
        /// therefore set this flag as well.
        /// </summary>
        private bool rEFRESH_TIMEOUTFieldSpecified;
        
        /// <summary>
        /// An errorBehavior enum, written by member name and always emitted. Text that matches no
        /// member makes deserialization throw.
        /// </summary>
        private errorBehavior cODE_CHECK_ERROR_BHVRField;
        
        /// <summary>
        /// DEVICE_ID items inside an ETK_XETK_REF wrapper. A null array omits the wrapper, and an
        /// empty array writes the wrapper with no children.
        /// </summary>
        private ulong[] eTK_XETK_REFField;
        
        /// <remarks/>
        public ulong DATA_ADDRESS {
            get {
                return this.dATA_ADDRESSField;
            }
            set {
                this.dATA_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        public uint DATA_LENGTH {
            get {
                return this.dATA_LENGTHField;
            }
            set {
                this.dATA_LENGTHField = value;
            }
        }
        
        /// <remarks/>
        public ulong EXRAM_ADDRESS {
            get {
                return this.eXRAM_ADDRESSField;
            }
            set {
                this.eXRAM_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        public uint REFRESH_TIMEOUT {
            get {
                return this.rEFRESH_TIMEOUTField;
            }
            set {
                this.rEFRESH_TIMEOUTField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool REFRESH_TIMEOUTSpecified {
            get {
                return this.rEFRESH_TIMEOUTFieldSpecified;
            }
            set {
                this.rEFRESH_TIMEOUTFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public errorBehavior CODE_CHECK_ERROR_BHVR {
            get {
                return this.cODE_CHECK_ERROR_BHVRField;
            }
            set {
                this.cODE_CHECK_ERROR_BHVRField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("DEVICE_ID", IsNullable=false)]
        public ulong[] ETK_XETK_REF {
            get {
                return this.eTK_XETK_REFField;
            }
            set {
                this.eTK_XETK_REFField = value;
            }
        }
    }
