// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// The names appear verbatim in the XML, so renaming a member breaks reading existing data.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    public enum NOT_ALLOWED_BITS {
        
        NOT_ALLOWED_8_BITS,
        
        NOT_ALLOWED_16_BITS,
        
        NOT_ALLOWED_32_BITS,
        
        NOT_ALLOWED_64_BITS,
    }
