// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBPAGE_SWITCH_METHODOCT_RP {
        
        /// <summary>
        /// A plain uint rather than an enum, so any number from 0 to 4294967295 round-trips without
        /// being checked against a list of names.
        /// </summary>
        private uint tYPEField;
        
        /// <summary>
        /// A decimal ulong, which is 64 bits wide while LENGTH is only 32 bits.
        /// </summary>
        private ulong aDDRESSField;
        
        /// <summary>
        /// A uint stored separately from ADDRESS. For example, ADDRESS 4096 with LENGTH 16 reaches
        /// 4111 only if the caller adds the two.
        /// </summary>
        private uint lENGTHField;
        
        /// <remarks/>
        public uint TYPE {
            get {
                return this.tYPEField;
            }
            set {
                this.tYPEField = value;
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
        public uint LENGTH {
            get {
                return this.lENGTHField;
            }
            set {
                this.lENGTHField = value;
            }
        }
    }
