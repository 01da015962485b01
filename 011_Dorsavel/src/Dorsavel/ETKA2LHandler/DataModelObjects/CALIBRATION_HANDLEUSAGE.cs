// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// The member names are the XML values, so DYNAMIC, FIXED and NOT_USED must keep their
    /// spelling.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum CALIBRATION_HANDLEUSAGE {
        
        DYNAMIC,
        
        FIXED,
        
        NOT_USED,
    }
