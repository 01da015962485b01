// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// The XML text is the member name, so renaming a member breaks existing files.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    public enum ALIGNMENT_BYTES {
        
        ALIGNMENT_2_BYTE,
        
        ALIGNMENT_4_BYTE,
        
        ALIGNMENT_8_BYTE,
        
        ALIGNMENT_16_BYTE,
    }
