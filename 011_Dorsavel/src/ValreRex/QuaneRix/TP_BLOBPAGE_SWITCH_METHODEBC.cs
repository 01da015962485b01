// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBPAGE_SWITCH_METHODEBC {
        
        /// <summary>
        /// A uint, narrower than the ulong addresses elsewhere, so values above 4294967295 fail to
        /// deserialize. For example, 4294967296 (0x100000000) throws.
        /// </summary>
        private uint eBC_ADDRESSField;
        
        /// <summary>
        /// A uint that is always written and reads as 0 when its element is missing.
        /// </summary>
        private uint eBC_CIDField;
        
        /// <summary>
        /// A numeric uint, so version text such as 2.1 fails to parse.
        /// </summary>
        private uint eBC_VERSIONField;
        
        /// <summary>
        /// A uint upper bound, stored exactly as given with no connection to EBC_ADDRESS.
        /// </summary>
        private uint eBC_MAX_LENGTHField;
        
        /// <remarks/>
        public uint EBC_ADDRESS {
            get {
                return this.eBC_ADDRESSField;
            }
            set {
                this.eBC_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        public uint EBC_CID {
            get {
                return this.eBC_CIDField;
            }
            set {
                this.eBC_CIDField = value;
            }
        }
        
        /// <remarks/>
        public uint EBC_VERSION {
            get {
                return this.eBC_VERSIONField;
            }
            set {
                this.eBC_VERSIONField = value;
            }
        }
        
        /// <remarks/>
        public uint EBC_MAX_LENGTH {
            get {
                return this.eBC_MAX_LENGTHField;
            }
            set {
                this.eBC_MAX_LENGTHField = value;
            }
        }
    }
