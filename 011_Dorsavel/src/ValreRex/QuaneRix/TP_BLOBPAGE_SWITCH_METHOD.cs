// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBPAGE_SWITCH_METHOD {
        
        /// <summary>
        /// A uint that is always written, so a value that was never set is emitted as 0. Text such
        /// as 1.0 fails to parse.
        /// </summary>
        private uint vERSIONField;
        
        /// <summary>
        /// Nested mailbox settings of type TP_BLOBPAGE_SWITCH_METHODMAILBOX. A null value omits the
        /// MAILBOX element, and a present element creates a new object on read.
        /// </summary>
        private TP_BLOBPAGE_SWITCH_METHODMAILBOX mAILBOXField;
        
        /// <summary>
        /// An autostartBehavior enum, written by member name, but only when
        /// AUTOSTART_BEHAVIOURSpecified is true.
        /// </summary>
        private autostartBehavior aUTOSTART_BEHAVIOURField;
        
        /// <summary>
        /// XmlSerializer sets this flag to true on read when AUTOSTART_BEHAVIOUR exists. If the
        /// flag is false when writing, a round trip returns the enum member with value 0 and false,
        /// whatever value was assigned.
        /// </summary>
        private bool aUTOSTART_BEHAVIOURFieldSpecified;
        
        /// <summary>
        /// OCT_WP, OCT_RP, OMD, EBC and CODE_CHK_PATTERN_WP are each an optional nested object. A
        /// null value leaves its element out, and a present element creates a new instance on read.
        /// Nothing in this class requires any particular one of them to be set, so any combination
        /// round-trips.
        /// </summary>
        private TP_BLOBPAGE_SWITCH_METHODOCT_WP oCT_WPField;
        
        /// <summary>
        /// Same shape as OCT_WP (type, address, length) but with its own type, and it is written
        /// right after OCT_WP.
        /// </summary>
        private TP_BLOBPAGE_SWITCH_METHODOCT_RP oCT_RPField;
        
        private TP_BLOBPAGE_SWITCH_METHODOMD oMDField;
        
        private TP_BLOBPAGE_SWITCH_METHODEBC eBCField;
        
        /// <summary>
        /// The nested type holds only an ADDRESS. An empty CODE_CHK_PATTERN_WP element still
        /// creates an object whose ADDRESS is 0.
        /// </summary>
        private TP_BLOBPAGE_SWITCH_METHODCODE_CHK_PATTERN_WP cODE_CHK_PATTERN_WPField;
        
        /// <summary>
        /// DEVICE_ID items in an ETK_XETK_REF wrapper, written last in declaration order. A null
        /// array omits the wrapper.
        /// </summary>
        private ulong[] eTK_XETK_REFField;
        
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
        public TP_BLOBPAGE_SWITCH_METHODMAILBOX MAILBOX {
            get {
                return this.mAILBOXField;
            }
            set {
                this.mAILBOXField = value;
            }
        }
        
        /// <remarks/>
        public autostartBehavior AUTOSTART_BEHAVIOUR {
            get {
                return this.aUTOSTART_BEHAVIOURField;
            }
            set {
                this.aUTOSTART_BEHAVIOURField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AUTOSTART_BEHAVIOURSpecified {
            get {
                return this.aUTOSTART_BEHAVIOURFieldSpecified;
            }
            set {
                this.aUTOSTART_BEHAVIOURFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public TP_BLOBPAGE_SWITCH_METHODOCT_WP OCT_WP {
            get {
                return this.oCT_WPField;
            }
            set {
                this.oCT_WPField = value;
            }
        }
        
        /// <remarks/>
        public TP_BLOBPAGE_SWITCH_METHODOCT_RP OCT_RP {
            get {
                return this.oCT_RPField;
            }
            set {
                this.oCT_RPField = value;
            }
        }
        
        /// <remarks/>
        public TP_BLOBPAGE_SWITCH_METHODOMD OMD {
            get {
                return this.oMDField;
            }
            set {
                this.oMDField = value;
            }
        }
        
        /// <remarks/>
        public TP_BLOBPAGE_SWITCH_METHODEBC EBC {
            get {
                return this.eBCField;
            }
            set {
                this.eBCField = value;
            }
        }
        
        /// <remarks/>
        public TP_BLOBPAGE_SWITCH_METHODCODE_CHK_PATTERN_WP CODE_CHK_PATTERN_WP {
            get {
                return this.cODE_CHK_PATTERN_WPField;
            }
            set {
                this.cODE_CHK_PATTERN_WPField = value;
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
