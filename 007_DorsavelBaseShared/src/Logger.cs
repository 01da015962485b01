using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security;
using System.Security.Principal;
using System.Text;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Provides logging methods to write <see cref="Exception"/> and userfriendly messages to EventLog 
    /// or to a text output.
    /// </summary>
    public sealed class Logger
    {
        #region Fields

        /// <summary>
        /// Every active publisher, filled once by InitializePublishers; Publish(ILogEntry) uses
        /// s_publishersByCulture instead, which holds the same publishers grouped by target
        /// culture.
        /// </summary>
        private static List<ILoggerPublisher> s_publishers = new List<ILoggerPublisher>();
        private static Dictionary<CultureInfo, List<ILoggerPublisher>> s_publishersByCulture = new Dictionary<CultureInfo, List<ILoggerPublisher>>();
        private static bool s_initialized;
        /// <summary>
        /// When true, every Publish also copies the message to TraceWriter; nothing shown ever sets
        /// it to false.
        /// </summary>
        private static bool s_traceLogOutput = true;

        #endregion

        #region Publishers Property

        /// <summary>
        /// Gets the publishers.
        /// </summary>
        /// <value>The publishers.</value>
        public static List<ILoggerPublisher> Publishers
        {
            get
            {
                // Setup is lazy and has no lock, so two threads calling first at once may both run
                // InitializePublishers and add publishers twice.
                if (!s_initialized)
                {
                    InitializePublishers();
                }
                return s_publishers;
            }
        }

        #endregion

        private Logger()
        {
        }

        #region LogError()

        /// <summary>
        /// Publishes the message as error category to the log publisher.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The optional arguments.</param>
        public static void LogError(string message, params object[] args)
        {
            if (!IsCategoryEnabled(LogCategory.Error)) return;

            var applicationName = AppDomain.CurrentDomain.FriendlyName;
            // GetCallingAssembly must run in the public entry method itself, so that the module is
            // the caller's assembly and not this library.
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();

            // The check above is only a quick test; each publisher applies its own filter again.
            Publish(LogCategory.Error, message, null, applicationName, moduleName, methodName, args);
        }

        #endregion LogError()

        #region LogWarning()

        /// <summary>
        /// Publishes the message as warning category to the log publisher.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The optional arguments.</param>
        public static void LogWarning(string message, params object[] args)
        {
            if (!IsCategoryEnabled(LogCategory.Warning)) return;

            var applicationName = AppDomain.CurrentDomain.FriendlyName;
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();

            Publish(LogCategory.Warning, message, null, applicationName, moduleName, methodName, args);
        }

        #endregion LogWarning()

        #region LogInfo()

        /// <summary>
        /// Publishes the message as info category to the log publisher.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The optional arguments.</param>
        public static void LogInfo(string message, params object[] args)
        {
            if (!IsCategoryEnabled(LogCategory.Info)) return;

            var applicationName = AppDomain.CurrentDomain.FriendlyName;
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();

            Publish(LogCategory.Info, message, null, applicationName, moduleName, methodName, args);
        }

        #endregion LogInfo()

        #region LogException()

        /// <summary>
        /// Publishes an exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public static void LogException(Exception exception)
        {
            if (!IsCategoryEnabled(LogCategory.Exception))
            {
                return;
            }
            string applicationName = AppDomain.CurrentDomain.FriendlyName;
            string moduleName = Assembly.GetCallingAssembly().GetName().Name;
            string methodName = GetCallingMethodString();

            string message = string.Empty;
            // With an empty message and no args, FormatMessage returns an empty string.
            Publish(LogCategory.Exception, exception, message,
                null, applicationName, moduleName, methodName);
        }

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The optional parameter to replace into the message.</param>
        public static void LogException(Exception exception, string message, params object[] args)
        {
            if (!IsCategoryEnabled(LogCategory.Exception))
            {
                return;
            }
            string applicationName = AppDomain.CurrentDomain.FriendlyName;
            string moduleName = Assembly.GetCallingAssembly().GetName().Name;
            string methodName = GetCallingMethodString();

            Publish(LogCategory.Exception, exception, message,
                null, applicationName, moduleName, methodName, args);
        }

        #endregion LogException()

        #region Write()

        /// <summary>
        /// Writes the message with the specific category to the log publisher.
        /// </summary>
        /// <param name="category">The log category.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The optional arguments.</param>
        public static void Write(LogCategory category, string message, params object[] args)
        {
            if (!IsCategoryEnabled(category)) return;

            var applicationName = AppDomain.CurrentDomain.FriendlyName;
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();

            Publish(category, message, null, applicationName, moduleName, methodName, args);
        }

        /// <summary>
        /// Writes the exception with the specific category to the log publisher.
        /// </summary>
        /// <param name="category">The log category.</param>
        /// <param name="exception">The exception object to be logged.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The optional arguments.</param>
        public static void Write(LogCategory category, Exception exception, string message, params object[] args)
        {
            if (!IsCategoryEnabled(category)) return;

            var applicationName = AppDomain.CurrentDomain.FriendlyName;
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();

            Publish(category, exception, message, null, applicationName, moduleName,
                    methodName, args);
        }

        #endregion Write()

        #region Trace... Methods

        /// <summary>
        /// Writes the message with the category "TraceLoop" to the log publisher.
        /// </summary>
        /// <remarks>
        /// Call this method every line when entering debugging steps.
        /// It will be written once for each line.
        /// </remarks>
        public static void TraceImHere()
        {
            if (!IsCategoryEnabled(LogCategory.TraceLoop)) return;

            var applicationName = AppDomain.CurrentDomain.FriendlyName;
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();

            // The message repeats the caller's location that also goes out as the method name.
            string message = "Executing " + methodName;

            Publish(LogCategory.TraceLoop, message, null, applicationName, moduleName, methodName);
        }

        /// <summary>
        /// Writes the message with the category "TraceFunction" to the log publisher.
        /// </summary>
        /// <remarks>
        /// Call this method once at the start of debugging this method.
        /// </remarks>
        public static void TraceMethodStart()
        {
            if (!IsCategoryEnabled(LogCategory.TraceFunction)) return;

            var applicationName = AppDomain.CurrentDomain.FriendlyName;
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();


            string message = "Start of " + methodName;

            Publish(LogCategory.TraceFunction, message, null, applicationName, moduleName, methodName);
        }

        /// <summary>
        /// Writes the message with the category "TraceFunction" to the log publisher.
        /// </summary>
        /// <remarks>
        /// Call this method once at the end of debugging this method.
        /// </remarks>
        public static void TraceMethodEnd()
        {
            if (!IsCategoryEnabled(LogCategory.TraceFunction)) return;

            var applicationName = AppDomain.CurrentDomain.FriendlyName;
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();

            string message = "End of " + methodName;

            Publish(LogCategory.TraceFunction, message, null, applicationName, moduleName, methodName);
        }

        #endregion

        #region LogMessage()

        /// <summary>
        /// Logs the specified log entry to the log publishers.
        /// </summary>
        /// <param name="logEntry">The log entry.</param>
        public static void LogMessage(ILogEntry logEntry)
        {
            if (logEntry == null)
            {
                throw new ArgumentNullException("logEntry");
            }
            if (logEntry.Context == null)
            {
                // The parameter name names the nested property so the caller can tell which null
                // was passed.
                throw new ArgumentNullException("logEntry.Context");
            }

            Publish(logEntry);
        }

        /// <summary>
        /// Writes the trace data.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void TraceData(string message, params object[] args)
        {
            if (!IsCategoryEnabled(LogCategory.TraceData)) return;
            var applicationName = AppDomain.CurrentDomain.FriendlyName;
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();

            Publish(LogCategory.TraceData, message, null, applicationName, moduleName, methodName, args);
        }

        #endregion LogMessage()

        #region Support Methods

        public static bool IsCategoryEnabled(LogCategory category)
        {
            if (!s_initialized)
                InitializePublishers();

            // A category is enabled if at least one publisher's filter lets it through; with no
            // publishers everything reports disabled.
            return s_publishers.Any(p => p.LogCategoryFilter >= category);
        }

        /// <summary>
        /// Publishes the specified error message, category and additional exception information.
        /// </summary>
        /// <param name="category">The log category.</param>
        /// <param name="exception">The exception object to be logged.</param>
        /// <param name="additionalInfo">Additional information.</param>
        /// <param name="message">An additional message.</param>
        /// <param name="application">Application name to log.</param>
        /// <param name="module">Source name to log.</param>
        /// <param name="methodName">The method name to log.</param>
        /// <param name="args">The optional arguments.</param>
        /// <remarks>
        /// Create one variable in the caller for moduleName and applicationName and pass these variable values
        /// because otherwise the stacktrace will be too deep.
        /// </remarks>
        private static void Publish(LogCategory category, Exception exception, string message, NameValueCollection additionalInfo,
            string application, string module, string methodName, params object[] args)
        {
            #region Validation

            if (!s_initialized)
                InitializePublishers();

            #endregion

            // A fresh collection is made here, but a passed-in one gets the WindowsIdentity entry
            // added to it, so the caller's collection is changed.
            if (additionalInfo == null)
                additionalInfo = new NameValueCollection();

            try
            {
                // Identity is recorded only for exception entries; the message overload below does
                // not add it.
                additionalInfo.Add("WindowsIdentity", WindowsIdentity.GetCurrent().Name);
            }
            catch (SecurityException) // ignore, can occur if IIS is not configured accordingly and this method is called by a web application
            {
                additionalInfo.Add("WindowsIdentity", "(Permission Denied)");
            }

            try
            {
                // Formatting runs once for all publishers; a bad format string yields a fallback
                // text instead of throwing.
                string formatMessage = FormatMessage(message, args);
                // Only Win32Exception is caught; any other exception from a publisher stops the
                // remaining publishers and reaches the caller.
                foreach (ILoggerPublisher loggerHandler in Publishers)
                {
                    loggerHandler.Publish(category, exception, formatMessage,
                                            application, module, methodName, additionalInfo);
                }
            }
            catch (Win32Exception exc)
            {
                // Publishing the original exception caused an exc. Reasons could be
                // that the log isn't accessible or the log message couldn't be formatted.

                // Publish the additional exception which was raised by publishing the original exception first
                PublishInternalException(exc);

                // Write the original exception to a stream (only used if the logger could not write to the event log, or the EventLog is switched off)
                TraceWriter.WriteTrace(exception, "Original exception was:", module, "");
            }

            if (s_traceLogOutput)
            {
                // The trace copy uses the raw, unformatted message and runs even after a
                // publishing failure.
                TraceWriter.WriteTrace(exception, message, module, methodName);
            }
        }

        /// <summary>
        /// Publish internal exception to the log.
        /// </summary>
        /// <param name="exception">The exception.</param>
        private static void PublishInternalException(Exception exception)
        {
            // Module and method here describe whoever called PublishInternalException, i.e. this
            // logger, not the original caller.
            var moduleName = Assembly.GetCallingAssembly().GetName().Name;
            var methodName = GetCallingMethodString();
            TraceWriter.WriteTrace(exception, "Exception occurred while publishing log message", moduleName, methodName );
        }

        private static void Publish(LogCategory category, string message, NameValueCollection additionalInfo,
            string application, string module, string methodName, params object[] args)
        {
            #region Validation

            if (!s_initialized)
                InitializePublishers();

            #endregion

            if (additionalInfo == null)
                additionalInfo = new NameValueCollection();

            try
            {
                string formatMessage = FormatMessage(message, args);
                foreach (ILoggerPublisher loggerHandler in Publishers)
                {
                    loggerHandler.Publish(category, formatMessage, application, module, methodName, additionalInfo);
                }

                // Inside the try, so a Win32Exception from a publisher skips the trace copy and
                // the catch below writes the raw message instead.
                if (s_traceLogOutput)
                {
                    TraceWriter.WriteTrace(category, formatMessage, module, methodName);
                }
            }
            catch (Win32Exception exc)
            {
                // Publishing the original exception caused an exc. Reasons could be
                // that the log isn't accessible or the log message couldn't be formatted.

                // Publish the additional exception which was raised by publishing the original exception first
                PublishInternalException(exc);

                // Write the original exception to a stream (only used if the logger could not write to the event log, or the EventLog is switched off)
                TraceWriter.WriteTrace(LogCategory.Info, "Original message was: \r\n\t" + message, module, methodName);
            }
        }

        private static void Publish(ILogEntry logEntry)
        {
            #region Validation

            if (!s_initialized)
                InitializePublishers();

            #endregion

            try
            {
                // The entry is rendered once per culture, then sent to every publisher that wants
                // that culture.
                foreach (var culture in s_publishersByCulture.Keys)
                {
                    var message = logEntry.ToString(culture);

                    foreach (var publisher in s_publishersByCulture[culture])
                    {
                        publisher.Publish(
                            logEntry.Category,
                            message,
                            logEntry.Context.Application,
                            logEntry.Context.Module,
                            logEntry.Context.Method,
                            logEntry.AdditionalInfo
                            );
                    }
                }
            }
            catch (Win32Exception exc)
            {
                // Publishing the original exception caused an exc. Reasons could be
                // that the log isn't accessible or the log message couldn't be formatted.

                // Publish the additional exception which was raised by publishing the original exception first
                PublishInternalException(exc);

                // Swallowed so that a failure in the fallback cannot hide the first error.
                try
                {
                    // Write the original exception to a stream (only used if the logger could not write to the event log, or the EventLog is switched off)
                    TraceWriter.WriteTrace(LogCategory.Info, "Original message was: \r\n\t" + logEntry.ToString(CultureInfo.InvariantCulture), logEntry.Context.Module, logEntry.Context.Method);
                }
                catch (Exception)
                {
                }
            }

            if (s_traceLogOutput)
            {
                try
                {
                    TraceWriter.WriteTrace(logEntry.Category, logEntry.ToString(CultureInfo.InvariantCulture), logEntry.Context.Module, logEntry.Context.Method);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns the calling method with file and line number in the format "type.method() in file:line number"
        /// </summary>
        /// <returns>
        /// Returns the calling method and file and line number of the calling method
        /// </returns>
        private static string GetCallingMethodString()
        {
            // Frame 0 is this method and frame 1 the public Logger method, so frame 2 is the code
            // that called the logger. This only holds when the public method calls here directly
            // and neither is inlined.
            var skipFrames = 2;
            var st = new StackTrace(true);
            var sf = st.GetFrame(skipFrames);
            if (sf == null)
            {
                // Without debug symbols, GetFileName returns null and the line is 0, so the text
                // ends in " in :line 0".
                return "[ No location available due to JIT optimization and method inlining ]";
            }
            var method = sf.GetMethod();
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0}.{1}() in {2}:line {3}",
                method.DeclaringType?.FullName,
                method.Name,
                Path.GetFileName(sf.GetFileName()),
                sf.GetFileLineNumber().ToString(CultureInfo.InvariantCulture));
        }

        private static string CreateMethodString(string fileName, long lineNumber)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0}:line {1}",
                fileName, lineNumber);
        }

        private static string FormatMessage(string message, params object[] args)
        {
            try
            {
                // Args are inserted with the invariant culture, so numbers and dates do not depend
                // on the thread culture.
                return string.Format(
                    CultureInfo.InvariantCulture,
                    message, args);
            }
            catch (FormatException exc)
            {
                var sb = new StringBuilder();
                // A null argument in args is written as empty quotes.
                foreach (var a in args)
                {
                    // Each argument is put in quotes, e.g. args 5 and "x" give "'5' 'x' ".
                    sb.AppendFormat("'{0}' ", a);
                }

                return string.Format(
                    "<FormatException: {0}>\nOriginal message: '{1}'\nArguments: ({2})",
                    exc.Message, message, sb.ToString());
            }
        }

        private static bool InitializePublishers()
        {
            ReadConfigSettings();

            // The default publisher is used only when configuration produced no working publisher.
            if (s_publishers.Count == 0)  // If no reference to the log file is passed in the config file,
            {
                // create the default publisher, falling back to an EventLoggerPublisher.
                ILoggerPublisher publisher = new CfwLoggerPublisher();
                if (!publisher.InitializePublisher())
                {
                    publisher = new EventLoggerPublisher();
                    if (!publisher.InitializePublisher())
                    {
                        // s_initialized stays false, so the next call tries the whole setup again,
                        // configuration included.
                        return false;
                    }
                }

                publisher.Name = "Default";

                s_publishers.Add(publisher);

                // The default publisher is filed under its own target culture, or the invariant
                // culture if it is not culture-aware.
                var culture = publisher is INLSLoggerPublisher
                    ? ((INLSLoggerPublisher)publisher).TargetCulture
                    : CultureInfo.InvariantCulture;

                List<ILoggerPublisher> publishers;
                if (!s_publishersByCulture.TryGetValue(culture, out publishers))
                {
                    publishers = new List<ILoggerPublisher>();
                    s_publishersByCulture.Add(culture, publishers);
                }

                publishers.Add(publisher);
            }

            // Set even when configuration failed, so a broken configuration is not read again.
            s_initialized = true;

            return true;
        }

        private static void ReadConfigSettings()
        {
            LoggerSettings settings = null;

            #region Read the app.config file

            try
            {
                // A missing "logger" section gives null and a section of another type gives
                // InvalidCastException; both leave the publishers empty so the default applies.
                settings = (LoggerSettings)ConfigurationManager.GetSection("logger");
            }
            catch (ConfigurationException exc)
            {
                TraceWriter.WriteTrace(exc, "Exception while reading app.config file", "Logger.cs", "ReadConfigSettings");
                return;
            }
            catch (InvalidCastException exc)
            {
                TraceWriter.WriteTrace(exc, "Exception while casting LoggerSettings", "Logger.cs", "ReadConfigSettings");
                return;
            }

            if (settings == null)
                return;

            #endregion

            #region Process Handler Childs

            if (settings.Publishers != null && settings.Publishers.Count > 0)
            {
                foreach (PublisherSettings pSettings in settings.Publishers)
                {
                    try
                    {
                        #region Create Instance

                        // Every failure while loading, creating or initializing one publisher is
                        // traced and skipped, so the others still load.
                        ObjectHandle objectHandle = Activator.CreateInstance(pSettings.AssemblyName, pSettings.TypeName);

                        if (objectHandle != null)
                        {
                            ILoggerPublisher publisher = objectHandle.Unwrap() as ILoggerPublisher;

                            if (publisher != null)
                            {
                                // A publisher that fails to initialize is dropped without a trace.
                                if (publisher.InitializePublisher())
                                {
                                    if (!string.IsNullOrEmpty(pSettings.Name))
                                        publisher.Name = pSettings.Name;

                                    publisher.LogCategoryFilter = pSettings.LogCategoryFilter;

                                    s_publishers.Add(publisher);

                                    // The configured culture is used as the grouping key for every
                                    // publisher; only culture-aware ones are also told it.
                                    CultureInfo culture = pSettings.TargetCulture;
                                    if (publisher is INLSLoggerPublisher)
                                    {
                                        ((INLSLoggerPublisher)publisher).TargetCulture = culture;
                                    }

                                    List<ILoggerPublisher> publishers;
                                    if (!s_publishersByCulture.TryGetValue(culture, out publishers))
                                    {
                                        publishers = new List<ILoggerPublisher>();
                                        s_publishersByCulture.Add(culture, publishers);
                                    }

                                    publishers.Add(publisher);
                                }
                            }
                        }
                        #endregion

                    }
                    catch (Exception exc)
                    {
                        TraceWriter.WriteTrace(
                            exc,
                            "Exception while instantiating LoggerPublisher",
                            "Logger.cs",
                            "ReadConfigSettings()");
                    }
                }
            }
            #endregion

            #region Add trace file to listeners, if in configuration

            string traceFileName = settings.TraceFileName;

            if (!string.IsNullOrEmpty(traceFileName))
            {
                // Trace files are added on every configuration read; a read after a failed setup
                // adds another listener.
                TraceWriter.AddTraceListener(new DorsavelTextWriterTraceListener(traceFileName, nameof(DorsavelTextWriterTraceListener), settings.NewTraceFile));
            }

            #endregion
        }

        #endregion Support Methods
    }
}
