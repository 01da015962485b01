// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBCAL_WAKEUPCAL_TOOL_PRESENT {
        
        /// <summary>
        /// XmlSerializer reads and writes ulong values as decimal text through XmlConvert. An
        /// address of hex 0x1000 must therefore appear as 4096, because a 0x prefix fails to parse.
        /// </summary>
        private ulong aDDRESSField;
        
        /// <summary>
        /// Follows the same decimal ulong rules as ADDRESS. When its element is absent, it reads
        /// back as 0.
        /// </summary>
        private ulong pATTERNField;
        
        /// <summary>
        /// A uint, so the range is 0 to 4294967295. There is no flag to leave it out, so it is
        /// always written, even when 0.
        /// </summary>
        private uint tIMEOUTField;
        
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
        public ulong PATTERN {
            get {
                return this.pATTERNField;
            }
            set {
                this.pATTERNField = value;
            }
        }
        
        /// <remarks/>
        public uint TIMEOUT {
            get {
                return this.tIMEOUTField;
            }
            set {
                this.tIMEOUTField = value;
            }
        }
    }
