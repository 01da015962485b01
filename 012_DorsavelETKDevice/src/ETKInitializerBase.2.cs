using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;
using Dorsavel.TgtSvrMarshalCom.Interop.XmlTransformation;
using XmlMediator;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Der ETKInitializerBase von ETKDevice implementiert das generische Interface IECUDevice für derzeit das ETK Produkt familie.
    /// </summary>

    public abstract class ETKInitializerBase : ECUDeviceBase
    {

        // =========================================================================
        // =========================== DATA MEMBERS ================================
        // =========================================================================

        // -----------------------------------------------------------------------
        // ------------------------- PRIVATE -------------------------------------
        // -----------------------------------------------------------------------

        // --- Definitions for ASAP2 data ---
        private string _a2LFileName = null;
        private ETK_XETK_DATA _etkDataObjectModel = null;
        private Dictionary<string, string> _baseIniFileEntryDictionary = new Dictionary<string, string>();
        private string _incaDataRootName = "ETK_XETK_DATA";
        private string _memorySegmentsRootName = "MEMORY_SEGMENTS";
        private string _measurementsRootName = "MEASUREMENTS";
        private string _dynRootName = "DynamicParameters";
        private Dictionary<string, string> _etkSchemaDict = new Dictionary<string, string>();
        private Dictionary<string, IDependencyController> _dependencyControllerDict = new Dictionary<string, IDependencyController>();
        // Liste der angeforderten Checksummenbereiche:
        protected List<MEMORY_SEGMENT> _resourceRequestCRC = null;
        private string _defaultDynamicParameters = null;
        // Wörterbuch {id -> DisplayName):
        private Dictionary<ulong, string> _deviceIdDisplayNameMap = new Dictionary<ulong, string>();
        private DataModelHandler dataModelHandler = new DataModelHandler(default(A2LParserClient));

        // --- Definitions for XETK data management ---
        private string _incaDataModel = null;

        // Managed measurement list:
        private MeasurementList _measurementList = null;
        private DataManagement manager = null;

        // Application info of the device:
        protected AppInfoItem appInfo = null;


        // =========================================================================
        // =========================== DATA MEMBERS CONCLUDE =======================
        // =========================================================================

        // --- Constructor ---

        public ETKInitializerBase()
        {
            // ----- ETKA2LHandler -----

            // XML schema for data model:

            string schema = XmlFileManager.GetEmbeddedResourceXML("Dorsavel.ETKDevice.XETKAppData.xsd");
            _etkSchemaDict.Add("ETK_XETK_HWC", schema);

            // Dependency controllers for ASAP2 and p-param data model. The dependency controller is:
            // - called from within a config manager if the according data model context is changed. In
            //   this case it is possible for the dependency controller to influence the content of the
            //   data model and the visualization.
            // - not called if the data model content is changed via the configuration files property
            //   page. In this case this changes will not be visualized and the data model context will
            //   not be updated.

            // Dependency controller for INCA data:
            IDependencyController dependencyController = new ETKDependencyController(this);
            _dependencyControllerDict.Add(_incaDataRootName, dependencyController);

            // Dependency controller for XETK app data:
            dependencyController = new AppDataDependencyController(this);
            _dependencyControllerDict.Add("ETK_XETK_HWC", dependencyController);

            _defaultDynamicParameters = GeneralSupport.GetEmbeddedResourceXML("Dorsavel.ETKDevice.DefaultDynamicParameters.xml", System.Reflection.Assembly.GetExecutingAssembly());

            _tpBlobModified = true;

            // Reset data model and visualization if context is changed:
            EditConfig.ValueChanged += new EventHandler(ConfigManager_ValueChanged);
        }

        // --- Properties ---

        public DataModelHandler DataModelHandler
        {
            get { return this.dataModelHandler; }
        }

        public DataManagement DataManagement
        {
            set { manager = value; }
        }

        // --- Public methods ---

        /// <summary>
        /// Erzeugt alle nicht verwendeten Speicherbereiche der ECU.
        /// </summary>
        private bool CreateReservedRanges(ref List<ReservedRange> reservedRanges)
        {
            ETK_XETK_DATA a2lData = this.GetDataModelAccess();
            if (a2lData == null)
            {
                throw new ApplicationException(XETKStringTable.EmptyDataModel);
            }

            // BUGFIX 785, 822: Ausgelassene Bereiche im Definitionsbereich der ECU müssen 
            //                  anhand der TP-BLOB Reserverd Memories bestimmt werden.
            foreach (TP_BLOBRESERVED_MEMORY reservedMem in a2lData.TP_BLOB.RESERVED_MEMORIES)
            {
                // Reserved memories of length zero are skipped; they would add empty exclusion
                // ranges.
                if (reservedMem.LENGTH > 0u)
                {
                    ReservedRange range = new ReservedRange(reservedMem.START_ADDRESS, (ulong)reservedMem.LENGTH);
                    reservedRanges.Add(range);
                }
            }

            // Distabs ausgenommen:
            foreach (RASTERSRASTER raster in a2lData.RASTERS)
            {
                foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkDepSpecific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                {
                    if (etkDepSpecific.QP_DISTAB != null)
                    {
                        // A distab without a length reserves a default size: 1 byte for DISTAB_CFG
                        // version 16, otherwise 8 bytes.
                        if (etkDepSpecific.QP_DISTAB.LENGTH == 0)
                        {
                            ReservedRange range = null;
                            if (a2lData.TP_BLOB.DISTAB_CFG.VERSION == 16u)
                            {
                                range = new ReservedRange(etkDepSpecific.QP_DISTAB.ADDRESS, 1ul);
                            }
                            else
                            {
                                range = new ReservedRange(etkDepSpecific.QP_DISTAB.ADDRESS, 8ul);
                            }
                            reservedRanges.Add(range);
                        }
                        else
                        {
                            ReservedRange range = new ReservedRange(etkDepSpecific.QP_DISTAB.ADDRESS, (ulong)etkDepSpecific.QP_DISTAB.LENGTH);
                            reservedRanges.Add(range);
                        }
                    }
                }
            }

            // Bereiche der Boot-Loader Integrität sperren:
            TP_BLOBCODE_CHK codeChk = a2lData.TP_BLOB.CODE_CHK;
            // The code-check range is reserved at its EXRAM address, while GetECUInfo places the
            // code-check pattern at DATA_ADDRESS.
            if (codeChk != null && codeChk.DATA_LENGTH > 0u)
            {
                reservedRanges.Add(new ReservedRange(codeChk.EXRAM_ADDRESS, codeChk.DATA_LENGTH));
            }

            // TP-PRESENCE-PATTERNs ausgenommen         //BUGFIX 02/18/2016 for 1308 issue 8
            foreach (TP_BLOBPRESENCE_PATTERN pattern in a2lData.TP_BLOB.PRESENCE_PATTERNS)
            {
                if (pattern.PATTERN.Length > 0)
                {
                    reservedRanges.Add(new ReservedRange(pattern.ADDRESS, (ulong)pattern.PATTERN.Length));
                }
            }

            // Always returns true; failures surface as exceptions, e.g. from an empty data model.
            return true;
        }

        protected virtual void DeviceSpecificChecks(ETK_XETK_DATA dataModel)
        {
        }

        /// <summary>
        /// Checks if the last observed A2L project is the same as the project given by the parameter. If so
        /// the resource request for  the last project is returned (within the same session). If not the
        /// return value of the function is null.
        /// </summary>
        /// <param name="a2lFileName">The A2L file to be consulted for.</param>
        /// <returns>An xml string containing the resource request for the ETK if the last project is the same as the
        /// project given as a parameter, null otherwise.</returns>
        public override string CheckProjectUsability(string a2lFileName)
        {
            if (a2lFileName == null || "" == a2lFileName)
            {
                throw new ErrorResultException(ErrorResult.InvalidParameters, XETKStringTable.EmptyA2LFileName);
            }

            return this.GetResourceRequest();
        }
   
        #region config manager event handling

        /// <summary>
        /// Wird ausgelöst, wenn ein Wert im config manager verändert wird.
        /// </summary>
        protected virtual void ConfigManager_ValueChanged(object sender, EventArgs e)
        {
            // Reset the XETK data model:
            _etkDataObjectModel = null;
            base.IniFileEntriesModified = true;
        }
        #endregion

        /// <summary>
        /// Load stored datamodel from config manager
        /// </summary>
        protected override bool CheckLoadedModel()
        {
            // --- Testing to get the data model ---
            _incaDataModel = base.ConfigManager.GetDataModel(_incaDataRootName);
            if (_incaDataModel == null)
            {
                return false;
            }

            XmlDocument doc=new XmlDocument();
            doc.LoadXml(_incaDataModel);

            // Remove BYPASS_INFO without BYP_MEASUREMENTs, since this information is obtained from the S19 for such measurements instead of being declared in the A2L file
            CheckLoadedBypass(doc);
            CheckLoadedTimerCfg(doc);
            CheckLoadedLertV3(doc);
            _incaDataModel = doc.OuterXml;

            if (!SetDataModel(_incaDataModel))
            {
                return false;
            }

            InitializeDataManager();
            appInfo = GetApplicationInfo();
            // The visualization is rebuilt from the loaded model; the result of SetVisualization
            // decides whether the model counts as valid.
            _hasValidDataModel = base.ConfigManager.SetVisualization(GetVisualization());
            return _hasValidDataModel;
        }

        /// <summary>
        /// Removes incomplete bypass information if necessary. Can occur if previously configured A2L files
        /// shall be taken into use. To be able to successfully convert such A2L files, such incomplete
        /// information is removed
        /// </summary>
        /// <param name="doc"> Xml document that contains HWC configuration</param>
        private void CheckLoadedBypass(XmlDocument doc)
        {
            XmlNode byp = doc.SelectSingleNode("ETK_XETK_DATA/BYPASS_INFO");
            // A BYPASS_INFO node without any BYP_MEASUREMENT is dropped entirely.
            if (byp != null && byp.SelectSingleNode("MEASUREMENTS/BYP_MEASUREMENT") == null)
            {
                byp.ParentNode.RemoveChild(byp);
            }
        }

        private void CheckLoadedTimerCfg(XmlDocument doc)
        {
            // Older models may lack TIMER_CFG; an empty one is inserted right after DISTAB_CFG to
            // keep the element order the schema expects. TP_BLOB must exist, otherwise this
            // throws.
            if (doc.SelectSingleNode("ETK_XETK_DATA/TP_BLOB/TIMER_CFG") == null)
            {
                XmlElement newElement = doc.CreateElement("TIMER_CFG");
                XmlNode tp_blob = doc.SelectSingleNode("ETK_XETK_DATA/TP_BLOB");
                XmlNode reference = tp_blob.SelectSingleNode("DISTAB_CFG");
                tp_blob.InsertAfter(newElement, reference);
            }
        }

        /// <summary>
        /// Wraps the slewing v3 information into a list
        /// </summary>
        /// <param name="doc"></param>
        private void CheckLoadedLertV3(XmlDocument doc)
        {
            // Older models have a single START_ADDRESS/SIZE pair directly in CALIBRATION_SETTINGS;
            // it is moved into RANGES/RANGE, placed where START_ADDRESS was. A SIZE node is
            // assumed to be present whenever START_ADDRESS is.
            XmlNode v3Range = doc.SelectSingleNode("ETK_XETK_DATA/RECONFIGURABLE_CALIBRATION_METHOD/CALIBRATION_SETTINGS/START_ADDRESS");
            if (v3Range != null)
            {
                XmlNode cal_set = v3Range.ParentNode;
                XmlNode rangesNode = doc.CreateElement("RANGES");
                cal_set.InsertBefore(rangesNode, v3Range);
                XmlNode newRange = doc.CreateElement("RANGE");
                rangesNode.AppendChild(newRange);
                XmlNode sizeNode = doc.SelectSingleNode("ETK_XETK_DATA/RECONFIGURABLE_CALIBRATION_METHOD/CALIBRATION_SETTINGS/SIZE");
                cal_set.RemoveChild(v3Range);
                cal_set.RemoveChild(sizeNode);
                newRange.AppendChild(v3Range);
                newRange.AppendChild(sizeNode);
            }
        }

        /// <summary>
        /// This function is used to read the contents of the  A2L file. It processes the input file and produces
        /// the generic XML file that is inputted to the ValreRex Meta Information Manager. In the absence of a valid
        /// input file, an OHI Data model gets passed to ValreRex as the resulting XML Tree. This Data Model is used
        /// to form the Visualization and the Control Element and is also made accessible to the  CDD Handler interfaces
        /// and is availiable in the current instance throughout the existing lifetime.
        /// </summary>
        /// <param name="a2lFileName">The input A2L file that must be read by the CDD ValreRex interface</param>
        /// <returns> A boolean that indicates the success or failure of the function.</returns >
        protected bool LoadA2LContents(string a2lFileName)
        {
            // Read CDD:
            uint pe = 127u;

            // A new handler is created for each load, so the parsing callback and warnings of an
            // earlier load are not carried over.
            dataModelHandler = new DataModelHandler(default(A2LParserClient));
            dataModelHandler.OnParsingError += OnErrorCallback;
            dataModelHandler.LogFilePath = LogFilePath;
            if (dataModelHandler.LoadA2LDataFromFile(a2lFileName, pe))
            {
                Base.Shared.Logger.LogInfo(string.Format("Parsed file \"{0}\" successfully! See folder \"{1}\" for further information!", a2lFileName, dataModelHandler.LogFilePath));
                List<string> warnings = dataModelHandler.Warnings;
                // Warnings don't stop loading; they are shown to the user in a single message box,
                // one per line.
                if (warnings.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string warning in warnings)
                    {
                        sb.Append(warning);
                        sb.Append("\r\n");
                    }

                    IUserFeedbackProvider performer = new MessageBoxUserFeedbackProvider();
                    performer.ShowMessage(sb.ToString(), UserFeedbackType.Warning);
                }
            }
            else
            {
                Base.Shared.Logger.LogError(string.Format("Parsing the file \"{0}\" failed! See file \"{1}\" for further information!", a2lFileName, dataModelHandler.LogFileName));
                return false;
            }

            _measurementList = dataModelHandler.Measurements;
            appInfo = GetApplicationInfo();
            if (appInfo != null)
            {
                appInfo.CheckRequiredParameters();
            }

            return true;
        }
        
        /// <summary>
        /// Performs the transformation of the generic model into the ASAP2 data model and checks the
        /// validity of the result.
        /// </summary>
        protected string GetTransformation(string genericXml, string xsltXml, string schemaXml)
        {
            // Returns null for null or empty input and on transformation or schema failure; in the
            // latter cases _lastErrorMessage holds the reason.
            if (genericXml != null && genericXml != "")
            {
                // Perform the transformation into the ETK-specific data model:
                string xmlString = null;
                if (!XmlSupport.Transform(genericXml, xsltXml, out xmlString))
                {
                    _lastErrorMessage = XETKStringTable.TransformationError;
                    return null;
                }

                // Check whether the result conforms to the schema:
                if (!XmlSupport.IsXmlValid(xmlString, schemaXml))
                {
                    _lastErrorMessage = XmlSupport.LastErrorMessage;
                    return null;
                }

                // The result is passed through XmlDocument so that it comes back as normalized
                // OuterXml.
                XmlDocument dataDoc = new XmlDocument();
                dataDoc.LoadXml(xmlString);
                return dataDoc.OuterXml;
            }

            return null;
        }

        /// <summary>
        /// Returns the memory segment for the passed address if such a memory segment exists, null
        /// otherwise.
        /// </summary>
        private MEMORY_SEGMENT GetMemorySegmentFor(ulong address)
        {
            foreach (MEMORY_SEGMENT segment in this.GetMemorySegmentAccess())
            {
                ulong startAddress = segment.ADDRESS;
                // The end address is inclusive; e.g. ADDRESS 0x1000 and SIZE 0x100 cover up to
                // 0x10FF. A SIZE of 0 wraps the end address and so matches nearly every address
                // above the start.
                ulong endAddress = startAddress + segment.SIZE - 1;
                if (address >= startAddress && address <= endAddress)
                {
                    return segment;
                }
            }

            return null;
        }

        private TRACE_WINDOW GetTraceWindowFor(ulong address)
        {
            foreach (MEMORY_SEGMENT segment in this.GetMemorySegmentAccess())
            {
                if (segment.IF_DATA_ETK_XETK != null && segment.IF_DATA_ETK_XETK.TRACE_WINDOW != null)
                {
                    foreach (TRACE_WINDOW tw in segment.IF_DATA_ETK_XETK.TRACE_WINDOW)
                    {
                        ulong startAddress = tw.StartAddress;
                        ulong endAddress = startAddress + tw.Size - 1;
                        if (address >= startAddress && address <= endAddress)
                        {
                            return tw;
                        }
                    }
                }
            }
            return null;
        }

        // GetApplicationInfo method has been modified to be implemented in the derived classes 
        public virtual AppInfoItem GetApplicationInfo()
        {
            AppInfoItem item = new AppInfoItem();
            // References the dataModel of the current CDD instance
            item.A2LDataModel = GetDataModelAccess();
            item.Initialize(GetType());
            return item;
        }

        protected abstract string CreateAppDataModel();

        protected abstract void UpdateAppDataModel(ref string hwcParameters);

        protected abstract void AddDeviceSelectionCapability(VisualizationMediator mediator, ParameterGroup parameterGroup);

        protected abstract string HandleDeviceSelection(string dataModelXml);

        /// <summary>
        /// Determines if the passed device type is valid for the refering raster. 
        /// </summary>
        /// <param name="allDevices">The devices defined by the A2L file.</param>
        /// <param name="deviceRef">One of the devices that is to be checked it is used by the raster.</param>
        /// <returns>True if the device is used for the current generic device selection false otherwise.</returns>
        protected abstract bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef);

        protected abstract string GetDisplayName();

        /// <summary>
        /// This method is used to construct the visualization interface that is interfaced with CDD handler.
        /// It comprises the options of ASAP2 visualization such as the Critical states, Code Check Error behaviors,
        /// Timer source settings and CAL_WAKE_UP states as well as the Options to be viualized from
        /// XETKApplicationInfo schema and ASAP2 data respectively. The AutoStart settings could 
        /// be obtained directly from the current instance of CDD handler.
        /// The function internally calls methods of VisualizationMediator class (VisualizationMediator.cs), 
        /// that add the different display elements to be part of the visualization tree. 
        /// </summary>
        /// <returns>The string representation of the visualization tree.</returns>
        private string GetVisualization()
        {
            // The id-to-name map is rebuilt by each visualization pass and later read by
            // GetIniFileEntryDictionary for the selected device's display name.
            _deviceIdDisplayNameMap.Clear();

            VisualizationMediator mediator = new VisualizationMediator();

            DisplayGroup displayGroup = new DisplayGroup();
            mediator.AddDisplayGroupToVisualization(displayGroup);

            ParameterGroup parameterGroup = new ParameterGroup();
            parameterGroup.Visible = true;
            parameterGroup.Name = XETKStringTable.Parameters;

            mediator.AddParameterGroupToVisualization(displayGroup, parameterGroup);

            ETK_XETK_DATA dataModel = this.GetDataModelAccess();

            Select select = null;

            // Referes to the AppInfo object that is itself initialised in the GetApplicationInfo function
            bool isAppInfoItemValid = appInfo != null && appInfo.Contents != null;
            // With valid app info, the app data features replace the autostart drop-down, which is
            // only offered without app info.
            if (isAppInfoItemValid == true)
            {
                AppDataDependencyController dependencyCtl = _dependencyControllerDict["ETK_XETK_HWC"] as AppDataDependencyController;
                dependencyCtl.AppInfo = appInfo;

                string appInfoDataModel = base.ConfigManager.GetDataModel("ETK_XETK_HWC");
                // A missing app data model is created new; an existing one is updated so earlier
                // user choices are kept.
                if (string.IsNullOrEmpty(appInfoDataModel) == true)
                {
                    appInfoDataModel = this.CreateAppDataModel();
                }
                else
                {
                    this.UpdateAppDataModel(ref appInfoDataModel);
                }
                
                this.SetAppInfoDataModel(appInfoDataModel);
                XETKApplicationInformation appInfoContents = appInfo.Contents;

                parameterGroup = new ParameterGroup();
                parameterGroup.Visible = true;
                StringBuilder name = new StringBuilder(appInfoContents.DeviceType);
                string displayName = this.GetDisplayName();
                if (String.IsNullOrEmpty(displayName) == false)
                {
                    name.Append(String.Format(" ({0} {1})", XETKStringTable.A2LDisplayName, displayName));
                }

                parameterGroup.Name = name.ToString();

                mediator.AddParameterGroupToVisualization(displayGroup, parameterGroup);

                // Feature selections:
                #region Handling of CheckBox and DropDown controls

                foreach (HWCOptionsFeature feature in appInfoContents.HWCOptions.Features)
                {
                    int numOfStates = feature.States.Length;
                    select = new Select();
                    string name2 = RuntimeMessageHandler.GetResourceString("AppInfo." + feature.Name);
                    if (string.IsNullOrEmpty(name2) == true)
                    {
                        name2 = feature.Name;
                    }
                    select.Label = name2;
                    name2 = RuntimeMessageHandler.GetResourceString("AppInfo." + feature.Name + ".Message");
                    if (string.IsNullOrEmpty(name2) == true)
                    {
                        name2 = feature.Name;
                    }

                    select.Message = name2;
                    select.DataModelRef = String.Format("//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/VALUE", feature.Name);
                    // A feature with one state or none can't be changed by the user.
                    select.ReadOnly = (numOfStates <= 1);
                    select.Visible = true;
                    select.Appearance = Appearance.DropDown;
                    // Only the first numOfStates entries are filled; the second half stays null.
                    select.Item = new Item[numOfStates * 2]; // Also reserve items for suggested change

                    for (int i = 0; i < numOfStates; i++)
                    {
                        HWCOptionsFeatureState state = feature.States[i];

                        select.Item[i] = new Item();
                        string label = RuntimeMessageHandler.GetResourceString("AppInfo." + state.Name);
                        if (string.IsNullOrEmpty(label) == true)
                        {
                            label = state.Name;
                        }

                        select.Item[i].Label = label;
                        select.Item[i].Value = state.Name;
                    }

                    mediator.AddElementToParameterGroup(select, parameterGroup);

                    // Suggested change to be displayed:
                    Input input = new Input();
                    input.Label = String.Format(XETKStringTable.SuggestedChange, name2);
                    input.Message = "";
                    input.DataType = InputDataType.String;
                    input.DataModelRef = String.Format("//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/SUGGESTED_CHANGE", feature.Name);
                    // The hidden suggested-change field is bound to SUGGESTED_CHANGE, which the
                    // dependency controller can fill.
                    input.Visible = false;
                    input.ReadOnly = true;

                    mediator.AddElementToParameterGroup(input, parameterGroup);
                }

                this.AddDeviceSelectionCapability(mediator, parameterGroup);

                IVisualizationMediator mediator2 = mediator as IVisualizationMediator;
                // Takes into account the state of the selection    
                dependencyCtl.UpdateDataModel(appInfoDataModel, ref mediator2); 
                #endregion
                // Check for autostart behavior
            }

            else if(dataModel.TP_BLOB.PAGE_SWITCH_METHOD != null && dataModel.TP_BLOB.PAGE_SWITCH_METHOD.AUTOSTART_BEHAVIOURSpecified) 
            {
                select = new Select();
                select.Label = XETKStringTable.AutoStartBhvrLabel;
                select.Message = XETKStringTable.AutoStartBhvrMessage;
                select.DataModelRef = XPath.AutoStartBhvr;
                select.ReadOnly = false;
                select.Visible = true;
                select.Appearance = Appearance.DropDown;
                // BUGFIX 1109, 1111: opening APS creates ETKPTool3.ini with A2LVersion = 3.1.1
                select.Item = new Item[3];
                   
                select.Item[0] = new Item();
                select.Item[0].Label = XETKStringTable.LastActivePage;
                select.Item[0].Value = autostartBehavior.NONE.ToString();
                
                select.Item[1] = new Item();
                select.Item[1].Label = XETKStringTable.AlwaysWP;
                select.Item[1].Value = autostartBehavior.WORKING_PAGE.ToString();
                
                select.Item[2] = new Item();
                select.Item[2].Label = XETKStringTable.AlwaysRP;
                select.Item[2].Value = autostartBehavior.REFERENCE_PAGE.ToString();
                
                mediator.AddElementToParameterGroup(select, parameterGroup);
            }

            // Remove if empty:
            if (false == isAppInfoItemValid)
            {
                base.ConfigManager.RemoveDataModel("ETK_XETK_HWC");
            }

            // DropDown for CodeCheck-Error-Behavior:
            // BUGFIX 1680: ausgabe nur wenn vorhanden
            if (null != dataModel.TP_BLOB.CODE_CHK)
            {
                select = new Select();
                select.Label = XETKStringTable.CodeChkLabel;
                select.Message = XETKStringTable.CodeChkMessage;
                select.DataModelRef = XPath.CodeChkErrorBhvr;
                select.ReadOnly = false;
                select.Visible = true;
                select.Appearance = Appearance.DropDown;
                select.Item = new Item[2];

                select.Item[0] = new Item();
                select.Item[0].Label = XETKStringTable.PermanentReset;
                select.Item[0].Value = errorBehavior.RESET.ToString();

                select.Item[1] = new Item();
                select.Item[1].Label = XETKStringTable.NoReset;
                select.Item[1].Value = errorBehavior.NONE.ToString();
                mediator.AddElementToParameterGroup(select, parameterGroup);
            }

            // Check for CAL_WAKEUP:
            if (dataModel.TP_BLOB.CAL_WAKEUP != null)
            {
                select = new Select();
                select.Label = XETKStringTable.CalWakeupLabel;
                select.Message = XETKStringTable.CalWakeupMessage;
                select.DataModelRef = XPath.CalWakeUpState;
                select.ReadOnly = false;
                select.Visible = true;
                select.Appearance = Appearance.DropDown;
                select.Item = new Item[2];

                select.Item[0] = new Item();
                select.Item[0].Label = XETKStringTable.Enabled;
                select.Item[0].Value = "1";

                select.Item[1] = new Item();
                select.Item[1].Label = XETKStringTable.Disabled;
                select.Item[1].Value = "0";

                mediator.AddElementToParameterGroup(select, parameterGroup);
            }
            parameterGroup = new ParameterGroup();
            parameterGroup.Visible = true;
            parameterGroup.Name = XETKStringTable.Rasters;

            mediator.AddParameterGroupToVisualization(displayGroup, parameterGroup);

            // Initialize parameter controls for rasters:
            foreach (RASTERSRASTER raster in dataModel.RASTERS)
            {
                if ((raster.QP_BLOB != null)
                 && (raster.QP_BLOB.ETK_XETK_SPECIFICS != null)
                 && raster.QP_BLOB.ETK_XETK_SPECIFICS.Length > 0)
                {
                    RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkSpecific = raster.QP_BLOB.ETK_XETK_SPECIFICS[0];
                    // Only the first ETK specific decides; a TIMER of -1 means the raster has no
                    // editable timer.
                    if ((etkSpecific.TIMER != -1))
                    {
                        Input input = new Input();
                        // "{00}" is read as argument 0; the priority itself is zero-padded to two
                        // digits, e.g. priority 3 for raster "10ms" gives "03: 10ms [µs]".
                        input.Label = string.Format("{00}: {1} [\u00B5s]", raster.QP_BLOB.RASTER_PRIORITY.ToString("00"), raster.RASTER_NAME.ToString());
                        input.Required = true;
                        input.ReadOnly = false;
                        input.Visible = true;
                        input.DataModelRef = string.Format(XPath.SpecificTimer, etkSpecific.TIMER);
                        input.Item = etkSpecific.TIMER.ToString();
                        input.DataType = InputDataType.Unsigned;

                        mediator.AddElementToParameterGroup(input, parameterGroup);
                    }
                }
            }

            return mediator.WriteToString();
        }
        
        /// <summary>
        /// Fügt ggfls. die Informationen des Gerätes dem Name-Tag hinzu. 
        /// </summary>
        /// <param name="xmlRootNode">XML-Beschreibung des ETK Deivce.XETK_APP_DATA Knotens</param>
        protected virtual void SetDeviceName(String xmlRootNode)
        {
            // Default implementation: NOP
        }

        protected void AddDeviceSelectionCapability<TDevice>(TDevice[] devices, VisualizationMediator mediator, ParameterGroup parameterGroup)
        {
            this.AddDeviceSelectionCapability<TDevice, object>(devices, new object[0], mediator, parameterGroup);
        }

        protected void AddDeviceSelectionCapability<TDevice, TDevice2>(TDevice[] firstDevices, TDevice2[] secondDevices, VisualizationMediator mediator, ParameterGroup parameterGroup)
        {
            int numDevices = firstDevices.Length + secondDevices.Length;
            // The selection is only offered when there are at least two devices in total; item 0
            // is the standard handling with value "0", and the devices follow from index 1.
            if (numDevices > 1)
            {
                Select select = new Select();
                select.Label = XETKStringTable.A2LDeviceSelection;
                select.Message = XETKStringTable.A2LDeviceSelectionDescription;
                select.DataModelRef = String.Format("//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/VALUE", "A2LDeviceSelection");
                select.ReadOnly = false;
                select.Appearance = Appearance.DropDown;
                select.Item = new Item[numDevices + 1];

                select.Item[0] = new Item();
                select.Item[0].Label = XETKStringTable.StandardDeviceSelectionHandling;
                select.Item[0].Value = "0";
                for (int i = 0; i < firstDevices.Length; i++)
                {
                    TDevice device = firstDevices[i];
                    int index = i + 1;
                    select.Item[index] = new Item();
                    this.SetSelectItem(select, device, index);
                }
                for (int i = 0; i < secondDevices.Length; i++)
                {
                    TDevice2 device = secondDevices[i];
                    int index = firstDevices.Length + i + 1;
                    select.Item[index] = new Item();
                    this.SetSelectItem(select, device, index);
                }

                mediator.AddElementToParameterGroup(select, parameterGroup);

                // Also reserve items for suggested change

                Input input = new Input();
                input.Label = "A2LDeviceSelection";
                input.Message = "";
                input.DataType = InputDataType.String;
                input.DataModelRef = String.Format("//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/SUGGESTED_CHANGE", "A2LDeviceSelection");
                input.Visible = false;
                input.ReadOnly = true;

                mediator.AddElementToParameterGroup(input, parameterGroup);
            }
        }

        private void SetSelectItem<TDevice>(Select select, TDevice device, int index)
        {
            // The device types are read through reflection and must expose DEVICE_ID convertible
            // to ulong and DISPLAY_NAME; two devices with the same id make Add throw.
            ulong deviceId = (ulong)typeof(TDevice).GetProperty("DEVICE_ID").GetValue(device);
            string displayName = typeof(TDevice).GetProperty("DISPLAY_NAME").GetValue(device) as String;
            string label = null;
            if (String.IsNullOrEmpty(displayName) == false)
            {
                label = String.Format(XETKStringTable.A2LDeviceWithIdAndName, deviceId, displayName);
            }
            else
            {
                label = String.Format(XETKStringTable.A2LDeviceWithId, deviceId);
            }

            select.Item[index].Label = label;
            _deviceIdDisplayNameMap.Add(deviceId, label);
            select.Item[index].Value = deviceId.ToString();
        }

        protected string HandleDeviceSelection(string dataModelXml, string deviceType, string deviceType2 = null)
        {
            string dependendContextData = base.ConfigManager.GetDataModel("ETK_XETK_HWC");
            if (String.IsNullOrEmpty(dependendContextData) == false)
            {
                XmlDocument appDataDoc = new XmlDocument();
                appDataDoc.LoadXml(dependendContextData);
                XmlNode displayParam = appDataDoc.SelectSingleNode(String.Format("//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/VALUE", "A2LDeviceSelection"));
                if (displayParam != null)
                {
                    string selectedDeviceId = displayParam.InnerText;
                    // "0" is the standard handling and leaves the model unchanged; any other id
                    // removes every device of the given types whose id differs.
                    if (selectedDeviceId.Equals("0") == false)
                    {
                        XmlDocument a2lDataDoc = new XmlDocument();
                        a2lDataDoc.LoadXml(dataModelXml);
                        XmlNode deviceListNode = a2lDataDoc.SelectSingleNode("ETK_XETK_DATA/ETK_XETK_DEVICES/" + deviceType + "S");
                        if (deviceListNode != null)
                        {
                            XmlNodeList deviceIdNodes = deviceListNode.SelectNodes(deviceType + "/DEVICE_ID");
                            // SelectNodes returns a snapshot here, so removing parents while
                            // iterating works.
                            foreach (XmlNode deviceIdNode in deviceIdNodes)
                            {
                                if (selectedDeviceId.Equals(deviceIdNode.InnerText) == false)
                                {
                                    deviceListNode.RemoveChild(deviceIdNode.ParentNode);
                                }
                            }
                        }

                        if (String.IsNullOrWhiteSpace(deviceType2) == false)
                        {
                            deviceListNode = a2lDataDoc.SelectSingleNode("ETK_XETK_DATA/ETK_XETK_DEVICES/" + deviceType2 + "S");
                            if (deviceListNode != null)
                            {
                                XmlNodeList deviceIdNodes = deviceListNode.SelectNodes(deviceType2 + "/DEVICE_ID");
                                foreach (XmlNode deviceIdNode in deviceIdNodes)
                                {
                                    if (selectedDeviceId.Equals(deviceIdNode.InnerText) == false)
                                    {
                                        deviceListNode.RemoveChild(deviceIdNode.ParentNode);
                                    }
                                }
                            }
                        }

                        dataModelXml = a2lDataDoc.InnerXml;
                    }
                }
            }

            return dataModelXml;
        }

        /// <summary>
        /// ZU VAPC-574:
        /// Returns true if the given raster should be used for the device access to the ECU if the currently logged in device is the ETK.
        /// Returns false if the raster is only accessable through the XCP measurement channel.
        /// </summary>
        /// <param name="raster">The raster info which is checked.</param>
        /// <returns>true if the raster is accessable because its device is the ETK, false if the raster is only accessable through the XCP measurement channel.</returns>
        private bool IsRasterValidForDeviceType(ETK_XETK_DEVICES allDevices, RASTERSRASTER raster)
        {
            // ZU VAPC-574:
            // If the raster contains no QP_BLOB or no ETK_XETK_SPECIFICS information, 
            // they are also accessable by the ETK so the ETK will get this raster
            if((raster.QP_BLOB == null)
                || (raster.QP_BLOB.ETK_XETK_SPECIFICS == null) 
                || (raster.QP_BLOB.ETK_XETK_SPECIFICS.Length == 0))
            {
                return true;
            }

            // check all specific information of this raster
            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
            {
                // for verion 5 .ohi files: if the specific contains no ETK_XETK_REF (because the ohi was created with eed version <= VAPC1.9.1)
                // the raster is accessable by the ETK
                if (specific.ETK_XETK_REF == null
                 || specific.ETK_XETK_REF.Length == 0)
                {
                    return true;
                }

                // check for all Devices related to this raster if one of the raster devices matches this ETK
                foreach (ulong refDevice in specific.ETK_XETK_REF)
                {
                    if (IsValidDeviceType(allDevices, refDevice))
                    {
                        return true;
                    }
                }
            }

            // no accessable raster found
            return false;
        }
    
        /// <summary>
        /// Gibt die Signalgruppen aller vorhandenen Raster als XML zurueck
        /// Das Resultat liegt im XML Format (XSD.) vor
        /// </summary>
        /// <returns>Eine Signalgruppen-Beschreibung als XML</returns>
        public override string GetSignalGroupInfo()
        {
            // The cached object model is dropped so signal groups reflect the current config
            // manager data.
            ResetDataModel();
            ETK_XETK_DATA dataModel = this.GetDataModelAccess();

            SignalGroupXmlMediator signalGroupInfoXmlMediator = new SignalGroupXmlMediatorClass();
            int numLayoutElements = dataModel.RASTERS.Length;
            signalGroup[] signalGroups = new signalGroup[numLayoutElements];
            for (int i = 0; i < numLayoutElements; ++i)
            {
                RASTERSRASTER curRaster = dataModel.RASTERS[i];

                //ZU VAPC-574: check if this raster is accessable through the ETK device resource
                if (this.IsRasterValidForDeviceType(dataModel.ETK_XETK_DEVICES, curRaster) && curRaster.QP_BLOB != null)
                {
                    bool allowed = false;
                    RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[] etkSpecifics = curRaster.QP_BLOB.ETK_XETK_SPECIFICS ?? new RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[0];
                    // Rasters with bypass, stimulation or reserved distab specifics are left out,
                    // so their array slots stay null.
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkSpecific in etkSpecifics)
                    {
                        if (etkSpecific.BYPASS != null || etkSpecific.STIM_EVENT != -1)
                        {
                            allowed = true;
                            break;
                        }
                    }
                    if (!allowed)
                    {
                        foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkSpecific in etkSpecifics)
                        {
                            if (etkSpecific.RESERVED_RASTER_DISTAB_IGNORE_XETK != null || etkSpecific.RESERVED_RASTER_DISTAB_SETUP_XETK != null)
                            {
                                allowed = true;
                                break;
                            }
                        }
                        if (!allowed)
                        {
                            signalGroup curGroup = new signalGroupClass();
                            curGroup.sigGrpName = curRaster.RASTER_NAME;
                            curGroup.sigGrpId = curRaster.QP_BLOB.RASTER_ID;
                            curGroup.sigGrpRate = curRaster.MINIMAL_PERIOD_NO;
                            curGroup.sigGrpScalingUnit = (int)curRaster.CSE_UNIT;
                            // The minimal raster time is scaled by 0.001; e.g. 10000 becomes 10.
                            curGroup.sigGrpFastestRate = curRaster.QP_BLOB.RASTER_MIN_TIME * 0.001;
                            string qpBlob = this.GetQPBlob(curRaster.QP_BLOB.RASTER_ID);
                            curGroup.qpBlob = qpBlob;
                            // The index matches the raster position, so skipped rasters leave null
                            // slots instead of a shortened array.
                            signalGroups[i] = curGroup; /* Quick patch to fix the issue of increasing DAQLIST count in RCTiming Logfile*/
                        }
                    }
                }
            }

            signalGroupInfoXmlMediator.MediatedObject.signalGroups = new signalGroupsClass();
            signalGroupInfoXmlMediator.MediatedObject.signalGroups.signalGroup = signalGroups;
            return signalGroupInfoXmlMediator.WriteToString();
        }

        /// <summary>
        /// Initiates the function that returns the TPBlob membership as string for a specific device
        /// </summary>
        /// <returns> String that describes the TPBlob</returns>
        public override string GetTPBlob()
        {
            return "<ETKTPBlob>" + this.GetDataModelAccess().UNIQUE_DATA_ID.ToString() + "</ETKTPBlob>";
        }

        /// <summary>
        /// Wird vom Test benutzt, um auf die A2L Daten zuzugreifen.
        /// </summary>
        public string GetA2LDataModel()
        {
            if (!this.CheckLoadedModel())
            {
                return null;
            }
            
            this._incaDataModel = base.ConfigManager.GetDataModel(_incaDataRootName);
            return _incaDataModel;
        }

        #region XETK Data Manager ( Referenz )
        /// <summary>
        /// Checks if the data mangaement object is properly initialized
        /// </summary>
        private void CheckDataManagerAccess()
        {
            if (manager != null)
            {
                return;
            }
            // The data manager is created lazily once and kept afterwards, even if a model is
            // replaced.
            manager = new DataManagement(TemporaryFilePath); // WorkItem: HWCHANGES-183
        }

        public void InitializeDataManager()
        {
            CheckDataManagerAccess();
            ETK_XETK_DATA dataModel = GetDataModelAccess();
            string dataModelXml = DataConverter.OhiToXml(dataModel);
            // The model is registered under its UNIQUE_DATA_ID, the same id GetTPBlob and
            // GetQPBlob publish.
            manager.SetDataModel(dataModel.UNIQUE_DATA_ID.ToString(), dataModelXml);
            Base.Shared.Logger.LogInfo(String.Format("A2L data sent to the XETK data manager. Session ID: {0}", dataModel.UNIQUE_DATA_ID.ToString()));
        }

        public void UpdateDataManager()
        {
            InitializeDataManager();
        }

        public string GetQPBlob(uint id)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<QP_BLOB></QP_BLOB>");
            XmlElement qpBlobElement = doc.DocumentElement;

            XmlElement dataIdElement = doc.CreateElement("DATA_ID");
            dataIdElement.InnerText = (this.GetDataModelAccess().UNIQUE_DATA_ID.ToString());
            qpBlobElement.AppendChild(dataIdElement);

            XmlElement rasterIdElement = doc.CreateElement("RASTER_ID");
            rasterIdElement.InnerText = id.ToString();
            qpBlobElement.AppendChild(rasterIdElement);

            return doc.OuterXml;
        }

        #endregion

        /// <summary>
        /// Gibt die ECUInformation zurück
        /// </summary>
        /// <returns>Die ECU Information als XML</returns>
        public override string GetECUInfo()
        {
            ECUConfigXmlMediator ecuConfigXmlMediator = new ECUConfigXmlMediatorClass();
            ecuConfigXmlMediator.MediatedObject.DefaultChecksumQualifier = ChecksumQualifier.MD5;
            XmlDocument dataDoc = new XmlDocument();
            dataDoc.LoadXml(this.GetAddressMappings());

            XmlNodeList addressMappingNodes = dataDoc.SelectNodes("AddressMappings/AddressMapping");
            AddressMapping[] addressMappings = new AddressMapping[addressMappingNodes.Count];
            for (int i = 0; i < addressMappingNodes.Count; ++i)
            {
                AddressMapping addressMapping = new AddressMappingClass();
                XmlNode addressMappingNode = addressMappingNodes[i];
                addressMapping.ASAP2StartAddress = Convert.ToUInt64(addressMappingNode.SelectSingleNode("ASAP2StartAddress").InnerText);
                addressMapping.DeviceStartAddress = Convert.ToUInt64(addressMappingNode.SelectSingleNode("DeviceStartAddress").InnerText);
                addressMapping.Length = Convert.ToUInt64(addressMappingNode.SelectSingleNode("Length").InnerText);
                addressMapping.ProgramType = ProgramType.CALIBRATION;

                // Unknown program type strings fall back to CALIBRATION.
                ProgramType programType = ProgramType.CALIBRATION;
                string xmlProgramType = addressMappingNode.SelectSingleNode("ProgramType").InnerText;
                if (xmlProgramType == "DATA")
                {
                    programType = ProgramType.CALIBRATION;
                }
                else if (xmlProgramType == "CODE")
                {
                    programType = ProgramType.PROGRAM;
                }
                else if (xmlProgramType == "RESERVED")
                {
                    programType = ProgramType.RESERVED;
                }
                else if (xmlProgramType == "RAM")
                {
                    programType = ProgramType.WORKING_AREA;
                }

                addressMapping.ProgramType = programType;
                addressMappings[i] = addressMapping;
            }

            ecuConfigXmlMediator.MediatedObject.AddressMappings = addressMappings;

            List<ReservedRange> reservedRanges = new List<ReservedRange>();
            // reservedRanges is filled here and used again below to filter the CRC request, so it
            // must be computed before the CRC block.
            string csEx = this.GetChecksumExclusionRanges(ref reservedRanges);
            XmlDocument csexDoc = new XmlDocument();
            csexDoc.LoadXml(csEx);

            XmlNodeList csNodes = csexDoc.SelectNodes("ChecksumExclusionRanges/AddressRange");
            AddressRange[] ranges = new AddressRange[csNodes.Count];
            for (int i = 0; i < csNodes.Count; ++i)
            {
                XmlNode csNode = csNodes[i];
                AddressRange addressRange = new AddressRangeClass();
                addressRange.StartAddress = Convert.ToUInt64(csNode.SelectSingleNode("StartAddress").InnerText);
                addressRange.Length = Convert.ToUInt64(csNode.SelectSingleNode("Length").InnerText);
                ranges[i] = addressRange;
            }

            ecuConfigXmlMediator.MediatedObject.ChecksumExclusionRanges = ranges;

            ETK_XETK_DATA xetkAppData = this.GetDataModelAccess();
            if (xetkAppData.TP_BLOB.CODE_CHK != null)
            {
                CodeCheckSupport ccs = new CodeCheckSupportClass();
                ccs.A1bConfigService = new A1bServiceClass();
                ccs.A1bConfigService.CommandID = A1bConfigServices.ADVANCED_CODE_CHECK_SET_PARAMETERS;
                CodeCheckPattern[] codeCheckPatterns = new CodeCheckPatternClass[1];
                CodeCheckPattern ccPattern = new CodeCheckPatternClass();
                ccPattern.StartAddress = xetkAppData.TP_BLOB.CODE_CHK.DATA_ADDRESS;
                ccPattern.Length = xetkAppData.TP_BLOB.CODE_CHK.DATA_LENGTH;
                ccPattern.Page = DatasetPage.CAL_PAGE;
                codeCheckPatterns[0] = ccPattern;
                ccs.CodeCheckPattern = codeCheckPatterns;
                ecuConfigXmlMediator.MediatedObject.CodeCheckSupport = ccs;
            }

            // BUGFIX: add to resource request:
            CalibrationMethod[] methods = new CalibrationMethod[7];
            CalibrationMethod slewingMethodV1 = new CalibrationMethodClass();
            slewingMethodV1.name = "FixedSizeMoveableEmuRAM";
            slewingMethodV1.version = 1;
            methods[0] = slewingMethodV1;
            Base.Shared.Logger.LogInfo( "The calibration method 'FixedSizeMoveableEmuRAM' is supported.");

            slewingMethodV1 = new CalibrationMethodClass();
            slewingMethodV1.name = "Slewing";
            slewingMethodV1.version = 1;
            methods[1] = slewingMethodV1;
            Base.Shared.Logger.LogInfo("The calibration method 'Slewing' V1 is supported.");

            CalibrationMethod slewingMethodV2 = new CalibrationMethodClass();
            slewingMethodV2.name = "Slewing";
            slewingMethodV2.version = 2;
            methods[2] = slewingMethodV2;
            Base.Shared.Logger.LogInfo("The calibration method 'Slewing' V2 is supported.");

            CalibrationMethod slewingMethodV3 = new CalibrationMethodClass();
            slewingMethodV3.name = "Slewing";
            slewingMethodV3.version = 3;
            methods[3] = slewingMethodV3;
            Base.Shared.Logger.LogInfo("The calibration method 'Slewing' V3 is supported.");

            CalibrationMethod lertMethodVersionV3 = new CalibrationMethodClass();
            lertMethodVersionV3.name = "ReconfigurableSizeMoveableEmuRAM";
            lertMethodVersionV3.version = 1;
            methods[4] = lertMethodVersionV3;
            Base.Shared.Logger.LogInfo("The calibration method 'ReconfigurableSizeMoveableEmuRAM' is supported.");

            CalibrationMethod flexCalMethod = new CalibrationMethodClass();
            flexCalMethod.name = "FlashRangeSpecificEmuRAM";
            flexCalMethod.version = 1;
            methods[5] = flexCalMethod;
            Base.Shared.Logger.LogInfo("The calibration method 'FlashRangeSpecificEmuRAM' is supported.");
            
            CalibrationMethod fixedSizeNonMoveableMethod = new CalibrationMethodClass();
            fixedSizeNonMoveableMethod.name = "FixedSizeNonMoveableEmuRAM";
            fixedSizeNonMoveableMethod.version = 1;
            methods[6] = fixedSizeNonMoveableMethod;
            Base.Shared.Logger.LogInfo("The calibration method 'FixedSizeNonMoveableEmuRAM' is supported.");
            
            ecuConfigXmlMediator.MediatedObject.SupportedCalibrationMethod = methods;

            // Adding required CRCs for specified checksum ranges (WorkItem: HWCHANGES-127):
            if (_resourceRequestCRC != null)
            {
                MemoryLayoutHandler lh = new MemoryLayoutHandler();
                // Checksum ranges that are covered by reserved ranges are removed from the
                // requested CRC list before it is sent.
                lh.DeleteCoveredRanges(_resourceRequestCRC, reservedRanges);

                if (_resourceRequestCRC.Count > 0)
                {
                    ResourceDataRequest resourceRequest = ecuConfigXmlMediator.MediatedObject.ResourceDataRequest;
                    if (ecuConfigXmlMediator.MediatedObject.ResourceDataRequest == null)
                    {
                        resourceRequest = new ResourceDataRequestClass();
                    }

                    // The array is sized for all remaining segments but only DATA segments are
                    // filled in, so non-DATA segments leave trailing null entries.
                    Checksum[] checksums = new ChecksumClass[_resourceRequestCRC.Count];
                    ChecksumRequest checksumRequest = new ChecksumRequestClass();
                    checksumRequest.A1bConfigService = new A1bServiceClass();
                    checksumRequest.A1bConfigService.CommandID = A1bConfigServices.RESOURCE_REQUEST_SET_CRC;
                    int i = 0;

                    foreach (MEMORY_SEGMENT crcSeg in _resourceRequestCRC)
                    {
                        if (crcSeg.PRG_TYPE == prgType.DATA)
                        {
                            Checksum checksum = new ChecksumClass();
                            checksum.ChecksumQualifier = ChecksumQualifier.ETK_CHECK_SUM;
                            checksum.StartAddress = crcSeg.ADDRESS;
                            checksum.Length = crcSeg.SIZE;
                            // Inside the DATA filter this test is always true, so every checksum
                            // gets the calibration page.
                            if (crcSeg.PRG_TYPE == prgType.DATA)
                            {
                                checksum.Page = DatasetPage.CAL_PAGE;
                            }
                            else if (crcSeg.PRG_TYPE == prgType.CODE)
                            {
                                checksum.Page = DatasetPage.ECU_PAGE;
                            }

                            checksums[i] = checksum;
                            i++;
                        }
                    }
                    checksumRequest.Checksum = checksums;
                    resourceRequest.ChecksumRequest = checksumRequest;
                    ecuConfigXmlMediator.MediatedObject.ResourceDataRequest = resourceRequest;
                }
            }
            return ecuConfigXmlMediator.WriteToString();
        }

        /// <summary>
        /// Gibt die Liste der Checkumm-Ranges zurück in einem XML-Format
        /// </summary>
        internal string GetChecksumExclusionRanges(ref List<ReservedRange> reservedRanges)
        {
            if (!this.CreateReservedRanges(ref reservedRanges))
            {
                throw new ApplicationException(XETKStringTable.ReservedRangesCreationFailed);
            }

            XmlDocument checksumDoc = new XmlDocument();
            checksumDoc.LoadXml("<ChecksumExclusionRanges></ChecksumExclusionRanges>");
            XmlNode checksumNode = checksumDoc.SelectSingleNode("ChecksumExclusionRanges");
            foreach (ReservedRange range in reservedRanges)
            {
                XmlElement addrRangeElement = checksumDoc.CreateElement("AddressRange");
                XmlElement startAddr = checksumDoc.CreateElement("StartAddress");
                startAddr.InnerText = range.StartAddress.ToString();
                addrRangeElement.AppendChild(startAddr);

                XmlElement length = checksumDoc.CreateElement("Length");
                length.InnerText = range.Length.ToString();
                addrRangeElement.AppendChild(length);

                checksumNode.AppendChild(addrRangeElement);
            }

            return checksumNode.OuterXml;
        }
        
        /// <summary>
        /// Gibt die ECU-Informationsttabelle als Xml-String zurück
        /// </summary>
        /// <returns></returns>
        public string GetAddressMappings()
        {
            try
            {
                // Get the data model from config manager
                _incaDataModel = base.ConfigManager.GetDataModel(_incaDataRootName);
                XmlDocument docxml = new XmlDocument();
                docxml.LoadXml(_incaDataModel);
                XmlNodeList xmlAddrMappingList = docxml.SelectNodes("ETK_XETK_DATA/MEMORY_SEGMENTS/MEMORY_SEGMENT/IF_DATA_ETK_XETK/ADDRESS_MAPPING");
                XmlDocument xmlAppDoc = new XmlDocument();
                
                // Create main node for mappings and add to doc
                XmlElement xmlAddrMappings = xmlAppDoc.CreateElement("AddressMappings");
                xmlAppDoc.AppendChild(xmlAddrMappings);

                foreach (XmlNode xmlAddrMapping in xmlAddrMappingList)
                {
                    // Create child node and transfer address content from original model
                    XmlNode xmlAddrMappingNew = xmlAppDoc.CreateElement("AddressMapping");
                    xmlAddrMappingNew.InnerXml = xmlAddrMapping.InnerXml;

                    // ASAP2 program types RAM and EEROM are not combined yet, so do it here manually
                    XmlNode xmlProgramType = xmlAddrMappingNew.SelectSingleNode("ProgramType");
                    if (xmlProgramType == null)
                    {
                        throw new ApplicationException("Sub node \"ProgramType\" is missing!");
                    }

                    // RAM and EEROM segments are both reported as RAM, which GetECUInfo then maps
                    // to WORKING_AREA.
                    if (xmlProgramType.InnerText == prgType.RAM.ToString() ||
                        xmlProgramType.InnerText == prgType.EEROM.ToString())        //BUGFIX 24/02/2016 for 1319 issue 30
                    {
                        xmlProgramType.InnerText = "RAM";
                    }
                
                    xmlAddrMappings.AppendChild(xmlAddrMappingNew);
                }

                return xmlAppDoc.OuterXml;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Loads the A2L data model from the passed file, otherwise throws an exception.
        /// </summary>
        protected void LoadDataModels(string a2lFileName)
        {
            if (LoadA2LContents(a2lFileName))
            {
                Base.Shared.Logger.LogInfo("Loaded A2L data model successfully!");
            }
            else
            {
                throw new ErrorResultException(ErrorResult.InvalidParameters, String.Format(XETKStringTable.FileReadError, a2lFileName));
            }
        }

        /// <summary>
        /// Resets the cached models of the data provider.
        /// </summary>
        /// <returns>True for success, false for failure.</returns>
        protected virtual bool ResetASAP2DataModel()
        {
            bool success = false;

            // Deleting ASAP2 data model entry from config manager:
            if (base.ConfigManager.RemoveDataModel(_incaDataRootName))
            {
                success = true;
                // Remove the XETK data entry as well:
                base.ConfigManager.RemoveDataModel("ETK_XETK_HWC");
            }

            if (!success)
            {
                _lastErrorMessage = base.ConfigManager.LastErrorMessage;
                throw new ErrorResultException(ErrorResult.EditConfiguration, _lastErrorMessage);
            }

            return success;
        }

    
        /// <summary>
        /// wird auch fuer DLL Tests benoetigt, da eine A2L-Datei benoetigt wird!
        /// </summary>
        public override void SetProjectFileName(string asap2FileName, string canBeIgnored)
        {
            _a2LFileName = asap2FileName;
        }

        /// <summary>
        /// FOR INTERNAL USE ONLY
        /// </summary>
        public bool SetDataModel(string xmlModel)
        {
            try
            {
                dataModelHandler.XMLDataModel = xmlModel;

                // Getting appropriate schema:
                string schemaXml = this.dataModelHandler.GetDataModelSchema();

                // Setting data model via config manager:
                // Sets the validation schema and the dependency controller:
                return base.ConfigManager.SetDataModel(xmlModel, schemaXml, this._dependencyControllerDict[this._incaDataRootName]);
            }
            catch (Exception e)
            {
                // Mapping to ECU handler exception:
                throw new ErrorResultException(ErrorResult.InvalidDataModel, e.Message);
            }
        }

        /// <summary>
        /// Loads data model for app infos
        /// </summary>
        public bool SetAppInfoDataModel(string dataModel)
        {
            return base.ConfigManager.SetDataModel(dataModel,_etkSchemaDict["ETK_XETK_HWC"] , _dependencyControllerDict["ETK_XETK_HWC"]);
        }

        private void ReadRasterTimerSettings(string dataModelXml, Dictionary<string, string> rasterTimerDict)
        {
            rasterTimerDict.Clear();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(dataModelXml);

            foreach (XmlNode rasterNode in xmlDoc.SelectNodes("ETK_XETK_DATA/RASTERS/RASTER"))
            {
                XmlNodeList etkSpecificNodes = rasterNode.SelectNodes("QP_BLOB/ETK_XETK_SPECIFICS/ETK_XETK_SPECIFIC[TIMER!='-1']");
                if (etkSpecificNodes.Count > 0)
                {
                    string timerId = etkSpecificNodes[0].SelectSingleNode("TIMER").InnerText;
                    // The period is looked up by the raster's timer id, so a raster whose timer id
                    // has no TIMER entry in TIMER_CFG throws here; carried-over periods are keyed
                    // by raster name, not by timer id.
                    ulong timerPeriod = ulong.Parse(xmlDoc.SelectSingleNode(String.Format("ETK_XETK_DATA/TP_BLOB/TIMER_CFG/TIMER[TIMER_ID='{0}']", timerId)).SelectSingleNode("TIMER_PERIOD").InnerText);

                    rasterTimerDict.Add(rasterNode.SelectSingleNode("RASTER_NAME").InnerText, timerPeriod.ToString());
                }
            }
        }

        private string SetRasterTimerSettings(string dataModelXml, Dictionary<string, string> rasterTimerDict)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(dataModelXml);

            foreach (KeyValuePair<string, string> rasterTimerEntry in rasterTimerDict)
            {
                XmlNode rasterNode = xmlDoc.SelectSingleNode(String.Format("ETK_XETK_DATA/RASTERS/RASTER[RASTER_NAME='{0}']", rasterTimerEntry.Key));
                if (rasterNode != null)
                {
                    XmlNodeList etkSpecificNodes = rasterNode.SelectNodes("QP_BLOB/ETK_XETK_SPECIFICS/ETK_XETK_SPECIFIC[TIMER!='-1']");
                    if (etkSpecificNodes.Count > 0)
                    {
                        string timerId = etkSpecificNodes[0].SelectSingleNode("TIMER").InnerText;
                        xmlDoc.SelectSingleNode(String.Format("ETK_XETK_DATA/TP_BLOB/TIMER_CFG/TIMER[TIMER_ID='{0}']", timerId)).SelectSingleNode("TIMER_PERIOD").InnerText = rasterTimerEntry.Value;
                    }
                }
            }

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Initialisiert den ECU-Handler basieren auf der angegebenen ASAP2-Datei. Muss vor der ersten Verwendung des
        /// ECU-Handlers aufgerufen werden.
        /// </summary>
        /// <param name="a2lFileName">Zeiger auf ASAP2-Dateinamen und -pfad</param>
        /// <param name="canBeIgnored"></param>
        /// <returns>Wahr im Erfolgsfall, ansonsten falsch.</returns>
        /// <remarks><para>
        /// Die angegebene ASAP2-Datei wird verwendet, um daraus die Datenmodelle zu erzeugen.
        /// Zuerst wird aus der A2L Datei ein generisches XML erzeugt. Dann wird aus diesem XML-String
        /// das Datenmodell erzeugt und in den ConfigManager geschrieben. Desweiteren wird die Visualisierung
        /// erzeugt und in den ConfigManager geschrieben.
        /// </para></remarks>
        public override bool InitializeFromProject(string a2lFileName, string canBeIgnored)
        {
            Base.Shared.Logger.LogInfo("ETKDevice: Initialization started!");
            string currentA2lModel = base.ConfigManager.GetDataModel(_incaDataRootName);
            Dictionary<string, string> rTimerDict = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(currentA2lModel) == false)
            {
                // The old timer settings must be read before ResetASAP2DataModel removes the model
                // from the config manager; after the reset they are no longer available.
                this.ReadRasterTimerSettings(currentA2lModel, rTimerDict);
                // ResetASAP2DataModel throws if the config manager refuses the removal, so a
                // failed reset stops initialization before anything new is loaded.
                this.ResetASAP2DataModel();
            }

            // A null file name means "unassign": the old model has already been removed above, and
            // nothing new is loaded.
            if (null == a2lFileName)
            {
                Base.Shared.Logger.LogInfo("ETKDevice: Data model removed!");
                return true;
            }

            // Cached state is dropped before loading so that GetDataModelAccess and
            // GetMemorySegmentAccess rebuild from the new model and never return objects of the
            // previous file.
            _a2LFileName = null;
            _etkDataObjectModel = null;
            _incaDataModel = null;
            _memorySegmentsDataObjectModel = null;

            try
            {
                this.LoadDataModels(a2lFileName);
                Base.Shared.Logger.LogInfo("Transformed generic XML representations of the data model successfully!");
                string[] timings = TimingsRecorder.Instance.Timings;
                Base.Shared.Logger.LogInfo("Start timings logging for A2L file assigning:");
                foreach (string str2 in timings)
                    {
                    if (string.IsNullOrEmpty(str2) == false)
                        {
                        Base.Shared.Logger.LogInfo(str2);
                        }
                    }
                Base.Shared.Logger.LogInfo("End timings logging for A2L file assigning.");
            }
            catch (A2LException ex)
            {
                throw new ErrorResultException(ErrorResult.XmlParserFailed, ex.Message);
            }

            // Timer periods read from the previous model are written back into the freshly parsed
            // model by raster name, so user-edited periods survive a reload of the A2L file.
            // Rasters that were renamed or removed simply lose their old period.
            this.dataModelHandler.XMLDataModel = SetRasterTimerSettings(this.dataModelHandler.XMLDataModel, rTimerDict);
            this.dataModelHandler.CreateObjectModel();

            // Check data and visualization if data is ok:
            bool success = false;

            // Setting XML model in config manager:
            if (this.SetDataModel(dataModelHandler.XMLDataModel))
            {
                _hasValidDataModel = true;

                // Visualization is only set if data model can be compiled, otherwise null is set
                // -> no visualization available

                _tpBlobModified = true;
                ECUInfoModified = true;
                SignalGroupInfoModified = true;
                SignalInfoModified = true;


                string visualization = GetVisualization();

                if (false == String.IsNullOrEmpty(visualization))
                {
                    if (ConfigManager.SetVisualization(visualization))
                    {
                        success = true;
                        _a2LFileName = a2lFileName;

                    }
                }
            }

            // SetDeviceName and the checks below run even when the config manager rejected the
            // model or the visualization; the failure is only reported after the data manager has
            // been fed.
            this.SetDeviceName(dataModelHandler.GenericXmlModel);
            Base.Shared.Logger.LogInfo("Data model sent to the config manager!");

            ETK_XETK_DATA dataModel = GetDataModelAccess();

            DataModelChecker dmc = new DataModelCheckerOhi(dataModel, _measurementList);

            try
            {
                // RunChecks and DeviceSpecificChecks report problems through ApplicationException,
                // which is mapped to XmlParserFailed like a parse error.
                TimeSpan timeElapsed = dmc.RunChecks();
                Base.Shared.Logger.LogInfo("Checking the ASAP2 data model took: {0} min, {1} sec, {2} msec", timeElapsed.Minutes, timeElapsed.Seconds, timeElapsed.Milliseconds);

                this.DeviceSpecificChecks(dataModel);
            }
            catch (ApplicationException ex)
            {
                // Mapping to ECU handler exception:
                throw new ErrorResultException(ErrorResult.XmlParserFailed, ex.Message);
            }

            Base.Shared.Logger.LogInfo("Validity of data model checked!");

            InitializeDataManager();

            // success is true only if the data model and a non-empty visualization were both
            // accepted by the config manager.
            if (false == success)
            {
                _lastErrorMessage = base.ConfigManager.LastErrorMessage;
                throw new ErrorResultException(ErrorResult.ConfigManagerUpdate, _lastErrorMessage);
            }

            return success;
        }

        protected override bool UpdateFromSearchResultDictionary(Dictionary<string, string> searchResultDict)
        {
            return true;
        }

        public override bool ECUInfoModified
        {
            get { return _ecuInfoModified; }
            set { _ecuInfoModified = value; }
        }

        public override bool SignalGroupInfoModified
        {
            get { return _signalGroupInfoModified; }
            set { _signalGroupInfoModified = value; }
        }

        public override bool TPBlobModified
        {
            get { return _tpBlobModified; }
            set
            {
                _tpBlobModified = value;
                // Setting the flag to true pushes the current model to the data manager right
                // away, once a config manager exists.
                if (_tpBlobModified)
                {
                    if (ConfigManager != null)
                    {
                        UpdateDataManager();
                    }
                }
            }
        }

        public override bool SignalInfoModified {
            get { return _signalInfoModified; }
            set { _signalInfoModified = value; }
        }

        public override bool WriteSignalInfoFile(string signalInfoFileNameWithPath)
        {
            try
            {
                uint[] allRasterIds = GetAllRasterIds();

                Dorsavel.EE.MCD.Filter.DeviceConfig.DevConSignalInterface signalWriter = new Dorsavel.EE.MCD.Filter.DeviceConfig.DevConSignalInterface(_measurementList.Count);
                Dorsavel.EE.MCD.Filter.DeviceConfig.SignalInfo xetkSignal = default(Dorsavel.EE.MCD.Filter.DeviceConfig.SignalInfo);
                signalWriter.ClearSignal(ref xetkSignal);

                MemoryStream blob = new MemoryStream(200);
                BinaryWriter binChunk = new BinaryWriter(blob);
                foreach (A2LMeasurementInfo measurement in _measurementList)
                {
                    // Measurements without an ECU address are left out of the signal file
                    // altogether.
                    if (measurement.EcuAddressSpecified)
                    {
                        // Core information on the measurement:
                        xetkSignal.Name = measurement.Name;
                        xetkSignal.SizeOfDatatype = (Dorsavel.EE.MCD.Filter.DeviceConfig.ESignalInfoComSize)measurement.Size;
                        xetkSignal.DataType = (Dorsavel.EE.MCD.Filter.DeviceConfig.ESignalInfoComType)measurement.DataType;
                        xetkSignal.DefinitionMode = Dorsavel.EE.MCD.Filter.DeviceConfig.ERasterDefinitionMode.Exclude;
                        xetkSignal.SampleRateGroupId = 0u;
                        xetkSignal.BitMask = 0ul;
                        xetkSignal.DefaultRasters = new uint[0];
                        xetkSignal.Definitions = new uint[0];

                        // Without DefaultRasters or AvailableRasters the empty arrays set above
                        // stay in place.
                        if (measurement.DefaultRasters != null)
                        {
                            int numDefaultRasters = measurement.DefaultRasters.Length;
                            uint[] defaultRasters = new uint[numDefaultRasters];
                            for (int i = 0; i < numDefaultRasters; i++)
                            {
                                defaultRasters[i] = measurement.DefaultRasters[i];
                            }
                            xetkSignal.DefaultRasters = defaultRasters;
                        }

                        // Rasters which are not available for the measurement:
                        if (measurement.AvailableRasters != null)
                        {
                            // Definitions holds the rasters a measurement is NOT available in
                            // (definition mode Exclude): all raster ids minus the available ones.
                            // E.g. rasters {1,2,3} with available {2} give {1,3}.
                            List<uint> excludedRasters = new List<uint>(allRasterIds);
                            foreach (uint rasterId in measurement.AvailableRasters)
                            {
                                excludedRasters.Remove(rasterId);
                            }
                            xetkSignal.Definitions = excludedRasters.ToArray();
                        }

                        #region Information Core that is passed in the pBLOB
                        // The stream is rewound and truncated for each measurement, so each blob
                        // holds only the bytes of the current signal.
                        binChunk.Seek(0, SeekOrigin.Begin);
                        blob.SetLength(0);

                        // The address is stored as 32 bits in both the signal and the blob; higher
                        // bits of EcuAddress are dropped.
                        xetkSignal.Address = (uint)measurement.EcuAddress;
                        binChunk.Write((uint)measurement.EcuAddress);

                        MEMORY_SEGMENT segment = GetMemorySegmentFor(measurement.EcuAddress);
                        TRACE_WINDOW traceWindow = GetTraceWindowFor(measurement.EcuAddress);
                        // A measurement outside every memory segment is treated as internal and
                        // written with location 0, the same as an INTERN segment.
                        if (segment == null)
                        {
                            xetkSignal.Location = Dorsavel.EE.MCD.Filter.DeviceConfig.ESignalInfoComLocation.Internal;
                            binChunk.Write((ushort)0);
                        }
                        else if (segment.ATTRIBUTE == locationType.INTERN)
                        {
                            xetkSignal.Location = Dorsavel.EE.MCD.Filter.DeviceConfig.ESignalInfoComLocation.Internal;
                            binChunk.Write((ushort)0);
                        }
                        else if (segment.ATTRIBUTE == locationType.EXTERN)
                        {
                            xetkSignal.Location = Dorsavel.EE.MCD.Filter.DeviceConfig.ESignalInfoComLocation.External;
                            binChunk.Write((ushort)1);
                        }

                        binChunk.Write((ushort)xetkSignal.SizeOfDatatype);

                        if (measurement.EcuAddressExtensionSpecified && measurement.EcuAddressExtension == 253)
                        {
                            xetkSignal.Location = Dorsavel.EE.MCD.Filter.DeviceConfig.ESignalInfoComLocation.Internal;
                            // Measurements with address extension 253 get their location forced to
                            // Internal and an access block of a fixed 4 followed by 0 in place of
                            // the segment's emulation type and reference list.
                            binChunk.Write(4u);
                            binChunk.Write(0u);
                        }
                        else if (segment == null || segment.IF_DATA_ETK_XETK == null || segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS == null)
                        {
                            binChunk.Write(0u);
                            binChunk.Write(0u);
                        }
                        else
                        {
                            // A trace window covering the address takes precedence over the
                            // segment's emulation type and is written as access type 3.
                            if (traceWindow != null)
                            {
                                binChunk.Write((ushort)3);
                            }
                            else
                            {
                                // Only the first ETK_XETK_ACCESS entry of the segment is used for
                                // the emulation type and references.
                                binChunk.Write((ushort)segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE);
                            }

                            uint numRefs;
                            if (segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].ETK_XETK_REF == null)
                            {
                                numRefs = 0u;
                            }
                            else
                            {
                                numRefs = Convert.ToUInt32(segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].ETK_XETK_REF.Length);
                            }

                            binChunk.Write(numRefs);
                            // Reference list layout: count as uint, then one uint per reference;
                            // e.g. refs {1, 4} write 2, 1, 4.
                            for (int i = 0; i < numRefs; i++)
                            {
                                binChunk.Write((uint)segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].ETK_XETK_REF[i]);
                            }
                        }

                        // The generic extension with the address extensions is appended after the
                        // core fields; the extension writer is fed the measurement twice, once for
                        // the ETK extension and once for the ECU extension.
                        KpBlobGenericExtensionV1_0Writer extensionWriter = new KpBlobGenericExtensionV1_0Writer();
                        extensionWriter.addEtkEcuAddressExtension(measurement);
                        extensionWriter.addEcuAddressExtension(measurement);
                        extensionWriter.dump(binChunk);
                        binChunk.Flush();
                        #endregion Information Core that is passed in the pBLOB

                        xetkSignal.Blob = blob.ToArray();
                        signalWriter.AddSignal(xetkSignal);
                    }
                }

                signalWriter.WriteSignalConfig(signalInfoFileNameWithPath);
            }
            catch (Exception e)
            {
                _lastErrorMessage = e.Message;
                return false;
            }

            return true;
        }

        private uint[] GetAllRasterIds()
        {
            List<uint> rasterIds = new List<uint>();
            // Reads the object model through GetDataModelAccess, which rebuilds a reset cache.
            foreach(RASTERSRASTER raster in GetDataModelAccess().RASTERS)
            {
                rasterIds.Add(raster.QP_BLOB.RASTER_ID);
            }
            return rasterIds.ToArray();
        }

        public override bool ResourceRequestModified
        {
            get { return _resourceRequestModified; }
            set { _resourceRequestModified = value; }
        }

        protected void ResetDataModel()
        {
            _etkDataObjectModel = null;
        }

        /// <summary>
        /// Insert a clean data model for checking the ETK files
        /// </summary>
        /// <returns>Returns a cached (model or if it still has none it creates one) a data model from A2L file.</returns>
        public ETK_XETK_DATA GetDataModelAccess()
        {
            if (null != _etkDataObjectModel)
            {
                return _etkDataObjectModel;
            }

            // A stored model in the config manager replaces the handler's XML; otherwise the last
            // parsed XML is used, and neither being there throws.
            string incaDataModelString = base.ConfigManager.GetDataModel(_incaDataRootName);
            if (!String.IsNullOrEmpty(incaDataModelString))
            {
                dataModelHandler.XMLDataModel = incaDataModelString;
            }

            if (String.IsNullOrEmpty(dataModelHandler.XMLDataModel))
            {
                throw new ApplicationException(XETKStringTable.EmptyDataModel);
            }

            _etkDataObjectModel = dataModelHandler.CreateObjectModel();

            return _etkDataObjectModel;
        }

        /// <summary>
        /// Leider kann man nicht die bereits einmalig verarbeitete berarbeiteten bzw. erzeugten ETK_XETK_DATA-Instanz verwenden,
        /// da diese dann nicht wirklich aktuell ist (soll heissen, nicht die Änderungen des Nutzers enthält!). Aus diesem Grund
        /// muss man immer für einen Set-Befehl das ETK_XETK_DATA-Objekt laden (deserialisieren).
        /// </summary>
        /// <param name="xmlString">The xml data.</param>
        /// <returns>The ETK XETK data structure</returns>
        private ETK_XETK_DATA TransformXmlData(string xmlString)
        {
            ETK_XETK_DATA etkDataObjectModel = null;
            using (StringReader stringReader = new StringReader(xmlString))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ETK_XETK_DATA));
                etkDataObjectModel = (ETK_XETK_DATA)serializer.Deserialize(stringReader);
                stringReader.Close();
            }

            return etkDataObjectModel;
        }

        #region lazy evaluation for some structures retrived from the ASAP2 file
        protected MEMORY_SEGMENT[] _memorySegmentsDataObjectModel = null;

        /// <summary>
        /// The segment array is cached separately and is only reset in InitializeFromProject, not
        /// by ResetDataModel.
        /// </summary>
        private MEMORY_SEGMENT[] GetMemorySegmentAccess()
        {
            if (null != _memorySegmentsDataObjectModel)
            {
                return _memorySegmentsDataObjectModel;
            }

            ETK_XETK_DATA etkDataObjectModel = GetDataModelAccess();

            _memorySegmentsDataObjectModel = etkDataObjectModel.MEMORY_SEGMENTS;

            return _memorySegmentsDataObjectModel;
        }



        #endregion

        /// <summary>
        /// Function to get the required ini file settings instantiated into a dictionary
        /// </summary>
        /// <returns>Dictionary containing the configured ini file entries</returns>
        protected override Dictionary<string, string> GetIniFileEntryDictionary()
        {
            // Defaults come first; app data, page switch, code check, wake-up and timer entries
            // override them in this order.
            this._baseIniFileEntryDictionary.Clear();
            this._baseIniFileEntryDictionary.Add("CODE_CHECK_ERROR_BHVR", errorBehavior.RESET.ToString());
            this._baseIniFileEntryDictionary.Add("AUTOSTART_BEHAVIOUR", autostartBehavior.NONE.ToString());
            this._baseIniFileEntryDictionary.Add("CAL_WAKEUP/CAL_WAKEUP_PIN", ((uint)0).ToString());

            ETK_XETK_DATA etkData = null;
            // A missing data model is not an error here; only the defaults are returned.
            try
            {
                etkData = this.GetDataModelAccess();
            }
            catch (System.Exception)
            {
            }

            if (null == etkData)
            {
                return this._baseIniFileEntryDictionary;
            }

            if (true == this.AddXetkAppDataEntries(this._baseIniFileEntryDictionary))
            {
                if (this._baseIniFileEntryDictionary.ContainsKey("A2LDeviceSelection"))
                {
                    ulong deviceId = ulong.Parse(this._baseIniFileEntryDictionary["A2LDeviceSelection"]);
                    // The display name is only added if the last visualization pass saw the
                    // selected device.
                    if ((deviceId > 0) && (this._deviceIdDisplayNameMap.ContainsKey(deviceId)))
                    {
                        this._baseIniFileEntryDictionary.Add("A2LDeviceSelectionDisplayName", this._deviceIdDisplayNameMap[deviceId]);
                    }
                }
            }
            else if (null != etkData.TP_BLOB.PAGE_SWITCH_METHOD && etkData.TP_BLOB.PAGE_SWITCH_METHOD.AUTOSTART_BEHAVIOURSpecified)
            {
                this._baseIniFileEntryDictionary["AUTOSTART_BEHAVIOUR"] = etkData.TP_BLOB.PAGE_SWITCH_METHOD.AUTOSTART_BEHAVIOUR.ToString();
            }

            //BUGFIX 1680: ROM/EEPROM überwachung mit hinzufügen von CODE_CHK
            if (null != etkData.TP_BLOB.CODE_CHK)
            {
                this._baseIniFileEntryDictionary["CODE_CHECK_ERROR_BHVR"] = etkData.TP_BLOB.CODE_CHK.CODE_CHECK_ERROR_BHVR.ToString();
            }

            if (null != etkData.TP_BLOB.CAL_WAKEUP)
            {
                this._baseIniFileEntryDictionary["CAL_WAKEUP/CAL_WAKEUP_PIN"] = etkData.TP_BLOB.CAL_WAKEUP.CAL_WAKEUP_PIN.ToString();
            }

            // BUGFIX 274: Modifikationen am Timer-Takt werden in ini-Datei gemerkt
            if ((null != etkData.TP_BLOB) && (null != etkData.TP_BLOB.TIMER_CFG))
            {
                // Only the first TIMER_CFG entry contributes timer entries, one key per timer id,
                // e.g. "Timer_2".
                TP_BLOBTIMER_CFG timerConfig = etkData.TP_BLOB.TIMER_CFG[0];
                if (null != timerConfig.TIMER)
                {
                    foreach (TP_BLOBTIMER_CFGTIMER timerEntry in timerConfig.TIMER)
                    {
                        string timerIniEntryKey = String.Format("Timer_{0}", timerEntry.TIMER_ID);
                        if (this._baseIniFileEntryDictionary.ContainsKey(timerIniEntryKey))
                        {
                            this._baseIniFileEntryDictionary[timerIniEntryKey] = timerEntry.TIMER_PERIOD.ToString();
                        }
                        else
                        {
                            this._baseIniFileEntryDictionary.Add(timerIniEntryKey, timerEntry.TIMER_PERIOD.ToString());
                        }
                    }
                }
            }

            return this._baseIniFileEntryDictionary;
        }

        /// <summary>
        /// Adds entries from ETK_XETK_DATA to the ini file.
        /// </summary>
        /// <param name="iniEntries">Iinit ini entries.</param>
        /// <returns>False if there is no app data set.</returns>
        protected bool AddXetkAppDataEntries(Dictionary<string, string> iniEntries)
        {
            string dynamicData = base.ConfigManager.GetDataModel("ETK_XETK_HWC");
            if (!String.IsNullOrEmpty(dynamicData))
            {
                ETK_XETK_HWC hwc = null;
                // Display parameters override existing entries with the same key.
                DataModelHandler.ParseXmlString<ETK_XETK_HWC>(dynamicData, out hwc);
                foreach (var param in hwc.DISPLAY_PARAMETERS)
                {
                    if (iniEntries.ContainsKey(param.KEY) == true)
                    {
                        iniEntries[param.KEY] = param.VALUE;
                    }
                    else
                    {
                        iniEntries.Add(param.KEY, param.VALUE);
                    }
                }

                // AppInfoValid is 1 when no app info is loaded and otherwise follows the
                // plausibility tables.
                int appInfoItemValid = 1;
                if (null != appInfo)
                {
                    appInfoItemValid = appInfo.PlausibilityTables.Valid ? 1 : 0;
                }
                string key = "AppInfoValid";
                if (iniEntries.ContainsKey(key) == true)
                {
                    iniEntries[key] = appInfoItemValid.ToString();
                }
                else
                {
                    iniEntries.Add(key, appInfoItemValid.ToString());
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Behandelt Fehler, die das A2L-Parsen meldet
        /// </summary>
        /// 
        /// <param name="pathName">Dateiname mit dem der Fehler auftritt</param>
        /// <param name="line">Zeile, in der der Fehler auftritt</param>
        /// <param name="column">Spalte, in der der Fehler auftritt</param>
        /// <param name="severity">Schwere des Fehlers</param>
        /// <param name="errorNo">Fehlernummer</param>
        /// <param name="errorText">Fehlertext</param>
        private void OnErrorCallback(String pathName, uint line, uint column, ParseErrorSeverity severity, uint errorNo, String errorText)
        {
            // Fehler im Eventlog eintragen
            StringBuilder eventLogText = new StringBuilder();
            eventLogText.AppendLine("Error from ValreRex.Asap2Parser:");
            eventLogText.AppendLine("\tPathName = " + pathName);
            eventLogText.AppendLine("\tLineNumber = " + line.ToString( CultureInfo.CurrentUICulture ));
            eventLogText.AppendLine("\tColumn = " + column.ToString( CultureInfo.CurrentUICulture ));
            eventLogText.AppendLine("\tSeverity = " + severity.ToString());
            eventLogText.AppendLine("\tError = " + errorText);

            eventLogText.ToString();

            Base.Shared.Logger.LogWarning(eventLogText.ToString());
            // Warnings are only logged; errors become an A2LException, which aborts the parse and
            // is mapped in InitializeFromProject.
            if (severity >= ParseErrorSeverity.ERROR)
            {
                // Parserfehler in Etwas umwandeln, womit der/die Anwender/in etwas anfangen kann
                throw new A2LException(String.Format(CultureInfo.CurrentUICulture, XETKStringTable.ParseError, errorText, line, column));
            }
        }

        /// <summary>
        /// Ensures two values are equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        [Conditional("Debug")]
        private void EnsureEqual(int a, int b)
        {
            System.Diagnostics.Trace.Assert(a == b, a.ToString() + "is not equal to " + b.ToString() + "!");
        }

        /// <summary>
        /// Assert sollte immer benutzt werden. Wenn das Produkt danach ausgeliefert wird, wird bei Testfällen die asserten
        /// noch nicht fehlerfrei laufen.
        /// </summary>
        /// <param name="expression"></param>
        [Conditional("Debug")]
        private void AssertCondition(bool expression)
        {
            System.Diagnostics.Trace.Assert(expression, "Debug assertion failed!");
        }
    }
}
