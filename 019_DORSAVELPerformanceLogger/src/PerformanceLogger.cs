/*
 * Times named code sections for COM clients. Initialize loads an XML config, validated against an
 * XSD, into a table of permitted ids and their comments. Start and StartWithComment record the
 * current time under an id, and End returns the seconds since then and forgets the id. All state
 * is static, so every instance shares the tables and the active flag. Each public call takes a
 * named system mutex for its whole run. Until an Initialize succeeds with LogActive true, Start
 * returns an empty string and End returns 0.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using DORSAVEL.PerformanceLogger.PerformanceConfigFile;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;

namespace Dorsavel.PerformanceLogger {
    /// <summary>
    /// This is the public interface definierung for a .NET COM registration
    /// </summary>
    [Guid("AEE9BC08-3357-495D-AE8A-F6228E34E6BB"),
        ProgId("Dorsavel.PerformanceLogger.PerformanceLogger.18"),
        ClassInterface(ClassInterfaceType.None),
        ComDefaultInterface(typeof(Dorsavel.PerformanceLogger.COM.IPerformanceLoggerCOMInterface)),
        ComVisible(true)]
    public class PerformanceLogger : Dorsavel.PerformanceLogger.COM.IPerformanceLoggerCOMInterface {
        /// <summary>
        /// These are kept per instance so the validation handler can report the line and position
        /// of the raw text reader.
        /// </summary>
        private XmlReader _xmlReader;
        private XmlTextReader _xmlTextReader;

        // List to store the start time for a performance log point
        static private Dictionary<string, DateTime> _IdToStartTime;

        /// <summary>
        /// A null value means no configuration is loaded, and Initialize uses that to tell a first
        /// load from a repeated one. readConfigFile resets it to null on any failure, so the next
        /// successful Initialize rebuilds both dictionaries. That drops earlier ids and running
        /// measurements, while _isLoggerActive keeps its old value until then.
        /// </summary>
        static private PerformanceLogItems _PerformanceLogItems = null;
        /// <summary>
        /// Maps each id allowed by the config to its comment. Start rejects an id that is missing
        /// here unless it begins with DIALOGID.
        /// </summary>
        static private Dictionary<string, string> _IdToComment;

        // Sync semaphore
        static private readonly Mutex _Mutex = new Mutex(false,"PerformanceLogger_mutex");

        /// <summary>
        /// Copied from LogActive on each successful Initialize. It defaults to false, so Start and
        /// End do nothing before that.
        /// </summary>
        static private bool _isLoggerActive;

        // Prefix for modal dialogs Identifiers.
        private const string DIALOGID = "MODALDIALOG";

        #region Private methodes

        /// <summary>
        /// Works in three stages: read the file, build the schema settings, then deserialize. A
        /// failure in any stage logs it, leaves _PerformanceLogItems null and returns false.
        /// </summary>
        private bool readConfigFile(string ConfigFilePath, string SchemaFilePath) {
            _PerformanceLogItems = new PerformanceLogItems();
            StringReader configFileStringReader;

            // Read content of config file
            try {
                // The whole file is read into a string, so the file is closed before any parsing
                // starts.
                StreamReader configFileStreamReader = new StreamReader(ConfigFilePath);

                // Convert it to a string
                string configFileContent = configFileStreamReader.ReadToEnd();
                configFileStreamReader.Close();

                configFileStringReader = new StringReader(configFileContent);
            } catch (Exception exc) {
                string message = "Failed to read config file: '" + ConfigFilePath + "'";
                Logger.LogException(exc, message);
                _PerformanceLogItems = null;
                return false;
            }

            // Create schema validation
            XmlReaderSettings settings;
            try {
                XmlSchema schema = XmlSchema.Read(new StreamReader(SchemaFilePath), ValidatingReader_ValidationEventHandler);

                settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas.Add(schema);
                settings.ValidationEventHandler += new ValidationEventHandler(ValidatingReader_ValidationEventHandler);
            } catch (Exception exc) {
                Logger.LogException(exc, "Failed to create schema validation");
                _PerformanceLogItems = null;
                return false;
            }

            // Create datamodel
            try {
                _xmlTextReader = new XmlTextReader(configFileStringReader);
                // With no resolver, the reader does not fetch external resources that the document
                // refers to.
                _xmlTextReader.XmlResolver = null;
                _xmlReader = XmlReader.Create(_xmlTextReader, settings);

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(PerformanceLogItems));
                // Because a ValidationEventHandler is attached, schema violations are passed to
                // the handler instead of being thrown. Deserialization goes on after they are
                // logged.
                _PerformanceLogItems = (PerformanceLogItems)xmlSerializer.Deserialize(this._xmlReader);
            } catch (Exception exc) {
                Logger.LogException(exc, "Failed to create data model from XML file");
                _PerformanceLogItems = null;
                return false;
            }
            return true;
        }

        private void ValidatingReader_ValidationEventHandler(object sender, ValidationEventArgs args) {
            string validationMessage = "Line: " + _xmlTextReader.LineNumber.ToString() +
                                       " - Position: " + _xmlTextReader.LinePosition.ToString() + " - " + args.Message;

            Logger.LogError("Error inside the configuration file");
            Logger.LogError(validationMessage);
        }
        #endregion

        #region Public methods

        public bool Initialize(string ConfigFilePath, string SchemaFilePath) {
            _Mutex.WaitOne();
            try {

                bool alreadyInitialized = false;

                // Only the first log call is guarded. If it throws, the config is not read, false
                // is returned and the finally block still releases the mutex.
                try {
                    Logger.LogInfo("Initializing PerformanceLogger with config file:");
                } catch (System.Exception)
                {
                    // Termination likely underway. Just return.
                    return false;
                }
                Logger.LogInfo(ConfigFilePath);
                if (_PerformanceLogItems != null) {
                    Logger.LogInfo("PerformanceLogger has already been initialized new items will be added to existing configuration");
                    // The flag is set when a configuration already exists, so existing ids and
                    // running measurements are kept and only new ids are added.
                    alreadyInitialized = true;
                }

                if (!readConfigFile(ConfigFilePath, SchemaFilePath)) {
                    Logger.LogError("Failed to initialize PerformanceLogger");
                    return false;
                }

                _isLoggerActive = _PerformanceLogItems.LogActive;
                // Item is null when the file has no Item elements, so an empty array stands in for
                // it.
                PerformanceLogItemsItem[] configItems = _PerformanceLogItems.Item ?? new PerformanceLogItemsItem[0];

                if (!alreadyInitialized) {
                    // Only for a first initialization; on later calls the dictionary keeps earlier
                    // entries. A file with no Item elements gives an empty item list.
                    _IdToComment = new Dictionary<string, string>(configItems.Length);
                }
                // Read all Items stored in the config file
                foreach (PerformanceLogItemsItem item in configItems) {
                    // For a duplicate id, the first comment stays. On a repeated Initialize, ids
                    // that are already loaded keep their earlier comments.
                    if (!_IdToComment.ContainsKey(item.Id)) {
                        _IdToComment.Add(item.Id, item.Comment);
                    } else {
                        Logger.LogInfo("Item already exists in configuaration: '" + item.Id + "'");
                    }
                }

                if (!alreadyInitialized) {
                    _IdToStartTime = new Dictionary<string, DateTime>();
                }

                Logger.LogInfo("Performance Logger initialized");
                Logger.LogInfo((_isLoggerActive ? "Performance Logger is active" : "Performance Logger is inactive"));

                return true;
            } finally {
                _Mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// An empty Identifier skips every check and gets a generated id. For example, a start at
        /// some instant returns DateTime.ToBinary of that instant as a decimal string, and the
        /// caller must pass that string to End. A non-empty id needs a loaded config, and it must
        /// be in the config unless it starts with DIALOGID. In those two failure cases, "Save" for
        /// example returns an empty string when it is not in the file.
        /// </summary>
        private static string StartInternal(string Identifier, string comment) {
            string retId;

            _Mutex.WaitOne();
            try {
                if (!_isLoggerActive) {
                    return string.Empty;
                }

                if (Identifier.Length > 0) {
                    if (_IdToComment == null) {
                        Logger.LogError("Performance Logger not initialized");
                        return string.Empty;
                    }

                    // The length test comes first, so Substring never reads past the end of a
                    // short id. Ids shorter than the prefix always go through the config lookup.
                    if (Identifier.Length < DIALOGID.Length || Identifier.Substring(0, DIALOGID.Length).CompareTo(DIALOGID) != 0) {
                        // the comment for Identifier is needed
                        string IdentifierComment;
                        if (!_IdToComment.TryGetValue(Identifier, out IdentifierComment))        {
                            Logger.LogError("Identifier '" + Identifier + "' not part of the config file");
                            return string.Empty;
                        }
                    }
                }

                retId = Identifier;

                DateTime currDateTime = DateTime.Now;
                // Save the start time to calculate the elapese time in the corresponding End() call
                if (_IdToStartTime == null) {
                    _IdToStartTime = new Dictionary<string, DateTime>();
                }
                if (retId == string.Empty) {
                    retId = currDateTime.ToBinary().ToString();
                }
                // The indexer overwrites an existing entry, so calling Start twice with the same
                // id restarts its timing.
                _IdToStartTime[retId] = currDateTime;

                if (string.IsNullOrEmpty(comment)) {
                    Logger.LogInfo(("Id: " + retId));
                } else {
                    Logger.LogInfo(("Id: " + retId + ": " + comment));
                }
                return retId;
            } finally {
                _Mutex.ReleaseMutex();
            }
        }

        public string Start(string Identifier) {
            return StartInternal(Identifier, string.Empty);
        }

        /// <summary>
        /// Returns 0 when logging is inactive, when no start table exists, or when the id was never
        /// started. For example, a Start at 10:00:00.000 and an End at 10:00:01.500 give 1.5. The
        /// logged text replaces a comma with a dot, so locales that use a decimal comma still log
        /// "1.5". The id is removed in both the found and the missing case, so a second End for it
        /// only warns.
        /// </summary>
        public double End(string Identifier) {
            _Mutex.WaitOne();
            try {
                if (!_isLoggerActive) {
                    return 0.0;
                }
                DateTime currDateTime = DateTime.Now;
                DateTime startDateTime;
                double elapsedSeconds = 0.0;

                if (_IdToStartTime == null) {
                    return elapsedSeconds;
                }

                if (_IdToStartTime.TryGetValue(Identifier, out startDateTime)) {
                    // calculate how much seconds passed since the Start() call
                    elapsedSeconds = (currDateTime - startDateTime).TotalSeconds;
                    Logger.LogInfo("Id: " + Identifier + "  Elapsed Time: " + elapsedSeconds.ToString().Replace(",", ".") + " sec");
                }	// The Start() call was not called before using the same Identifier
                else {
                    Logger.LogWarning("Id: " + Identifier + " *** No measurement started *** ");
                }
                // remove Identifier from the list
                _IdToStartTime.Remove(Identifier);

                return elapsedSeconds; // value in seconds
            } finally {
                _Mutex.ReleaseMutex();
            }
        }

        // like Start(), but an additional message is logged
        public string StartWithComment(string Identifier, string Comment) {
            // Shares StartInternal with Start. The only difference is that a non-empty Comment is
            // appended to the logged id.
            return StartInternal(Identifier, Comment);
        }

        #endregion //Public methods
    }
}
