// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBECU_PROPERTYOVERALL_PERFORMANCE {
        
        /// <summary>
        /// A decimal ulong that is always written. The figure is kept exactly as given, and nothing
        /// here adds up the CORE_PERFORMANCE entries of TP_BLOBECU_PROPERTY to produce it.
        /// </summary>
        private ulong oVERALL_VARIABLES_PERSECONDField;
        
        /// <summary>
        /// Follows the same rules as OVERALL_VARIABLES_PERSECOND. A missing element reads as 0,
        /// which cannot be told apart from an explicit 0.
        /// </summary>
        private ulong oVERALL_BYTES_PERSECONDField;
        
        /// <remarks/>
        public ulong OVERALL_VARIABLES_PERSECOND {
            get {
                return this.oVERALL_VARIABLES_PERSECONDField;
            }
            set {
                this.oVERALL_VARIABLES_PERSECONDField = value;
            }
        }
        
        /// <remarks/>
        public ulong OVERALL_BYTES_PERSECOND {
            get {
                return this.oVERALL_BYTES_PERSECONDField;
            }
            set {
                this.oVERALL_BYTES_PERSECONDField = value;
            }
        }
    }
