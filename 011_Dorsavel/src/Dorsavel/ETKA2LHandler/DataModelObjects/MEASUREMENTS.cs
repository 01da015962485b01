// Global namespace: the users name these generated classes as global::<name>.

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class MEASUREMENTS {
        
        /// <summary>
        /// Backing array for the root's children; because of XmlElement on the property, each entry
        /// maps to one MEASUREMENT element placed straight under MEASUREMENTS, with no wrapper
        /// element around the list.
        /// </summary>
        private MEASUREMENTSMEASUREMENT[] mEASUREMENTField;
        
        [global::System.Xml.Serialization.XmlElementAttribute("MEASUREMENT")]
        public MEASUREMENTSMEASUREMENT[] MEASUREMENT {
            get {
                return this.mEASUREMENTField;
            }
            set {
                this.mEASUREMENTField = value;
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class MEASUREMENTSMEASUREMENT {
        
        /// <summary>
        /// A null name writes no NAME element, since XmlSerializer leaves out null reference
        /// members that are not marked IsNullable.
        /// </summary>
        private string nAMEField;

        /// <summary>
        /// DATA_TYPE and SIZE have no Specified flag, so they are always written, as 0 when never
        /// set.
        /// </summary>
        private int dATA_TYPEField;
        
        private ulong sIZEField;
        
        private ulong eCU_ADDRESSField;
        
        /// <summary>
        /// Paired by name with ECU_ADDRESS: XmlSerializer writes the address only while this flag
        /// is true and sets it true when the element is read, so assigning ECU_ADDRESS alone leaves
        /// it out of the output.
        /// </summary>
        private bool eCU_ADDRESSFieldSpecified;
        
        private ulong eCU_ADDRESS_EXTENSIONField;
        
        /// <summary>
        /// Works the same way for ECU_ADDRESS_EXTENSION; each flag must be set separately from its
        /// value.
        /// </summary>
        private bool eCU_ADDRESS_EXTENSIONFieldSpecified;
        
        private ulong[] dEFAULT_RASTERSField;
        
        private ulong[] aVAILABLE_RASTERSField;
        
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }

        public int DATA_TYPE {
            get {
                return this.dATA_TYPEField;
            }
            set {
                this.dATA_TYPEField = value;
            }
        }
        
        public ulong SIZE {
            get {
                return this.sIZEField;
            }
            set {
                this.sIZEField = value;
            }
        }
        
        public ulong ECU_ADDRESS {
            get {
                return this.eCU_ADDRESSField;
            }
            set {
                this.eCU_ADDRESSField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML; the serializer still finds it through
        /// the Specified suffix on the matching property name.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ECU_ADDRESSSpecified {
            get {
                return this.eCU_ADDRESSFieldSpecified;
            }
            set {
                this.eCU_ADDRESSFieldSpecified = value;
            }
        }
        
        public ulong ECU_ADDRESS_EXTENSION {
            get {
                return this.eCU_ADDRESS_EXTENSIONField;
            }
            set {
                this.eCU_ADDRESS_EXTENSIONField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ECU_ADDRESS_EXTENSIONSpecified {
            get {
                return this.eCU_ADDRESS_EXTENSIONFieldSpecified;
            }
            set {
                this.eCU_ADDRESS_EXTENSIONFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Written as a DEFAULT_RASTERS wrapper holding one RASTER per value, so {1, 3} gives two
        /// RASTER children with texts 1 and 3; a null array writes no wrapper.
        /// </summary>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("RASTER", IsNullable=false)]
        public ulong[] DEFAULT_RASTERS {
            get {
                return this.dEFAULT_RASTERSField;
            }
            set {
                this.dEFAULT_RASTERSField = value;
            }
        }
        
        /// <summary>
        /// Its items share the RASTER name with DEFAULT_RASTERS, so only the enclosing wrapper
        /// element tells the two lists apart.
        /// </summary>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("RASTER", IsNullable=false)]
        public ulong[] AVAILABLE_RASTERS {
            get {
                return this.aVAILABLE_RASTERSField;
            }
            set {
                this.aVAILABLE_RASTERSField = value;
            }
        }
    }
