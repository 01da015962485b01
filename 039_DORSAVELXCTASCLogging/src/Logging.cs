using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using DORSAVEL.XCT.GUI.Tabbing;
using Microsoft.Win32;
using SolrolinLogger = Dorsavel.Base.Shared.Logger;
using XamlMessageType = DORSAVEL.XCT.GUI.Tabbing.XctMessageType;

namespace DORSAVEL.XCT.ASC.Logging
{
    /// <summary>
    /// This class collects application logging information.
    /// </summary>
    public class Logging : ILogging
    {
        private readonly IApplicationLog _applicationLog;
        private readonly IErrorWarningList _errorWarningList;
        private static bool cfwInitialized = false;
        /// <summary>
        /// Static, so SuppressLogging on one instance silences every instance.
        /// </summary>
        private static bool suppressLogging = false;
        private static bool suppressInfoLogging = false;
        private List<string> loggingBuffer;

        /// <summary>
        /// Constructor
        /// </summary>
        public Logging()
        {
            loggingBuffer = new List<string>();
            _applicationLog = FunctionLibrary.SAFWrapping.SAFWrapperProvider.New<IApplicationLog>("XCT.GUI.ApplicationLogControl");
            _errorWarningList = FunctionLibrary.SAFWrapping.SAFWrapperProvider.New<IErrorWarningList>("XCT.GUI.ErrorWarningListControl");

            // The handler keeps this instance reachable from CategoryManager, and nothing shown
            // unsubscribes it.
            FunctionLibrary.CategoryManager.CategoryActivated += OnCategoryActivated;

            // Culture setup and the version trace entry run once for all instances; the static
            // flag is reset only by a finalizer, so the next instance created after that repeats
            // both.
            if (!cfwInitialized)
            {
                FunctionLibrary.ResourceInfoProvider.CurrentCulture = FunctionLibrary.DorsavelGeneralDll.TranslateLanguage(FunctionLibrary.DorsavelGeneralDll.GetApplicationLanguage());
                cfwInitialized = true;

                // log cfw tool info
                string versionStr = string.Format("ETK Tools {0}", FunctionLibrary.DorsavelGeneralDll.GetDriversAndToolsVersion());

                // This goes through AddEntry, so it is skipped while suppression is on and still
                // marks cfwInitialized as set.
                AddEntry(versionStr, LoggingLevel.Trace);
            }
        }

        private void OnCategoryActivated(FunctionLibrary.Categories category)
        {
            // Switching category removes that category's old errors and warnings before new ones
            // are collected.
            _errorWarningList.ClearCategory(category);
        }

        // Destructor
        ~Logging()
        {
            // A finalizer on any instance clears the shared flag, so file logging stops for every
            // other instance until a new one is constructed.
            cfwInitialized = false;
        }

        /// <summary>
        /// Raised when an error message has been logged from a resource entry.
        /// </summary>
        public event EventHandler OnErrorMessageLogged;

        /// <summary>
        /// Calling this method disables logging actions.
        /// </summary>
        public void SuppressLogging()
        {
            suppressLogging = true;
        }

        /// <summary>
        /// Calling this method resumes logging actions.
        /// </summary>
        public void EnableLogging()
        {
            suppressLogging = false;
        }

        /// <summary>
        /// Add an entry.
        /// </summary>
        /// <param name="e">exception</param>
        public void AddEntry(Exception e)
        {
            if (suppressLogging)
                return;

            AddEntryInternal(e.Message, LoggingLevel.Error, true);
        }

        /// <summary>
        /// Add an entry.
        /// </summary>
        /// <param name="msg">log message</param>
        /// <param name="level">logging severity level</param>
        public void AddEntry(string msg, LoggingLevel level)
        {
            if (suppressLogging)
                return;

            AddEntryInternal(msg, level, true);
        }

        /// <summary>
        /// Internal command to add an entry to the application log.
        /// </summary>
        /// <param name="msg">log message</param>
        /// <param name="level">logging severity level</param>
        /// <param name="addCfwLog">switch for adding the entry also to the CFW log file; false, if AddEntry() is called by AddResourceEntry() to avoid double logging</param>
        private void AddEntryInternal(string msg, LoggingLevel level, bool addCfwLog)
        {
            // Trace entries count with Info here, so the suppression flag drops both levels, while
            // warnings, errors and timeouts always pass.
            bool isInfoErrorLevel = level == LoggingLevel.Info || level == LoggingLevel.Trace;
            if (suppressInfoLogging && isInfoErrorLevel)
                return;

            if (string.IsNullOrWhiteSpace(msg))
                return;

            // Msg already logged - skip
            if (loggingBuffer.Contains(msg))
                return;
            else if (loggingBuffer.Count == 0)
                FunctionLibrary.CategoryManager.StartLoggingSession();

            loggingBuffer.Add(msg);
            _applicationLog.AddEntry(msg, GetMessageType(level));

            // Errors, warnings and timeouts reach the per-category list only while a category is
            // active; with None they go to the application log alone, and Info and Trace never
            // reach that list.
            FunctionLibrary.Categories category = FunctionLibrary.CategoryManager.ActiveCategory;
            if (category != FunctionLibrary.Categories.None)
            {
                if (level == LoggingLevel.Error)
                    _errorWarningList.AddError(msg, category);
                else if (level == LoggingLevel.Warning)
                    _errorWarningList.AddWarning(msg, category);
                else if (level == LoggingLevel.Timeout)
                    _errorWarningList.AddDownloadError(msg, category);
            }

            if (addCfwLog)
            {
                // Log message might contain "{" and "}" which has to be replaced by "{{" and "}}" because the API cfLog... has internally String.Format... with the parameter "message" so it leads to error log entries if, e.g., "foo {0432} bar" is logged
                string messageWithEscapedBrackets = msg.Replace("{", "{{");
                messageWithEscapedBrackets = messageWithEscapedBrackets.Replace("}", "}}");
                this.AddCfwLogEntry(messageWithEscapedBrackets, level);
            }

            return;
        }

        private static XamlMessageType GetMessageType(LoggingLevel level)
        {
            switch (level)
            {
                case LoggingLevel.Trace:
                    return XamlMessageType.Debug;
                case LoggingLevel.Info:
                    return XamlMessageType.Info;
                case LoggingLevel.Warning:
                    return XamlMessageType.Warn;
                case LoggingLevel.Timeout:
                    return XamlMessageType.Timeout;
                case LoggingLevel.Error:
                    return XamlMessageType.Error;
                default:
                    return XamlMessageType.Info;
            }
        }

        /// <summary>
        /// Gets the resource string of the ressource specified by 'resourceID'.
        /// </summary>
        /// <param name="resourceID">Key defined in the resource file e.g. "LoggingLogFileCreated"</param>
        /// <param name="arguments">Optional parameters which a format string would require </param>
        /// <returns>The resource string defined by 'resourceID' or an empty string if resource key is not found.</returns>
        public string LoadResourceEntry(string resourceID, params object[] arguments)
        {
            // GetCallingAssembly must be evaluated in this public overload, so resources are
            // looked up in the caller's assembly and not in this one.
            return LoadResourceEntry(resourceID, Assembly.GetCallingAssembly(), arguments);
        }

        private static string LoadResourceEntry(string resourceID, Assembly assembly, params object[] arguments)
        {
            string root = FunctionLibrary.ResourceInfoProvider.GetStringResourceRootName(assembly);
            if (string.IsNullOrEmpty(root))
                return string.Empty;

            string name = FunctionLibrary.ResourceInfoProvider.GetResourceString(assembly, root, resourceID);
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            // Throws FormatException when the resource's placeholders need more arguments than
            // were given.
            return string.Format(name, arguments);
        }

        /// <summary>
        /// Add an entry.
        /// </summary>
        /// <param name="resourceID">resource id to log</param>
        /// <param name="level"> logging severity level</param>
        /// <param name="arguments"> optional arguments</param>
        public void AddResourceEntry(string resourceID, LoggingLevel level, params object[] arguments)
        {
            if (suppressLogging)
                return;

            Assembly callingAssembly = Assembly.GetCallingAssembly();

            // "GUI representation": Get the string to be shown in the application log/result view being presented to the user
            string loggingString = LoadResourceEntry(resourceID, callingAssembly, arguments);

            if (String.IsNullOrEmpty(loggingString))
            {
                // A missing resource becomes a fixed Trace entry, so info suppression can hide it,
                // and duplicate detection lets it appear only once per session.
                this.AddEntryInternal("Logging Message Not Found!", LoggingLevel.Trace, true);
                return;
            }

            // The file logger is skipped here because the default-language text is written to it
            // below, so each message lands in the file exactly once.
            this.AddEntryInternal(loggingString, level, false);

            // "CFW/File representation": Get the default language GUI representation of the message for the CFW log file (e.g. this is required to have all entries in the same language in the CFW log)
            string rootName = FunctionLibrary.ResourceInfoProvider.GetStringResourceRootName(callingAssembly);
            // The file always gets the default-language text, whatever the GUI language is. This
            // text is not brace-escaped, so it reaches the file logger as the formatted result.
            loggingString = string.Format(FunctionLibrary.ResourceInfoProvider.GetDefaultResourceString(callingAssembly, rootName, resourceID), arguments);
            this.AddCfwLogEntry(loggingString, level);

            // The event fires even when the GUI entry was dropped as a duplicate, because the file
            // write and the event sit outside AddEntryInternal's early returns.
            if (level == LoggingLevel.Error)
            {
                if (OnErrorMessageLogged != null)
                    OnErrorMessageLogged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Write log entry into CFW log file/window.
        /// </summary>
        /// <param name="message">Message to log (can contain "{" and "}"; each instance has to be handled as "{{"and "}}" by the caller before)</param>
        /// <param name="level">Severity level of the message</param>
        public void AddCfwLogEntry(string message, LoggingLevel level)
        {
            // Until the constructor has set up the culture, file entries are dropped silently.
            if (cfwInitialized)
            {
                switch (level)
                {
                    case LoggingLevel.Error:
                        SolrolinLogger.LogError(message);
                        break;

                    case LoggingLevel.Warning:
                        SolrolinLogger.LogWarning(message);
                        break;

                    case LoggingLevel.Info:
                    case LoggingLevel.Trace:
                    case LoggingLevel.Timeout:
                        SolrolinLogger.LogInfo(message);
                        break;

                    // Levels not listed here are written to neither the file nor a fallback.
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Clears logging buffer
        /// </summary>
        public void ClearLoggingBuffer()
        {
            if (loggingBuffer.Count > 0)
            {
                loggingBuffer.Clear();
                FunctionLibrary.CategoryManager.EndLoggingSession();
            }
        }

        /// <summary>
        /// Clears error and warning list
        /// </summary>
        public void ClearErrorAndWarningsList()
        {
            _errorWarningList.Clear();
        }

        /// <summary>
        /// In non-DEBUG builds the compiler removes all calls to this method, so
        /// suppressInfoLogging stays false there.
        /// </summary>
        [Conditional("DEBUG")]
        private void DetermineInfoLoggingSuppression()
        {
            try
            {
                // A missing key throws a NullReferenceException; the catch turns it into "not
                // suppressed".
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("DORSAVEL").OpenSubKey("ETKTools");
                string val = key.GetValue("SuppressInfoLogging", 0).ToString();
                suppressInfoLogging = (val == "1");
            }
            catch (Exception)
            {
                suppressInfoLogging = false;
            }
        }
    }
}
