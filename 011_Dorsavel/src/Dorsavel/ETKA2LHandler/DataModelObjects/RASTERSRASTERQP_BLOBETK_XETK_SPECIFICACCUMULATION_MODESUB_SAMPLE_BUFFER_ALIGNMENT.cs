// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// The leading underscore exists because C# identifiers cannot start with a digit. The XmlEnum
    /// mappings give the schema values, without the underscore, as the XML text.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum RASTERSRASTERQP_BLOBETK_XETK_SPECIFICACCUMULATION_MODESUB_SAMPLE_BUFFER_ALIGNMENT {
        
        [global::System.Xml.Serialization.XmlEnumAttribute("2BYTES")]
        _2BYTES,
        
        [global::System.Xml.Serialization.XmlEnumAttribute("4BYTES")]
        _4BYTES,
        
        [global::System.Xml.Serialization.XmlEnumAttribute("8BYTES")]
        _8BYTES,
    }
