// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// The XML stores the member name, so reordering members is harmless but renaming them is not.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE {
        
        USE_FILE,
        
        USE_ECU_FLASH,
        
        ERASE,
    }
