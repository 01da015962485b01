// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// Only these two names deserialize; any other value in the XML makes XmlSerializer throw.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum TP_BLOBDISTAB_CFGDISTAB_COLLECTION_VERSION {
        
        STANDARD,
        
        ACCUMULATED_VERSION_1,
    }
