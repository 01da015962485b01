using System;
using System.Threading;

// ReSharper disable once CheckNamespace
namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Scoped duration logging. Entering the scope calls the start and leaving the scope calls the end.
    /// Useful for durantion logging "in context" (when an RAII language construct is closely associated with a concept in a domain ares)
    /// </summary>
    public sealed class PerformanceLoggerScope : IDisposable
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceLoggerScope"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public PerformanceLoggerScope(string identifier)
        {
            // _Id can be empty when the logger is missing or the identifier was already used;
            // Stage and Dispose still pass it on.
            _Id = PerformanceLogger.Start(identifier);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceLoggerScope"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="comment">The comment.</param>
        public PerformanceLoggerScope(string identifier, string comment)
        {
            _Id = PerformanceLogger.StartWithComment(identifier, comment);
        }

        private readonly string _Id;
        /// <summary>
        /// Written only through Interlocked in Dispose, so End is called once even with repeated or
        /// concurrent Dispose calls.
        /// </summary>
        int _hasEnded = 0;

        /// <summary>
        /// Duration logging stage point. This creates a duration log for the time since the begin.
        /// </summary>
        /// <returns>The duration in seconds from the start call to the stage call</returns>
        public double Stage()
        {
            return PerformanceLogger.Stage(_Id);
        }

        /// <summary>
        /// Stages this instance with Comment
        /// </summary>
        /// <param name="comment">The comment.</param>
        /// <returns>The duration in seconds from the start call to the stage call</returns>
        public double Stage(string comment)
        {
            return PerformanceLogger.Stage(_Id, comment);
        }

        /// <summary>
        /// Invokes the duration logging End once.
        /// </summary>
        public void Dispose()
        {
            // Swaps 0 to 1 atomically; only the caller that sees 0 returns calls End.
            if (Interlocked.CompareExchange(ref _hasEnded, 1, 0) == 0)
            {
                PerformanceLogger.End(_Id);
            }
        }
    }

}
