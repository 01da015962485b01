// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBECU_PROPERTYCORE_PERFORMANCE {
        
        /// <summary>
        /// A signed int, unlike the ulong counters beside it, so negative text such as -1
        /// deserializes without error. The range is -2147483648 to 2147483647, and a missing
        /// element reads as 0.
        /// </summary>
        private int cOREField;
        
        /// <summary>
        /// A decimal ulong that is always written and reads as 0 when its element is missing.
        /// </summary>
        private ulong vARIABLES_PERSECONDField;
        
        /// <summary>
        /// Follows the same rules as VARIABLES_PERSECOND. The two values are stored independently,
        /// and neither is computed from the other here.
        /// </summary>
        private ulong bYTES_PERSECONDField;
        
        /// <remarks/>
        public int CORE {
            get {
                return this.cOREField;
            }
            set {
                this.cOREField = value;
            }
        }
        
        /// <remarks/>
        public ulong VARIABLES_PERSECOND {
            get {
                return this.vARIABLES_PERSECONDField;
            }
            set {
                this.vARIABLES_PERSECONDField = value;
            }
        }
        
        /// <remarks/>
        public ulong BYTES_PERSECOND {
            get {
                return this.bYTES_PERSECONDField;
            }
            set {
                this.bYTES_PERSECONDField = value;
            }
        }
    }
