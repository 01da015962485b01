// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBTRIGGER_CFGTRIGGER {
        
        /// <summary>
        /// A decimal ulong that is always written. Nothing here keeps numbers unique across the
        /// TRIGGER array, so duplicate numbers round-trip.
        /// </summary>
        private ulong tRIGGER_NUMBERField;
        
        /// <summary>
        /// A triggerType enum, written by member name and always emitted. Text that matches no
        /// member makes deserialization throw.
        /// </summary>
        private triggerType tRIGGER_TYPEField;
        
        /// <summary>
        /// A nested object holding a single ulong. A null value omits the ECU_ID element.
        /// </summary>
        private TP_BLOBTRIGGER_CFGTRIGGERECU_ID eCU_IDField;
        
        /// <remarks/>
        public ulong TRIGGER_NUMBER {
            get {
                return this.tRIGGER_NUMBERField;
            }
            set {
                this.tRIGGER_NUMBERField = value;
            }
        }
        
        /// <remarks/>
        public triggerType TRIGGER_TYPE {
            get {
                return this.tRIGGER_TYPEField;
            }
            set {
                this.tRIGGER_TYPEField = value;
            }
        }
        
        /// <remarks/>
        public TP_BLOBTRIGGER_CFGTRIGGERECU_ID ECU_ID {
            get {
                return this.eCU_IDField;
            }
            set {
                this.eCU_IDField = value;
            }
        }
    }
