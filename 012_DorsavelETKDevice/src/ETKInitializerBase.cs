/*
 * Turns a parsed ASAP2 (A2L) description into the stored data model, the user-facing
 * visualization, ECU info, signal-group info, the timing-protection blob and a binary signal-info
 * file for an ETK/XETK device. Loading runs InitializeFromProject, then LoadA2LContents,
 * SetDataModel, GetVisualization, the model checks and InitializeDataManager. CheckLoadedModel
 * instead restores a model stored earlier, after rewriting older XML shapes. The XML held by
 * ConfigManager is the reference copy; GetDataModelAccess caches an object tree built from it, and
 * ValueChanged edits drop that cache. An optional application-data model of hardware-configuration
 * features sits on top and feeds both the visualization and the ini entries, while subclasses
 * supply device selection, ID extraction and resource-request needs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Dorsavel.Base.Shared;
using Dorsavel.EE.MCD.Filter.DeviceConfig;
using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;
using QuaneRix.FeatureToggle;
using XmlMediator;

namespace Dorsavel.ETKDevice
{
   /// <summary>
   /// Generic over the device element type read from application info; TDeviceType values become
   /// IDs through DeviceIdProvider, and the same type parametrizes both dependency controllers
   /// created in the constructor.
   /// </summary>
   [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
   public abstract class ETKInitializerBase<TDeviceType> : ECUDeviceBase, IDeviceInfo
   {
      #region instance fields

      /// <summary>
      /// Passed to AppInfoItem.Initialize and to the data-model checker, so application info and
      /// checks follow the device kind chosen at construction.
      /// </summary>
      protected readonly OhiDeviceType _ohiDeviceType;

      /// <summary>
      /// Reused by GetIniFileEntriesFromA2L, which clears, refills and returns this same instance
      /// on every call, so a caller holding an earlier result sees it change on the next call.
      /// </summary>
      private Dictionary<string, string> _baseIniFileEntryDictionary = new Dictionary<string, string>();
      /// <summary>
      /// Set after a successful load and visualization in InitializeFromProject, or directly
      /// through SetProjectFileName; cleared to null before each new load.
      /// </summary>
      private string _a2LFileName;

      /// <summary> The data model as data object tree </summary>
      protected ETK_XETK_DATA _etkDataObjectModel;

      /// <summary>
      /// Cache of the memory segments, filled on first use by GetMemorySegmentAccess; unlike
      /// _etkDataObjectModel it is cleared only at the start of InitializeFromProject.
      /// </summary>
      protected MEMORY_SEGMENT[] _memorySegmentsDataObjectModel;

      /// <summary>
      /// Ranges that receive a CRC resource request; rebuilt by GetECUInfo whenever
      /// NeedsResourceRequest returns true.
      /// </summary>
      protected List<MEMORY_SEGMENT> _resourceRequestCRC;

      /// <summary>
      /// Copied from the parser after each A2L load and written to the ini entries as lower-case
      /// "true" or "false" under CALIBRATION_METHOD_DEFINED.
      /// </summary>
      protected bool _calibrationMethodDefined = false;

      /// <summary>
      /// Name of the element containing everything stored in IncaData node.
      /// </summary>
      private string _incaDataRootName = "ETK_XETK_DATA";

      /// <summary>
      /// Name of the element containing everything stored in MemorySegments node.
      /// </summary>
      private string _memorySegmentsRootName = "MEMORY_SEGMENTS";

      /// <summary>
      /// Name of the element containing everything stored in Measurements node.
      /// </summary>
      private string _measurementsRootName = "MEASUREMENTS";

      /// <summary>
      /// Name of the element containing dynamic parameters.
      /// </summary>
      private string _dynRootName = "DynamicParameters";

      /// <summary>
      /// The default dynamic parameters as XML string.
      /// </summary>
      private string _defaultDynamicParameters;

      /// <summary>
      /// Contains the XML Schemas for the different XML RootNodes.
      /// </summary>
      protected Dictionary<string, string> _etkSchemaDict = new Dictionary<string, string>();

      /// <summary>
      /// Keyed by data-model root name; the constructor registers the ETK controller under the main
      /// root and the application-data controller under AppInfoItem.DataModelRootName, and every
      /// later lookup by those keys relies on both entries existing.
      /// </summary>
      protected Dictionary<string, IDependencyController> _dependencyControllerDict = new Dictionary<string, IDependencyController>();

      /// <summary>
      /// Last XML text of the main model read from ConfigManager; CheckLoadedModel replaces it with
      /// the repaired document before storing it again.
      /// </summary>
      private string _incaDataModel;
      /// <summary>
      /// Measurement list from the last successful parse; WriteSignalInfoFile iterates it and the
      /// data-model checker receives it, so both need a prior LoadA2LContents.
      /// </summary>
      private MeasurementList _measurementList;
      /// <summary>
      /// Either injected through the DataManagement setter or created on demand by
      /// CheckDataManagerAccess.
      /// </summary>
      DataManagement manager;

      /// <summary>
      /// Application info built from the current object model; it may be null, and the app-data
      /// paths check for that before use.
      /// </summary>
      protected AppInfoItem appInfo;

      /// <summary>
      /// Contains the device selection render string and its display name to allow
      /// a fast reconstruction of the string.
      /// </summary>
      private Dictionary<ulong, string> _deviceIdDisplayNameMap = new Dictionary<ulong, string>();

      #endregion instance fields

      /// <summary>
      /// Replaced with a fresh handler on each LoadA2LContents so error callbacks and parse state
      /// start clean; GetDataModelAccess falls back to its XML when ConfigManager holds none.
      /// </summary>
      protected DataModelHandler dataModelHandler = new DataModelHandler(A2LParserClient.Xcp);

      /// <summary>
      /// Set by OnErrorCallback when the parser reports an error-level problem and rethrown by
      /// LoadA2LContents in place of the parser's own exception.
      /// </summary>
      private Exception _a2lParsingException = null;

      /// <summary> Description of the calibration methods that are not defined in ASAP2 </summary>
      protected CalibrationMethod[] additionalCalibrationMethods = new CalibrationMethod[0];

      /// <summary>
      /// Null unless the application info has hardware-configuration options and more than one
      /// selectable device; see InitializeDeviceSelectionModelHandler.
      /// </summary>
      protected DeviceConfigModelHandler _deviceConfigModelHandler;

      /// <summary>
      /// Lazy cache behind DeviceList, cleared by ResetASAP2DataModel.
      /// </summary>
      protected TDeviceType[] _deviceList;
      /// <summary>
      /// Built from the ini entries passed to SetIniFileEntryDictionary and handed to each
      /// AppInfoItem that GetApplicationInfo creates.
      /// </summary>
      private SimpleIniReader _userOptionsReader;

      /// <summary>
      /// Maps a device element to the numeric ID listed in A2LSelectionDeviceIDs.
      /// </summary>
      protected abstract Func<TDeviceType, ulong> DeviceIdProvider { get; }

      protected abstract string HandleDeviceSelection(string dataModelXml);

      /// <summary>
      /// Used by IsRasterValidForDeviceType to decide whether a raster's ETK/XETK reference points
      /// at a device of this kind.
      /// </summary>
      protected abstract bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef);

      /// <summary>
      /// When true, GetECUInfo adds CRC checksum requests for memory ranges that are not covered by
      /// reserved ranges.
      /// </summary>
      protected abstract bool NeedsResourceRequest();

      protected abstract string GetDisplayName();

      /// <summary>
      /// The constructor of XETKInitializer.
      /// </summary>
      public ETKInitializerBase(OhiDeviceType ohiDeviceType)
      {
         _ohiDeviceType = ohiDeviceType;

         // Add XML Schemas to dictionary.
         string appDataSchema = XmlFileManager.GetEmbeddedResourceXML("Dorsavel.ETKDevice.XETKAppData.xsd");
         // The schema is stored under the application-data root name so SetAppInfoDataModel, the
         // device-selection handler and the app-info backup can all look it up by that key.
         _etkSchemaDict.Add(AppInfoItem.DataModelRootName, appDataSchema);

         // Each controller receives this instance; the ETK controller is keyed by the
         // ETK_XETK_DATA root and the app-data one by the app-data root, matching the names under
         // which the models are stored in ConfigManager.
         IDependencyController dependencyController = new ETKDependencyController<TDeviceType>(this);
         _dependencyControllerDict.Add(_incaDataRootName, dependencyController);

         dependencyController = new AppDataDependencyController<TDeviceType>(this);
         _dependencyControllerDict.Add(AppInfoItem.DataModelRootName, dependencyController);

         // Loaded once into _defaultDynamicParameters from an embedded resource of this assembly.
         _defaultDynamicParameters = GeneralSupport.GetEmbeddedResourceXML(
             @"Dorsavel.ETKDevice.DefaultDynamicParameters.xml",
             Assembly.GetExecutingAssembly());

         // Sets the backing field rather than the TPBlobModified property, so construction does
         // not push a model into the data manager before a ConfigManager and model exist.
         _tpBlobModified = true;

         // Any edit reported by the editing configuration drops the cached object model; see
         // ConfigManager_ValueChanged.
         EditConfig.ValueChanged += ConfigManager_ValueChanged;
      }

      /// <summary>
      /// Gets the dataModelHandler.
      /// </summary>
      public DataModelHandler DataModelHandler
      {
         get { return dataModelHandler; }
      }

      /// <summary>
      /// Property for setting the interface pointer of an instance of the class 'DataManagement'.
      /// </summary>
      public DataManagement DataManagement
      {
         set { manager = value; }
      }

      public OhiDeviceType DeviceType
      {
         get { return _ohiDeviceType; }
      }

      public DeviceConfigModelHandler DeviceConfigModelHandler
      {
         get { return _deviceConfigModelHandler; }
      }

      protected TDeviceType[] DeviceList
      {
         get
         {
            // The first access builds the list from appInfo, so appInfo must be set by
            // CheckLoadedModel, LoadA2LContents or SetAppInfo beforehand; later reads return the
            // cached array until ResetASAP2DataModel clears it.
            _deviceList = _deviceList ?? appInfo.GetDeviceList<TDeviceType>();
            return _deviceList;
         }
      }

      public SimpleIniReader UserOptionsReader
      {
         get { return _userOptionsReader; }
      }

      /// <summary>
      /// Collects every address range that checksum calculation must skip: non-empty EXRAM
      /// reservations, each raster's DISTAB, the code-check data area and each presence pattern,
      /// appending them to the caller's list. It throws when no model exists and otherwise returns
      /// true.
      /// </summary>
      private bool CreateReservedRanges(ref List<ReservedRange> reservedRanges)
      {
         ETK_XETK_DATA etkModel = GetDataModelAccess();
         if (etkModel == null)
         {
            throw new ApplicationException(XETKStringTable.EmptyDataModel);
         }

         // EXRAM addresses for _NO_EVENT, _BYP_IN_PROGRESS and if available custom codes
         foreach (TP_BLOBRESERVED_MEMORY exramReservation in etkModel.TP_BLOB.RESERVED_MEMORIES)
         {
            // Zero-length reservations are skipped so no empty range reaches the checksum
            // exclusion list.
            if (exramReservation.LENGTH > 0)
            {
               ReservedRange resRange = new ReservedRange(exramReservation.START_ADDRESS, exramReservation.LENGTH);
               reservedRanges.Add(resRange);
            }
         }

         // DISTAB
         foreach (RASTERSRASTER target in etkModel.RASTERS)
         {
            // go through every qp_blob element and add an reserved range for the distab, if any
            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specificBlob in target.QP_BLOB.ETK_XETK_SPECIFICS)
            {
               if (specificBlob.QP_DISTAB != null)
               {
                  // A DISTAB without a length gets a fixed size chosen by the DISTAB_CFG version:
                  // one byte for version 16, eight for any other; e.g. address 0x2000 under
                  // version 16 yields the range (0x2000, 1).
                  if (specificBlob.QP_DISTAB.LENGTH == 0)
                  {
                     ReservedRange resRange;
                     if (etkModel.TP_BLOB.DISTAB_CFG.VERSION == 16)
                     {
                        //special case: a distab mode without the a2l element LENGTH (some workshop version use veritory distab mode only)
                        resRange = new ReservedRange(specificBlob.QP_DISTAB.ADDRESS, 1);
                     }
                     else
                     {
                        resRange = new ReservedRange(specificBlob.QP_DISTAB.ADDRESS, 8);
                     }

                     reservedRanges.Add(resRange);
                  }
                  else
                  {
                     // An explicit DISTAB length is used as given.
                     ReservedRange resRange = new ReservedRange(specificBlob.QP_DISTAB.ADDRESS, specificBlob.QP_DISTAB.LENGTH);
                     reservedRanges.Add(resRange);
                  }
               }
            }
         }

         // TP blob presence patterns
         if (etkModel.TP_BLOB.CODE_CHK != null && etkModel.TP_BLOB.CODE_CHK.DATA_LENGTH > 0)
         {
            // Only the EXRAM copy of the code-check data is reserved, using DATA_LENGTH;
            // GetECUInfo separately reports DATA_ADDRESS as the code-check pattern.
            reservedRanges.Add(new ReservedRange(etkModel.TP_BLOB.CODE_CHK.EXRAM_ADDRESS, etkModel.TP_BLOB.CODE_CHK.DATA_LENGTH));
         }

         // presence patterns
         foreach (TP_BLOBPRESENCE_PATTERN pattern in etkModel.TP_BLOB.PRESENCE_PATTERNS)
         {
            if (pattern.PATTERN.Length > 0)
            {
               // The range length is the element count of PATTERN; e.g. a four-element pattern at
               // 0x3000 reserves (0x3000, 4).
               reservedRanges.Add(new ReservedRange(pattern.ADDRESS, (UInt64)pattern.PATTERN.Length));
            }
         }

         return true;
      }

      /// <summary>
      /// Does checks, that cannot be done in the DataModelCheckerBase general class.
      /// If a device needs specific checks, the method has to be overridden.
      /// </summary>
      protected virtual void DeviceSpecificChecks(ETK_XETK_DATA dataModel)
      {
      }

      /// <summary> Called before initialization to check a project If it is usable for the underlying device.
      /// This method is used by an upper application to decide if a proposed description file (here AsapFileName)
      /// can be used to connect to the device before calling the Initialize method
      /// if needed, typically by asking a user.
      /// </summary>
      /// <param name="a2lFileName">Full qualified name of the description file (including path).
      /// This file name should contain all necessary information for the Initialize method to configure the associated device
      /// e.g. a 'MatchingGuid' value, so that the device can interpret its own data in this file.</param>
      /// <returns>The returned string should contain the resource request.</returns>
      public override string CheckProjectUsability(string a2lFileName)
      {
         // Rejects a null, empty or non-existent path before asking the base class for the
         // resource request.
         if (a2lFileName == null || a2lFileName == "" || !File.Exists(a2lFileName))
         {
            throw new ErrorResultException(ErrorResult.Failed,
                XETKStringTable.EmptyA2LFileName);
         }

         return GetResourceRequest();
      }

      protected virtual void ConfigManager_ValueChanged(object sender, EventArgs e)
      {
         // Dropping the cached object tree makes the next GetDataModelAccess rebuild it from the
         // XML now stored in ConfigManager, so every reader sees the edit; the ini entries are
         // flagged as modified at the same time.
         _etkDataObjectModel = null;
         IniFileEntriesModified = true;
      }

      protected override bool CheckLoadedModel()
      {
         // Restores a model stored earlier in ConfigManager; returns false at once when none
         // exists so the device can report quickly.
         _incaDataModel = ConfigManager.GetDataModel(_incaDataRootName);
         if (_incaDataModel == null)
         {
            // No data Model has been loaded before. Allow device to return a.s.a.p.
            return false;
         }

         // The stored XML is edited in a DOM first: v2 bypass info, a missing TIMER_CFG, flat
         // calibration settings and an empty GETKS are rewritten before SetDataModel checks and
         // stores the text.
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(_incaDataModel);
         CheckLoadedBypass(doc);
         CheckLoadedTimerCfg(doc);
         CheckLoadedLertV3(doc);
         CheckLoadedEmptyGETKs(doc);
         // The repaired text replaces the loaded one, so the repaired form is what SetDataModel
         // stores.
         _incaDataModel = doc.OuterXml;

         // Set the loaded data model and alignment schema.
         // This is necessary to be able to get the object model.
         if (!SetDataModel(_incaDataModel))
         {
            return false;
         }

         // Order matters: the data manager and application info both read the object model that
         // SetDataModel has just made available, and the device-selection handler needs that
         // application info.
         InitializeDataManager();
         appInfo = GetApplicationInfo();
         InitializeDeviceSelectionModelHandler(_incaDataModel, appInfo);

         // Set the visualization.
         // This is necessary to inform the upper software of the valid data.
         HasValidDataModel = ConfigManager.SetVisualization(GetVisualization());

         // True only when ConfigManager accepted the visualization.
         return HasValidDataModel;
      }

      /// <summary>
      /// Looks for the bypass info first at its v3 location under BYPASS_METHODS/ETK_BYPASS and
      /// then at the v2 location directly under the root.
      /// </summary>
      private void CheckLoadedBypass(XmlDocument doc)
      {
         XmlNode bypassInfoNode =
            doc.SelectSingleNode("ETK_XETK_DATA/BYPASS_METHODS/ETK_BYPASS/BYPASS_INFO"); // A2L v3

         if (bypassInfoNode == null)
         {
            bypassInfoNode = doc.SelectSingleNode("ETK_XETK_DATA/BYPASS_INFO"); // A2L v2
         }

         // QM-Claim A0000151158: Remove the 'BYPASS_INFO' tag if there is no bypass assigned.
         XmlNode bypRefOnDemandChildNode = bypassInfoNode?.SelectSingleNode("MEASUREMENTS/BYP_MEASUREMENT");
         // A bypass info with no MEASUREMENTS/BYP_MEASUREMENT child is removed, so a model that
         // declares no bypass measurement carries no BYPASS_INFO at all.
         if (bypassInfoNode != null && bypRefOnDemandChildNode == null)
         {
            bypassInfoNode.ParentNode.RemoveChild(bypassInfoNode);
         }
      }

      private void CheckLoadedTimerCfg(XmlDocument doc)
      {
         // Adds an empty TIMER_CFG to TP_BLOB when the stored model has none, so later code
         // reading the timer configuration finds the element.
         XmlNode timerCfgNode = doc.SelectSingleNode("ETK_XETK_DATA/TP_BLOB/TIMER_CFG");

         // QM-Claim A0000098794: Create TIMER_CFG node in TP_BLOB if it is missing in the A2L.
         if (timerCfgNode == null)
         {
            XmlElement newTimerCfgNode = doc.CreateElement("TIMER_CFG");
            XmlNode tpBlobNode = doc.SelectSingleNode("ETK_XETK_DATA/TP_BLOB");
            XmlNode predecessorNode = tpBlobNode.SelectSingleNode("DISTAB_CFG");
            // The new node goes right after DISTAB_CFG; when DISTAB_CFG is absent the reference
            // node is null and XmlNode.InsertAfter puts TIMER_CFG first among TP_BLOB's children.
            // TP_BLOB itself must exist.
            tpBlobNode.InsertAfter(newTimerCfgNode, predecessorNode);
         }
      }

      private void CheckLoadedLertV3(XmlDocument doc)
      {
         // Rewrites a flat CALIBRATION_SETTINGS holding START_ADDRESS and SIZE directly into
         // CALIBRATION_SETTINGS/RANGES/RANGE/{START_ADDRESS, SIZE}; a model already nested has no
         // direct START_ADDRESS and is left alone.
         XmlNode calPageInRamBlockNode = doc.SelectSingleNode("ETK_XETK_DATA/RECONFIGURABLE_CALIBRATION_METHOD/CALIBRATION_SETTINGS/START_ADDRESS");

         if (calPageInRamBlockNode != null)
         {
            XmlNode calPageNode = calPageInRamBlockNode.ParentNode;
            XmlNode calPageRangesNode = doc.CreateElement("RANGES");
            // RANGES is inserted before START_ADDRESS while that node is still a child, so the
            // wrapper takes its place in the element order.
            calPageNode.InsertBefore(calPageRangesNode, calPageInRamBlockNode);
            XmlNode calPageRangeNode = doc.CreateElement("RANGE");
            calPageRangesNode.AppendChild(calPageRangeNode);


            var calPageSizeNode = doc.SelectSingleNode("ETK_XETK_DATA/RECONFIGURABLE_CALIBRATION_METHOD/CALIBRATION_SETTINGS/SIZE");

            // Both nodes are detached and then appended under RANGE in the same order, keeping
            // START_ADDRESS before SIZE inside the range.
            calPageNode.RemoveChild(calPageInRamBlockNode);
            calPageNode.RemoveChild(calPageSizeNode);

            calPageRangeNode.AppendChild(calPageInRamBlockNode);
            calPageRangeNode.AppendChild(calPageSizeNode);
         }
      }

      protected static void CheckLoadedEmptyGETKs(XmlDocument doc)
      {
         // An empty GETKS node under ETK_XETK_DEVICES is removed; a GETKS with children is kept.
         XmlNode getksNode = doc.SelectSingleNode("ETK_XETK_DATA/ETK_XETK_DEVICES/GETKS");

         // QM-Claim A0000098794: There are ETKA2L files containing an empty GETKs node. This should not be the case, but even so, XETK should work then
         // anyway - this can be implemented by removing such empty GETKs nodes.
         if (getksNode != null && getksNode.ChildNodes.Count == 0)
         {
            getksNode.ParentNode.RemoveChild(getksNode);
         }
      }

      /// <summary>
      /// Parses the A2L file into a new data model, shows parser warnings, then rebuilds
      /// application info and the device-selection handler. Returns false when the parser reports
      /// failure; exceptions from parsing propagate.
      /// </summary>
      protected bool LoadA2LContents(string a2lFileName)
      {
         // Seven flag bits added together give 127, the same level later passed to
         // CreateAndUpdateObjectModel.
         uint asap2ToolDataModelLevel = 1 + 2 + 4 + 8 + 16 + 32 + 64;

         dataModelHandler = new DataModelHandler(A2LParserClient.Xcp);
         // Subscribing before the load lets OnErrorCallback record error-level parser messages
         // from this load.
         dataModelHandler.OnParsingError += OnErrorCallback;
         dataModelHandler.LogFilePath = LogFilePath;
         // Cleared so an error recorded by an earlier load cannot be rethrown for this one.
         _a2lParsingException = null;

         bool result = false;
         try
         {
            result = dataModelHandler.LoadA2LDataFromFile(a2lFileName, asap2ToolDataModelLevel);
            _calibrationMethodDefined = dataModelHandler.CalibrationMethodDefined;
         }
         catch (Exception)
         {
            // If the parser reported an error-level message, that A2LException, with its position
            // text, is thrown instead; otherwise the original exception is rethrown with its
            // stack.
            if (_a2lParsingException != null)
            {
               throw _a2lParsingException;
            }
            else
            {
               throw;
            }
         }

         if (result)
         {
            Logger.LogInfo(String.Format("Parsed file \"{0}\" successfully! See folder \"{1}\" for further information!",
                                            a2lFileName, dataModelHandler.LogFilePath));

            List<string> warnings = dataModelHandler.Warnings;
            // All warnings are joined with CRLF into one message box, so a file with many warnings
            // still shows a single dialog.
            if (warnings.Count > 0)
            {
               StringBuilder sb = new StringBuilder();
               foreach (String warning in warnings)
               {
                  sb.Append(warning);
                  sb.Append("\r\n");
               }

               IUserFeedbackProvider msgBoxFeedback = new MessageBoxUserFeedbackProvider();
               msgBoxFeedback.ShowMessage(sb.ToString(), UserFeedbackType.Warning);
            }
         }
         else
         {
            Logger.LogError(String.Format("Parsing the file \"{0}\" failed! See file \"{1}\" for further information!",
                                            a2lFileName, dataModelHandler.LogFileName));
            // The parse log name is logged for tracing, and no application info is rebuilt after a
            // failed parse.
            return false;
         }

         // Measurements from the new model are kept for the signal-info file and for the checker.
         _measurementList = dataModelHandler.Measurements;

         // Application info is rebuilt from the new object model; CheckRequiredParameters runs
         // only when one is returned.
         appInfo = GetApplicationInfo();
         if (appInfo != null)
         {
            appInfo.CheckRequiredParameters();
         }

         // The parser's XML seeds the device-selection handler, since the new model has not yet
         // been stored in ConfigManager.
         InitializeDeviceSelectionModelHandler(dataModelHandler.A2LDataModelXML, appInfo);

         return true;
      }


      /// <summary>
      /// Returns the first segment whose inclusive range holds the address: end is ADDRESS + SIZE −
      /// 1, so a segment at 0x1000 of size 0x100 covers 0x1000–0x10FF and 0x1100 falls outside.
      /// Returns null when none matches.
      /// </summary>
      private MEMORY_SEGMENT GetMemorySegmentFor(UInt64 address)
      {
         foreach (MEMORY_SEGMENT memSeg in GetMemorySegmentAccess())
         {
            UInt64 start = memSeg.ADDRESS;
            UInt64 end = start + (memSeg.SIZE - 1);

            if (address >= start && address <= end)
            {
               return memSeg;
            }
         }

         return null;
      }

      private TRACE_WINDOW GetTraceWindowFor(UInt64 address)
      {
         // Same inclusive range test as GetMemorySegmentFor, applied to each trace window of each
         // segment with ETK/XETK interface data; the first matching window in segment order wins.
         foreach (MEMORY_SEGMENT memSeg in GetMemorySegmentAccess())
         {
            if (memSeg.IF_DATA_ETK_XETK != null && memSeg.IF_DATA_ETK_XETK.TRACE_WINDOW != null)
            {
               foreach (TRACE_WINDOW traceWindow in memSeg.IF_DATA_ETK_XETK.TRACE_WINDOW)
               {
                  UInt64 start = traceWindow.StartAddress;
                  UInt64 end = start + (traceWindow.Size - 1);

                  if (address >= start && address <= end)
                  {
                     return traceWindow;
                  }
               }
            }
         }

         return null;
      }

      public AppInfoItem GetApplicationInfo()
      {
         // A new AppInfoItem is built on each call from the current object model, so this throws
         // when no model exists; the user options reader is attached only after Initialize has
         // run.
         AppInfoItem xetkApp = new AppInfoItem
         {
            A2LDataModel = GetDataModelAccess()
         };

         xetkApp.Initialize(_ohiDeviceType);
         xetkApp.UserOptionsReader = UserOptionsReader;

         return xetkApp;
      }

      public virtual ulong[] A2LSelectionDeviceIDs
      {
         get
         {
            // Device IDs in DeviceList order, mapped through the subclass's DeviceIdProvider; the
            // array is rebuilt on each read.
            var deviceIdProvider = DeviceIdProvider;
            var deviceIds = new List<ulong>();
            foreach (var device in DeviceList)
            {
               deviceIds.Add(deviceIdProvider(device));
            }

            return deviceIds.ToArray();
         }
      }

      protected void InitializeDeviceSelectionModelHandler(string a2lDataModel, AppInfoItem appInfo)
      {
         // The previous handler is discarded first, so a model without options or with a single
         // device leaves it null.
         _deviceConfigModelHandler = null;
         if (appInfo != null && appInfo.Contents != null && appInfo.Contents.HWCOptions != null)
         {
            var senderDeviceIds = A2LSelectionDeviceIDs;
            // Selection needs more than one device; e.g. IDs {5, 9} create a handler, {5} does
            // not.
            if (senderDeviceIds.Length > 1)
            {
               _deviceConfigModelHandler = new DeviceConfigModelHandler(senderDeviceIds, ConfigManager,
                                                                       _etkSchemaDict[AppInfoItem.DataModelRootName],
                                                                       _dependencyControllerDict[
                                                                          AppInfoItem.DataModelRootName]);
               _deviceConfigModelHandler.Initialize(a2lDataModel, appInfo.Contents.HWCOptions.Features);
            }
         }
      }

      /// <summary>
      /// Sets the application information.
      /// </summary>
      public void SetAppInfo(AppInfoItem item)
      {
         // Lets callers supply application info directly; DeviceList reads from it only while its
         // cache is empty.
         appInfo = item;
      }

      private string GetVisualization()
      {
         // Builds the visualization XML: a Parameters group, an optional device-parameters group
         // for application-data features, and a Rasters group with one timer input per timed
         // raster. The display-name map is cleared first because SetSelectItem adds to it with
         // Dictionary.Add, which throws on an ID left from an earlier run.
         _deviceIdDisplayNameMap.Clear();

         VisualizationMediator visualizationMediator = new VisualizationMediator();
         DisplayGroup displayGroup = new DisplayGroup();
         visualizationMediator.AddDisplayGroupToVisualization(displayGroup);
         ParameterGroup parameterGroup = new ParameterGroup();
         parameterGroup.Visible = true;

         parameterGroup.Name = XETKStringTable.Parameters;
         visualizationMediator.AddParameterGroupToVisualization(displayGroup, parameterGroup);

         ETK_XETK_DATA etkModel = GetDataModelAccess();

         Select xetkSelect;
         Input xetkInput;
         // With application-data contents the features drive the UI and the app data model is
         // created or updated; without them only the A2L autostart behaviour, if specified, is
         // offered.
         if (appInfo != null && appInfo.Contents != null)
         {
            AppDataDependencyController<TDeviceType> controller =
               _dependencyControllerDict[AppInfoItem.DataModelRootName]
                  as AppDataDependencyController<TDeviceType>;

            // The controller must hold the current application info before UpdateDataModel runs at
            // the end of this branch.
            controller.AppInfo = appInfo;
            string appDataModel = ConfigManager.GetDataModel(AppInfoItem.DataModelRootName);
            XETKApplicationInformation xetkAppInfo = appInfo.Contents;

            // With no stored app data it is created from devices and ini entries and then adjusted
            // by the selection handler; existing app data is instead completed with missing
            // features.
            if (string.IsNullOrEmpty(appDataModel))
            {
               appDataModel = CreateAppDataModel();

               if (_deviceConfigModelHandler != null)
               {
                  appDataModel = _deviceConfigModelHandler.AdaptInitialFeatureValues(appDataModel);
               }
            }
            else
            {
               appDataModel = UpdateAppDataModel(xetkAppInfo, appDataModel);
            }

            // The app data is stored before the feature elements, which point at its nodes through
            // DataModelRef XPaths, are added.
            SetAppInfoDataModel(appDataModel);

            // From here parameterGroup refers to the device-parameters group, so the calibration
            // wake-up select further down lands there rather than in Parameters.
            parameterGroup = new ParameterGroup();
            parameterGroup.Visible = true;
            parameterGroup.Name = XETKStringTable.DeviceParameters;
            visualizationMediator.AddParameterGroupToVisualization(displayGroup, parameterGroup);
            foreach (HWCOptionsFeature option in xetkAppInfo.HWCOptions.Features)
            {
               // Labels and messages come from resources keyed "AppInfo.<name>" and
               // "AppInfo.<name>.Message"; the raw feature name is used when a resource is missing
               // or empty.
               string label = RuntimeMessageHandler.GetResourceString(@"AppInfo." + option.Name);
               if (String.IsNullOrEmpty(label))
               {
                  label = option.Name;
               }

               string loadingMessage = RuntimeMessageHandler.GetResourceString(@"AppInfo." + option.Name + ".Message");
               if (String.IsNullOrEmpty(loadingMessage))
               {
                  loadingMessage = option.Name;
               }

               // Input features become numeric inputs; every other selection type becomes a
               // drop-down.
               if (option.SelectionType == SelectionType.Input)
               {
                  xetkInput = CreateInputObject(option, label, loadingMessage);
                  visualizationMediator.AddElementToParameterGroup(xetkInput, parameterGroup);
               }
               else
               {
                  xetkSelect = CreateSelectObject(option, etkModel, label, loadingMessage);
                  visualizationMediator.AddElementToParameterGroup(xetkSelect, parameterGroup);
               }

               // Get visibility, read-only, and label from reference element
               Input xetkSelectComment = new Input();
               // Each feature also gets a hidden read-only string input bound to its comment node,
               // labelled with the suggested-change text for that feature.
               xetkSelectComment.Label = string.Format(XETKStringTable.SuggestedChange, label);
               xetkSelectComment.Message = ""; /* BPRN208: No message text */
               xetkSelectComment.DataType = InputDataType.StringType;
               xetkSelectComment.DataModelRef = string.Format(AppInfoItem.XPathAppDataComment, option.Name);
               xetkSelectComment.Visible = false;
               xetkSelectComment.ReadOnly = true;

               visualizationMediator.AddElementToParameterGroup(xetkSelectComment, parameterGroup);
            }

            // A device drop-down is appended only when DeviceList has more than one entry, unless
            // a subclass overrides this.
            AddDeviceSelectionCapability(visualizationMediator, parameterGroup);

            IVisualizationMediator visMediator = visualizationMediator;
            // The controller receives the app data model and the mediator by ref and may adjust
            // the visualization before it is written.
            controller.UpdateDataModel(appDataModel, ref visMediator);
         }
         else if (etkModel.TP_BLOB.PAGE_SWITCH_METHOD != null && etkModel.TP_BLOB.PAGE_SWITCH_METHOD.AUTOSTART_BEHAVIOURSpecified)
         {
            // Offers the three autostart behaviours as a minimal drop-down bound to the A2L's
            // autostart setting; item values are the enum names.
            xetkSelect = new Select();
            xetkSelect.Label = XETKStringTable.AutoStartBhvrLabel;
            xetkSelect.Message = XETKStringTable.AutoStartBhvrMessage;
            xetkSelect.DataModelRef = XPath.AutoStartBhvr;
            xetkSelect.ReadOnly = false;
            xetkSelect.Visible = true;
            xetkSelect.Appearance = Appearance.Minimal;
            xetkSelect.Item = new Item[3];
            xetkSelect.Item[0] = new Item();
            xetkSelect.Item[0].Label = XETKStringTable.LastActivePage;
            xetkSelect.Item[0].Value = autostartBehavior.LAST_ACTIVE_PAGE.ToString();
            xetkSelect.Item[1] = new Item();
            xetkSelect.Item[1].Label = XETKStringTable.AlwaysWP;
            xetkSelect.Item[1].Value = autostartBehavior.ALWAYS_WP.ToString();
            xetkSelect.Item[2] = new Item();
            xetkSelect.Item[2].Label = XETKStringTable.AlwaysRP;
            xetkSelect.Item[2].Value = autostartBehavior.ALWAYS_RP.ToString();

            visualizationMediator.AddElementToParameterGroup(xetkSelect, parameterGroup);
         }

         if (appInfo == null || appInfo.Contents == null)
         {
            // Without application-data contents, any app data model stored in ConfigManager is
            // removed.
            ConfigManager.RemoveDataModel(AppInfoItem.DataModelRootName);
         }

         //CalWakupState
         if (etkModel.TP_BLOB.CAL_WAKEUP != null)
         {
            // Shown only when the A2L has a CAL_WAKEUP element; values "1" and "0" stand for
            // enabled and disabled.
            xetkSelect = new Select();
            xetkSelect.Label = XETKStringTable.CalWakeupLabel;
            xetkSelect.Message = XETKStringTable.CalWakeupMessage;
            xetkSelect.DataModelRef = XPath.CalWakeUpState;
            xetkSelect.ReadOnly = false;
            xetkSelect.Visible = true;
            xetkSelect.Appearance = Appearance.Minimal;
            xetkSelect.Item = new Item[2];
            xetkSelect.Item[0] = new Item();
            xetkSelect.Item[0].Label = XETKStringTable.Enabled;
            xetkSelect.Item[0].Value = "1";
            xetkSelect.Item[1] = new Item();
            xetkSelect.Item[1].Label = XETKStringTable.Disabled;
            xetkSelect.Item[1].Value = "0";
            visualizationMediator.AddElementToParameterGroup(xetkSelect, parameterGroup);
         }

         //Raster-Timer defines
         parameterGroup = new ParameterGroup();
         parameterGroup.Visible = true;
         parameterGroup.Name = XETKStringTable.Rasters;
         visualizationMediator.AddParameterGroupToVisualization(displayGroup, parameterGroup);

         // Only the first ETK/XETK specific of each raster is consulted; a TIMER of −1 means the
         // raster has no timer and gets no input.
         foreach (RASTERSRASTER raster in etkModel.RASTERS)
         {
            if (raster.QP_BLOB != null && raster.QP_BLOB.ETK_XETK_SPECIFICS != null &&
               raster.QP_BLOB.ETK_XETK_SPECIFICS.Length > 0)
            {
               RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specificElement = raster.QP_BLOB.ETK_XETK_SPECIFICS[0];

               if (specificElement.TIMER != -1)
               {
                  xetkInput = new Input();
                  // The label is the two-digit priority, the raster name and the unit; e.g.
                  // priority 3 and raster "R" give "03: R [µs]".
                  xetkInput.Label = raster.QP_BLOB.RASTER_PRIORITY.ToString("00") + ": " + raster.RASTER_NAME + " [µs]";
                  xetkInput.Required = true;
                  xetkInput.ReadOnly = false;
                  xetkInput.Visible = true;
                  // Bound through XPath.SpecificTimer formatted with the timer ID, so rasters
                  // sharing a timer are bound to the same node.
                  xetkInput.DataModelRef = string.Format(XPath.SpecificTimer, specificElement.TIMER);
                  xetkInput.Item = specificElement.TIMER.ToString();
                  xetkInput.DataType = InputDataType.NumberType;
                  visualizationMediator.AddElementToParameterGroup(xetkInput, parameterGroup);
               }
            }
         }

         return visualizationMediator.WriteToString();
      }

      private static Select CreateSelectObject(HWCOptionsFeature option, ETK_XETK_DATA etkModel, string nlsLabel, string nlsMessage)
      {
         // Builds a drop-down bound to the feature's value node, read-only when the feature has
         // one state or none; items are filled in state order from index 0.
         int options = option.States.Length;
         Select xetkSelect = new Select();
         xetkSelect.Label = nlsLabel;
         xetkSelect.Message = nlsMessage;
         xetkSelect.DataModelRef = string.Format(AppInfoItem.XPathAppDataFeatureValue, option.Name);
         xetkSelect.ReadOnly = (options <= 1);
         xetkSelect.Visible = true;
         xetkSelect.Appearance = Appearance.Minimal;
         xetkSelect.Item = new Item[options * 2];

         for (int i = 0; i < options; i++)
         {
            HWCOptionsFeatureState nextState = option.States[i];
            xetkSelect.Item[i] = new Item();

            string nlsString = RuntimeMessageHandler.GetResourceString("AppInfo." + nextState.Name);
            if (string.IsNullOrEmpty(nlsString))
            {
               nlsString = nextState.Name;
            }
            // A state label may carry a "{0}" placeholder; when the state names an availability
            // XPath, the text of the node it selects in the re-serialized model replaces it. The
            // XPath must select a node, and the model is serialized again for every such state.
            if (nextState.Availability != null && !string.IsNullOrEmpty(nextState.Availability.XPath) && nlsString.Contains("{0}"))
            {
               //Get the substitution string accoring to the availability element
               string dataModelXml = DataModelHandler.ToString(etkModel);
               XmlDocument xdoc = new XmlDocument();
               xdoc.LoadXml(dataModelXml);
               string substitutionVal = xdoc.SelectSingleNode(nextState.Availability.XPath).InnerText;
               nlsString = string.Format(nlsString, substitutionVal);
            }

            xetkSelect.Item[i].Label = nlsString;
            // Item values are state names, the same strings SetAppDataFeatureValue writes into the
            // app data.
            xetkSelect.Item[i].Value = nextState.Name;
         }

         return xetkSelect;
      }

      private static Input CreateInputObject(HWCOptionsFeature option, string nlsLabel, string nlsMessage)
      {
         // A numeric, required, editable input bound to the same feature-value XPath as the
         // drop-down variant.
         Input xetkInput = new Input();
         xetkInput.Label = nlsLabel;
         xetkInput.Message = nlsMessage;
         xetkInput.DataModelRef = string.Format(AppInfoItem.XPathAppDataFeatureValue, option.Name);
         xetkInput.ReadOnly = false;
         xetkInput.Visible = true;
         xetkInput.Required = true;
         xetkInput.DataType = InputDataType.NumberType;

         return xetkInput;
      }

      protected virtual string CreateAppDataModel()
      {
         // New app data is built from the device list and the entries returned by
         // GetIniFileEntryDictionary.
         Dictionary<string, string> iniEntries = GetIniFileEntryDictionary();
         return appInfo.CreateAppData(DeviceList, iniEntries);
      }

      protected virtual string UpdateAppDataModelSpecific(string hwcParameters)
      {
         Dictionary<string, string> iniEntries = GetIniFileEntryDictionary();
         // The app info rewrites the HWC parameters through the ref argument, and the rewritten
         // text is returned.
         appInfo.UpdateAppData<TDeviceType>(DeviceList, ref hwcParameters, iniEntries);
         return hwcParameters;
      }

      /// <summary>
      /// Hook for subclasses; InitializeFromProject calls it with the parser's generic XML model
      /// after storing the new data.
      /// </summary>
      protected virtual void SetDeviceName(string xmlRootNode)
      {

      }

      protected string UpdateAppDataModel(XETKApplicationInformation contents, string hwcParameters)
      {
         // Missing features are added first so the device-specific update sees a complete
         // parameter list.
         hwcParameters = AppendMissingHwcFeatures(contents, hwcParameters);
         hwcParameters = UpdateAppDataModelSpecific(hwcParameters);
         return hwcParameters;
      }

      protected string AppendMissingHwcFeatures(XETKApplicationInformation contents, string hwcParameters)
      {
         string actualHwcParameters = hwcParameters;
         string a2lDataModel = ConfigManager.GetDataModel(_incaDataRootName);
         // Works only when both the stored A2L model and the HWC parameters exist; otherwise the
         // input is returned unchanged.
         if (a2lDataModel != null && hwcParameters != null)
         {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(a2lDataModel);

            XmlDocument hwcDoc = new XmlDocument();
            hwcDoc.LoadXml(hwcParameters);
            // New parameters are appended under ETK_XETK_HWC/DISPLAY_PARAMETERS.
            XmlNode hwcRoot = hwcDoc.SelectSingleNode("ETK_XETK_HWC/DISPLAY_PARAMETERS");

            foreach (HWCOptionsFeature option in contents.HWCOptions.Features)
            {
               string selectStr = string.Format(AppInfoItem.XPathAppDataFeature, option.Name);
               // A feature already present keeps its stored value; an absent one gets a PARAMETER
               // with its KEY, an empty VALUE and an empty SUGGESTED_CHANGE.
               if (hwcDoc.SelectSingleNode(selectStr) == null)
               {
                  XmlDocumentFragment fragment = hwcDoc.CreateDocumentFragment();
                  fragment.InnerXml =
                     "<PARAMETER><KEY>" + option.Name + "</KEY><VALUE/><SUGGESTED_CHANGE/></PARAMETER>";

                  // The value is filled before AppendChild, because appending a document fragment
                  // moves its children out of it and PARAMETER/VALUE would no longer be reachable
                  // through the fragment.
                  SetAppDataFeatureValue(fragment, doc, option);
                  hwcRoot.AppendChild(fragment);
               }
            }

            actualHwcParameters = hwcDoc.InnerXml;
         }

         return actualHwcParameters;
      }

      private void SetAppDataFeatureValue(XmlDocumentFragment fragment, XmlDocument a2lDoc, HWCOptionsFeature feature)
      {
         // The start value is taken from the A2L when the feature names a StartupValueXPath that
         // selects a node; otherwise the feature defaults apply.
         if (!string.IsNullOrWhiteSpace(feature.StartupValueXPath))
         {
            XmlNode selectNode = a2lDoc.SelectSingleNode(feature.StartupValueXPath);
            if (selectNode != null)
            {
               string selectStr = selectNode.InnerText;
               if (feature.SelectionType == SelectionType.Select)
               {
                  // Set App Data Feature Value to the value queried from the A2L via HWCOptionsFeature.StartValuXPath
                  foreach (HWCOptionsFeatureState state in feature.States)
                  {
                     // Matching ignores case but writes the state's own spelling; e.g. A2L text
                     // "enabled" against states "ENABLED" and "DISABLED" stores "ENABLED". Without
                     // a match the code falls through to the defaults.
                     if (string.Equals(selectStr, state.Name, StringComparison.OrdinalIgnoreCase))
                     {
                        fragment.SelectSingleNode("PARAMETER/VALUE").InnerText = state.Name;
                        return;
                     }
                  }
               }
               else if (feature.SelectionType == SelectionType.Input)
               {
                  // Input features take the A2L text unchanged.
                  fragment.SelectSingleNode("PARAMETER/VALUE").InnerText = selectStr;
                  return;
               }

            }
         }

         // The default is not contained been found, use the default from HWCOptionsFeature
         if (feature.SelectionType == SelectionType.Input)
         {
            // Inputs default to InputMaxRange when it is positive, else InputMinRange, e.g. max 0
            // and min 5 give "5"; selects default to their first state, so States must not be
            // empty.
            fragment.SelectSingleNode("PARAMETER/VALUE").InnerText = feature.InputMaxRange > 0 ? feature.InputMaxRange.ToString() : feature.InputMinRange.ToString();
         }
         else
         {
            fragment.SelectSingleNode("PARAMETER/VALUE").InnerText = feature.States[0].Name;
         }
      }

      protected virtual void AddDeviceSelectionCapability(VisualizationMediator mediator, ParameterGroup parameterGroup)
      {
         // By default no drop-down is added for a single device or none.
         var devices = DeviceList;
         if (devices.Length > 1)
         {
            AddDeviceSelectionCapability(devices, mediator, parameterGroup);
         }
      }

      protected void AddDeviceSelectionCapability<TDevice>(TDevice[] devices, VisualizationMediator mediator, ParameterGroup parameterGroup)
      {
         // An empty second list reuses the two-list overload; with no elements its element type is
         // never reflected on.
         AddDeviceSelectionCapability(devices, new object[] { }, mediator, parameterGroup);
      }

      protected void AddDeviceSelectionCapability<TDevice, TDevice2>(TDevice[] firstDevices, TDevice2[] secondDevices, VisualizationMediator mediator, ParameterGroup parameterGroup)
      {
         // Builds one drop-down over both device lists plus a leading standard-handling entry with
         // value "0"; e.g. two first-list devices and one second-list device give four items, the
         // second-list device at index 3.
         int count = firstDevices.Length + secondDevices.Length;
         if (count > 1)
         {
            // The standard entry's label shows the first device's ID, taken from the first list
            // or, when that is empty, from the second.
            ulong defaultRef = 0ul;
            if (firstDevices.Length > 0)
            {
               defaultRef = GetDeviceID(firstDevices[0]);
            }
            else if (secondDevices.Length > 0)
            {
               defaultRef = GetDeviceID(secondDevices[0]);
            }

            var xetkSelect = new Select();
            xetkSelect.Label = XETKStringTable.A2LDeviceSelection;
            xetkSelect.Message = XETKStringTable.A2LDeviceSelectionDescription;
            xetkSelect.DataModelRef = string.Format(AppInfoItem.XPathAppDataFeatureValue, AppInfoItem.A2LDeviceSelection);
            xetkSelect.ReadOnly = false;
            xetkSelect.Appearance = Appearance.Minimal;
            // count + 1 slots: index 0 for standard handling, then first-list devices at 1..n,
            // then second-list devices after them.
            xetkSelect.Item = new Item[count + 1];
            xetkSelect.Item[0] = new Item();
            xetkSelect.Item[0].Label = string.Format(XETKStringTable.StandardDeviceSelectionHandling, defaultRef);
            xetkSelect.Item[0].Value = "0";

            for (int i = 0; i < firstDevices.Length; i++)
            {
               TDevice device = firstDevices[i];
               int index = i + 1;
               xetkSelect.Item[index] = new Item();
               SetSelectItem(xetkSelect, device, index);
            }

            for (int i = 0; i < secondDevices.Length; i++)
            {
               TDevice2 device = secondDevices[i];
               int index = firstDevices.Length + i + 1;
               xetkSelect.Item[index] = new Item();
               SetSelectItem(xetkSelect, device, index);
            }

            mediator.AddElementToParameterGroup(xetkSelect, parameterGroup);

            // A hidden read-only comment input accompanies the drop-down, as with each feature.
            Input xetkSelectComment = new Input();
            xetkSelectComment.Label = AppInfoItem.A2LDeviceSelection;
            xetkSelectComment.Message = ""; /* BPRN208: No message text */
            xetkSelectComment.DataType = InputDataType.StringType;
            xetkSelectComment.DataModelRef = string.Format(AppInfoItem.XPathAppDataComment, AppInfoItem.A2LDeviceSelection);
            xetkSelectComment.Visible = false;
            xetkSelectComment.ReadOnly = true;

            mediator.AddElementToParameterGroup(xetkSelectComment, parameterGroup);
         }
      }

      private static ulong GetDeviceID<TDevice>(TDevice device)
      {
         // Reads the public DEVICE_ID property by reflection, so TDevice must expose one whose
         // value unboxes to ulong; a missing property or another value type makes the call throw.
         return (ulong)typeof(TDevice).GetProperty("DEVICE_ID").GetValue(device);
      }

      private static string GetDisplayName<TDevice>(TDevice device)
      {
         // Reads DISPLAY_NAME by reflection; a missing property makes the call throw, while a
         // non-string value yields null.
         return typeof(TDevice).GetProperty("DISPLAY_NAME").GetValue(device) as string;
      }

      private void SetSelectItem<TDevice>(Select select, TDevice device, int index)
      {
         // The label includes the display name when one exists, the value is the decimal ID, and
         // the label is recorded in _deviceIdDisplayNameMap for the ini output; a device ID seen
         // twice makes Dictionary.Add throw.
         ulong deviceId = GetDeviceID(device);

         string displayName = GetDisplayName(device);
         String nlsLabel = null;
         if (!string.IsNullOrEmpty(displayName))
         {
            nlsLabel = string.Format(XETKStringTable.A2LDeviceWithIdAndName, deviceId, displayName);
         }
         else
         {
            nlsLabel = string.Format(XETKStringTable.A2LDeviceWithId, deviceId);
         }

         select.Item[index].Label = nlsLabel;
         _deviceIdDisplayNameMap.Add(deviceId, nlsLabel);

         select.Item[index].Value = deviceId.ToString();
      }

      protected string HandleDeviceSelection(string dataModelXml, string deviceType, string deviceType2 = null)
      {
         // Narrows the A2L model to the device chosen in app data: when the A2LDeviceSelection
         // value is not "0", every device element under <deviceType>S, and <deviceType2>S if
         // given, whose DEVICE_ID differs is removed; e.g. selection "7" with devices 5 and 7
         // keeps only 7.
         string hwc = ConfigManager.GetDataModel(AppInfoItem.DataModelRootName);
         if (!string.IsNullOrEmpty(hwc))
         {
            XmlDocument hwcDoc = new XmlDocument();
            hwcDoc.LoadXml(hwc);
            XmlNode parameterNode = hwcDoc.SelectSingleNode(string.Format(AppInfoItem.XPathAppDataFeatureValue, AppInfoItem.A2LDeviceSelection));
            if (parameterNode != null)
            {
               string selectedDeviceId = parameterNode.InnerText;
               // "0" is the standard-handling item from AddDeviceSelectionCapability and leaves
               // the model as it is.
               if (!selectedDeviceId.Equals("0"))
               {
                  XmlDocument dataModelDoc = new XmlDocument();
                  dataModelDoc.LoadXml(dataModelXml);
                  // The container name is the device type with an S appended, e.g. GETK gives
                  // GETKS.
                  XmlNode deviceRootNode = dataModelDoc.SelectSingleNode("ETK_XETK_DATA/ETK_XETK_DEVICES/" + deviceType + "S");
                  if (deviceRootNode != null)
                  {
                     var xpath = deviceType + "/DEVICE_ID";
                     foreach (var deviceRefNode in deviceRootNode.SelectNodes(xpath))
                     {
                        if (!selectedDeviceId.Equals(((XmlNode)deviceRefNode).InnerText))
                        {
                           // The device element itself, the parent of the matched DEVICE_ID, is
                           // removed.
                           deviceRootNode.RemoveChild(((XmlNode)deviceRefNode).ParentNode);
                        }
                     }
                  }

                  if (!string.IsNullOrWhiteSpace(deviceType2))
                  {
                     deviceRootNode = dataModelDoc.SelectSingleNode("ETK_XETK_DATA/ETK_XETK_DEVICES/" + deviceType2 + "S");
                     if (deviceRootNode != null)
                     {
                        var xpath = deviceType2 + "/DEVICE_ID";
                        foreach (var deviceRefNode in deviceRootNode.SelectNodes(xpath))
                        {
                           if (!selectedDeviceId.Equals(((XmlNode)deviceRefNode).InnerText))
                           {
                              deviceRootNode.RemoveChild(((XmlNode)deviceRefNode).ParentNode);
                           }
                        }
                     }
                  }
                  // The model is re-serialized only when a selection was applied; otherwise the
                  // input string is returned as given.
                  dataModelXml = dataModelDoc.InnerXml;
               }
            }
         }

         return dataModelXml;
      }

      private bool IsRasterValidForDeviceType(ETK_XETK_DEVICES allDevices, RASTERSRASTER raster)
      {
         // A raster applies to this device kind when it has no specifics, when any specific has no
         // ETK/XETK references, or when any reference passes IsValidDeviceType; it is excluded
         // only when every reference of every specific fails.
         if (raster.QP_BLOB == null || raster.QP_BLOB.ETK_XETK_SPECIFICS == null || raster.QP_BLOB.ETK_XETK_SPECIFICS.Length == 0)
         {
            return true;
         }

         foreach (var specificElement in raster.QP_BLOB.ETK_XETK_SPECIFICS)
         {
            if (specificElement.ETK_XETK_REF == null || specificElement.ETK_XETK_REF.Length == 0)
            {
               return true;
            }

            foreach (var etkRef in specificElement.ETK_XETK_REF)
            {
               if (IsValidDeviceType(allDevices, etkRef))
               {
                  return true;
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Method for transforming signal group information in a string.
      /// </summary>
      public override string GetSignalGroupInfo()
      {
         // The cached object tree is dropped so the signal groups reflect the XML currently stored
         // in ConfigManager.
         ResetDataModel();
         ETK_XETK_DATA etkModel = GetDataModelAccess();
         SignalGroupXmlMediator sgMediator = new SignalGroupXmlMediatorClass();

         int rasterCount = etkModel.RASTERS.Length;
         // The array is sized and indexed by raster position, so skipped rasters leave null
         // entries at their indices.
         signalGroup[] signalGroups = new signalGroup[rasterCount];

         for (int i = 0; i < rasterCount; ++i)
         {
            RASTERSRASTER raster = etkModel.RASTERS[i];

            // A raster without QP_BLOB has no raster id, so it gets no signal group.
            if (!IsRasterValidForDeviceType(etkModel.ETK_XETK_DEVICES, raster) || raster.QP_BLOB == null)
            {
               continue;
            }

            // A null specifics array counts as empty, so such a raster is neither a DEM nor a
            // distab-reserved raster.
            var specificBlobs = raster.QP_BLOB.ETK_XETK_SPECIFICS ?? new RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[0];
            bool isDem = false;
            // DEM Measurements have a RASTERS/RASTER/QP_BLOB/ETK_XETK_SPECIFIC/BYPASS element. RASTERS/RASTER/QP_BLOB/ETK_XETK_SPECIFIC/STIM_EVENT is also only available with BYPASS. So we only need to check these elements.
            foreach (var specificBlob in specificBlobs)
            {
               // Rasters with a bypass or a stimulation event (STIM_EVENT other than −1) are
               // skipped.
               if (specificBlob.BYPASS != null || specificBlob.STIM_EVENT != -1)
               {
                  isDem = true;
                  break;
               }
            }

            if (isDem)
            {
               continue;
            }

            foreach (var specificBlob in specificBlobs)
            {
               // Rasters carrying reserved DISTAB ignore or setup entries are skipped too; the
               // same flag is reused for this second test.
               if (specificBlob.RESERVED_RASTER_DISTAB_IGNORE_XETK != null || specificBlob.RESERVED_RASTER_DISTAB_SETUP_XETK != null)
               {
                  isDem = true;
                  break;
               }
            }

            if (isDem)
            {
               continue;
            }

            signalGroup currentSignalGroup = new signalGroupClass();
            currentSignalGroup.sigGrpName = raster.RASTER_NAME;
            currentSignalGroup.sigGrpId = raster.QP_BLOB.RASTER_ID;
            currentSignalGroup.sigGrpRate = raster.MINIMAL_PERIOD_NO;
            currentSignalGroup.sigGrpScalingUnit = (int)raster.CSE_UNIT;
            // RASTER_MIN_TIME is scaled by 0.001; e.g. 10000 becomes 10.
            currentSignalGroup.sigGrpFastestRate = raster.QP_BLOB.RASTER_MIN_TIME * 0.001;

            // Each group carries a QP blob pairing the model's UNIQUE_DATA_ID with the raster ID.
            String qpBlob = GetQPBlob(raster.QP_BLOB.RASTER_ID);
            currentSignalGroup.qpBlob = qpBlob;

            signalGroups[i] = currentSignalGroup;
         }

         sgMediator.MediatedObject.signalGroups = new signalGroupsClass();
         sgMediator.MediatedObject.signalGroups.signalGroup = signalGroups;
         return sgMediator.WriteToString();
      }

      /// <summary>
      /// Method for transforming timing protection data in a string.
      /// </summary>
      public override string GetTPBlob()
      {
         // With the feature toggle on, the whole object model is returned as XML; otherwise only
         // the UNIQUE_DATA_ID wrapped in an ETKTPBlob element, e.g. "<ETKTPBlob>id</ETKTPBlob>".
         if (new FeatureToggle("Caliber_135711_NextGenHybridSupport").Value)
         {
            return DataConverter.OhiToXml(GetDataModelAccess());
         }

         return "<ETKTPBlob>" + GetDataModelAccess().UNIQUE_DATA_ID +
                "</ETKTPBlob>";
      }

      /// <summary>
      /// Returns the complete model in xml string representation.
      /// This is mainly for testing purposes.
      /// </summary>
      /// <returns></returns>
      public string GetA2LDataModel()
      {
         // CheckLoadedModel repairs and re-stores the model first; the string is then read back
         // from ConfigManager so the caller gets the stored form.
         if (!CheckLoadedModel())
         {
            return null;
         }

         _incaDataModel = ConfigManager.GetDataModel(_incaDataRootName);
         return _incaDataModel;
      }

      private void CheckDataManagerAccess()
      {
         // An injected manager is kept; only a missing one is created, using the temporary file
         // path.
         if (manager != null)
            return;

         manager = new DataManagement(TemporaryFilePath);
      }

      /// <summary>
      /// Initializes the data manager. Sets the xml content of the data model.
      /// </summary>
      public void InitializeDataManager()
      {
         CheckDataManagerAccess();

         ETK_XETK_DATA etkModel = GetDataModelAccess();

         // Sets the data model for all components.
         string dataModelXml = DataConverter.OhiToXml(etkModel);
         // UNIQUE_DATA_ID serves as the session key; the same ID appears in every QP blob and in
         // the short TP blob.
         manager.SetDataModel(etkModel.UNIQUE_DATA_ID, dataModelXml);
         Logger.LogInfo(String.Format("A2L data sent to the XETK data manager. Session ID: {0}", etkModel.UNIQUE_DATA_ID));
      }

      /// <summary>
      /// Updates the data model which are distributed in the corresponding modules.
      /// </summary>
      public void UpdateDataManager()
      {
         // Re-sends the full model; the TPBlobModified setter calls this whenever the flag is set
         // to true.
         InitializeDataManager();
      }

      /// <summary>
      /// Method for creating the qp blob with session ID and raster ID.
      /// </summary>
      public string GetQPBlob(uint id)
      {
         // Produces e.g. <QP_BLOB><DATA_ID>id</DATA_ID><RASTER_ID>5</RASTER_ID></QP_BLOB>, reading
         // the ID from the current object model.
         XmlDocument doc = new XmlDocument();
         doc.LoadXml("<QP_BLOB></QP_BLOB>");
         XmlElement DocumentElement = doc.DocumentElement;

         XmlElement sessionIdElement = doc.CreateElement("DATA_ID");
         sessionIdElement.InnerText = GetDataModelAccess().UNIQUE_DATA_ID;
         DocumentElement.AppendChild(sessionIdElement);

         XmlElement rasterId = doc.CreateElement("RASTER_ID");
         rasterId.InnerText = id.ToString();
         DocumentElement.AppendChild(rasterId);

         return doc.OuterXml;
      }

      /// <summary>
      /// Method for transforming ECU information in a string.
      /// </summary>
      public override string GetECUInfo()
      {
         // Builds the ECU configuration: address mappings, checksum exclusion ranges, an optional
         // code-check pattern, supported calibration methods and, when the subclass asks for it,
         // CRC resource requests.
         ECUConfigXmlMediator ecuConfigMediator = new ECUConfigXmlMediatorClass();

         ecuConfigMediator.MediatedObject.DefaultChecksumQualifier = ChecksumQualifier.AsapChecksumLowAuto;

         //Parse <AddressMappings> element (from DDL: EMU_XETK_ADDRESS_MAPPING) and create mediator object
         XmlDocument amDocument = new XmlDocument();
         // GetAddressMappings has already turned RESERVED into RAM, so the mappings read here
         // carry DATA, CODE or RAM.
         amDocument.LoadXml(GetAddressMappings());
         XmlNodeList addressMappingsNodes = amDocument.SelectNodes("AddressMappings/AddressMapping");
         AddressMapping[] allMappings = new AddressMapping[addressMappingsNodes.Count];

         for (int i = 0; i < addressMappingsNodes.Count; i++)
         {
            AddressMapping addressMapping = new AddressMappingClass();
            XmlNode node = addressMappingsNodes[i];
            addressMapping.ASAP2StartAddress = Convert.ToUInt64(node.SelectSingleNode(@"ASAP2StartAddress").InnerText);
            addressMapping.DeviceStartAddress =
                     Convert.ToUInt64(node.SelectSingleNode(@"DeviceStartAddress").InnerText);
            addressMapping.Length = Convert.ToUInt64(node.SelectSingleNode(@"Length").InnerText);

            addressMapping.ProgramType = ProgramType.ProgramTypeData; //Dummy setting. This value */
                                                                      /* is overwritten on the next line. */

            ProgramType tmpProgramType = ProgramType.ProgramTypeData;
            string tmpStr = node.SelectSingleNode(@"ProgramType").InnerText;
            // Unrecognized program-type text leaves ProgramTypeData.
            if (tmpStr == "DATA")
            {
               tmpProgramType = ProgramType.ProgramTypeData;
            }
            else if (tmpStr == "CODE")
            {
               tmpProgramType = ProgramType.ProgramTypeCode;
            }
            else if (tmpStr == "RESERVED")
            {
               tmpProgramType = ProgramType.ProgramTypeReserved;
            }
            else if (tmpStr == "RAM")
            {
               tmpProgramType = ProgramType.ProgramTypeRAM;
            }

            addressMapping.ProgramType = tmpProgramType;
            allMappings[i] = addressMapping;
         }

         ecuConfigMediator.MediatedObject.AddressMappings = allMappings;

         // Parse <ChecksumExclusionRanges> element (from DDL: EMU_XETK_CHECKSUM_EXCLUSION_RANGECollection) and create mediator object
         List<ReservedRange> reservedRanges = new List<ReservedRange>();
         // The reserved ranges are collected into this list and reused below to prune the CRC
         // request ranges.
         string checkSumExclusionRangesString = GetChecksumExclusionRanges(ref reservedRanges);
         XmlDocument cerDocument = new XmlDocument();
         cerDocument.LoadXml(checkSumExclusionRangesString);
         XmlNodeList checksumExclusionRangesNodes = cerDocument.SelectNodes("ChecksumExclusionRanges/AddressRange");
         AddressRange[] allRanges = new AddressRange[checksumExclusionRangesNodes.Count];
         for (int i = 0; i < checksumExclusionRangesNodes.Count; i++)
         {
            XmlNode node = checksumExclusionRangesNodes[i];
            AddressRange addressRange = new AddressRangeClass();
            addressRange.StartAddress = Convert.ToUInt64(node.SelectSingleNode(@"StartAddress").InnerText);
            addressRange.Length = Convert.ToUInt64(node.SelectSingleNode(@"Length").InnerText);

            allRanges[i] = addressRange;
         }

         ecuConfigMediator.MediatedObject.ChecksumExclusionRanges = allRanges;

         // Create code check info with CC-Pattern for code check pattern target page if existent
         ETK_XETK_DATA etkModel = GetDataModelAccess();
         // The code-check pattern uses DATA_ADDRESS on the active RAM page, while the EXRAM copy
         // at EXRAM_ADDRESS is among the exclusion ranges.
         if (etkModel.TP_BLOB.CODE_CHK != null)
         {
            CodeCheckSupport codeCheckSupport = new CodeCheckSupportClass();

            codeCheckSupport.A1bConfigService = new A1bServiceClass();
            codeCheckSupport.A1bConfigService.CommandID = A1bConfigServices.ADVANCED_CODE_CHECK_SET_PARAMETERS;

            CodeCheckPattern[] codeCheckPatterns = new CodeCheckPattern[1];

            CodeCheckPattern codeCheckPattern = new CodeCheckPatternClass();
            codeCheckPattern.StartAddress = etkModel.TP_BLOB.CODE_CHK.DATA_ADDRESS;
            codeCheckPattern.Length = etkModel.TP_BLOB.CODE_CHK.DATA_LENGTH;
            codeCheckPattern.Page = DatasetPage.DatasetPageRamActive;
            codeCheckPatterns[0] = codeCheckPattern;

            codeCheckSupport.CodeCheckPattern = codeCheckPatterns;
            ecuConfigMediator.MediatedObject.CodeCheckSupport = codeCheckSupport;
         }

         List<CalibrationMethod> supportedCalibrationMethodList = new List<CalibrationMethod>();

         // Appends one method name and version and logs the given line.
         Action<string, ushort, string> addCalMethod = (id, version, logging) =>
         {
            CalibrationMethod supportedCalMethod = new CalibrationMethodClass();
            supportedCalMethod.name = id;
            supportedCalMethod.version = version;
            supportedCalibrationMethodList.Add(supportedCalMethod);
            Logger.LogInfo(logging);
         };

         // Eight built-in entries, with Slewing listed once for each of versions 1 to 3.
         addCalMethod(SupportedCalibrationMethods.FixedSizeMoveableEmuRAM, 1, "The calibration method 'FixedSizeMoveableEmuRAM' is supported.");
         addCalMethod(SupportedCalibrationMethods.Slewing, 1, "The calibration method 'Slewing' V1 is supported.");
         addCalMethod(SupportedCalibrationMethods.Slewing, 2, "The calibration method 'Slewing' V2 is supported.");
         addCalMethod(SupportedCalibrationMethods.Slewing, 3, "The calibration method 'Slewing' V3 is supported.");
         addCalMethod(SupportedCalibrationMethods.ReconfigurableSizeMoveableEmuRAM, 1, "The calibration method 'ReconfigurableSizeMoveableEmuRAM' is supported.");
         addCalMethod(SupportedCalibrationMethods.FlashRangeSpecificEmuRAM, 1, "The calibration method 'FlashRangeSpecificEmuRAM' is supported.");
         addCalMethod(SupportedCalibrationMethods.FixedSizeNonMoveableEmuRAM, 1, "The calibration method 'FixedSizeNonMoveableEmuRAM' is supported.");
         addCalMethod(SupportedCalibrationMethods.EcuBufferedCalibration, 1, "The calibration method 'EcuBufferedCalibration' is supported.");

         int supportedCalMethodsSoFar = supportedCalibrationMethodList.Count;
         int additionalCalMethodCount = additionalCalibrationMethods.Length;
         // Built-in methods come first, followed by additionalCalibrationMethods in their own
         // order; e.g. 8 built-ins and 2 extras give 10 entries, the extras at indices 8 and 9.
         CalibrationMethod[] calibrationMethods = new CalibrationMethod[supportedCalMethodsSoFar + additionalCalMethodCount];
         supportedCalibrationMethodList.ToArray().CopyTo(calibrationMethods, 0);
         additionalCalibrationMethods.CopyTo(calibrationMethods, supportedCalMethodsSoFar);
         ecuConfigMediator.MediatedObject.SupportedCalibrationMethod = calibrationMethods;

         if (NeedsResourceRequest())
         {
            MemoryLayoutHandler handler = new MemoryLayoutHandler();
            // The request ranges are derived from the memory segments and then pruned by the
            // reserved ranges collected above.
            _resourceRequestCRC = handler.createNewValidRanges(GetDataModelAccess().MEMORY_SEGMENTS);
            handler.DeleteCoveredRanges(_resourceRequestCRC, reservedRanges);

            // Create info about checksum resource data request and write it into ecuConfigMediator.
            if (_resourceRequestCRC.Count > 0)
            {
               ResourceDataRequest resourceDataRequest = ecuConfigMediator.MediatedObject.ResourceDataRequest;
               // An existing request object on the mediator is reused; otherwise a new one is
               // made.
               if (ecuConfigMediator.MediatedObject.ResourceDataRequest == null)
               {
                  resourceDataRequest = new ResourceDataRequestClass();
               }

               Checksum[] checksums;
               ChecksumRequest checksumRequest;
               // One slot per range; only CODE and RAM segments fill a slot and advance i, so
               // ranges of other types leave null slots at the end.
               checksums = new ChecksumClass[_resourceRequestCRC.Count];

               checksumRequest = new ChecksumRequestClass();
               checksumRequest.A1bConfigService = new A1bServiceClass();
               checksumRequest.A1bConfigService.CommandID =
                  A1bConfigServices.RESOURCE_REQUEST_SET_CRC;

               int i = 0;
               foreach (MEMORY_SEGMENT memSeg in _resourceRequestCRC)
               {
                  // CODE ranges are checksummed on the active RAM page.
                  if (memSeg.PRG_TYPE == prgType.CODE)
                  {
                     Checksum csCode = new ChecksumClass();
                     csCode.ChecksumQualifier = ChecksumQualifier.AsapChecksumSoftDef1;
                     csCode.StartAddress = memSeg.ADDRESS;
                     csCode.Length = memSeg.SIZE;

                     if (memSeg.PRG_TYPE == prgType.CODE)
                     {
                        csCode.Page = DatasetPage.DatasetPageRamActive;
                     }
                     else if (memSeg.PRG_TYPE == prgType.DATA)
                     {
                        csCode.Page = DatasetPage.DatasetPageStandard;
                     }

                     checksums[i] = csCode;
                     i++;
                  }

                  if (memSeg.PRG_TYPE == prgType.RAM)
                  {
                     Checksum csRam = new ChecksumClass();
                     csRam.ChecksumQualifier = ChecksumQualifier.AsapChecksumSoftDef1;
                     csRam.StartAddress = memSeg.ADDRESS;
                     csRam.Length = memSeg.SIZE;
                     // RAM ranges use the multi-access page.
                     csRam.Page = DatasetPage.DatasetPageMultiAccess;

                     checksums[i] = csRam;
                     i++;
                  }
               }

               checksumRequest.Checksum = checksums;
               resourceDataRequest.ChecksumRequest = checksumRequest;
               ecuConfigMediator.MediatedObject.ResourceDataRequest = resourceDataRequest;
            }
         }

         return ecuConfigMediator.WriteToString();
      }

      /// <summary>
      /// Calculates all checksum exclusion ranges and returns them in a string.
      /// Additionally the method gives back a List of all checksum exclusion ranges.
      /// </summary>
      internal string GetChecksumExclusionRanges(ref List<ReservedRange> reservedRanges)
      {
         if (!CreateReservedRanges(ref reservedRanges))
         {
            throw new ApplicationException(XETKStringTable.ReservedRangesCreationFailed);
         }

         // Build exclusion ranges string
         XmlDocument tmpCSERDocument = new XmlDocument();
         tmpCSERDocument.LoadXml("<ChecksumExclusionRanges></ChecksumExclusionRanges>");
         XmlNode cserNode = tmpCSERDocument.SelectSingleNode(@"ChecksumExclusionRanges");

         // Each range becomes an AddressRange with decimal StartAddress and Length, which
         // GetECUInfo parses back with Convert.ToUInt64; e.g. (0x2000, 8) becomes 8192 and 8.
         foreach (ReservedRange range in reservedRanges)
         {
            XmlElement addressRange = tmpCSERDocument.CreateElement("AddressRange");
            XmlElement StartAddress = tmpCSERDocument.CreateElement("StartAddress");
            StartAddress.InnerText = range.StartAddress.ToString();
            addressRange.AppendChild(StartAddress);
            XmlElement Length = tmpCSERDocument.CreateElement("Length");
            Length.InnerText = range.Length.ToString();
            addressRange.AppendChild(Length);
            cserNode.AppendChild(addressRange);
         }

         return cserNode.OuterXml;
      }


      /// <summary>
      /// Create the xml information for the address mappings.
      ///
      /// In the ASAP2 mapping the program type has the possible values
      /// DATA, CODE, RESERVED, and RAM. According to the DDL the values
      /// for the program type are only DATA, CODE, and RAM. Thus, the
      /// value RESERVED for the ASAP2 mapping must be converted into RAM.
      ///
      /// </summary>
      /// <returns></returns>
      public string GetAddressMappings()
      {
         try
         {
            // Gets the mapping of memory segments from the data model.
            _incaDataModel = ConfigManager.GetDataModel(_incaDataRootName);
            // Reads the stored A2L model and copies the content of each ADDRESS_MAPPING of every
            // memory segment into a new AddressMapping element.
            XmlDocument AsapFileXmlDocument = new XmlDocument();
            AsapFileXmlDocument.LoadXml(_incaDataModel);
            XmlNodeList addressMappingsNodes = AsapFileXmlDocument.SelectNodes(
               "ETK_XETK_DATA/MEMORY_SEGMENTS/MEMORY_SEGMENT/IF_DATA_ETK_XETK/ADDRESS_MAPPING");

            XmlDocument tmpADDRESSMAPPINGSDocument = new XmlDocument();
            XmlElement tmpADDRESSMAPPINGSElement = tmpADDRESSMAPPINGSDocument.CreateElement("AddressMappings");
            tmpADDRESSMAPPINGSDocument.AppendChild(tmpADDRESSMAPPINGSElement);

            foreach (XmlNode adrMapDtXmlNode in addressMappingsNodes)
            {
               XmlNode tmpADDRESSMAPPINGNode = tmpADDRESSMAPPINGSDocument.CreateElement("AddressMapping");
               tmpADDRESSMAPPINGNode.InnerXml = adrMapDtXmlNode.InnerXml;
               XmlNode progtypeNode = tmpADDRESSMAPPINGNode.SelectSingleNode(@"ProgramType");
               // Every mapping must have ProgramType; a missing one throws, which the catch turns
               // into a null result.
               if (progtypeNode == null)
               {
                  throw new ApplicationException($"Sub node \"ProgramType\" is missing!");
               }

               // RAM and RESERVED both become "RAM"; other values pass through.
               if (progtypeNode.InnerText == prgType.RAM.ToString() ||
                  progtypeNode.InnerText == prgType.RESERVED.ToString())
               {
                  progtypeNode.InnerText = "RAM";
               }

               tmpADDRESSMAPPINGSElement.AppendChild(tmpADDRESSMAPPINGNode);
            }

            return tmpADDRESSMAPPINGSDocument.OuterXml;
         }
         catch (Exception e)
         {
            // Any failure is written to the console and null is returned instead of an exception.
            Console.WriteLine(e.Message);
            return null;
         }
      }

      protected void LoadDataModels(string a2lFileName)
      {
         // Turns a false result from LoadA2LContents into an ErrorResultException naming the file.
         if (LoadA2LContents(a2lFileName))
         {
            Logger.LogInfo("Loaded A2L data model successfully!");
         }
         else
         {
            throw new ErrorResultException(ErrorResult.Failed, string.Format(XETKStringTable.FileReadError, a2lFileName));
         }
      }

      /// <summary>
      /// Remove the whole data model
      /// </summary>
      /// <returns>whether or not reset was successful</returns>
      protected virtual bool ResetASAP2DataModel()
      {
         bool removed = false;
         // The app data model is removed only together with the main model; when the main model
         // was not present this throws SectionNotFound with ConfigManager's message.
         if (ConfigManager.RemoveDataModel(_incaDataRootName))
         {
            removed = true;
            ConfigManager.RemoveDataModel(AppInfoItem.DataModelRootName);
         }

         if (!removed)
         {
            _lastErrorMessage = ConfigManager.LastErrorMessage;
            throw new ErrorResultException(ErrorResult.SectionNotFound, _lastErrorMessage);
         }

         // Clears the device-list cache so DeviceList is read again from the next application
         // info.
         _deviceList = null;
         return removed;
      }

      /// <summary>
      /// Sets the file name of the ASAP2 file (stored in the member variable '_a2LFileName').
      /// This is not used by DataModelHandlerOhi.
      /// </summary>
      public override void SetProjectFileName(string asap2FileName, string canBeIgnored)
      {
         // Only the name is stored; the second argument is ignored.
         _a2LFileName = asap2FileName;
      }

      /// <summary>
      /// Method for setting the actual data model.
      /// </summary>
      /// <param name="xmlModel">The xml data model.</param>
      public bool SetDataModel(string xmlModel)
      {
         try
         {
            //Check the data model. This is also done if the xml description of the data model is invalid for XETK
            dataModelHandler.A2LDataModelXML = xmlModel;

            // The handler must hold the XML first so it can return the schema for it;
            // ConfigManager then stores the model with that schema and the main-model controller.
            // Any exception is rethrown as SchemaInvalid, and the handler keeps the new XML even
            // when storing fails.
            string dataSchema = dataModelHandler.GetDataModelSchema();
            return ConfigManager.SetDataModel(xmlModel, dataSchema, _dependencyControllerDict[_incaDataRootName]);
         }
         catch (Exception e)
         {
            throw new ErrorResultException(ErrorResult.SchemaInvalid, e.Message);
         }
      }

      /// <summary>
      /// Method for setting the actual app info data model.
      /// </summary>
      /// <param name="dataModel"></param>
      /// <returns></returns>
      public bool SetAppInfoDataModel(string dataModel)
      {
         // Uses the embedded app-data schema and the app-data controller registered in the
         // constructor.
         return ConfigManager.SetDataModel(dataModel,
             _etkSchemaDict[AppInfoItem.DataModelRootName],
             _dependencyControllerDict[AppInfoItem.DataModelRootName]);
      }

      private void ReadRasterTimerSettings(string dataModelXml, Dictionary<string, string> rasterTimerDict)
      {
         // Records each timed raster's period by raster name: for the first specific with TIMER
         // other than −1 it looks up the TIMER_CFG timer with that TIMER_ID and stores
         // TIMER_PERIOD; e.g. raster "R1" on timer 2 with period 500 yields R1 → "500".
         rasterTimerDict.Clear();
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(dataModelXml);

         foreach (XmlNode rasterNode in doc.SelectNodes("ETK_XETK_DATA/RASTERS/RASTER"))
         {
            XmlNodeList specificsNodes =
               rasterNode.SelectNodes("QP_BLOB/ETK_XETK_SPECIFICS/ETK_XETK_SPECIFIC[TIMER!='-1']");
            if (specificsNodes.Count > 0)
            {
               String timerId = specificsNodes[0].SelectSingleNode("TIMER").InnerText;
               // The timer must exist in TIMER_CFG and its period must parse as ulong, otherwise
               // this throws; two rasters with the same name make Dictionary.Add throw.
               ulong period =
                  ulong.Parse(
                     doc.SelectSingleNode(string.Format(
                        "ETK_XETK_DATA/TP_BLOB/TIMER_CFG/TIMER[TIMER_ID='{0}']", timerId))
                        .SelectSingleNode("TIMER_PERIOD").InnerText);

               rasterTimerDict.Add(rasterNode.SelectSingleNode("RASTER_NAME").InnerText, period.ToString());
            }
         }
      }

      private String SetRasterTimerSettings(String dataModelXml, Dictionary<string, string> rasterTimerDict)
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(dataModelXml);

         // Writes saved periods back into the new model by raster name; rasters that no longer
         // exist or have no timer are skipped, and rasters sharing a timer write the same
         // TIMER_PERIOD, the last one winning.
         foreach (var item in rasterTimerDict)
         {
            XmlNode raster = doc.SelectSingleNode(string.Format("ETK_XETK_DATA/RASTERS/RASTER[RASTER_NAME='{0}']",
                                                                 item.Key));
            if (raster != null)
            {
               XmlNodeList specificsNodes =
                  raster.SelectNodes("QP_BLOB/ETK_XETK_SPECIFICS/ETK_XETK_SPECIFIC[TIMER!='-1']");
               if (specificsNodes.Count > 0)
               {
                  String timerId = specificsNodes[0].SelectSingleNode("TIMER").InnerText;
                  doc.SelectSingleNode(string.Format("ETK_XETK_DATA/TP_BLOB/TIMER_CFG/TIMER[TIMER_ID='{0}']", timerId))
                     .SelectSingleNode("TIMER_PERIOD").InnerText = item.Value;
               }
            }
         }

         return doc.OuterXml;
      }

      /// <summary>
      /// Initializes this instance from an ASAP2 file.
      /// This method is only needed, if an ASAP2 file name is provided at startup
      /// and not a project file name containing an ASAP2 file name.
      /// The device manager will try to call this method if an ASAP2 file name is given at startup.
      /// The file name at startup is stored via the call to the method
      /// 'SetProjectFileName', therefore you don't want to do it though,
      /// although you can if needed for this purpose.
      /// </summary>
      /// <returns>true if initialization as expected, otherwise false.</returns>
      public override bool InitializeFromProject(string a2lFileName, string canBeIgnored)
      {
         Logger.LogInfo("ETKDevice: Initialization started!");
         // The application-data model is captured before anything is removed and handed back
         // through BackupHwcData, with the app-data schema and controller, after the new model is
         // set.
         AppInfoDataModelBackup backup = new AppInfoDataModelBackup(ConfigManager);

         var etkModelXml = ConfigManager.GetDataModel(_incaDataRootName);
         var oldRasterTimerDict = new Dictionary<string, string>();
         // Timer periods of the previous model are saved before it is removed so they can be
         // applied to the new one wherever raster names match.
         if (!string.IsNullOrEmpty(etkModelXml))
         {
            ReadRasterTimerSettings(etkModelXml, oldRasterTimerDict);
            ResetASAP2DataModel();
         }

         // A null file name only removes the existing model.
         if (a2lFileName == null)
         {
            Logger.LogInfo("ETKDevice: Data model removed!");
            return true;
         }

         // The caches are cleared before loading so nothing from the previous model is reused.
         _a2LFileName = null;
         _etkDataObjectModel = null;
         _incaDataModel = null;
         _memorySegmentsDataObjectModel = null;
         LoadDataModels(a2lFileName);
         Logger.LogInfo(@"Transformed generic XML representations of the data model successfully!");

         //Log performance stats
         string[] timings = TimingsRecorder.Instance.Timings;
         Logger.LogInfo("Start timings logging for A2L file assigning:");
         foreach (string timing in timings)
         {
            if (!string.IsNullOrEmpty(timing))
            {
               Logger.LogInfo(timing);
            }
         }
         Logger.LogInfo("End timings logging for A2L file assigning.");

         // The saved periods are written into the parser's XML, and the object model is rebuilt
         // from it at level 127.
         dataModelHandler.A2LDataModelXML = SetRasterTimerSettings(dataModelHandler.A2LDataModelXML, oldRasterTimerDict);
         dataModelHandler.CreateAndUpdateObjectModel(127u);

         bool newDataModelSet = false;
         // Change flags and the visualization follow only a stored model; the file name is kept
         // only if ConfigManager also accepts the visualization.
         if (SetDataModel(dataModelHandler.A2LDataModelXML))
         {
            HasValidDataModel = true;
            // Sets the field, not the property, so the data manager is not updated here;
            // InitializeDataManager runs further down.
            _tpBlobModified = true;
            ECUInfoModified = true;
            SignalGroupInfoModified = true;
            SignalInfoModified = true;

            String visualization = GetVisualization();
            if (!string.IsNullOrEmpty(visualization))
            {
               if (ConfigManager.SetVisualization(visualization))
               {
                  newDataModelSet = true;
                  _a2LFileName = a2lFileName;
               }
            }
         }

         backup.BackupHwcData(_etkSchemaDict[AppInfoItem.DataModelRootName], _dependencyControllerDict[AppInfoItem.DataModelRootName]);
         SetDeviceName(dataModelHandler.GenericXmlModel);
         Logger.LogInfo(@"Data model sent to the config manager!");

         // Checks run on the model even when the visualization failed; an ApplicationException
         // from the generic or device-specific checks becomes DataModelInconsistency.
         var model = GetDataModelAccess();
         DataModelChecker dataChecker = new DataModelCheckerOhi(model, _measurementList, _ohiDeviceType);
         try
         {
            TimeSpan duration = dataChecker.RunChecks();
            Logger.LogInfo("Checking the ASAP2 data model took: {0} min, {1} sec, {2} msec", duration.Minutes,
                             duration.Seconds, duration.Milliseconds);
            DeviceSpecificChecks(model);
         }
         catch (ApplicationException e)
         {
            throw new ErrorResultException(ErrorResult.DataModelInconsistency, e.Message);
         }

         Logger.LogInfo(@"Validity of data model checked!");

         // The data manager receives the model before a visualization failure is reported.
         InitializeDataManager();

         // A rejected model or visualization ends in ItemInvalid carrying ConfigManager's last
         // error, so the method returns true or throws.
         if (!newDataModelSet)
         {
            _lastErrorMessage = ConfigManager.LastErrorMessage;
            throw new ErrorResultException(ErrorResult.ItemInvalid, _lastErrorMessage);
         }
         return newDataModelSet;
      }

      protected override bool UpdateFromSearchResultDictionary(Dictionary<string, string> searchResultDict)
      {
         // Search results are not used here; the update always reports success.
         return true;
      }

      /// <summary>
      /// Property indicating whether ECU information data has changed since the last call of WriteECUInfo.
      /// </summary>
      public override bool ECUInfoModified
      {
         get { return _ecuInfoModified; }
         set { _ecuInfoModified = value; }
      }

      /// <summary>
      /// Property indicating whether Signal Group information data has changed since the last call of GetSignalGroupInfo.
      /// </summary>
      public override bool SignalGroupInfoModified
      {
         get { return _signalGroupInfoModified; }
         set { _signalGroupInfoModified = value; }
      }

      /// <summary>
      /// Property indicating whether timing protection data has changed since the last call of WriteTPBlob.
      /// </summary>
      public override bool TPBlobModified
      {
         get { return _tpBlobModified; }
         set
         {
            // Setting true re-sends the model to the data manager once a ConfigManager exists;
            // setting false only stores the flag.
            _tpBlobModified = value;
            if (_tpBlobModified && ConfigManager != null)
               UpdateDataManager();
         }
      }

      /// <summary>
      /// Property indicating whether Signal information data has changed since the last call of WriteSignalInfoFile.
      /// </summary>
      public override bool SignalInfoModified
      {
         get { return _signalInfoModified; }
         set
         {
            _signalInfoModified = value;
         }
      }

      /// <summary>
      /// Creates the signal info file for subsequent kpblob transfer.
      /// </summary>
      /// <returns>true if the signal info file was written, otherwise false</returns>
      public override bool WriteSignalInfoFile(string signalInfoFileNameWithPath)
      {
         MemoryStream memoryStream;
         BinaryWriter writer;

         try
         {
            // Writes one binary blob per measurement that has an ECU address into the signal
            // config file; any exception is caught, its message kept in _lastErrorMessage, and
            // false returned.
            uint[] availableRasterIds = GetAllRasterIds();
            DevConSignalInterface sigInterface = new DevConSignalInterface(_measurementList.Count);

            SignalInfo info = new SignalInfo();
            sigInterface.ClearSignal(ref info);

            // One stream and writer serve all signals; each signal resets position and length to
            // zero before writing its blob.
            memoryStream = new MemoryStream(200);
            writer = new BinaryWriter(memoryStream);

            foreach (A2LMeasurementInfo infoASAP2 in _measurementList)
            {
               // Measurements without an ECU address get no signal entry.
               if (infoASAP2.EcuAddressSpecified == false)
               {
                  continue;
               }

               info.Name = infoASAP2.Name;
               info.SizeOfDatatype = (ESignalInfoComSize)infoASAP2.Size;
               info.DataType = (ESignalInfoComType)infoASAP2.DataType;
               info.DefinitionMode = ERasterDefinitionMode.eRASTER_DEFINITION_MODE_UNKNOWN;
               info.SampleRateGroupId = 0; //not used yet
               info.BitMask = 0; //not used yet
               info.DefaultRasters = new uint[] { };
               info.Definitions = new uint[] { };


               if (infoASAP2.DefaultRasters != null)
               {
                  int nLen = infoASAP2.DefaultRasters.Length;
                  uint[] defaultRasters = new uint[nLen];
                  for (int i = 0; i < nLen; i++)
                  {
                     defaultRasters[i] = infoASAP2.DefaultRasters[i];
                  }

                  info.DefaultRasters = defaultRasters;
               }

               if (infoASAP2.AvailableRasters != null)
               {
                  // Definitions hold the raster IDs the signal is not available in: all raster IDs
                  // minus its available ones, e.g. all {1, 2, 3} and available {2} give {1, 3};
                  // List.Remove drops only the first occurrence. Without available rasters
                  // Definitions stays empty.
                  List<uint> definitions = new List<uint>(availableRasterIds);
                  foreach (uint signalRasterId in infoASAP2.AvailableRasters)
                  {
                     definitions.Remove(signalRasterId);
                  }

                  info.Definitions = definitions.ToArray();
               }

               writer.Seek(0, SeekOrigin.Begin);
               memoryStream.SetLength(0);

               // First blob field: the ECU address as a 32-bit value.
               info.Address = (uint)infoASAP2.EcuAddress;
               writer.Write((uint)infoASAP2.EcuAddress);


               var memSeg = GetMemorySegmentFor(infoASAP2.EcuAddress);
               var traceWindow = GetTraceWindowFor(infoASAP2.EcuAddress);


               // Next a 16-bit location code: 0 for no segment or a non-executable segment, 1 for
               // an executable one.
               if (memSeg == null)
               {
                  info.Location = ESignalInfoComLocation.eSIGNAL_INFO_LOCATION_UNKNOWN;
                  writer.Write((ushort)0); //enum
               }
               else if (memSeg.ATTRIBUTE == locationType.NOT_EXECUTABLE)
               {
                  info.Location = ESignalInfoComLocation.eSIGNAL_INFO_LOCATION_EXRAM;
                  writer.Write((ushort)0); //enum
               }
               else if (memSeg.ATTRIBUTE == locationType.EXECUTABLE)
               {
                  info.Location = ESignalInfoComLocation.eSIGNAL_INFO_LOCATION_VFLASH;
                  writer.Write((ushort)1); //enum
               }

               // Then the data type size as 16 bits.
               writer.Write((ushort)info.SizeOfDatatype);

               // Monitoring variables, marked by their address extension, write the pair 4, 0 and
               // revert the location to unknown.
               if (infoASAP2.EcuAddressExtensionSpecified &&
                  infoASAP2.EcuAddressExtension == Constants.MONITORING_VARIABLE_ADDRESS_EXTENSION)
               {
                  info.Location = ESignalInfoComLocation.eSIGNAL_INFO_LOCATION_UNKNOWN;
                  writer.Write((uint)4);
                  writer.Write((uint)0);
               }

               // Check for access elements
               else if (memSeg == null || memSeg.IF_DATA_ETK_XETK == null || memSeg.IF_DATA_ETK_XETK.ETK_XETK_ACCESS == null)
               {
                  // A signal outside any segment, or in one without ETK/XETK access data, writes
                  // two zero words.
                  writer.Write((uint)0);
                  writer.Write((uint)0);
               }
               else
               {
                  // Otherwise a 16-bit access type follows, code-variable when the address lies in
                  // a trace window or else the first access entry's emulation type, then the count
                  // and values of the distinct ETK/XETK references across all access entries.
                  if (traceWindow != null)
                  {
                     writer.Write((ushort)ETK_XETK_ACCESS_TYPE.COD_VAR);
                  }
                  else
                  {
                     writer.Write((ushort)memSeg.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE);
                  }

                  HashSet<UInt32> etkRefSet = new HashSet<UInt32>();
                  foreach (var accessInfo in memSeg.IF_DATA_ETK_XETK.ETK_XETK_ACCESS)
                  {
                     if (accessInfo.ETK_XETK_REF != null)
                     {
                        foreach (var etkRaster in accessInfo.ETK_XETK_REF)
                        {
                           etkRefSet.Add(Convert.ToUInt32(etkRaster));
                        }
                     }
                  }

                  writer.Write((uint)etkRefSet.Count);
                  foreach (var etkRaster in etkRefSet)
                  {
                     writer.Write(etkRaster);
                  }
               }

               //add kp_blob entries
               KpBlobGenericExtensionV1_0Writer kpBlobGenericExtensionAddOn = new KpBlobGenericExtensionV1_0Writer();
               // The KP-blob extension records are appended after the fixed fields.
               kpBlobGenericExtensionAddOn.addEtkEcuAddressExtension(infoASAP2);
               kpBlobGenericExtensionAddOn.addEcuAddressExtension(infoASAP2);
               kpBlobGenericExtensionAddOn.dump(writer);

               writer.Flush();

               // ToArray copies only the bytes written for this signal, since the stream was
               // emptied at the start of the iteration.
               info.Blob = memoryStream.ToArray();

               sigInterface.AddSignal(info);
            }

            // The file is written once, after all signals are added.
            sigInterface.WriteSignalConfig(signalInfoFileNameWithPath);
         }
         catch (Exception exception)
         {
            _lastErrorMessage = exception.Message;
            return false;
         }

         return true;
      }

      private UInt32[] GetAllRasterIds()
      {
         List<UInt32> result = new List<uint>();
         // The object model is read through GetDataModelAccess, which rebuilds it when the cache
         // has been cleared.
         foreach (var raster in GetDataModelAccess().RASTERS)
         {
            // IDs follow the order of RASTERS, and each raster must have a QP_BLOB here.
            result.Add(raster.QP_BLOB.RASTER_ID);
         }

         return result.ToArray();
      }

      /// <summary>
      /// Property indicating whether resource request block is already provided (true) or is modified ( false)
      /// </summary>
      public override bool ResourceRequestModified
      {
         get { return _resourceRequestModified; }
         set { _resourceRequestModified = value; }
      }

      /// <summary>
      /// Method for resetting the data model if a new dataModel will be loaded.
      /// </summary>
      protected void ResetDataModel()
      {
         // Only the object tree is dropped; the memory-segment cache stays as it is.
         _etkDataObjectModel = null;
      }

      /// <summary>
      /// Method for getting the object tree of the actual data model.
      /// </summary>
      /// <returns>The actual data model or a null reference (if no data model exists).</returns>
      public ETK_XETK_DATA GetDataModelAccess()
      {
         // Returns the cached tree when present; otherwise prefers the XML stored in
         // ConfigManager, falls back to the handler's current XML, and throws EmptyDataModel when
         // both are empty.
         if (_etkDataObjectModel != null)
         {
            return _etkDataObjectModel;
         }

         string model = ConfigManager.GetDataModel(_incaDataRootName);
         if (!string.IsNullOrEmpty(model))
         {
            dataModelHandler.A2LDataModelXML = model;
         }

         if (string.IsNullOrEmpty(dataModelHandler.A2LDataModelXML))
         {
            throw new ApplicationException(XETKStringTable.EmptyDataModel);
         }

         // The tree is cached until ResetDataModel, ConfigManager_ValueChanged or
         // InitializeFromProject clears it.
         _etkDataObjectModel = dataModelHandler.CreateAndUpdateObjectModel(127u);

         return _etkDataObjectModel;
      }

      /// <summary>
      /// Method for transforming an xml string in an EMU_XETK_DATA object tree.
      /// </summary>
      /// <param name="xmlString">The string with xml information.</param>
      /// <returns>The object model.</returns>
      private ETK_XETK_DATA TransformXmlData(string xmlString)
      {
         // Deserializes with XmlSerializer into a new tree, separate from the handler and from the
         // cache.
         ETK_XETK_DATA dataModel = null;
         using (TextReader textReader = new StringReader(xmlString))
         {
            XmlSerializer serializer = new XmlSerializer(typeof(ETK_XETK_DATA));
            dataModel = (ETK_XETK_DATA)serializer.Deserialize(textReader);
            textReader.Close();
         }

         return dataModel;
      }

      private MEMORY_SEGMENT[] GetMemorySegmentAccess()
      {
         // Segments are cached on first use and then served without consulting the object model
         // again.
         if (_memorySegmentsDataObjectModel != null)
         {
            return _memorySegmentsDataObjectModel;
         }

         ETK_XETK_DATA etk = GetDataModelAccess();
         _memorySegmentsDataObjectModel = etk.MEMORY_SEGMENTS;
         return _memorySegmentsDataObjectModel;
      }

      /// <summary>
      /// Gets the ini file entries from A2L.
      /// </summary>
      /// <returns></returns>
      protected Dictionary<string, string> GetIniFileEntriesFromA2L()
      {
         // Defaults are set first; values from app data or the A2L then override them.
         _baseIniFileEntryDictionary.Clear();

         _baseIniFileEntryDictionary.Add("CODE_CHECK_ERROR_BHVR", errorBehavior.ERRLEV_ERROR.ToString());
         _baseIniFileEntryDictionary.Add("AUTOSTART_BEHAVIOUR", autostartBehavior.LAST_ACTIVE_PAGE.ToString());
         _baseIniFileEntryDictionary.Add("CAL_WAKEUP/CAL_WAKEUP_PIN", "0"); // byte
         _baseIniFileEntryDictionary.Add("CALIBRATION_METHOD_DEFINED", _calibrationMethodDefined.ToString().ToLower());

         ETK_XETK_DATA data = null;
         try
         {
            data = GetDataModelAccess();
         }
         catch (Exception)
         {
            // Without a data model only the defaults are returned.
            return _baseIniFileEntryDictionary;
         }

         // Overwrite values with values from A2L or appdata
         if (AddXetkAppDataEntries(_baseIniFileEntryDictionary))
         {
            // When app data exists its parameters override the defaults and the chosen device's
            // display name is added; the A2L autostart value is used only when no app data exists.
            AddDeviceSelectionDisplayName(_baseIniFileEntryDictionary);
         }
         else if (data.TP_BLOB.PAGE_SWITCH_METHOD != null && data.TP_BLOB.PAGE_SWITCH_METHOD.AUTOSTART_BEHAVIOURSpecified)
         {
            _baseIniFileEntryDictionary["AUTOSTART_BEHAVIOUR"] =
               data.TP_BLOB.PAGE_SWITCH_METHOD.AUTOSTART_BEHAVIOUR.ToString();
         }

         // Code-check behaviour and wake-up pin come from the A2L even when app data set the same
         // keys, since they are written afterwards.
         if (data.TP_BLOB.CODE_CHK != null)
         {
            _baseIniFileEntryDictionary["CODE_CHECK_ERROR_BHVR"] = data.TP_BLOB.CODE_CHK.CODE_CHECK_ERROR_BHVR.ToString();
         }

         if (data.TP_BLOB.CAL_WAKEUP != null)
         {
            _baseIniFileEntryDictionary["CAL_WAKEUP/CAL_WAKEUP_PIN"] = data.TP_BLOB.CAL_WAKEUP.CAL_WAKEUP_PIN.ToString();
         }

         // Timers
         AddA2LTimerTriggersToIniEntries(data);

         // The returned object is the shared field, refilled on every call.
         return _baseIniFileEntryDictionary;
      }

      private void AddDeviceSelectionDisplayName(Dictionary<string, string> iniEntries)
      {
         // Adds the display label of the selected device when the selection is a non-zero ID seen
         // in the last visualization; the stored value must parse as ulong.
         if (iniEntries.ContainsKey(AppInfoItem.A2LDeviceSelection))
         {
            ulong selectedDevice = ulong.Parse(iniEntries[AppInfoItem.A2LDeviceSelection]);
            if (selectedDevice > 0 && _deviceIdDisplayNameMap.ContainsKey(selectedDevice))
            {
               iniEntries.Add(AppInfoItem.A2LDeviceSelectionDisplayName,
                               _deviceIdDisplayNameMap[selectedDevice]);
            }
         }
      }

      protected static void SetDictionaryValue(Dictionary<string, string> dictionary, string key, string value)
      {
         // Inserts the key or overwrites its value.
         if (dictionary.ContainsKey(key))
         {
            dictionary[key] = value;
         }
         else
         {
            dictionary.Add(key, value);
         }
      }

      private void AddA2LTimerTriggersToIniEntries(ETK_XETK_DATA etkModel)
      {
         // Only the first TIMER_CFG entry is read; each timer becomes key "Timer_<id>", e.g.
         // TIMER_ID 2 with period 1000 gives Timer_2 = "1000".
         if (etkModel.TP_BLOB == null || etkModel.TP_BLOB.TIMER_CFG == null)
         {
            return;
         }

         var timerCfg = etkModel.TP_BLOB.TIMER_CFG[0];
         if (timerCfg.TIMER != null)
         {
            foreach (var timerInfo in timerCfg.TIMER)
            {
               string timerKey = string.Format("Timer_{0}", timerInfo.TIMER_ID);
               DeviceIniFileHandler.SetIniValue(_baseIniFileEntryDictionary, timerKey, timerInfo.TIMER_PERIOD.ToString(), true);
            }
         }
      }

      /// <summary>
      /// Add the values of XML Element XETK_APP_DATA to iniEntries
      /// </summary>
      protected bool AddXetkAppDataEntries(Dictionary<string, string> iniEntries)
      {
         // Copies every HWC display parameter into the entries, overwriting existing keys, and
         // adds AppInfoValid: "1" when no application info exists or its plausibility tables are
         // valid, else "0". Returns false without touching the entries when no app data is stored.
         var modelDocument = ConfigManager.GetDataModel(AppInfoItem.DataModelRootName);

         if (!string.IsNullOrEmpty(modelDocument))
         {
            ETK_XETK_HWC xetkHwc;
            DataModelHandler.ParseXmlString(modelDocument, out xetkHwc);

            foreach (ETK_XETK_HWCPARAMETER hwcParameter in xetkHwc.DISPLAY_PARAMETERS)
            {
               if (iniEntries.ContainsKey(hwcParameter.KEY))
               {
                  iniEntries[hwcParameter.KEY] = hwcParameter.VALUE;
               }
               else
               {
                  iniEntries.Add(hwcParameter.KEY, hwcParameter.VALUE);
               }
            }

            int valid = appInfo == null || appInfo.PlausibilityTables.Valid ? 1 : 0;
            var key = "AppInfoValid";

            if (iniEntries.ContainsKey(key))
            {
               iniEntries[key] = valid.ToString();
            }
            else
            {
               iniEntries.Add(key, valid.ToString());
            }

            return true;
         }

         return false;
      }

      protected Dictionary<string, string> PerformDefaultIniEntryCreation(string relativeIniFilePath, string iniSection)
      {
         // Starts from the A2L-derived entries; when SetIniFileContent reports false,
         // DeviceIniFileHandler.SetDefaultValues is applied to the same dictionary.
         Dictionary<string, string> values = GetIniFileEntriesFromA2L();

         if (!DeviceIniFileHandler.SetIniFileContent(values, relativeIniFilePath, iniSection))
         {
            DeviceIniFileHandler.SetDefaultValues(values);
         }

         return values;
      }

      private void OnErrorCallback(string pathName, uint line, uint column, ParseErrorSeverity severity, uint errorNo,
                                    string errorText)
      {
         // Every parser message is logged as a warning; messages at error severity or higher also
         // replace _a2lParsingException, so the last such error is the one LoadA2LContents
         // rethrows, and only if the load throws.
         StringBuilder sb = new StringBuilder();

         sb.AppendLine("Error from ValreRex.Asap2Parser:");
         sb.AppendLine("\tPathName = " + pathName);
         sb.AppendLine("\tLineNumber = " + line.ToString(CultureInfo.CurrentUICulture));
         sb.AppendLine("\tColumn = " + column.ToString(CultureInfo.CurrentUICulture));
         sb.AppendLine("\tSeverity = " + severity.ToString());
         sb.AppendLine("\tError = " + errorText);

         Logger.LogWarning(sb.ToString());

         if (ParseErrorSeverity.Severity_Error <= severity)
         {
            string message = string.Format(CultureInfo.CurrentUICulture,
                                            XETKStringTable.ParseError, errorText, line, column);
            _a2lParsingException = new A2LException(message);
         }
      }

      public override void SetIniFileEntryDictionary(Dictionary<string, string> iniFileEntries)
      {
         // The entries are wrapped in a new reader; AppInfoItems created afterwards by
         // GetApplicationInfo receive it, while earlier ones keep the reader they were given.
         _userOptionsReader = new SimpleIniReader(iniFileEntries);
      }

      /// <summary>
      /// Calls to these helpers are compiled in only when the symbol "Debug" is defined; otherwise
      /// the calls and their arguments are omitted.
      /// </summary>
      [System.Diagnostics.Conditional("Debug")]
      private void EnsureEqual(int a, int b)
      {
         System.Diagnostics.Trace.Assert(a == b, a.ToString() + "is not equal to " + b.ToString() + "!");
      }

      [System.Diagnostics.Conditional("Debug")]
      private void AssertCondition(bool expression)
      {
         System.Diagnostics.Trace.Assert(expression, "Debug assertion failed!");
      }
   }
}
