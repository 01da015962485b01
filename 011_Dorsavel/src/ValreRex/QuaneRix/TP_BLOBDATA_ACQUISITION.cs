// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBDATA_ACQUISITION {
        
        /// <summary>
        /// XmlElement on an array removes the wrapper element. Each entry is written as a
        /// PRIORITY_RANGE element directly inside this element, so three entries give three sibling
        /// PRIORITY_RANGE elements in array order.
        /// </summary>
        private TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE[] pRIORITY_RANGEField;
        
        /// <summary>
        /// Unlike PRIORITY_RANGE, this list has a wrapper: an ETK_XETK_REF element holding one
        /// DEVICE_ID child per entry. A null array omits the wrapper.
        /// </summary>
        private ulong[] eTK_XETK_REFField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("PRIORITY_RANGE")]
        public TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE[] PRIORITY_RANGE {
            get {
                return this.pRIORITY_RANGEField;
            }
            set {
                this.pRIORITY_RANGEField = value;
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
