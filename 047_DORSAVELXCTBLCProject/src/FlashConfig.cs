/*
 * Keeps the flash-programming state of one configuration: the flash files the model lists and the
 * key/value metadata expected with them, stored in a sub folder next to the project file.
 * Initialize rebuilds the metadata entries and file list from the model data and hooks the
 * project's save events, so the files are copied into the new folder after a save. Values come
 * from a metadata file through a key=value text scan, and each FlashMetaData entry is then checked
 * against its linked config feature. AfterFlashConfigChanged fires when values are read, cleared
 * or copied in, or when a check changes any entry's error message. Imports check jpl.cfg and
 * driver.bin versions before any file is copied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;
using DORSAVEL.XCT.ASC.Logging;



namespace DORSAVEL.XCT.BLC.Project
{
    #region DORSAVEL.XCT.BLC.Project.FlashConfig Class Definition

    /// <summary>
    /// Holds one configuration's flash state; Initialize fills the fields and
    /// CopyToHardwareConfiguration copies them field by field into another instance.
    /// </summary>
    public class FlashConfig : IFlashConfig
    {
        /// <summary>
        /// Raised after metadata values are read, cleared or copied in, after a cleanup, or when a
        /// plausibility check changes at least one entry's error message; subscribers get plain
        /// EventArgs.
        /// </summary>
        public event EventHandler AfterFlashConfigChanged;

        private IConfiguration configuration;
        private IProject project;
        /// <summary>
        /// Taken from the configuration in Initialize; it is the middle part of the sub folder
        /// name.
        /// </summary>
        private string modelIdentifier;
        /// <summary>
        /// Empty until DetermineSubFolderIdentifier runs, which AbsoluteFlashProgrammingPath
        /// triggers on first access.
        /// </summary>
        private string subFolderIdentifier;
        /// <summary>
        /// Name of the key=value file inside a flash folder; while null, ReadMetaDataFromFile
        /// returns at once.
        /// </summary>
        private string metaDataFile;
        /// <summary>
        /// True only after Initialize found an available flash programming section in the model
        /// data; it gates reading, placeholder creation and removal.
        /// </summary>
        private bool isConfigAvailable;
        /// <summary>
        /// Relative names of the flash files, in model order; copying, deleting, placeholder
        /// creation and the emptiness check all walk this list.
        /// </summary>
        private List<string> filenames = new List<string>();
        /// <summary>
        /// One entry per distinct model key, rebuilt by Initialize and handed out directly by the
        /// MetaData property, so callers hold the live list.
        /// </summary>
        private List<IFlashMetaData> metaData = new List<IFlashMetaData>();

        /// <summary>
        /// Flash folder captured before a save, so that after the project file is renamed or moved
        /// its files can be copied into the folder for the new name.
        /// </summary>
        private string oldFlashProgrammingPath;

        /// <summary>
        /// Initialize runs again on every model change; this flag makes sure the project handlers
        /// are attached only once per instance.
        /// </summary>
        private bool projectEventsRegistered;
        /// <summary>
        /// Set by CreateEmptyFlashConfig so that ReleaseEmptyFlashConfig acts only after
        /// placeholders were made by this instance.
        /// </summary>
        private bool emptyFlashConfigCreated;

        /// <summary>
        /// Only subscribes to model identifier changes; Initialize is not called here, so the lists
        /// stay empty until the first change or an explicit call.
        /// </summary>
        public FlashConfig(IConfiguration configuration)
        {
            this.configuration = configuration;

            configuration.AfterModelIdentifierChanged += ModelIdentifierChangedHandler;
        }

        #region IFlashConfig Member

        /// <summary>
        /// Returns null for an unsaved project. Example: project C:\Work\Line.xproj with model
        /// identifier M1 gives C:\Work\Line.M1.ECU Flashing. Once the sub folder name is set, it is
        /// reused until DetermineSubFolderIdentifier runs again in Initialize or after a save.
        /// </summary>
        public string AbsoluteFlashProgrammingPath
        {
            get
            {
                if (!string.IsNullOrEmpty(configuration.Project.FilePath))
                {
                    if (string.IsNullOrEmpty(subFolderIdentifier))
                    {
                        DetermineSubFolderIdentifier();
                    }
                    return System.IO.Path.Combine(
                        System.IO.Path.GetDirectoryName(configuration.Project.FilePath),
                        subFolderIdentifier);
                }

                return null;
            }
        }

        /// <summary>
        /// False as soon as any entry holds an error message from its last UpdateValidity; an empty
        /// list counts as valid.
        /// </summary>
        public bool Valid
        {
            get
            {
                foreach (IFlashMetaData d in metaData)
                {
                    if (!string.IsNullOrEmpty(d.ErrorMessage))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Availability is reset first, so a model without flash programming leaves IsAvailable
        /// false; in that case the early returns keep the old metadata and file lists as they are.
        /// </summary>
        public void Initialize()
        {
            isConfigAvailable = false;

            IModelData modelData = configuration.ModelData;
            if (modelData == null) return;

            IFlashProgramming modelFlashConfig = modelData.FlashProgramming;
            if (modelFlashConfig == null || !modelFlashConfig.IsAvailable) return;

            isConfigAvailable = true;

            modelIdentifier = configuration.ModelIdentifier;

            // The folder name and the project hooks need a saved project; for an unsaved one the
            // sub folder name is derived later, on first path access.
            if (configuration.Project != null &&
                    !string.IsNullOrEmpty(configuration.Project.FilePath))
            {
                DetermineSubFolderIdentifier();

                if (!projectEventsRegistered)
                {
                    configuration.Project.BeforeSaveProjectEventHandler += BeforeSaveProjectEventHandler;
                    configuration.Project.AfterSaveProjectEventHandler += AfterSaveProjectEventHandler;
                    configuration.Project.Configurations.AfterConfigurationRemoved += AfterConfigurationRemoved;

                    // Kept so the same project object can be unhooked in
                    // AfterConfigurationRemoved.
                    project = configuration.Project;
                    projectEventsRegistered = true;
                }
            }

            // Detaches the old entries from their features before the list is dropped, so
            // discarded entries no longer trigger plausibility checks.
            foreach (IFlashMetaData d in metaData)
            {
                if (d.ConfigFeature != null)
                {
                    d.ConfigFeature.AfterValueChanged -= AfterConfigFeatureValueChanged;
                }
            }
            metaData.Clear();

            foreach (IFlashMetaDataEntry e in modelFlashConfig.MetaData)
            {
                // If the model repeats a key, only its first entry is kept. Every entry starts
                // with an empty value until a metadata file is read.
                if (!ContainsMetaData(e.Key))
                {
                    // Model names are resource keys; the loaded texts are used only in the entry's
                    // error message.
                    string entryName = ServiceProxy.ResourceService.LoadString(e.Name);

                    string featureName = null;
                    // The feature is looked up here only for its display name; the link to the
                    // configuration's live feature is made in OnAfterConfigFeaturesPopulated.
                    DORSAVEL.XCT.BLC.Model.IConfigFeature feature = modelData.ConfigFeatureHandling.GetConfigFeature(e.ConfigFeatureKey);
                    if (feature != null)
                    {
                        featureName = ServiceProxy.ResourceService.LoadString(feature.Name);
                    }

                    FlashMetaData data = new FlashMetaData(configuration, featureName, entryName);
                    data.Key = e.Key;
                    data.Value = "";

                    metaData.Add(data);
                }
            }

            metaDataFile = modelFlashConfig.MetaDataFilename;

            // The list is cleared and refilled from the model each time, so files of a previous
            // model do not remain.
            filenames.Clear();
            foreach (string s in modelFlashConfig.Filenames)
            {
                filenames.Add(s);
            }

            if (configuration != null &&
                configuration.ConfigData != null &&
                configuration.ConfigData.ConfigFeatures != null)
            {
                // Once the configuration's features are populated, entries are linked to them and
                // rechecked.
                configuration.ConfigData.ConfigFeatures.AfterPopulated += OnAfterConfigFeaturesPopulated;
            }
        }

        /// <summary>
        /// Links each model entry of config-feature type to the configuration feature with the same
        /// key, then rechecks all entries. Removing the handler before adding it keeps a single
        /// subscription per feature even when this method runs repeatedly.
        /// </summary>
        void OnAfterConfigFeaturesPopulated(IConfigFeatures features)
        {
            var currentModelData = configuration.ModelData;
            foreach (var item in currentModelData.FlashProgramming.MetaData)
            {
                if (item.Type == MetaDataType.TypeConfigFeature)
                {
                    IConfigFeature feature = GetCorrespondingConfigFeature(features, item);
                    if (feature != null)
                    {
                        GetMetaDataItem(item.Key).ConfigFeature = feature;
                        feature.AfterValueChanged -= AfterConfigFeatureValueChanged;
                        feature.AfterValueChanged += AfterConfigFeatureValueChanged;
                    }
                }
            }

            CheckPlausibility();
        }

        /// <summary>
        /// Linear search by exact, case-sensitive key.
        /// </summary>
        public bool ContainsMetaData(string key)
        {
            return GetMetaDataItem(key) != null;
        }

        /// <summary>
        /// An entry with a null or empty value counts as empty; IsEmpty relies on this.
        /// </summary>
        private bool ContainsEmptyMetaData()
        {
            foreach (IFlashMetaData d in metaData)
            {
                if (string.IsNullOrEmpty(d.Value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Blanks every value and notifies listeners; error messages are left untouched until the
        /// next check.
        /// </summary>
        private void clearMetaDataVlaues()
        {
            foreach (IFlashMetaData d in metaData)
            {
                d.Value = string.Empty;
            }
            if (AfterFlashConfigChanged != null)
            {
                AfterFlashConfigChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Returns the first entry whose key is equal by ordinal comparison, or null.
        /// </summary>
        public IFlashMetaData GetMetaDataItem(string key)
        {
            foreach (IFlashMetaData d in metaData)
            {
                if (d.Key == key)
                {
                    return d;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the configuration's own feature collection by key; returns null when the
        /// configuration, its data or its features are missing, or when no key matches.
        /// </summary>
        private IConfigFeature GetCorrespondingConfigFeature(IConfigFeatures features, IFlashMetaDataEntry entry)
        {
            if (configuration != null &&
                configuration.ConfigData != null &&
                configuration.ConfigData.ConfigFeatures != null)
            {
                foreach (IConfigFeature f in configuration.ConfigData.ConfigFeatures.ConfigFeature)
                {
                    if (f.Key.Equals(entry.ConfigFeatureKey))
                    {
                        return f;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing while the library-wide suppressor has checks switched off. Every entry is
        /// revalidated, not just up to the first change, and at most one event is raised.
        /// </summary>
        public void CheckPlausibility()
        {
            if (!FunctionLibrary.PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            bool modified = false;

            foreach (IFlashMetaData d in metaData)
            {
                if (d.UpdateValidity())
                {
                    modified = true;
                }
            }
            if (modified && AfterFlashConfigChanged != null)
            {
                AfterFlashConfigChanged(this, new EventArgs());
            }
        }

        private void AfterConfigFeatureValueChanged(IConfigFeature sender, EventArgs e)
        {
            CheckPlausibility();
        }

        /// <summary>
        /// Example: project file Plant.xproj and model identifier 4711 give "Plant.4711.ECU
        /// Flashing"; with a null model identifier the middle part is empty.
        /// </summary>
        private void DetermineSubFolderIdentifier()
        {
            subFolderIdentifier = string.Format("{0}.{1}.ECU Flashing",
                Path.GetFileNameWithoutExtension(configuration.Project.FilePath),
                modelIdentifier);
        }

        /// <summary>
        /// Captures the folder for the current project file name before the save can change that
        /// name.
        /// </summary>
        private void BeforeSaveProjectEventHandler(IProject sender, EventArgs e)
        {
            oldFlashProgrammingPath = AbsoluteFlashProgrammingPath;
        }

        /// <summary>
        /// Runs only if the old folder exists. It recomputes the folder name from the saved path
        /// and copies the files there; CopyFlashConfigFiles does nothing when the old and new
        /// folders are the same.
        /// </summary>
        private void AfterSaveProjectEventHandler(IProject sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(oldFlashProgrammingPath) && Directory.Exists(oldFlashProgrammingPath))
            {
                DetermineSubFolderIdentifier();
                CopyFlashConfigFiles(oldFlashProgrammingPath);
            }
        }

        /// <summary>
        /// A model change rebuilds the entries, so values read earlier are dropped.
        /// </summary>
        private void ModelIdentifierChangedHandler(IConfiguration config, System.EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Returns the internal list itself, not a copy.
        /// </summary>
        public IList<IFlashMetaData> MetaData
        {
            get
            {
                return metaData;
            }
        }

        /// <summary>
        /// Returns a new array, so changes to it do not reach the internal list.
        /// </summary>
        public string[] FlashProgrammingFiles
        {
            get
            {
                return filenames.ToArray();
            }
        }

        /// <summary>
        /// Each name is combined with the current project's flash folder, in the order of the list.
        /// </summary>
        public string[] FlashProgrammingFilesAbsolute
        {
            get
            {
                List<string> files = new List<string>();
                string path = AbsoluteFlashProgrammingPath;
                foreach (string s in filenames)
                {
                    files.Add(System.IO.Path.Combine(path, s));
                }
                return files.ToArray();
            }
        }

        public bool IsAvailable
        {
            get
            {
                return isConfigAvailable;
            }
        }

        /// <summary>
        /// True when any value is missing, no files are configured, or any configured file is
        /// absent from the flash folder; false only when all three checks pass.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (ContainsEmptyMetaData() || filenames.Count == 0)
                {
                    return true;
                }

                foreach (string file in filenames)
                {
                    string filename = GetFullFilename(file);

                    if (!File.Exists(filename))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public string SubFolderIdentifier
        {
            get
            {
                return subFolderIdentifier;
            }
        }

        /// <summary>
        /// Imports a flash configuration from a given folder
        /// and deletes possible old configuration
        /// </summary>
        /// <param name="folderPath">the folderpath</param>
        public void ImportFlashConfiguration(string folderPath)
        {
            // A project that was never saved has no flashing folder to import into.
            if (string.IsNullOrEmpty(configuration.Project.FilePath))
            {
                throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.FlashConfig.ProjectNotSaved"));
            }

            // Rebuilds the entries with blank values, so only the imported folder decides the
            // result.
            Initialize();

            // Reads in strict mode, so any key missing from the source folder's metadata file
            // deletes the files in the project's current flash folder.
            ReadFlashConfiguration(false, folderPath);
            // Version checks may throw here, before anything is copied from the source.
            MatchingAdditionalFilesWithConfig(folderPath);
            // Reached only after both file checks passed.
            CopyFlashConfigFiles(folderPath);
        }
        /// <summary>
        /// Matches additional files of a config folder  with the current configuration
        /// </summary>
        /// <param name="folderPath">the path of the configuration</param>
        private void MatchingAdditionalFilesWithConfig(string folderPath)
        {
            // Each check runs only when the model lists that file; both compare against fixed
            // metadata keys.
            if(filenames.Contains("jpl.cfg"))
            {
                MatchJplCfg(folderPath);
            }
            if(filenames.Contains("driver.bin"))
            {
                MatchDriverBin(folderPath);
            }
        }
        /// <summary>
        /// matches jpl.cfg of a config folder  with the current flashconfiguration
        /// </summary>
        /// <param name="folderPath">configuration path to newly imported flash configuration</param>
        private void MatchJplCfg(string folderPath)
        {
            string jplCfgPath = Path.Combine(folderPath,"jpl.cfg");
            if (File.Exists(jplCfgPath))
            {
                string filecontent = File.ReadAllText(jplCfgPath);

                #region ecuCpuTypeMatch
                // The value ends at the newline; a missing key yields an empty string and skips
                // the controller check.
                string ecuCpuType_in_jplCfg = extractStringValueFromText(filecontent, "EcuCpuType", "\n");
                string ecuCpuType_current_flashConfig = GetMetaDataItem("ecuCpuType").Value;
                // A mismatch only logs a warning. The current value must start with the file's
                // value, ignoring case, so "ABC123" matches "abc".
                if (!string.IsNullOrWhiteSpace(ecuCpuType_in_jplCfg) &&
                    !ecuCpuType_current_flashConfig.StartsWith(ecuCpuType_in_jplCfg, StringComparison.OrdinalIgnoreCase))
                {
                    // warning in logging
                    string warning = ServiceProxy.ResourceService.LoadString("Text.FlashConfig.ControllerMissmatch");
                    string warningi = String.Format(warning, ecuCpuType_current_flashConfig, ecuCpuType_in_jplCfg, jplCfgPath);
                    ServiceProxy.Logging.AddEntry(warningi, LoggingLevel.Warning);
                }
                #endregion
                #region checkForValidJplCfgVersion
                // Dashes become dots, so "1-2-3" parses as version 1.2.3.
                string version_in_jplCfg = extractStringValueFromText(filecontent, "JplConfigurationVersion", "\n").Replace("-", ".");
                if (string.IsNullOrWhiteSpace(version_in_jplCfg))
                {
                    // warning in logging
                    string warning = ServiceProxy.ResourceService.LoadString("Text.FlashConfig.NoVersionRead");
                    string warningi = String.Format(warning, jplCfgPath);
                    ServiceProxy.Logging.AddEntry(warningi, LoggingLevel.Warning);
                    // Without a readable version the import goes on; only the warning is logged.
                    return;
                }
                Version v_jplCfg = new Version(version_in_jplCfg);
                Version v_currentConfig = new Version(GetMetaDataItem("jplConfigurationVersion").Value);
                // Rejects when major or minor differ, or when the configuration's build is higher
                // than the file's. Example: required 2.1.5 passes with 2.1.7 and fails with 2.1.3
                // or 2.2.0. A two-part version has build -1, so it never exceeds the other build.
                if (v_currentConfig.Major != v_jplCfg.Major || v_currentConfig.Minor != v_jplCfg.Minor || v_currentConfig.Build > v_jplCfg.Build)
                {
                    //reset Metadatavalues, else the imported config will be deleted, when reimoprtConfig is exceuted again
                    clearMetaDataVlaues();
                    string error = ServiceProxy.ResourceService.LoadString("Text.FlashConfig.VersionMissmatch");
                    string errori = String.Format(error, v_currentConfig.ToString(), v_jplCfg.ToString(), jplCfgPath);
                    // Logged at Information level, then thrown, which stops the import before any
                    // copy.
                    ServiceProxy.Logging.AddEntry(errori, LoggingLevel.Information);
                    throw new System.ApplicationException(errori);
                }
                #endregion
            }
            else
            {
                // If the model lists jpl.cfg but the folder lacks it, the whole import fails.
                throw new System.ApplicationException(string.Format(ServiceProxy.ResourceService.LoadString("Text.FlashConfig.SourceFileDoesNotExist"),
                    jplCfgPath,
                    folderPath));
            }
        }
        /// <summary>
        /// matches driver.bin of a config folder  with the current flashconfiguration
        /// </summary>
        /// <param name="folderPath">configuration path to newly imported flash configuration </param>
        private void MatchDriverBin(string folderPath)
        {
            string driverBinPath = Path.Combine(folderPath, "driver.bin");
            if (File.Exists(driverBinPath))
            {
                // Only the last 512 bytes are read, so the tags must sit in that trailer as ASCII
                // text separated by ';'.
                byte[] data = new byte[512];
                using (FileStream fs = File.OpenRead(driverBinPath))
                {
                    fs.Seek(-512, SeekOrigin.End);
                    fs.Read(data, 0, data.Length);
                }
                // ASCII decoding turns bytes above 127 into '?'; buffer bytes that were not read
                // stay zero.
                String fileContent = Encoding.ASCII.GetString(data);

                #region Check ControllerType
                // Same controller rule as for jpl.cfg, but values end at ';' instead of a newline.
                string ecuCpuType_in_driverBin = extractStringValueFromText(fileContent, "EcuCpuType", ";");
                string ecuCpuType_current_flashConfig = GetMetaDataItem("ecuCpuType").Value;
                if (!string.IsNullOrWhiteSpace(ecuCpuType_in_driverBin) &&
                    !ecuCpuType_current_flashConfig.StartsWith(ecuCpuType_in_driverBin, StringComparison.OrdinalIgnoreCase))
                {
                    // warning in logging
                    string warning = ServiceProxy.ResourceService.LoadString("Text.FlashConfig.ControllerMissmatch");
                    string warningi = String.Format(warning, ecuCpuType_current_flashConfig, ecuCpuType_in_driverBin, driverBinPath);
                    ServiceProxy.Logging.AddEntry(warningi, LoggingLevel.Warning);
                }
                #endregion

                #region checkForValidDriverBinVersion
                // Same dash-to-dot conversion; the same major, minor and build rule follows
                // against the flashDriverVersion entry.
                string version_in_driverBin = extractStringValueFromText(fileContent, "FlashDriverVersion", ";").Replace("-", ".");
                if (string.IsNullOrWhiteSpace(version_in_driverBin))
                {
                    // warning in logging
                    string warning = ServiceProxy.ResourceService.LoadString("Text.FlashConfig.NoVersionRead");
                    string warningi = String.Format(warning, driverBinPath);
                    ServiceProxy.Logging.AddEntry(warningi, LoggingLevel.Warning);
                    return;
                }
                Version v_driverBin = new Version(version_in_driverBin);
                Version v_currentConfig = new Version(GetMetaDataItem("flashDriverVersion").Value);
                if (v_currentConfig.Major != v_driverBin.Major || v_currentConfig.Minor != v_driverBin.Minor || v_currentConfig.Build > v_driverBin.Build)
                {
                    //reset Metadatavalues, else the imported config will be deleted, when reimoprtConfig is exceuted again
                    clearMetaDataVlaues();

                    string error = ServiceProxy.ResourceService.LoadString("Text.FlashConfig.VersionMissmatch");
                    string errori = String.Format(error, v_currentConfig.ToString(), v_driverBin.ToString(), driverBinPath);
                    ServiceProxy.Logging.AddEntry(errori, LoggingLevel.Information);
                    // Values were already blanked above, so the thrown import leaves every entry
                    // empty.
                    throw new System.ApplicationException(errori);
                }
                #endregion
            }
            else
            {
                // If the model lists driver.bin but the folder lacks it, the whole import fails.
                throw new System.ApplicationException(string.Format(ServiceProxy.ResourceService.LoadString("Text.FlashConfig.SourceFileDoesNotExist"),
                    driverBinPath,
                    folderPath));
            }
        }

        /// <summary>
        /// extracts the value of a specific key from a given String
        /// </summary>
        /// <param name="text">the text to search in</param>
        /// <param name="key">the key</param>
        /// <param name="endSequence">the end sign</param>
        /// <returns></returns>
        private string extractStringValueFromText(string text, string key, string endSequence = "\n")
        {
            if(string.IsNullOrWhiteSpace(text)|| string.IsNullOrWhiteSpace(key) || string.IsNullOrEmpty(endSequence))
            {
                return string.Empty;
            }
            int start = text.IndexOf(key);   //start of the key
            if(start < 0)
            {
                return string.Empty;
            }
            start = text.IndexOf("=", start) + 1;         //start of the length number

            int end = text.IndexOf(endSequence, start);   //end of the filter: \n
            if (end == -1)
            {
                end = text.Length;
            }
            
            return text.Substring(start, end - start).Trim().Replace("\"", "");
        }

        /// <summary>
        /// A missing or absent source returns silently, and a source equal to the target, ignoring
        /// case, is a no-op. All sources are checked before the target is touched. Then old target
        /// files are deleted and each file is copied with overwrite; a failed copy leaves earlier
        /// files copied and later ones deleted.
        /// </summary>
        public void CopyFlashConfigFiles(string sourceFolder)
        {
            if (string.IsNullOrEmpty(sourceFolder) || !Directory.Exists(sourceFolder))
            {
                return;
            }

            string targetFolder = AbsoluteFlashProgrammingPath;

            if (targetFolder.Equals(sourceFolder, StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            foreach (string s in filenames)
            {
                string fileSource = Path.Combine(sourceFolder, s);

                if (!File.Exists(fileSource))
                {
                    throw new ApplicationException(string.Format(ServiceProxy.ResourceService.LoadString
                        ("Text.FlashConfig.SourceFileDoesNotExist"), s, sourceFolder));
                }
            }


            // A creation failure is logged in full and rethrown as a localized message that names
            // the folder.
            if (!Directory.Exists(targetFolder))
            {
                try
                {
                    Directory.CreateDirectory(targetFolder);
                }
                catch (Exception ex)
                {
                    ServiceProxy.Logging.AddEntry(ex);
                    throw new ApplicationException(string.Format(ServiceProxy.ResourceService.LoadString("Text.FlashConfig.FolderCreationFailed"), targetFolder));
                }
            }

            // Clears the listed files from the target before copying, so no file of an older
            // configuration is left beside the new ones.
            DeleteFlashProgrammingFiles();

            foreach (string s in filenames)
            {
                string fileSource = Path.Combine(sourceFolder, s);
                string fileTarget = Path.Combine(targetFolder, s);

                try
                {
                    File.Copy(fileSource, fileTarget, true);
                }
                catch (Exception ex)
                {
                    ServiceProxy.Logging.AddEntry(ex);
                    throw new ApplicationException(string.Format(ServiceProxy.ResourceService.LoadString
                        ("Text.FlashConfig.FileCopyFailed"), fileSource, targetFolder));
                }
            }
        }

        /// <summary>
        /// Does nothing unless IsAvailable. Reads from folderPath when one is given, else from the
        /// project's flash folder; the change event fires only if that folder exists. Feature
        /// linking and the check run even without a folder, so entries are revalidated against the
        /// current feature values.
        /// </summary>
        public void ReadFlashConfiguration(bool ignoreEmptyMetaData, string folderPath = "")
        {
            if (IsAvailable)
            {
                string configPath = string.IsNullOrWhiteSpace(folderPath)
                    ? AbsoluteFlashProgrammingPath
                    : folderPath;

                if (Directory.Exists(configPath))
                {
                    ReadMetaDataFromFile(configPath, ignoreEmptyMetaData);
                    if (AfterFlashConfigChanged != null)
                    {
                        AfterFlashConfigChanged(this, new EventArgs());
                    }
                }
                if (configuration != null &&
                    configuration.ConfigData != null &&
                    configuration.ConfigData.ConfigFeatures != null)
                {
                    OnAfterConfigFeaturesPopulated(configuration.ConfigData.ConfigFeatures);
                }
                CheckPlausibility();
            }
        }

        /// <summary>
        /// Looks up each known key with the same substring scan as extractStringValueFromText,
        /// always ending at a newline. Keys that are not found keep their previous value and are
        /// collected.
        /// </summary>
        private void ReadMetaDataFromFile(string destPath, bool ignoreEmptyMetaData)
        {
            if (metaDataFile == null)
            {
                return;
            }
            string metaDataPath = Path.Combine(destPath, metaDataFile);
            if (File.Exists(metaDataPath))
            {
                string content = File.ReadAllText(metaDataPath);

                List<string> keys = new List<string>();

                foreach (IFlashMetaData m in metaData)
                {
                    keys.Add(m.Key);
                }

                List<string> missingEntries = new List<string>();

                foreach (string key in keys)
                {
                    int start = content.IndexOf(key);   //start of the key
                    if (start < 0)
                    {
                        missingEntries.Add(key);
                        continue;
                    }
                    start = content.IndexOf("=", start) + 1;         //start of the length number

                    int end = content.IndexOf("\n", start);   //end of the filter: \n
                    if (end == -1)
                    {
                        end = content.Length;
                    }
                    string value = content.Substring(start, end - start).Trim().Replace("\"", "");

                    GetMetaDataItem(key).Value = value;
                }

                // Tolerant mode logs each missing key, but only when at least one key was found; a
                // file that has none of the keys logs nothing.
                if (ignoreEmptyMetaData)
                {
                    if (missingEntries.Count < keys.Count)
                    {
                        foreach (string s in missingEntries)
                        {
                            ServiceProxy.Logging.AddResourceEntry("Text.FlashConfig.MetaDataNotInFile", LoggingLevel.Information, s, metaDataFile);
                        }
                    }
                }
                else
                {
                    // Strict mode treats any missing key as an invalid configuration and deletes
                    // the files in the project's flash folder, not in destPath.
                    if (missingEntries.Count > 0)
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.FlashConfig.InvalidConfigImported", LoggingLevel.Information, AbsoluteFlashProgrammingPath);

                        DeleteFlashProgrammingFiles();
                    }
                }
            }
        }

        /// <summary>
        /// Always resolves against the project's flash folder, never against an import source.
        /// </summary>
        public string GetFullFilename(string filename)
        {
            string path = AbsoluteFlashProgrammingPath;
            string filepath = Path.Combine(path, filename);

            return filepath;
        }

        /// <summary>
        /// Skips cleanup only when flash programming is unavailable and IsEmpty holds; otherwise
        /// files and folder are cleaned up.
        /// </summary>
        public void RemoveFlashConfig()
        {
            if (!IsAvailable && IsEmpty)
            {
                return;
            }

            CleanupFlashProgramming();
        }

        /// <summary>
        /// Deletes the listed files, then removes the folder only if it holds no files; subfolders
        /// are not counted by GetFiles. A failed folder delete is logged as a warning and not
        /// thrown.
        /// </summary>
        private void CleanupFlashProgramming()
        {
            DeleteFlashProgrammingFiles();
            string path = AbsoluteFlashProgrammingPath;

            if (Directory.GetFiles(path).Length == 0)
            {
                try
                {
                    Directory.Delete(path);
                }
                catch (Exception)
                {
                    // An error here is not that critical.
                    ServiceProxy.Logging.AddResourceEntry("Text.FlashConfig.DeletingFolderFailed", LoggingLevel.Warning, path);
                }
            }

            // Rebuilds the entries, so values read earlier become empty before listeners are
            // notified.
            Initialize();

            if (AfterFlashConfigChanged != null)
            {
                AfterFlashConfigChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Attributes are reset first because File.Delete fails on read-only files.
        /// </summary>
        private void DeleteFlashProgrammingFiles()
        {
            string[] filenames = FlashProgrammingFilesAbsolute;
            foreach (string f in filenames)
            {
                if (File.Exists(f))
                {
                    File.SetAttributes(f, FileAttributes.Normal);
                    File.Delete(f);
                }
            }
        }

        /// <summary>
        /// Runs once, and only when the config is available but empty. File.CreateText overwrites,
        /// so a listed file that already exists is truncated to zero length; IsEmpty can be true
        /// from blank metadata alone while files are present.
        /// </summary>
        public void CreateEmptyFlashConfig()
        {
            if (emptyFlashConfigCreated || !IsAvailable || !IsEmpty)
            {
                return;
            }

            string path = AbsoluteFlashProgrammingPath;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string[] filenames = FlashProgrammingFilesAbsolute;

            foreach (string f in filenames)
            {
                File.CreateText(f).Close();
            }

            emptyFlashConfigCreated = true;
        }

        /// <summary>
        /// Deletes every listed file that exists, not only the ones created here, and removes the
        /// folder when no files remain; unlike CleanupFlashProgramming, failures here are not
        /// caught.
        /// </summary>
        public void ReleaseEmptyFlashConfig()
        {
            if (emptyFlashConfigCreated)
            {
                string path = AbsoluteFlashProgrammingPath;

                string[] filenames = FlashProgrammingFilesAbsolute;

                foreach (string f in filenames)
                {
                    if (File.Exists(f))
                    {
                        File.Delete(f);
                    }
                }

                if (Directory.GetFiles(path).Length == 0)
                {
                    Directory.Delete(path);
                }

                emptyFlashConfigCreated = false;
            }
        }

        /// <summary>
        /// Entries are copied through GetCopy, which carries key and value but not the feature link
        /// or error message, so the target needs its own linking and check. Project hooks and the
        /// placeholder flag are not copied. The event is raised with this instance as sender.
        /// </summary>
        public void CopyToHardwareConfiguration(IConfiguration configuration)
        {
            if (configuration == null ||
                configuration.ConfigData == null ||
                configuration.ConfigData.FlashConfiguration == null)
            {
                return;
            }

            // A target of another IFlashConfig type is skipped.
            FlashConfig config = configuration.ConfigData.FlashConfiguration as FlashConfig;

            if (config == null)
            {
                return;
            }

            config.modelIdentifier = modelIdentifier;
            config.subFolderIdentifier = subFolderIdentifier;
            config.metaDataFile = metaDataFile;
            config.isConfigAvailable = isConfigAvailable;

            config.metaData.Clear();
            foreach (IFlashMetaData m in metaData)
            {
                config.metaData.Add(m.GetCopy());
            }

            config.filenames.Clear();
            foreach (string s in filenames)
            {
                config.filenames.Add(s);
            }

            if (config.AfterFlashConfigChanged != null)
            {
                config.AfterFlashConfigChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Detaches the save handlers when this configuration is removed from the project. The
        /// flag is not reset, so a later Initialize does not register them again.
        /// </summary>
        private void AfterConfigurationRemoved(IConfiguration sender, EventArgs e)
        {
            // Compared by reference, so only the removal of this configuration detaches the
            // handlers.
            if (projectEventsRegistered && sender == configuration)
            {
                project.BeforeSaveProjectEventHandler -= BeforeSaveProjectEventHandler;
                project.AfterSaveProjectEventHandler -= AfterSaveProjectEventHandler;
            }
        }

        #endregion

    }

    #endregion
    #region DORSAVEL.XCT.BLC.Pproject.FlashMetaData Class Definition


    /// <summary>
    /// One key/value pair from the metadata file, optionally linked to a config feature whose value
    /// must appear in the comma-separated value.
    /// </summary>
    public class FlashMetaData : IFlashMetaData
    {

        /// <summary>
        /// The two names are used only to build the error text.
        /// </summary>
        public FlashMetaData(IConfiguration configuration, string modelFeatureName, string modelFlashEntryName)
        {
            this.configuration = configuration;
            this.modelFeatureName = modelFeatureName;
            this.modelFlashEntryName = modelFlashEntryName;
        }

        #region IFlashMetaData members

        public string Key
        {
            get
            {
                return key;
            }

            set
            {
                key = value;
            }
        }

        /// <summary>
        /// Setting a value does not revalidate the entry; UpdateValidity has to run afterwards.
        /// </summary>
        public string Value
        {
            get
            {
                return val;
            }

            set
            {
                val = value;
            }
        }

        public IConfigFeature ConfigFeature
        {
            get
            {
                return configFeature;
            }

            set
            {
                configFeature = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }

        /// <summary>
        /// Reports whether the error message changed, so CheckPlausibility raises its event only on
        /// transitions. An entry without a feature or with an empty value is valid. Each failing
        /// call logs again, even when the message stays the same.
        /// </summary>
        public bool UpdateValidity()
        {
            string oldErrorMessage = errorMessage;

            errorMessage = null;

            if (configFeature != null)
            {
                if (!string.IsNullOrEmpty(val))
                {
                    if (!FeatureIsContained(val, configFeature.Value))
                    {
                        string message = ServiceProxy.ResourceService.LoadString("Text.FlashConfig.ValueDoesNotMatchConfigFeature");
                        errorMessage = string.Format(message, modelFlashEntryName, modelFeatureName);
                        ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.Information);
                    }
                }
            }

            return errorMessage != oldErrorMessage;
        }

        /// <summary>
        /// Example: value "A, b ,C" with feature "B" matches, because each part is trimmed and
        /// compared ignoring case.
        /// </summary>
        private bool FeatureIsContained(string value, string feature)
        {
            string[] features = value.Split(',');
            foreach (string f in features)
            {
                if (String.Compare(f.Trim(), feature, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The copy has no linked feature and no error message until it is linked and checked
        /// again.
        /// </summary>
        public IFlashMetaData GetCopy()
        {
            FlashMetaData data = new FlashMetaData(configuration, modelFeatureName, modelFlashEntryName);
            data.Key = Key;
            data.Value = Value;

            return data;
        }

        #endregion

        #region Private members

        private string key;
        private string val;
        private string errorMessage;

        private IConfigFeature configFeature;

        private IConfiguration configuration;
        private string modelFeatureName;
        private string modelFlashEntryName;

        #endregion
    }

    #endregion

}
