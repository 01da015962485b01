// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// The XML holds the member name, so keep these names unchanged when editing.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum RASTERSRASTERQP_BLOBETK_XETK_SPECIFICACCUMULATION_MODERESTRICTION {
        
        NO_BYTES,
        
        NO_2BYTES,
        
        NO_4BYTES,
        
        NO_8BYTES,
    }
