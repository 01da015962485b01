// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBMAILBOX {
        
        /// <summary>
        /// A decimal ulong that is always written and reads as 0 when its element is missing.
        /// </summary>
        private ulong tEST_PATTERNField;
        
        /// <summary>
        /// A pageType enum, written by member name and always emitted. The input side and the
        /// output side each carry their own page, address and length, in that order.
        /// </summary>
        private pageType mEM_PAGE_INField;
        
        /// <summary>
        /// A decimal ulong, so a hex value such as 0x2000 must appear as 8192 in the XML.
        /// </summary>
        private ulong bUFFER_ADDRESS_INField;
        
        /// <summary>
        /// A uint from 0 to 4294967295, stored independently of BUFFER_ADDRESS_IN and kept exactly
        /// as given.
        /// </summary>
        private uint bUFFER_LENGTH_INField;
        
        /// <summary>
        /// Follows the same enum rules as MEM_PAGE_IN; text that matches no pageType member makes
        /// deserialization throw.
        /// </summary>
        private pageType mEM_PAGE_OUTField;
        
        /// <summary>
        /// A decimal ulong for the output side, following the same rules as BUFFER_ADDRESS_IN.
        /// </summary>
        private ulong bUFFER_ADDRESS_OUTField;
        
        /// <summary>
        /// A uint length for the output side, stored independently of BUFFER_ADDRESS_OUT.
        /// </summary>
        private uint bUFFER_LENGTH_OUTField;
        
        /// <summary>
        /// A plain uint rather than an enum, so any number from 0 to 4294967295 is accepted on
        /// read.
        /// </summary>
        private uint tYPEField;
        
        /// <summary>
        /// Text is kept exactly as given with no numeric parsing, unlike the uint VERSION of
        /// TP_BLOBPAGE_SWITCH_METHOD. A null value omits the element, and an empty string writes an
        /// empty element.
        /// </summary>
        private string vERSIONField;
        
        /// <summary>
        /// DEVICE_ID items in an ETK_XETK_REF wrapper. A null array omits the wrapper.
        /// </summary>
        private ulong[] eTK_XETK_REFField;

        /// <remarks/>
        public ulong TEST_PATTERN {
            get {
                return this.tEST_PATTERNField;
            }
            set {
                this.tEST_PATTERNField = value;
            }
        }
        
        /// <remarks/>
        public pageType MEM_PAGE_IN {
            get {
                return this.mEM_PAGE_INField;
            }
            set {
                this.mEM_PAGE_INField = value;
            }
        }
        
        /// <remarks/>
        public ulong BUFFER_ADDRESS_IN {
            get {
                return this.bUFFER_ADDRESS_INField;
            }
            set {
                this.bUFFER_ADDRESS_INField = value;
            }
        }
        
        /// <remarks/>
        public uint BUFFER_LENGTH_IN {
            get {
                return this.bUFFER_LENGTH_INField;
            }
            set {
                this.bUFFER_LENGTH_INField = value;
            }
        }
        
        /// <remarks/>
        public pageType MEM_PAGE_OUT {
            get {
                return this.mEM_PAGE_OUTField;
            }
            set {
                this.mEM_PAGE_OUTField = value;
            }
        }
        
        /// <remarks/>
        public ulong BUFFER_ADDRESS_OUT {
            get {
                return this.bUFFER_ADDRESS_OUTField;
            }
            set {
                this.bUFFER_ADDRESS_OUTField = value;
            }
        }
        
        /// <remarks/>
        public uint BUFFER_LENGTH_OUT {
            get {
                return this.bUFFER_LENGTH_OUTField;
            }
            set {
                this.bUFFER_LENGTH_OUTField = value;
            }
        }
        
        /// <remarks/>
        public uint TYPE {
            get {
                return this.tYPEField;
            }
            set {
                this.tYPEField = value;
            }
        }
        
        /// <remarks/>
        public string VERSION {
            get {
                return this.vERSIONField;
            }
            set {
                this.vERSIONField = value;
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
