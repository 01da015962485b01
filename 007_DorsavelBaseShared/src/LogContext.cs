namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Contains detail about the log context
    /// </summary>
    public class LogContext : ILogContext
    {
        /// <summary>
        /// Initializes the <see cref="LogContext"/> class.
        /// </summary>
        static LogContext()
        {
            // Shared instance with all three parts empty, for callers that have no context.
            Emtpy = new LogContext(string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Initializes a new instance of the LogContext class.
        /// </summary>
        /// <param name="application">Application name to log.</param>
        /// <param name="module">Source name to log.</param>
        /// <param name="method">The method name to log.</param>
        public LogContext(string application, string module, string method)
        {
            this.Application = application;
            this.Module = module;
            this.Method = method;
        }

        /// <summary>
        /// Gets the emtpy.
        /// </summary>
        /// <value>The emtpy.</value>
        public static ILogContext Emtpy { get; private set; }

        /// <summary>
        /// Gets the application.
        /// </summary>
        /// <value>The application.</value>
        public string Application { get; private set; }

        /// <summary>
        /// Gets the module.
        /// </summary>
        /// <value>The module.</value>
        public string Module { get; private set; }

        /// <summary>
        /// Gets the method.
        /// </summary>
        /// <value>The method.</value>
        public string Method { get; private set; }
    }
}
