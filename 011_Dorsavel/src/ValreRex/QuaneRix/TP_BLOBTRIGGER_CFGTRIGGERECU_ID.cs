// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBTRIGGER_CFGTRIGGERECU_ID {
        
        /// <summary>
        /// The only value inside ECU_ID, as a decimal ulong. An ECU_ID element without ECU_ID_VALUE
        /// reads as 0, the same as an explicit 0.
        /// </summary>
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
