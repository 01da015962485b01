// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// The leading underscore exists because C# identifiers cannot start with a digit. Without an
    /// XmlEnum mapping, the XML text includes the underscore.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum RASTERSRASTERQP_BLOBETK_XETK_SPECIFICACCUMULATION_MODESUB_SAMPLE_BUFFER_ALIGNMENT {
        
        _2BYTES,
        
        _4BYTES,
        
        _8BYTES,
    }
