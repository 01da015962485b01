// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBCAL_WAKEUP {
        
        /// <summary>
        /// STATE holds a stateType enum, which XmlSerializer writes as the member's name. No
        /// Specified flag sits beside it, so it is written on every serialization, and a fresh
        /// instance emits whichever member has the value 0. When reading, text that matches no
        /// member makes deserialization throw.
        /// </summary>
        private stateType sTATEField;
        
        /// <summary>
        /// The XML text must be a plain decimal number from 0 to 4294967295. A missing element
        /// leaves 0, which cannot be told apart from an explicit 0.
        /// </summary>
        private uint cAL_WAKEUP_PINField;
        
        /// <summary>
        /// A null value leaves out the CAL_TOOL_PRESENT element. When reading, a present element
        /// creates a new nested object.
        /// </summary>
        private TP_BLOBCAL_WAKEUPCAL_TOOL_PRESENT cAL_TOOL_PRESENTField;
        
        /// <summary>
        /// Written as an ETK_XETK_REF wrapper element with one DEVICE_ID child per entry, so {1, 2}
        /// gives two DEVICE_ID children. A null array leaves out the whole wrapper.
        /// </summary>
        private ulong[] eTK_XETK_REFField;
        
        /// <remarks/>
        public stateType STATE {
            get {
                return this.sTATEField;
            }
            set {
                this.sTATEField = value;
            }
        }
        
        /// <remarks/>
        public uint CAL_WAKEUP_PIN {
            get {
                return this.cAL_WAKEUP_PINField;
            }
            set {
                this.cAL_WAKEUP_PINField = value;
            }
        }
        
        /// <remarks/>
        public TP_BLOBCAL_WAKEUPCAL_TOOL_PRESENT CAL_TOOL_PRESENT {
            get {
                return this.cAL_TOOL_PRESENTField;
            }
            set {
                this.cAL_TOOL_PRESENTField = value;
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
