// Global namespace: the users name these generated classes as global::<name>.

    /// <summary>
    /// The names are written to and read from XML as they stand.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [global::System.SerializableAttribute()]
    public enum autostartBehavior {
        
        LAST_ACTIVE_PAGE,
        
        ALWAYS_WP,
        
        ALWAYS_RP,
    }
