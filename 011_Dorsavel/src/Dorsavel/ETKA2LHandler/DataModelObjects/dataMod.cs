// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// Only these two names are accepted when reading the XML.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    public enum dataMod {
        
        DAT_MOD_BYTE,
        
        DAT_MOD_WORD,
    }
