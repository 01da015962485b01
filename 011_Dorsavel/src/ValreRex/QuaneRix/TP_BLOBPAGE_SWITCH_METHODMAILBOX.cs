// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBPAGE_SWITCH_METHODMAILBOX {
        
        /// <summary>
        /// A uint, unlike the string VERSION of TP_BLOBMAILBOX, so text such as 1.2 fails to parse.
        /// </summary>
        private uint vERSIONField;
        
        /// <summary>
        /// A uint that is always written and reads as 0 when missing. Its range is 0 to 4294967295.
        /// </summary>
        private uint sETUP_TIMEField;
        
        /// <summary>
        /// A decimal ulong, so hex addresses must be converted, for example 0x100 is written as
        /// 256.
        /// </summary>
        private ulong aDDRESSField;
        
        /// <remarks/>
        public uint VERSION {
            get {
                return this.vERSIONField;
            }
            set {
                this.vERSIONField = value;
            }
        }
        
        /// <remarks/>
        public uint SETUP_TIME {
            get {
                return this.sETUP_TIMEField;
            }
            set {
                this.sETUP_TIMEField = value;
            }
        }
        
        /// <remarks/>
        public ulong ADDRESS {
            get {
                return this.aDDRESSField;
            }
            set {
                this.aDDRESSField = value;
            }
        }
    }
