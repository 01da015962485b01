/*
 * Parses an A2L file through DataModelHandler into an ETK_XETK_DATA model, either to save it as a
 * project file (CreateProjectFile) or to return it with XCP post-processing (ExtractXCPA2LData).
 * Both entry points reset the shared error counters, subscribe OnErrorCallback to the handler's
 * parse errors, load the file, log a per-error summary when too many errors arose, log handler
 * warnings and build the object model. Each failure along the way is logged and then turned into
 * an ApplicationException by RaiseA2lImportError, so later steps run only after earlier ones
 * succeeded. The model is kept in a field, so GetConfigurationDescriptors and WriteDataModelToFile
 * work on whatever the latest successful parse produced.
 */
using System;
using Dorsavel.ETKA2LHandler;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using QuaneRix.FeatureToggle;
using FunctionLibrary;
using DORSAVEL.XCT.HAC.Project;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    public class A2LParser : IA2LParser
    {
        #region Constant

        const String COMPLETE_ROOT    = "A2L_DATA";
        const String IF_DATA_XPATH    = COMPLETE_ROOT + "/" + "PROJECT/MODULE/IF_DATA/";
        const String MEMORY_SEGMENT_XPATH = COMPLETE_ROOT + "/" + "PROJECT/MODULE/MOD_PAR/MEMORY_SEGMENT";
        const String MEASUREMENTS_XPATH = COMPLETE_ROOT + "/" + "PROJECT/MODULE/MEASUREMENT";


        private const String ETK_XETK_AML = "ETK_XETK";
        /// <summary>
        /// Number of parse errors logged one by one; beyond it OnErrorCallback only counts them and
        /// the entry points log a summary per error text.
        /// </summary>
        const UInt32 MAX_ERROR_COUNT = 15;

        #endregion

        #region Member

        /// <summary>
        /// Per error text, how often OnErrorCallback saw it during the current parse; cleared at
        /// the start of each entry point.
        /// </summary>
        private Dictionary<string, ulong> errorOccurrencesMap = new Dictionary<string, ulong>();
        /// <summary>
        /// Model built by the latest parse; read by GetConfigurationDescriptors and saved by
        /// WriteDataModelToFile.
        /// </summary>
        private ETK_XETK_DATA completeDataModel;
        /// <summary>
        /// Counts non-ignored parse errors of the current parse, including those past the logging
        /// limit.
        /// </summary>
        private UInt32 parseErrorCount;
        private string _displayErrorMessage;
        #endregion

        public void CreateProjectFile(string a2lFileName, string projectFileName)
        {
            EnsureFileExists(a2lFileName);
            // Only checks that the tag text occurs somewhere in the file, before any parsing is
            // done.
            EnsureAMLSupport(a2lFileName, ETK_XETK_AML);
			
            // Reset the error message and A2L file variables
            parseErrorCount = 0;
            // OnErrorCallback relies on the count and the map being zeroed here for each run.
            errorOccurrencesMap.Clear();
            DataModelHandler dmh = new DataModelHandler(A2LParserClient.A2LPC_AUTOMOTIVE);
            dmh.LogFilePath = DorsavelGeneralDll.getDorsavelLogFilePath();
            dmh.OnParsingError += OnErrorCallback;

            if (!dmh.LoadA2LDataFromFile(a2lFileName, 255u))
            {
                ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.NoDataAvailable", LoggingLevel.Error);
                // Throws, so nothing below runs when loading fails.
                RaiseA2lImportError();
            }

            // Example: 20 reported errors log the first 15 singly plus one stop warning, then here
            // one info line per distinct error text with its count.
            if (parseErrorCount > MAX_ERROR_COUNT)
            {
                foreach (var pair in errorOccurrencesMap)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.ErrorOccurrencesInfo", LoggingLevel.Info, pair.Value, pair.Key);
                }
            }

            foreach (String appWarn in dmh.Warnings)
            {
                ServiceProxy.Logging.AddEntry(appWarn, LoggingLevel.Warning);
            }

            try
            {
                // A null model is handled like an A2LException: logged, then raised as an import
                // error.
                completeDataModel = dmh.CreateAndUpdateObjectModel(127u);
                if (completeDataModel == null)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.InvalidEtkXetkData", LoggingLevel.Error);
                    RaiseA2lImportError();
                }
            }
            catch (A2LException e)
            {
                ServiceProxy.Logging.AddEntry(e.Message, LoggingLevel.Error);
                RaiseA2lImportError();
            }

            try
            {
                // Reaching here means completeDataModel is non-null, since every failure above
                // throws.
                DataModelChecker dmc = new DataModelCheckerXct(completeDataModel);

                dmc.RunChecks();
                foreach (String checkWarn in dmc.Warnings)
                {
                    ServiceProxy.Logging.AddEntry(checkWarn, LoggingLevel.Warning);
                }
            }
            catch (A2LException e)
            {
                ServiceProxy.Logging.AddEntry(e.Message, LoggingLevel.Error);
                RaiseA2lImportError();
            }

            try
            {
                // Runs only after the checks passed; WriteDataModelToFile assigns a fresh
                // UNIQUE_DATA_ID before saving.
                WriteDataModelToFile(projectFileName);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private IReadOnlyCollection<ConfigurationDescriptor> GetGenericConfigurationDescriptors<T>
        (
            ICollection<T> collection,
            EDeviceType deviceType,
            Func<T, ulong> idSelector,
            Func<T, string> displayNameSelector
        )
        {
            var result = new List<ConfigurationDescriptor>();
            // i is passed to the identifier and controller lookups and also picks the device, so
            // they are paired purely by position.
            for (int i = 0; i < collection.Count; i++)
            {
                var modelIdentifier = ConfigFeaturesInfoProvider.GetModelIdentifier(completeDataModel, deviceType, i);

                // Devices without a model identifier are skipped, so the result can be shorter
                // than the collection.
                if (!string.IsNullOrEmpty(modelIdentifier))
                {
                    var descriptor = new ConfigurationDescriptor();
                    var device = collection.ElementAt(i);

                    descriptor.ModelName = modelIdentifier;
                    descriptor.ETK_XETK_ID = idSelector(device);
                    descriptor.DisplayName = displayNameSelector(device);
                    descriptor.ControllerName = ConfigFeaturesInfoProvider.GetControllerName(completeDataModel, deviceType, i);
                    result.Add(descriptor);
                }
            }

            return result;
        }

        public ETK_XETK_DATA ExtractXCPA2LData(string a2lFilePath)
        {
            // Unlike CreateProjectFile, no AML tag check is made and no DataModelChecker runs; the
            // model is returned instead of saved.
            EnsureFileExists(a2lFilePath);

            // Reset the error message and A2L file variables
            parseErrorCount = 0;
            errorOccurrencesMap.Clear();
            DataModelHandler dmh = new DataModelHandler(A2LParserClient.A2LPC_AUTOMOTIVE);
            dmh.LogFilePath = DorsavelGeneralDll.getDorsavelLogFilePath();
            dmh.OnParsingError += OnErrorCallback;

            if (!dmh.LoadA2LDataFromFile(a2lFilePath, 386u))
            {
                ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.NoDataAvailable", LoggingLevel.Error);
                RaiseA2lImportError();
            }

            if (parseErrorCount > MAX_ERROR_COUNT)
            {
                foreach (var pair in errorOccurrencesMap)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.ErrorOccurrencesInfo", LoggingLevel.Info, pair.Value, pair.Key);
                }
            }

            foreach (String appWarn in dmh.Warnings)
            {
                ServiceProxy.Logging.AddEntry(appWarn, LoggingLevel.Warning);
            }

            try
            {
                completeDataModel = dmh.CreateAndUpdateObjectModel(386u);
                if (completeDataModel == null)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.InvalidEtkXetkData", LoggingLevel.Error);
                    RaiseA2lImportError();
                }
            }
            catch (A2LException e)
            {
                ServiceProxy.Logging.AddEntry(e.Message, LoggingLevel.Error);
                RaiseA2lImportError();
            }

            // completeDataModel is non-null here, because a null model or an A2LException already
            // raised an import error.
            PostProcessXcpResultingData(completeDataModel);

            return completeDataModel;
        }

        private static void PostProcessXcpResultingData(ETK_XETK_DATA completeDataModel)
        {
            // Every memory segment gets a new IF_DATA_ETK_XETK with a single access entry of
            // emulation-memory type, replacing whatever the parse put there.
            if (completeDataModel.MEMORY_SEGMENTS != null)
            {
                foreach (var memorySegment in completeDataModel.MEMORY_SEGMENTS)
                {
                    memorySegment.IF_DATA_ETK_XETK = new IF_DATA_ETK_XETK();
                    memorySegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS = new ETK_XETK_ACCESS[1];
                    memorySegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0] = new ETK_XETK_ACCESS();
                    memorySegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE = xetkAccessType.ETK_XETK_EMULATION_MEMORY;
                }
            }
        }

        public List<ConfigurationDescriptor> GetConfigurationDescriptors()
        {
            var result = new List<ConfigurationDescriptor>();

            // Needs completeDataModel from a previous parse; descriptors are appended family by
            // family in the order ETK, XETK, FETK, XETKM, METK, then FETKM.
            result.AddRange(GetGenericConfigurationDescriptors(completeDataModel.ETK_XETK_DEVICES.ETKS, EDeviceType.EtkBase, d => d.DEVICE_ID, d => d.DISPLAY_NAME));
            result.AddRange(GetGenericConfigurationDescriptors(completeDataModel.ETK_XETK_DEVICES.XETKS, EDeviceType.XetkBase, d => d.DEVICE_ID, d => d.DISPLAY_NAME));
            result.AddRange(GetGenericConfigurationDescriptors(completeDataModel.ETK_XETK_DEVICES.FETKS, EDeviceType.FetkBase, d => d.DEVICE_ID, d => d.DISPLAY_NAME));
            result.AddRange(GetGenericConfigurationDescriptors(completeDataModel.ETK_XETK_DEVICES.XETKMS, EDeviceType.Xetkm, d => d.DEVICE_ID, d => d.DISPLAY_NAME));
            result.AddRange(GetGenericConfigurationDescriptors(completeDataModel.ETK_XETK_DEVICES.METKS, EDeviceType.Metk, d => d.DEVICE_ID, d => d.DISPLAY_NAME));
            FeatureToggle featureToggle = new FeatureToggle("ETKSW_2524_MultipleLogicalECUForFETK");
            // FETKM devices are only included when this feature toggle is on.
            if (featureToggle.Value)
            {
                result.AddRange(GetGenericConfigurationDescriptors(completeDataModel.ETK_XETK_DEVICES.FETKMS, EDeviceType.Fetkm, d => d.DEVICE_ID, d => d.DISPLAY_NAME));
            }
            return result;
        }

        /// <summary>
        /// Text of the last error with severity PES_ERROR or above; the per-parse reset does not
        /// clear it.
        /// </summary>
        public String DisplayErrorMessage { get { return _displayErrorMessage; } }

        #region Private members
        /// <summary>
        /// Ensures file existence. If the file does not exist, an A2L import error is raised.
        /// </summary>
        /// <param name="filename"></param>
        private void EnsureFileExists(String filename)
        {
            if (!File.Exists(filename))
            {
                ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.FileNotFound", LoggingLevel.Error, filename);
                RaiseA2lImportError();
            }
        }
        /// <summary>
        /// Check if A2L File has AML section, else throw exception
        /// </summary>
        private void EnsureAMLSupport(string a2lFileName, string amlTag)
        {
            var content = File.ReadAllText(a2lFileName);
            var found = false;
            // Substring search over the whole file text, so a match anywhere counts, including
            // inside longer identifiers.
            if (content.IndexOf(amlTag) >= 0)
            {
                found = true;
            }

            if(!found)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.NoSupportedIfDataFound", LoggingLevel.Error);
                RaiseA2lImportError();
            }
        }

        /// <summary>
        /// Helper method in case of import an A2L file failed. The access to the XML file to read the A2L import error is
        /// solved via resource manager.
        /// </summary>
        private void RaiseA2lImportError()
        {
            // The message comes from the resource service, not from the logged cause, so the
            // details are only found in the log.
            throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.Error.A2L.FatalError"));
        }

        private void WriteDataModelToFile(string filename)
        {
            // A new GUID on every write, so saving the same model twice gives different IDs.
            completeDataModel.UNIQUE_DATA_ID = Guid.NewGuid().ToString();
            OhiDataTransformer.SaveToFile(completeDataModel, new XcpA2lExportData(), filename);
        }

        /// <summary>
        /// Callback for dmh.OnParsingError.
        /// Only the first MAX_ERROR_COUNT errors are logged individually; all errors are counted.
        /// Errors of severity PES_ERROR or higher throw an exception.
        /// </summary>
        /// <param name="pathName"></param>
        /// <param name="line"></param>
        /// <param name="column"></param>
        /// <param name="severity"></param>
        /// <param name="errorNo"></param>
        /// <param name="errorText"></param>
        private void OnErrorCallback(string pathName, uint line, uint column,
                                          ParseErrorSeverity severity, uint errorNo,
                                          string errorText)
        {
            // some errors are ignored by the checking routines in the HE.
            if (ParseErrorSeverity.PES_PARSE_IGNORED == severity)
            {
                // Ignored errors are neither counted nor logged.
                return;
            }
            parseErrorCount++;

            bool bShowError = parseErrorCount <= MAX_ERROR_COUNT;
            // True exactly once per parse, on the first error past the limit.
            if (parseErrorCount == MAX_ERROR_COUNT + 1)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.StoppedTooManyErrors", LoggingLevel.Warning);

            }

            // Occurrences are tallied even after individual logging stops, feeding the summary the
            // entry points print.
            if (errorOccurrencesMap.ContainsKey(errorText))
            {
                ulong counter = this.errorOccurrencesMap[errorText] + 1;
                this.errorOccurrencesMap[errorText] = counter;
            }
            else
            {
                this.errorOccurrencesMap.Add(errorText, 1);
            }

            if (bShowError)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.ValreRexError", LoggingLevel.Error, errorText, line, column);
            }

            // Stop parsing when an error of severity PES_ERROR or higher occurred
            if (severity >= ParseErrorSeverity.PES_ERROR)
            {
                // Kept for DisplayErrorMessage before throwing from inside the handler's parse
                // call.
                _displayErrorMessage = errorText;
                throw new ApplicationException(errorText);
            }
        }
        #endregion
    }
}
