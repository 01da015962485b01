// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBEVENT_CONFIG_OUTPUT_AREA {
        
        /// <summary>
        /// A decimal ulong start address that is always written and reads as 0 when absent.
        /// </summary>
        private ulong sTART_CONFIGAREA_ADDRESSField;
        
        /// <summary>
        /// Held separately from START_CONFIGAREA_ADDRESS, so any end address must be computed by
        /// the caller. For example, a start of 4096 with a size of 256 gives 4352 as the first
        /// address past the area.
        /// </summary>
        private ulong cONFIGAREA_SIZEField;
        
        /// <summary>
        /// Follows the same decimal ulong rules as the configuration area's start address and is
        /// also always written.
        /// </summary>
        private ulong sTART_OUTPUTAREA_ADDRESSField;
        
        /// <summary>
        /// Paired with START_OUTPUTAREA_ADDRESS the same way CONFIGAREA_SIZE is paired with its
        /// start. Nothing here checks whether the two areas overlap.
        /// </summary>
        private ulong oUTPUTAREA_SIZEField;
        
        /// <summary>
        /// Written only when LOCAL_DISTAB_AREA_IDSpecified is true, so the value and the flag must
        /// be set together.
        /// </summary>
        private ulong lOCAL_DISTAB_AREA_IDField;
        
        /// <summary>
        /// XmlSerializer sets this flag to true on read when LOCAL_DISTAB_AREA_ID appears. If the
        /// ID is set to 3 while this flag stays false, the element is dropped, and a round trip
        /// returns 0 and false.
        /// </summary>
        private bool lOCAL_DISTAB_AREA_IDFieldSpecified;
        
        /// <summary>
        /// DEVICE_ID items in an ETK_XETK_REF wrapper, written last because XmlSerializer follows
        /// declaration order. A null array omits the wrapper.
        /// </summary>
        private ulong[] eTK_XETK_REFField;
        
        /// <remarks/>
        public ulong START_CONFIGAREA_ADDRESS {
            get {
                return this.sTART_CONFIGAREA_ADDRESSField;
            }
            set {
                this.sTART_CONFIGAREA_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        public ulong CONFIGAREA_SIZE {
            get {
                return this.cONFIGAREA_SIZEField;
            }
            set {
                this.cONFIGAREA_SIZEField = value;
            }
        }
        
        /// <remarks/>
        public ulong START_OUTPUTAREA_ADDRESS {
            get {
                return this.sTART_OUTPUTAREA_ADDRESSField;
            }
            set {
                this.sTART_OUTPUTAREA_ADDRESSField = value;
            }
        }
        
        /// <remarks/>
        public ulong OUTPUTAREA_SIZE {
            get {
                return this.oUTPUTAREA_SIZEField;
            }
            set {
                this.oUTPUTAREA_SIZEField = value;
            }
        }
        
        /// <remarks/>
        public ulong LOCAL_DISTAB_AREA_ID {
            get {
                return this.lOCAL_DISTAB_AREA_IDField;
            }
            set {
                this.lOCAL_DISTAB_AREA_IDField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LOCAL_DISTAB_AREA_IDSpecified {
            get {
                return this.lOCAL_DISTAB_AREA_IDFieldSpecified;
            }
            set {
                this.lOCAL_DISTAB_AREA_IDFieldSpecified = value;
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
