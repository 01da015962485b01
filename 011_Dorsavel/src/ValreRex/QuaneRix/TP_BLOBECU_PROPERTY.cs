// Global namespace: the users name these generated classes as global::<name>.

    using System;
    
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TP_BLOBECU_PROPERTY {
        
        /// <summary>
        /// A single nested object; a null value omits the OVERALL_PERFORMANCE element.
        /// XmlSerializer writes members in declaration order, so this element comes before the
        /// per-core entries.
        /// </summary>
        private TP_BLOBECU_PROPERTYOVERALL_PERFORMANCE oVERALL_PERFORMANCEField;
        
        /// <summary>
        /// A list without a wrapper: each entry is a CORE_PERFORMANCE element placed directly in
        /// this element. Two cores give two sibling CORE_PERFORMANCE elements, in the same order as
        /// the array.
        /// </summary>
        private TP_BLOBECU_PROPERTYCORE_PERFORMANCE[] cORE_PERFORMANCEField;
        
        /// <summary>
        /// Unlike CORE_PERFORMANCE, this list has a wrapper: ETK_XETK_REF holding DEVICE_ID
        /// children. A null array omits it.
        /// </summary>
        private ulong[] eTK_XETK_REFField;
        
        /// <remarks/>
        public TP_BLOBECU_PROPERTYOVERALL_PERFORMANCE OVERALL_PERFORMANCE {
            get {
                return this.oVERALL_PERFORMANCEField;
            }
            set {
                this.oVERALL_PERFORMANCEField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("CORE_PERFORMANCE")]
        public TP_BLOBECU_PROPERTYCORE_PERFORMANCE[] CORE_PERFORMANCE {
            get {
                return this.cORE_PERFORMANCEField;
            }
            set {
                this.cORE_PERFORMANCEField = value;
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
