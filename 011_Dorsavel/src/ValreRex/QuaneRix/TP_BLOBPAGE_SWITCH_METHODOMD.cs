// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBPAGE_SWITCH_METHODOMD {
        
        /// <summary>
        /// OMD_ADDRESS is a uint, so only values up to 4294967295 deserialize. That is narrower
        /// than the ulong ADDRESS fields in the other types.
        /// </summary>
        private uint oMD_ADDRESSField;
        
        /// <summary>
        /// A uint that is always written and reads as 0 when its element is missing.
        /// </summary>
        private uint oMD_CIDField;
        
        /// <summary>
        /// A numeric uint, so text with a dot, such as 1.0, fails to parse.
        /// </summary>
        private uint oMD_VERSIONField;
        
        /// <summary>
        /// A uint bound, stored independently of OMD_ADDRESS and kept exactly as given.
        /// </summary>
        private uint oMD_MAX_LENGTHField;
        
        /// <summary>
        /// A uint count that is always written. A missing element reads as 0, which cannot be told
        /// apart from an explicit 0.
        /// </summary>
        private uint oMD_NUMBER_OF_EMU_HANDLESField;
        
        /// <remarks/>
        public uint OMD_ADDRESS {
            get {
                return this.oMD_ADDRESSField;
            }
            set {
                this.oMD_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        public uint OMD_CID {
            get {
                return this.oMD_CIDField;
            }
            set {
                this.oMD_CIDField = value;
            }
        }
        
        /// <remarks/>
        public uint OMD_VERSION {
            get {
                return this.oMD_VERSIONField;
            }
            set {
                this.oMD_VERSIONField = value;
            }
        }
        
        /// <remarks/>
        public uint OMD_MAX_LENGTH {
            get {
                return this.oMD_MAX_LENGTHField;
            }
            set {
                this.oMD_MAX_LENGTHField = value;
            }
        }
        
        /// <remarks/>
        public uint OMD_NUMBER_OF_EMU_HANDLES {
            get {
                return this.oMD_NUMBER_OF_EMU_HANDLESField;
            }
            set {
                this.oMD_NUMBER_OF_EMU_HANDLESField = value;
            }
        }
    }
