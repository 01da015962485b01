// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// The member names are the serialized values, so renaming breaks the file format.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    public enum amlApplication {
        
        MEASUREMENT,
        
        BYPASS,
    }
