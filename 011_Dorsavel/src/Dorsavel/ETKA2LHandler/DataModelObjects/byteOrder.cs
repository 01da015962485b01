// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// Serialized by name, so these identifiers must match the XML exactly.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    public enum byteOrder {
        
        BYTE_ORDER_MSB_FIRST,
        
        BYTE_ORDER_MSB_LAST,

        /// <summary>Name the callers use for BYTE_ORDER_MSB_LAST (Intel order; not written to XML).</summary>
        [System.Xml.Serialization.XmlIgnore]
        INTEL = BYTE_ORDER_MSB_LAST,
    }
