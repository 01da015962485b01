namespace DORSAVEL.XCT.UIP.Project.Helpers
{
    /// <summary>
    /// The properties of the A2L session
    /// </summary>
    public static class A2LSession
    {
        /// <summary>
        /// Gets or sets the A2L file path related to the current profiling configuration
        /// </summary>
        public static string FilePath { get; set; }
    }
}
