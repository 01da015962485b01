// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBPRESENCE_PATTERN {
        
        /// <summary>
        /// A decimal ulong that is always written and reads as 0 when its element is absent.
        /// </summary>
        private ulong aDDRESSField;
        
        /// <summary>
        /// Each entry becomes an ITEM child of a PATTERN wrapper. For example, {1, 2, 3} writes
        /// three ITEM elements in that order. A null array omits PATTERN, and an empty array writes
        /// PATTERN with no children.
        /// </summary>
        private uint[] pATTERNField;
        
        /// <summary>
        /// DEVICE_ID items in an ETK_XETK_REF wrapper. A null array omits the wrapper.
        /// </summary>
        private ulong[] eTK_XETK_REFField;
        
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
        [global::System.Xml.Serialization.XmlArrayItemAttribute("ITEM", IsNullable=false)]
        public uint[] PATTERN {
            get {
                return this.pATTERNField;
            }
            set {
                this.pATTERNField = value;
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
