// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBPAGE_SWITCH_METHODCODE_CHK_PATTERN_WP {
        
        /// <summary>
        /// A decimal ulong that is always written. A CODE_CHK_PATTERN_WP element without an ADDRESS
        /// child reads as an object with ADDRESS 0.
        /// </summary>
        private ulong aDDRESSField;
        
        /// <remarks/>
        public ulong ADDRESS {
            get {
                return this.aDDRESSField;
            }
            set {
                this.aDDRESSField = value;
            }
        }
    }
