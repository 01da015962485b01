// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE {
        
        /// <summary>
        /// The two bounds are independent decimal ulongs, and both are always written. The setters
        /// store any pair, so MINIMUM 10 with MAXIMUM 5 round-trips unchanged.
        /// </summary>
        private ulong mINIMUMField;
        
        /// <summary>
        /// Like MINIMUM, this reads as 0 when its element is missing, the same as an explicit 0.
        /// </summary>
        private ulong mAXIMUMField;
        
        /// <remarks/>
        public ulong MINIMUM {
            get {
                return this.mINIMUMField;
            }
            set {
                this.mINIMUMField = value;
            }
        }
        
        /// <remarks/>
        public ulong MAXIMUM {
            get {
                return this.mAXIMUMField;
            }
            set {
                this.mAXIMUMField = value;
            }
        }
    }
