// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBPAGE_SWITCH_METHODOCT_WP {
        
        /// <summary>
        /// Same layout as TP_BLOBPAGE_SWITCH_METHODOCT_RP: TYPE is a plain uint, so any value in
        /// range is accepted.
        /// </summary>
        private uint tYPEField;
        
        /// <summary>
        /// A decimal ulong address that is always written and reads as 0 when absent.
        /// </summary>
        private ulong aDDRESSField;
        
        /// <summary>
        /// A uint length held apart from ADDRESS. The class computes no end address and checks no
        /// range.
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
