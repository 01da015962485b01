// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBECU_EVENT_LIST {
        
        /// <summary>
        /// A decimal ulong that is always written. Hex addresses must be given in decimal, so 0xFF
        /// is written as 255, and a missing element reads as 0.
        /// </summary>
        private ulong sTART_ADDRESSField;
        
        /// <summary>
        /// DEVICE_ID entries in an ETK_XETK_REF wrapper. A null array omits the wrapper, and an
        /// empty array writes the wrapper with no children.
        /// </summary>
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
