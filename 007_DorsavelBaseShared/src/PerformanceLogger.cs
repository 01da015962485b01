using Dorsavel.Base.Shared;
using System;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Duration logging of methods.
    /// This class uses the COM interface when available; if it is not
    /// then this class defaults to a no-op implementation.
    /// Should have the same behavior as the COM component, but this branch does not
    /// include all versions of the component (good news) so clients of this class should expect for the
    /// controling XML logging settings for duration logging to behave differently (COM vs .NET).
    /// </summary>
    public static class PerformanceLogger
    {
        /// <summary>
        /// Instance of the COM library PerformanceLogger class
        /// </summary>
        static readonly object _PerformanceLoggerInstance;
        static readonly Type _PerformanceLoggerType;

        private const string PerfLoggerProgId = "Dorsavel.PerformanceLoggerV2.PerformanceLogger.21";

        static PerformanceLogger()
        {
			// If the ProgID is not registered, the type and instance stay null and every call
			// returns its failure value.
			try
			{
				// corresponds to :File/PerformanceLoggerV2/PerformanceLoggerV2.H
				//   class PERFORMANCELOGGER_API PerformanceLogger : public PerformanceLoggerBase
				_PerformanceLoggerType = Type.GetTypeFromProgID(PerfLoggerProgId);
				if (_PerformanceLoggerType != null)
				{
					_PerformanceLoggerInstance = Activator.CreateInstance(_PerformanceLoggerType);
				}
			}
			catch (Exception e)
			{
				Logger.LogException(e);
			}
        }

        /// <summary>
        /// Late-bound call by name. Any COM error is logged and failureRetVal is returned, so the
        /// caller cannot tell a failure from a genuine zero or empty result.
        /// </summary>
        private static T InvokeCOMMethod<T>(string name, T failureRetVal, params object[] args)
        {
			try
			{
				if (_PerformanceLoggerInstance != null)
				{
					// The cast assumes the COM method returns exactly T; a different boxed type
					// throws and falls back to failureRetVal.
					return (T)_PerformanceLoggerType.InvokeMember(name, BindingFlags.InvokeMethod, null, _PerformanceLoggerInstance, args);
				}
			}
			catch (Exception e)
			{
				Logger.LogException(e);
			}
			return failureRetVal;
        }

		/// <summary>
        /// Initializes duration logging. Must be called before duration logging is utilized.
        /// This call calls most recently loaded instance; Performance is a a very light weight COM
		/// class: The caller need not maintain exclusive access to the COM instance.
		/// The result value indicates whether duration logging is active or not.
		/// </summary>
        /// <param name="configFilePath">The config file path.</param>
		/// <param name="schemaFilePath">The schema file path.</param>
        /// <returns>
        ///  true if Duration Logger is active
        ///  false if it is not acive or could not be initialized
        /// </returns>
        public static bool Initialize(string configFilePath, string schemaFilePath)
        {
            return InvokeCOMMethod("Initialize", false, configFilePath, schemaFilePath);
        }

        /// <summary>
        /// Duration logging starts.
        /// This call calls most recently loaded instance; Performance is a a very light weight COM
        /// class: The caller need not maintain exclusive access to the COM instance.
        /// The result value must be saved and passed to End or Stage.
        /// </summary>
        /// <param name="identifier">unique identifier for the log to start. Used for nesting the log lines.</param>
        /// <returns>if id is unique: string containing session id for this lapse; if id has already been used: empty string</returns>
        public static string Start(string identifier)
        {
            // Returns an empty string when the COM logger is missing or the call fails; End and
            // Stage then receive that empty id.
            return InvokeCOMMethod("Start",string.Empty, identifier);
        }

        /// <summary>
        /// Starts with comment.
        /// This call calls most recently loaded instance; Performance is a a very light weight COM
        /// class: The caller need not maintain exclusive access to the COM instance.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="comment">The comment.</param>
        /// <returns>string containing session id for this lapse</returns>
        public static string StartWithComment(string identifier, string comment)
        {
            return InvokeCOMMethod("StartWithComment", string.Empty, identifier, comment);
        }

        /// <summary>
        /// End a function duration log. Corresponds to Start or StartWithComment
        /// This call calls most recently loaded instance; Performance is a a very light weight COM
        /// class: The caller need not maintain exclusive access to the COM instance.
        /// sessionId result from the matching call to Start or StartWithComment
        /// </summary>
        /// <param name="identifier">The identifier returned by Start</param>
        /// <returns> The time duration since Start(sessionId) Does not include any time for transmission of the message to the performance server</returns>
        public static double End(string identifier)
        {
            return InvokeCOMMethod("End", 0d, identifier);
        }

        /// <summary>
        /// Duration logging stage point. This creates a duration log for the time since the begin.
        /// This call calls most recently loaded instance; Performance is a a very light weight COM
        /// class: The caller need not maintain exclusive access to the COM instance.
        /// sessionId from Start() and only use afterwards.
        /// </summary>
        /// <param name="identifier">The identifier from the stard call</param>
        /// <returns>The duration in seconds from the start call to the stage call</returns>
        public static double Stage(string identifier)
        {
            return InvokeCOMMethod("Stage", 0d, identifier);
        }

        /// <summary>
        /// Stages the specified identifier.
        /// This call calls most recently loaded instance; Performance is a a very light weight COM
        /// class: The caller need not maintain exclusive access to the COM instance.
        /// </summary>
        /// <param name="identifier">unique identifier for the log to start.</param>
        /// <param name="comment">The comment.</param>
        /// <returns>The duration in seconds from the start call to the stage call</returns>
        public static double Stage(string identifier, string comment)
        {
            // This overload calls "StageWithComment" on the COM object, not "Stage".
            return InvokeCOMMethod("StageWithComment", 0d, identifier, comment);
        }
    }
}
