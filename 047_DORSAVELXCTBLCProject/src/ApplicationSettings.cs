using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using FunctionLibrary;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{    
    /// <summary>
    /// Keeps key/value settings in memory and writes them to an XML file on Close. Values are
    /// stored as strings.
    /// </summary>
    public class ApplicationSettings : IApplicationSettings
    {
        /// <summary>
        /// Defines the file path of the application's settings
        /// </summary>
        private readonly string _filePath;

        /// <summary>
        /// The Application Settings is valid only if the underlying Xml file could be loaded successfuly.
        /// If there are problems with creating,loading or opening the XML file,then this
        /// will be set to false.
        /// </summary>
        private bool isAccessible;

        private const string SETTINGS_XPATH = "XCTSettings/SettingsItem";
        private const string ROOT_NODE_XML = "<XCTSettings></XCTSettings>";
        private const string ROOT_NODE_NAME = "XCTSettings";
        private const string SETTINGS_NODE_NAME = "SettingsItem";
        private const string EXPORT_TDM_FOR_XCP = "ExportTDMforXCP";
        private const string SHOW_DISCLAIMER = "ShowDisclaimer";
        private const string LOG_UNKNOWN_CONFIG_FEATURES = "LogUnknownConfigFeatures";
        private const string DISPLAY_DYNAMIC_WARNING = "DisplayDynamicDownloadWarning";

        public ApplicationSettings()
            : this(TempFiles.ApplicationSettingsFilePath)
        {

        }

        /// <summary>
        /// Holds the settings for an XCT which is passed to the dll API through the
        /// key and value pair
        /// </summary>
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        /// <summary>
        /// A load failure is logged and not thrown. isAccessible stays false, so getters return
        /// defaults and setters are ignored.
        /// </summary>
        public ApplicationSettings(string filePath)
        {
            try
            {
                _filePath = filePath;
                LoadApplicationSettings();
            }
            catch (Exception exception)
            {
                ServiceProxy.Logging.AddCfwLogEntry(string.Format("Could not load the application settings due to the following reason: {0}", exception.Message), LoggingLevel.ALERT);                
            }
        }

        /// <summary>
        /// Load the application settings parameters.
        /// this populate the class member values
        /// </summary>
        private void LoadApplicationSettings()
        {
            // A missing file is not an error. The settings start empty and the file is created on
            // Close.
            if (File.Exists(_filePath))
            {
                // Load the xml first
                XmlDocument xmlDocument = new XmlDocument();
                // A null resolver keeps the loader from resolving external DTDs or entities.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(_filePath);

                XmlNodeList settingsNodeList = xmlDocument.SelectNodes(SETTINGS_XPATH);

                foreach (XmlNode node in settingsNodeList)
                {
                    //Populate all keyword settings one at a time
                    string key = node.SelectSingleNode("Key").InnerText;
                    string value = node.SelectSingleNode("Value").InnerText;
                    // A duplicate key in the file throws, which leaves the object inaccessible for
                    // the whole session.
                    settings.Add(key, value);
                }

            }

            // Set only after the whole file has been read, so a partial load never counts as
            // accessible.
            isAccessible = true;
        }

        /// <summary>
        /// when enabled A2L keyword is written in the Mdf file to handle XCP on CAN
        /// </summary>
        public bool ExportTDMforXCP
        {
            // The stored text must parse as a boolean. Any other value in the file throws here.
            get { return bool.Parse(GetValue(EXPORT_TDM_FOR_XCP, false)); }
            set { SetValue(EXPORT_TDM_FOR_XCP, value.ToString()); }
        }

        /// <summary>
        /// when enabled does not show the disclaimer to customers.
        /// </summary>
        public bool ShowDisclaimer
        {
            get { return bool.Parse(GetValue(SHOW_DISCLAIMER, true)); }
            set { SetValue(SHOW_DISCLAIMER, value.ToString()); }
        }

        /// <summary>
        /// when enabled in app.config and Xct.exe.config, logs unknown elements in the configuration file.
        /// Default = False, and disabled in the logs
        /// </summary>
        public bool LogUnknownConfigFeatures
        {
            get { return bool.Parse(GetValue(LOG_UNKNOWN_CONFIG_FEATURES, false)); }
            set { SetValue(LOG_UNKNOWN_CONFIG_FEATURES, value.ToString()); }
        }

        /// <summary>
        /// when enabled in the settings page, displays additional warning dialog box during a dynamic change of configurations
        /// </summary>
        public bool DisplayDynamicDownloadWarning
        {
            get { return bool.Parse(GetValue(DISPLAY_DYNAMIC_WARNING, true)); }
            set { SetValue(DISPLAY_DYNAMIC_WARNING, value.ToString()); }
        }

        /// <summary>
        /// Write all the settings to the XML document
        /// called during the closing routines
        /// </summary>
        public void Close()
        {
            // Saving happens at most once, because the object becomes inaccessible after the first
            // Close.
            if (!isAccessible)
            {
                return;
            }

            // create the XML root element
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(ROOT_NODE_XML);

            var rootNode = xmlDocument.SelectSingleNode(ROOT_NODE_NAME);

            foreach (var settingKeyValuePair in settings)
            {
                var settingsNode = xmlDocument.CreateElement(SETTINGS_NODE_NAME);
                rootNode.AppendChild(settingsNode);
                var keyNode = xmlDocument.CreateElement("Key");
                keyNode.InnerText = settingKeyValuePair.Key;
                settingsNode.AppendChild(keyNode);
                var valueNode = xmlDocument.CreateElement("Value");
                valueNode.InnerText = settingKeyValuePair.Value;
                settingsNode.AppendChild(valueNode);
            }

            // The previous file is replaced completely, and defaults that were read are saved too.
            xmlDocument.Save(_filePath);
            //Change the accessibility status of the application settings object
            isAccessible = false;
        }

        /// <summary>
        /// Retrieves the value for the specified setting from within the Application Settings
        /// </summary>
        /// <param name="key">The keyword for which the setting is to be retrieved</param>
        /// <returns>The value corresponding to the keyword</returns>
        public string GetValue(string key, object defaultVal)
        {
            // if application setting is not accessible, return the default value
            if (!isAccessible)
            {
                // defaultVal must not be null, because ToString is called on it.
                return defaultVal.ToString();
            }

            // if settings file doen not contain the key,
            // then add the key with default value and return the default value
            if (!settings.ContainsKey(key))
            {
                // A missing key is stored with its default, so the default is written to the file
                // on Close.
                settings.Add(key, defaultVal.ToString());
                return defaultVal.ToString();
            }

            // return the saved value
            return settings[key];
        }

        /// <summary>
        /// Sets the value of a specified application setting in the Application Settings.
        /// </summary>
        /// <param name="key">The keyword for which the setting is to set.</param>
        /// <param name="value">The value to be assigned</param>
        public void SetValue(string key, string value)
        {
            // if application setting is not accessible, do nothing
            if (!isAccessible) { return; }

            // The setter is a plain insert or overwrite, with no validation of the value text.
            if (!settings.ContainsKey(key))
            {
                settings.Add(key, value);
            }
            else
            {
                settings[key] = value;
            }
        }
    }
}
