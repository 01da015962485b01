/*
 * Formats log entries, with or without an exception chain, into one text block and writes it to
 * the Windows event log through the static EventLog API, using the application name passed to
 * Publish as the event source. Each Publish call drops entries whose category value exceeds
 * LogCategoryFilter, stores the application name in _applicationName, registers that source under
 * the shared log name if needed, builds the text and hands it to WriteToLog. WriteToLog reads the
 * same _applicationName, so the field must be set before both calls. When a write fails with a
 * Win32Exception, the whole log is cleared, the entry is written again and OnClearedEventLog
 * subscribers are notified. The static registry helpers open the log's keys under
 * HKEY_LOCAL_MACHINE.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Text;
using Microsoft.Win32;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// EventLogger
    /// </summary>
    public partial class EventLoggerPublisher : ILoggerPublisher
    {
        #region Fields

        // Size of the application event log in bytes
        private const string c_eventLogRegKey = @"System\CurrentControlSet\Services\EventLog\{0}";
        /// <summary>
        /// Registry value under the log's key that holds the maximum log size; AdjustLogSettings
        /// reads it and may raise it.
        /// </summary>
        private const string c_maxSizeRegKey = @"MaxSize";
        /// <summary>
        /// Target size for MaxSize: 0x02000000 is 33,554,432 bytes. AdjustLogSettings only raises
        /// the registry value to this and never lowers it.
        /// </summary>
        private const int c_eventLogMaxSize = 0x02000000;

        /// <summary>
        /// Static, so one log name is shared by every instance: VerifyValidSource registers new
        /// sources under it, WriteToLog clears it on failure, and the registry helpers build their
        /// key paths from it.
        /// </summary>
        private static string _logName = "DORSAVEL";

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventLoggerPublisher"/> class.
        /// </summary>
        public EventLoggerPublisher()
        {
            // The name defaults to the full type name and the filter starts at TraceLoop; Logger
            // replaces the name, and for configured publishers also the filter, after
            // construction.
            Name = GetType().ToString();
            LogCategoryFilter = LogCategory.TraceLoop;
        }

        #endregion

        #region ILogger Members

        /// <summary>
        /// Initializes the logger.
        /// </summary>
        /// <returns>
        /// Result of the initializtation.
        /// </returns>
        public bool InitializePublisher()
        {
            // Needs no setup, so it reports success unconditionally; Logger relies on this when it
            // falls back to this publisher after the default one fails to initialize.
            return true;
        }

        /// <summary>
        /// Publishes error messages to the log file.
        /// </summary>
        /// <param name="category">The logging category.</param>
        /// <param name="exception">The <see cref="Exception" /> object to be logged.</param>
        /// <param name="message">An additional message provided by the caller.</param>
        /// <param name="application">Application name to log.</param>
        /// <param name="module">Module name to log.</param>
        /// <param name="methodName">The method name to log.</param>
        /// <param name="additionalInfo">Other Information.</param>
        /// <exception cref="ArgumentNullException">
        /// ex, message, module, application or methodName are NULL.
        /// </exception>
        public void Publish(LogCategory category, Exception exception, string message, string application, string module,
            string methodName, NameValueCollection additionalInfo)
        {
            // All text arguments are required, though empty strings are accepted; only
            // additionalInfo may be null.
            if (exception == null)
                throw new ArgumentNullException("exception");
            if (message == null)
                throw new ArgumentNullException("message");
            if (application == null)
                throw new ArgumentNullException("application");
            if (module == null)
                throw new ArgumentNullException("module");
            if (methodName == null)
                throw new ArgumentNullException("methodName");

            // Filtering runs after validation, so null arguments throw even for a category that
            // would be discarded. A category passes when its enum value is less than or equal to
            // the filter.
            if (category > LogCategoryFilter)
                return;

            // Must be set before VerifyValidSource and WriteToLog, because both read this field as
            // the event source name.
            _applicationName = application;

            // Creates the event source on first use; a SecurityException from that escapes here,
            // before any text is built.
            VerifyValidSource();

            StringBuilder sMessage = new StringBuilder();

            // An empty module is left out; otherwise the text starts with the module in angle
            // brackets, e.g. <Orders> followed by a line break.
            if (module.Length > 0)
                sMessage.AppendFormat("<{0}>{1}", module, NEWLINE);

            if ((message != null) && (message.Length > 0))
                sMessage.AppendFormat("{0}{1}", message, NEWLINE);

            if (exception != null)
                sMessage.AppendFormat("{0}{1}", exception.Message, NEWLINE);

            if ((methodName != null) && (methodName.Length > 0))
                sMessage.AppendFormat("{1}Method: {0}{1}", methodName, NEWLINE);
            if (additionalInfo != null)
            {
                // Appends a line break, the heading, another line break and the asterisk
                // separator, then each key and value on its own line. This section appears even
                // when the collection is empty. Get returns all values of a key joined by commas.
                sMessage.AppendFormat("{0}Additional Information: {0}{1}", NEWLINE, TEXT_SEPARATOR);

                foreach (string key in additionalInfo)
                {
                    sMessage.AppendFormat("{0}{1}: {2}", NEWLINE, key, additionalInfo.Get(key));
                }
            }

            #region Exception Loop

            // Walks the exception and its InnerException chain, numbering them from 1: an
            // exception wrapping one inner exception produces the sections Exception No. 1 and
            // Exception No. 2.
            Exception currentEx = exception;
            int iIndex = 1;

            if (exception == null)
            {
                sMessage.AppendFormat("{0}{0}No Exception object has been provided.{0}", NEWLINE);
            }
            else
            {
                do
                {
                    sMessage.AppendFormat(
                        CultureInfo.InvariantCulture,
                        "{0}{0}Exception No. {1}{0}{2}",
                        NEWLINE,
                        iIndex.ToString(CultureInfo.InvariantCulture),
                        TEXT_SEPARATOR);

                    sMessage.AppendFormat(
                        CultureInfo.InvariantCulture,
                        "{0}Type: {1}",
                        NEWLINE,
                        currentEx.GetType().FullName);

                    // Every public property of the runtime type that has a non-null value is
                    // listed by name, so derived exception types add their own properties.
                    // InnerException is left out because the loop visits it next, and StackTrace
                    // because it is printed as its own block below.
                    foreach (PropertyInfo pInfo in currentEx.GetType().GetProperties())
                    {
                        if ((pInfo.Name != "InnerException") && (pInfo.Name != "StackTrace") &&
                            (pInfo.GetValue(currentEx, null) != null))
                        {
                            if (pInfo.Name == "AdditionalInformation")
                            {
                                if (pInfo.GetValue(currentEx, null) != null)
                                {
                                    // Expects a property named AdditionalInformation to hold a
                                    // NameValueCollection; any other type makes this cast throw
                                    // InvalidCastException out of Publish.
                                    NameValueCollection info = (NameValueCollection)pInfo.GetValue(currentEx, null);

                                    // An empty collection writes nothing, not even the heading;
                                    // entries are read by index, so a key with several values
                                    // prints them as one comma-joined value.
                                    if (info.Count > 0)
                                    {
                                        sMessage.AppendFormat(
                                            CultureInfo.InvariantCulture,
                                            "{0}AdditionalInformation:",
                                            NEWLINE);

                                        for (int i = 0; i < info.Count; i++)
                                        {
                                            sMessage.AppendFormat(
                                                CultureInfo.InvariantCulture,
                                                "{0}{1}: {2}",
                                                NEWLINE,
                                                info.GetKey(i),
                                                info[i]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The value is formatted with the invariant culture, giving lines
                                // such as Source: OrdersService.
                                sMessage.AppendFormat(
                                    CultureInfo.InvariantCulture,
                                    "{0}{1}: {2}",
                                    NEWLINE,
                                    pInfo.Name,
                                    pInfo.GetValue(currentEx, null));
                            }
                        }
                    }

                    // The stack trace is null for an exception that was never thrown, and then
                    // this block is skipped.
                    if (currentEx.StackTrace != null)
                    {
                        sMessage.AppendFormat(
                            CultureInfo.InvariantCulture,
                            "{0}{0}StackTrace Information{0}",
                            NEWLINE);
                        sMessage.Append(currentEx.StackTrace);
                    }

                    currentEx = currentEx.InnerException;
                    iIndex++;
                }
                while (currentEx != null);
            }

            #endregion

            // Exception entries are always written as Error, whatever their category; the category
            // only decides whether they pass the filter.
            EventLogEntryType etype = EventLogEntryType.Error;

            // Event id and category are both 0 for every entry.
            WriteToLog(sMessage.ToString(), etype, 0, 0);
        }

        /// <summary>
        /// Publishes the specified category.
        /// </summary>
        /// <param name="category">The logging category.</param>
        /// <param name="message">An additional message provided by the caller.</param>
        /// <param name="application">Application name to log.</param>
        /// <param name="module">Module name to log.</param>
        /// <param name="methodName">The method name to log.</param>
        /// <param name="additionalInfo">Other Information.</param>
        /// <exception cref="ArgumentNullException">
        /// message, module, application or methodName are NULL.
        /// </exception>
        public void Publish(LogCategory category, string message, string application, string module, string methodName,
                            NameValueCollection additionalInfo)
        {
            // Same validation and filtering as the exception overload, but here the module header
            // and message are always written, even when they are empty.
            if (message == null)
                throw new ArgumentNullException("message");
            if (application == null)
                throw new ArgumentNullException("application");
            if (module == null)
                throw new ArgumentNullException("module");
            if (methodName == null)
                throw new ArgumentNullException("methodName");

            if (category > LogCategoryFilter)
                return;

            _applicationName = application;

            VerifyValidSource();

            StringBuilder sMessage = new StringBuilder();

            // For module Orders and message Saved the text starts with <Orders>, a line break,
            // Saved, and another line break.
            sMessage.AppendFormat(
                "<{0}>{1}{2}{1}",
                module,
                NEWLINE,
                message);

            if ((methodName != null) && (methodName.Length > 0))
                sMessage.AppendFormat("{1}Method: {0}{1}", methodName, NEWLINE);

            // Unlike the exception overload, an empty collection is skipped, and the separator
            // comes before the heading.
            if ((additionalInfo != null) && (additionalInfo.Count > 0))
            {
                sMessage.AppendFormat("{0}{1}{0}Additional Info:", NEWLINE, TEXT_SEPARATOR);
                foreach (string key in additionalInfo)
                {
                    sMessage.AppendFormat("{0}{1}: {2}", NEWLINE, key, additionalInfo.Get(key));
                }
            }

            EventLogEntryType etype;

            // Only Error and Warning keep their own entry type; every other category is written as
            // Information.
            switch (category)
            {
                case LogCategory.Error:
                    etype = EventLogEntryType.Error;
                    break;
                case LogCategory.Warning:
                    etype = EventLogEntryType.Warning;
                    break;
                default:
                    etype = EventLogEntryType.Information;
                    break;
            }

            WriteToLog(sMessage.ToString(), etype, 0, 0);
        }

        #endregion

        #region LoggerPublisher Members

        /// <summary>
        /// The static WriteEntry uses _applicationName as the source, so the entry lands in
        /// whichever log that source is registered to.
        /// </summary>
        private void WriteToLog(string sEntry, EventLogEntryType type, int eventId, short category)
        {
            // Writes a log entry to event source specified in EventLogger constructor. If this event source has not been registered
            // in Registry then SecurityException will be thrown.
            try
            {
                EventLog.WriteEntry(_applicationName, sEntry, type, eventId, category);
            }
            catch (SecurityException exc)
            {
                // Traces the failure and rethrows, so a SecurityException reaches the caller of
                // Publish.
                TraceWriter.WriteTrace(exc,
                    string.Format(CultureInfo.InvariantCulture, "Security exception while writing to event source {0}", _applicationName),
                    Assembly.GetExecutingAssembly().GetName().Name,
                    "Dorsavel.Shared.Logger.WriteToLog()");
                throw;
            }
            catch (Win32Exception ex)
            {
                TraceWriter.WriteTrace(ex,
                    string.Format(CultureInfo.InvariantCulture, "Exception while writing to event source {0}", _applicationName),
                    Assembly.GetExecutingAssembly().GetName().Name,
                    "Dorsavel.Shared.EventLoggerPublisher.WriteToLog()");

                // perhaps the event log was full
                var objEventLog = new EventLog(_logName);
                // Clear removes every entry in the log named by _logName, from all sources, not
                // just this one. It runs before the retry so that a full log has room for the
                // entry.
                objEventLog.Clear();

                // This is the only retry: if this write also fails, its exception propagates out
                // of the catch block and the cleared event is not fired.
                EventLog.WriteEntry(_applicationName, sEntry, type, eventId, category);

                // Subscribers are notified only after the retried write has succeeded.
                FireEventLogClearedEvent();
            }
        }

        /// <summary>
        /// Line terminator of the current platform, placed between every part of the formatted
        /// text.
        /// </summary>
        private readonly String NEWLINE = System.Environment.NewLine;
        /// <summary>
        /// Placeholder until a Publish call sets it; afterwards it holds the application of the
        /// most recent call on this instance.
        /// </summary>
        private string _applicationName = "ToBeOverwrittenByMethod";

        /// <summary>
        /// Registers the event log source in Registry.
        /// </summary>
        private void VerifyValidSource()
        {
            try
            {
                // SourceExists searches all logs, so a source already registered under another log
                // is not created again. WriteToLog then keeps writing to that other log, e.g.
                // after LogName has been changed.
                if (!EventLog.SourceExists(_applicationName))
                {
                    // Registering a source writes to the registry and normally needs
                    // administrative rights; without them a SecurityException is raised.
                    EventLog.CreateEventSource(_applicationName, _logName);

                    TraceWriter.WriteTrace(
                    string.Format(CultureInfo.InvariantCulture, "Event source {0}/{1} created.", _logName, _applicationName),
                        Assembly.GetExecutingAssembly().GetName().Name,
                        "Dorsavel.Shared.Logger.VerifyValidSource()");
                }
            }
            catch (SecurityException exc)
            {
                TraceWriter.WriteTrace(exc,
                    string.Format(CultureInfo.InvariantCulture,"Security exception while creating event source {0}", _applicationName),
                    Assembly.GetExecutingAssembly().GetName().Name,
                    "Dorsavel.Shared.Logger.VerifyValidSource()");
                // Rethrows after tracing, so Publish stops before it formats the entry.
                throw;
            }
        }

        /// <summary>
        /// Gets the event source reg key.
        /// </summary>
        /// <param name="eventSource">The event source.</param>
        /// <returns></returns>
        private static RegistryKey GetEventSourceRegKey(string eventSource)
        {
            // The assembly and method strings are used only to label trace output.
            string assemblyName= Assembly.GetExecutingAssembly().GetName().Name;
            string method = assemblyName + ".Logger.GetEventSourceRegKey()";

            RegistryKey key = null;

            // Example: with LogName "DORSAVEL" and source "App" this opens
            // System\CurrentControlSet\Services\EventLog\DORSAVEL\App under HKLM.
            string regKey = string.Format(
                CultureInfo.InvariantCulture,
                c_eventLogRegKey,
                _logName) + @"\" + eventSource;

            try
            {
                // Opens the key writable under HKEY_LOCAL_MACHINE; the caller receives the open
                // key and is responsible for disposing it.
                key = Registry.LocalMachine.OpenSubKey(regKey, true);
            }
            catch (SecurityException exc)
            {
                TraceWriter.WriteTrace(
                    exc,
                    "SecurityException while trying to access registry key" + regKey,
                    assemblyName,
                    method);
                // key is still null here, so callers get null both when access is denied and when
                // the key does not exist.
                return key; // SecurityException 
            }

            if (key == null)
            {
                TraceWriter.WriteTrace(
                    "Could not access registry key" + regKey,
                    assemblyName,
                    method);
            }
            // Returns either null or an open key, so callers have to check for null.
            return key;
        }

        /// <summary>
        /// Changes MaxSize value for our service in the Registry, if the max size for the log
        /// is too small to accommodate many messages.
        /// </summary>
        private static void AdjustLogSettings()
        {
            string assemblyName= Assembly.GetExecutingAssembly().GetName().Name;
            string method = assemblyName + ".Logger.AdjustLogSettings()";

            RegistryKey key = null;

            // Targets the log's own key, e.g. System\CurrentControlSet\Services\EventLog\DORSAVEL,
            // not a source key below it.
            string regKey = string.Format(
                CultureInfo.InvariantCulture,
                c_eventLogRegKey,
                _logName);

            try
            {
                key = Registry.LocalMachine.OpenSubKey(regKey, true);
            }
            catch (SecurityException exc)
            {
                TraceWriter.WriteTrace(
                    exc,
                    "SecurityException while trying to access registry key" + regKey,
                    assemblyName,
                    method);
                // Access problems are traced and not rethrown; the size stays unchanged.
                return; // SecurityException 
            }

            if (key == null)
            {
                TraceWriter.WriteTrace(
                    "Could not access registry key" + regKey,
                    assemblyName,
                    method);
                return;
            }

            // Adjust MaxSize
            try
            {
                // A missing MaxSize value reads as 0, so in that case it is always raised.
                var maxSize = Convert.ToInt32(key.GetValue(c_maxSizeRegKey, 0), CultureInfo.InvariantCulture);

                // Only raises the size: a stored 0x80000 is below 0x2000000, so the value becomes
                // 0x2000000 and the trace reads increased from 0x80000 to 0x2000000, while a
                // larger stored value is kept.
                if (c_eventLogMaxSize > maxSize)
                {
                    key.SetValue(c_maxSizeRegKey, c_eventLogMaxSize);
                    TraceWriter.WriteTrace(
                        string.Format(CultureInfo.InvariantCulture, "Max. event log size increased from 0x{0:x} to 0x{1:x}.",
                                      maxSize, c_eventLogMaxSize), assemblyName, method);
                }
            }
            catch (UnauthorizedAccessException exc)
            {
                TraceWriter.WriteTrace(
                    exc, 
                    "UnauthorizedAccessException while trying to read/write registry value MaxSize",
                    assemblyName, method);
            }
            catch(SecurityException exc)
            {
                TraceWriter.WriteTrace(
                    exc,
                    "SecurityException while trying to read/write registry value MaxSize",
                    assemblyName, method);
            }
        }

        #endregion

        #region OnClearedEventLog event

        /// <summary>
        /// Occurs when [on cleared event log].
        /// </summary>
        public event EventHandler OnClearedEventLog;

        /// <summary>
        /// Fires the ClearEventLog event.
        /// </summary>
        private void FireEventLogClearedEvent()
        {
            if (OnClearedEventLog != null)
            {
                // Calls each subscriber in turn with this as the sender and null arguments; a
                // handler that throws stops the remaining ones, and its exception leaves
                // WriteToLog.
                Delegate[] eventDelegates = OnClearedEventLog.GetInvocationList();

                foreach (var del in eventDelegates)
                {
                    ((EventHandler)del)(this, null);
                }
            }
        }
        #endregion

        #region Public property

        /// <summary>
        /// Gets or sets the name of the log.
        /// </summary>
        /// <value>The name of the log.</value>
        public static string LogName
        {
            get { return _logName; }
            // Changing the name affects every instance at once; sources registered earlier stay in
            // their old log.
            set { _logName = value; }
        }

        /// <summary>
        /// Gets or sets the log categoryFilter.
        /// </summary>
        /// <value>The log categoryFilter.</value>
        public LogCategory LogCategoryFilter
        {
            get{return _logCategoryFilter;}
            set{_logCategoryFilter = value;}
        }

        /// <summary>
        /// Gets or sets the name of the publisher.
        /// </summary>
        /// <value>The name of the publisher.</value>
        public string Name
        {
            get{ return _name;}
            set{_name=value;}
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Both Publish overloads drop entries whose category value is above this, and
        /// Logger.IsCategoryEnabled compares against it as well.
        /// </summary>
        private LogCategory _logCategoryFilter;
        private string _name;
        /// <summary>
        /// Marks the start of the additional-information and exception sections in the formatted
        /// text.
        /// </summary>
        private const string TEXT_SEPARATOR = "*********************************************";

        #endregion
    }
}
