// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBTRIGGER_CFG {
        
        /// <summary>
        /// A list without a wrapper: each entry is its own TRIGGER element directly inside this
        /// element, one per array entry, in array order.
        /// </summary>
        private TP_BLOBTRIGGER_CFGTRIGGER[] tRIGGERField;
        
        /// <summary>
        /// Unlike TRIGGER, this list has a wrapper: ETK_XETK_REF containing DEVICE_ID items. A null
        /// array omits it.
        /// </summary>
        private ulong[] eTK_XETK_REFField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("TRIGGER")]
        public TP_BLOBTRIGGER_CFGTRIGGER[] TRIGGER {
            get {
                return this.tRIGGERField;
            }
            set {
                this.tRIGGERField = value;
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
