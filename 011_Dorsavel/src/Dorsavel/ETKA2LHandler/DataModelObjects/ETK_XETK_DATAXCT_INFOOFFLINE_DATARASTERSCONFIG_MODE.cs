// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// Explicit values fix the numeric mapping to 0 and 1, while the XML still uses the names.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ETK_XETK_DATAXCT_INFOOFFLINE_DATARASTERSCONFIG_MODE {
        
        DYNAMIC = 0,
        
        FIXED = 1,
    }
