// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBCOLDSTART_PATTERN {
        
        /// <summary>
        /// A decimal ulong that is always written and reads as 0 when its element is absent.
        /// </summary>
        private ulong aDDRESSField;
        
        /// <summary>
        /// Each entry becomes a PATTERN child of a WAIT_PATTERN wrapper. For example, {5, 7} writes
        /// two PATTERN elements in array order, and reading keeps that order. A null array omits
        /// the wrapper.
        /// </summary>
        private uint[] wAIT_PATTERNField;
        
        /// <summary>
        /// Uses the same layout as WAIT_PATTERN, but under a READY_PATTERN wrapper. Both arrays use
        /// the item name PATTERN, and each list stays separate only because it has its own wrapper
        /// element.
        /// </summary>
        private uint[] rEADY_PATTERNField;
        
        /// <summary>
        /// DEVICE_ID entries in an ETK_XETK_REF wrapper. A null array omits the wrapper.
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
        [global::System.Xml.Serialization.XmlArrayItemAttribute("PATTERN", IsNullable=false)]
        public uint[] WAIT_PATTERN {
            get {
                return this.wAIT_PATTERNField;
            }
            set {
                this.wAIT_PATTERNField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("PATTERN", IsNullable=false)]
        public uint[] READY_PATTERN {
            get {
                return this.rEADY_PATTERNField;
            }
            set {
                this.rEADY_PATTERNField = value;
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
