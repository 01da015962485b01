/*
 * Picks the application information file that matches the first A2L device of a given kind, loads
 * its hardware configuration features, and trims them to the features and states that the A2L data
 * supports. It then builds the display parameter XML that lists one value per feature. The A2L
 * data model must be assigned before Initialize, because Initialize reads its device arrays, and
 * the XPath lookups run against the serialized string cached when the model is set. Initialize
 * must succeed in loading contents before CreateAppData or CheckRequiredParameters can do their
 * work, since both read the loaded contents. UpdateAppData and the Add methods rework an existing
 * parameter string by parsing it, appending entries and serializing it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Dorsavel.Base.Shared;
using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
	/// <summary>
	/// AppInfoItem class.
	/// </summary>
	public class AppInfoItem
	{
		/// <summary>
		/// Gets the ApplicationInformationMap item.
		/// </summary>
		/// <value>
		/// ApplicationInformationMapItem.
		/// </value>
		public AppInfoMapItem InfoMapItem
		{
			// Stays null until Initialize finds a map item for the first device of the requested
			// kind; for the FETK and FETK flash types it is set to null, so no contents are loaded
			// for them.
			get { return appInfoMapItem; }
		}

        private const string CommonFeaturesFileName = "CommonHWCOptions.xml";

        public static readonly string DataModelRootName = "ETK_XETK_HWC";   // constant

        public static readonly string XPathAppDataKey = "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER/KEY"; 
        /// <summary>
        /// The {0} placeholders in these XPath templates are filled with string.Format using a
        /// parameter or feature key.
        /// </summary>
        public static readonly string XPathAppDataFeature = "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']";
        public static readonly string XPathAppDataFeatureValue = "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/VALUE";
        public static readonly string XPathAppDataComment = "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/SUGGESTED_CHANGE";
        /// <summary>
        /// Each device-kind template selects a CONFIG entry whose PARAMETER equals the formatted
        /// name inside that kind's XETK_CONFIG_PAIRS; CheckRequiredParameters tries them in its own
        /// order.
        /// </summary>
        public static readonly string XPathOhiDataConfigFeatureETK =
            "//ETK_XETK_DATA/ETK_XETK_DEVICES/ETKS/ETK/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='{0}']";
        public static readonly string XPathOhiDataConfigFeatureXETK =
            "//ETK_XETK_DATA/ETK_XETK_DEVICES/XETKS/XETK/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='{0}']";
        public static readonly string XPathOhiDataConfigFeatureFETK =
            "//ETK_XETK_DATA/ETK_XETK_DEVICES/FETKS/FETK/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='{0}']";
        public static readonly string XPathOhiDataConfigFeatureMETK =
            "//ETK_XETK_DATA/ETK_XETK_DEVICES/METKS/METK/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='{0}']";

        public static readonly string XPathOhiDataConfigFeatureGETK =
     "//ETK_XETK_DATA/ETK_XETK_DEVICES/GETKS/FETK/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='{0}']";

        public static readonly string XPathOhiDataConfigFeatureXETKM =
"//ETK_XETK_DATA/ETK_XETK_DEVICES/XETKMS/XETKM/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='{0}']";
        public static readonly string XPathOhiDataConfigFeatureFETKM =
"//ETK_XETK_DATA/ETK_XETK_DEVICES/FETKMS/FETKM/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='{0}']";
        
        public static readonly string XPathDeviceSpecific = "XETK_CONFIG_PAIRS";
        /// <summary>
        /// The feature template is absolute, while the state template is relative and is evaluated
        /// against the feature node found by the first one.
        /// </summary>
        public static readonly string XPathAppDataContentsFeature = "//XETKApplicationInformation/HWCOptions/Features/Feature[Name='{0}']";
        public static readonly string XPathAppDataContentsState = "States/State[Name='{0}']";
		public static readonly string A2LDeviceSelection = "A2LDeviceSelection";
        public static readonly string A2LDeviceSelectionDisplayName = "A2LDeviceSelectionDisplayName";
        /// <summary>
        /// This is the feature name, matched against HWCOptionsFeature.Name; the next constant is
        /// the ini key that supplies its value.
        /// </summary>
        public static readonly string RecoverableTraceErrorAllowed = "ContinueMeasurementOnTraceOverflow";
        public static readonly string RecoverableTraceIniFileKey = "CONTINUE_ON_TRACE_OVERFLOW";

        private AppInfoMapItem appInfoMapItem;
        /// <summary>
        /// Filled by LoadDeviceInformation and then edited in place by the availability filtering,
        /// so later readers see only the features and states that survived.
        /// </summary>
        private XETKApplicationInformation _contents;
        private ETK_XETK_DATA a2lDataModel;
        /// <summary>
        /// XML text of a2lDataModel, refreshed only by the A2LDataModel setter; every XPath lookup
        /// against the A2L data parses this string rather than the object.
        /// </summary>
        private string a2lDataModelString;
        /// <summary>
        /// Only LoadDefaultHwcOptions reads this, to skip merging the common options for the ETK
        /// type.
        /// </summary>
        private OhiDeviceType _initializerType = OhiDeviceType.OhiDeviceTypeXetk;
        private PlausibilityTables plausiTables = new PlausibilityTables();

        /// <summary>
        /// Gets the contents.
        /// </summary>
        /// <value>
        /// The contents.
        /// </value>
        public XETKApplicationInformation Contents
        {
            // Null until LoadDeviceInformation loads a file successfully.
            get { return _contents; }
        }

        /// <summary>
		/// Gets or sets the A2L data model.
		/// </summary>
		/// <value>
		/// The A2L data model.
		/// </value>
		public ETK_XETK_DATA A2LDataModel {
            get {
                return a2lDataModel;
            }
            set {
                this.a2lDataModel = value;
                // The string is cached here, so changes made to the model object after assignment
                // are not seen by the XPath lookups unless the model is assigned again.
                this.a2lDataModelString = DataModelHandler.ToString (this.a2lDataModel);
            }
        }

        /// <summary>
		/// Gets the plausibility tables.
		/// </summary>
		/// <value>
		/// The plausi tables.
		/// </value>
		public PlausibilityTables PlausibilityTables
        {
            // The same instance always comes back; it is filled only when Initialize loads
            // contents that hold plausibility tables.
            get { return plausiTables; }
        }

		/// <summary>
		/// Gets or sets the user options reader.
		/// </summary>
		/// <value>
		/// The user options reader.
		/// </value>
		public SimpleIniReader UserOptionsReader { get; set; }

        /// <summary>
        /// Initializes the specified initializer type.
        /// </summary>
        /// <param name="initializerType">Type of the initializer.</param>
        public void Initialize (OhiDeviceType initializerType)
        {
            // Stored before the lookup because LoadDefaultHwcOptions later checks it to decide
            // whether to merge the common options.
            _initializerType = initializerType;
            AppInfoMapHandling mapHandling = new AppInfoMapHandling (initializerType);
            mapHandling.Initialize();

            // Find infoMapItem
            if (initializerType == OhiDeviceType.OhiDeviceTypeEtk) {
                // check if there are any devices
                if (a2lDataModel.ETK_XETK_DEVICES.ETKS != null && a2lDataModel.ETK_XETK_DEVICES.ETKS.Length > 0) { 
                    // Only the first device of the kind is used to choose the map item; any
                    // further devices of that kind do not affect the choice.
                    this.appInfoMapItem = mapHandling
                        .GetMatchingItem<ETK_XETK_DEVICESETKCONFIG>(a2lDataModel.ETK_XETK_DEVICES.ETKS[0].XETK_CONFIG_PAIRS);
                }
            }
            else if (initializerType == OhiDeviceType.OhiDeviceTypeXetk) {
                // check if there are any devices
                if (a2lDataModel.ETK_XETK_DEVICES.XETKS != null && a2lDataModel.ETK_XETK_DEVICES.XETKS.Length > 0) { 
                    this.appInfoMapItem = mapHandling
                        .GetMatchingItem<ETK_XETK_DEVICESXETKCONFIG>(a2lDataModel.ETK_XETK_DEVICES.XETKS[0].XETK_CONFIG_PAIRS);
                }
            }
            else if (initializerType == OhiDeviceType.OhiDeviceTypeFetk ||
                        initializerType == OhiDeviceType.OhiDeviceTypeFetkFlash) { // backwards compatibility
                this.appInfoMapItem = null;     // always use defaults for FETK
            }
            else if (initializerType == OhiDeviceType.OhiDeviceTypeGenericFetk) {
                // check if there are any devices
                if (a2lDataModel.ETK_XETK_DEVICES.FETKS != null && a2lDataModel.ETK_XETK_DEVICES.FETKS.Length > 0) { 
                    // For the generic FETK type, ETK devices are tried when there are no FETK
                    // entries, so an A2L file that lists the device under ETKS still finds a map
                    // item.
                    this.appInfoMapItem = mapHandling.
                        GetMatchingItem<ETK_XETK_DEVICESFETKCONFIG>(a2lDataModel.ETK_XETK_DEVICES.FETKS[0].XETK_CONFIG_PAIRS);
                } else {
                    // fallback to "master map" (xetk devices can also be FETKs)
                    if (a2lDataModel.ETK_XETK_DEVICES.ETKS != null && a2lDataModel.ETK_XETK_DEVICES.ETKS.Length > 0) { 
                        this.appInfoMapItem = mapHandling
                            .GetMatchingItem<ETK_XETK_DEVICESETKCONFIG>(a2lDataModel.ETK_XETK_DEVICES.ETKS[0].XETK_CONFIG_PAIRS);
                    }
                }
            }
            else if (initializerType == OhiDeviceType.OhiDeviceTypeGenericXetkm) {
                // check if there are any "XETKMS" devices
                if (a2lDataModel.ETK_XETK_DEVICES.XETKMS != null && a2lDataModel.ETK_XETK_DEVICES.XETKMS.Length > 0)
                {
                    this.appInfoMapItem = mapHandling.
                        GetMatchingItem<ETK_XETK_DEVICESXETKMCONFIG>(a2lDataModel.ETK_XETK_DEVICES.XETKMS[0].XETK_CONFIG_PAIRS);
                }
            }
            else if (initializerType == OhiDeviceType.OhiDeviceTypeGenericFetkm)
            {
                // check if there are any "FETKMS" devices
                if (a2lDataModel.ETK_XETK_DEVICES.FETKMS != null && a2lDataModel.ETK_XETK_DEVICES.FETKMS.Length > 0)
                {
                    this.appInfoMapItem = mapHandling
                        .GetMatchingItem<ETK_XETK_DEVICESFETKMCONFIG>(a2lDataModel.ETK_XETK_DEVICES.FETKMS[0].XETK_CONFIG_PAIRS);
                }
            }
            else if (initializerType == OhiDeviceType.OhiDeviceTypeMetk) {
                // No device of the requested kind leaves the map item unchanged, and the loading
                // steps below are then skipped.
                if (a2lDataModel.ETK_XETK_DEVICES.METKS != null && a2lDataModel.ETK_XETK_DEVICES.METKS.Length > 0) { 
                    this.appInfoMapItem = mapHandling
                        .GetMatchingItem<ETK_XETK_DEVICESMETKCONFIG>(a2lDataModel.ETK_XETK_DEVICES.METKS[0].XETK_CONFIG_PAIRS);
                }
            }

            // Create device information
            if (this.appInfoMapItem != null) {
                // The order matters: the contents must be loaded before the availability filter
                // removes unsupported features, and the plausibility tables are reduced only
                // against the features that remain.
                LoadDeviceInformation();
                UpdateHWCOptionsAvailability();
                InitializePlausibilityTables();
            }
        }

        /// <summary>
        /// Checks the required parameters.
        /// </summary>
        /// <exception cref="ErrorResultException">Exception: Mandatory parameter missing</exception>
        public void CheckRequiredParameters()
        {
            // Nothing loaded or nothing required counts as success, so the method returns without
            // an exception.
            if (_contents == null || _contents.RequiredParameters == null) 
            { 
                return; 
            }

            XmlDocument dataModelDoc = new XmlDocument();
            dataModelDoc.LoadXml(a2lDataModelString);

            // The templates are tried in this order for each required name, and the first one that
            // selects at least one node satisfies it.
            string[] modelNames = new string[] { XPathOhiDataConfigFeatureXETK
                                        , XPathOhiDataConfigFeatureFETK
                                        , XPathOhiDataConfigFeatureGETK
                                        , XPathOhiDataConfigFeatureXETKM
                                        , XPathOhiDataConfigFeatureFETKM
                                        , XPathOhiDataConfigFeatureETK
                                        , XPathOhiDataConfigFeatureMETK};
            foreach (var requiredParam in _contents.RequiredParameters)
            {
                XmlNodeList nodeList = null;
                foreach (var modelName in modelNames)
                {
                    // For a required name P, the XETK template becomes
                    // "//ETK_XETK_DATA/ETK_XETK_DEVICES/XETKS/XETK/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='P']".
                    string xPath = string.Format(modelName,  requiredParam );
                    nodeList = dataModelDoc.SelectNodes(xPath);
                    if (nodeList.Count > 0)
                    {
                        break;
                    }
                }

                // A name that no template finds stops the check at once with a static error, so
                // later required names are not examined.
                if (nodeList == null || nodeList.Count == 0)
                {
                    throw new ErrorResultException(ErrorResult.StaticError, string.Format(XETKStringTable.RequiredA2LParameterMissing, requiredParam ));
                }
            }
        }

        /// <summary>
        /// Works on a serialized copy of the contents, so the tables see the features already
        /// filtered by UpdateHWCOptionsAvailability.
        /// </summary>
        void InitializePlausibilityTables ()
        {
            XmlDocument appDataDoc = new XmlDocument ();
            string str = DataModelHandler.ToString(this.Contents);
            appDataDoc.LoadXml (str);
            XmlNode nodePlausib = appDataDoc.SelectSingleNode (
                "XETKApplicationInformation/HWCOptions/PlausibilityTables");

            if (nodePlausib != null)
            {
                plausiTables.Load (nodePlausib);
                
                // check tables content with available hwc options
                plausiTables.Reduce (this.Contents.HWCOptions);
            }
        }

        /**
          Checks whether the given combination is feasible, i.e. whether a combination of the given states can exist with
          the current configuration of the device.
          If one combination entry refers to a non-existing feature or state, the combination is regarded as unfeasible.
         */
        public bool IsCombinationFeasible (ValidCombination combination)
        {
            // The contents are serialized and parsed again on each call, so the check always
            // reflects the current filtered features.
            XmlDocument appDataDoc = new XmlDocument ();
            appDataDoc.LoadXml(DataModelHandler.ToString (Contents));

            // An empty combination never enters the loop and is reported as feasible.
            foreach (KeyValuePair <string, string> pair in combination.KeyValuePairs) {
                XmlNode nodeFeature = appDataDoc.SelectSingleNode (string.Format (AppInfoItem.XPathAppDataContentsFeature, pair.Key));
                if (nodeFeature == null) {
                    return false;
                }
                // The state is looked up under the feature node just found, so a state name is
                // only accepted for its own feature.
                XmlNode nodeState = nodeFeature.SelectSingleNode (string.Format (AppInfoItem.XPathAppDataContentsState, pair.Value));
                if (nodeState == null) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only config pairs whose PARAMETER is exactly "BaseId" count, and their VALUE must equal
        /// one of the listed strings exactly; any one match is enough.
        /// </summary>
        private bool IsFetkT(ETK_XETK_DEVICESFETK fetk)
        {
            foreach (ETK_XETK_DEVICESFETKCONFIG config in fetk.XETK_CONFIG_PAIRS)
            {
                if (config.PARAMETER == "BaseId")
                {
                    if (config.VALUE == "3" || config.VALUE == "4" || config.VALUE == "5" || config.VALUE == "6")
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Creates the application data.
        /// </summary>
        /// <typeparam name="TDevice">The type of the T device.</typeparam>
        /// <param name="deviceList">The device list.</param>
        /// <param name="iniFileDictionary">The ini file dictionary.</param>
        /// <returns></returns>
        public string CreateAppData <TDevice>(
            TDevice[] deviceList,
			Dictionary<string, string> iniFileDictionary = null)
		{
			// Delegates with an empty second list, so the device count equals the length of the
			// first list.
			return CreateAppData<TDevice, object>(deviceList, new object[0], iniFileDictionary);
		}
	    public void UpdateAppData<TDevice>(
            TDevice[] deviceList, ref string hwcParameters,
	        Dictionary<string, string> iniFileDictionary = null)
	    {
	        // Same delegation as CreateAppData; the second list is empty and only the length of
	        // the first list counts.
	        UpdateAppData<TDevice, object>(deviceList, new object[0], ref hwcParameters, iniFileDictionary);
	    }

        public void UpdateAppData<TDevice, TDevice2>(
           TDevice[] firstDeviceList, TDevice2[] secondDeviceList, ref string hwcParameters,
           Dictionary<string, string> iniFileDictionary = null)
        {            
            // The device lists are only counted; their contents are not read here.
            int deviceCount = firstDeviceList.Length + secondDeviceList.Length;
            ETK_XETK_HWC hwcOptions = null;
            DataModelHandler.ParseXmlString(hwcParameters, out hwcOptions);

            // With a single device, or none, the string is left exactly as passed in.
            if (deviceCount > 1)
            {
                bool a2lDevcieExist = false;
                // Checks for an existing A2LDeviceSelection entry first, so repeated calls do not
                // append a second one.
                foreach (ETK_XETK_HWCPARAMETER hwcParam in hwcOptions.DISPLAY_PARAMETERS)
                {
                    if (hwcParam.KEY == A2LDeviceSelection)
                    {
                        a2lDevcieExist = true;
                    }
                }

                if (!a2lDevcieExist)
                {
                    AddA2lDeviceSelection(ref hwcParameters);
                }
            }
        }

        /// <summary>
        /// Always appends an A2LDeviceSelection entry with value "0" and an empty suggestion,
        /// without checking for an existing one; callers guard against duplicates.
        /// </summary>
        public void AddA2lDeviceSelection(ref string hwcParameters)
        {
            ETK_XETK_HWC hwcOptions = null;
            DataModelHandler.ParseXmlString(hwcParameters, out hwcOptions);

            ETK_XETK_HWCPARAMETER[] newParamList = hwcOptions.DISPLAY_PARAMETERS;
            // Array.Resize copies the elements into an array one slot longer, and the new slot at
            // the end is filled below.
            Array.Resize(ref newParamList, (hwcOptions.DISPLAY_PARAMETERS.Length + 1));

            hwcOptions.DISPLAY_PARAMETERS = newParamList; 

            ETK_XETK_HWCPARAMETER newParamA2l = new ETK_XETK_HWCPARAMETER();
            newParamA2l.KEY = A2LDeviceSelection;

            newParamA2l.VALUE = "0";
            newParamA2l.SUGGESTED_CHANGE = "";

            hwcOptions.DISPLAY_PARAMETERS[hwcOptions.DISPLAY_PARAMETERS.Length - 1] = newParamA2l;

            // The caller's string is replaced with the reserialized XML, which now holds the
            // appended entry.
            hwcParameters = DataModelHandler.ToString(hwcOptions);
        }

        /// <summary>
        /// Works like AddA2lDeviceSelection but with the key "FetkTDeviceSelection"; it is called
        /// only when an FETK device passes IsFetkT.
        /// </summary>
        public void AddFetkTDeviceSelection(ref string hwcParameters)
        {
            ETK_XETK_HWC hwcOptions = null;
            DataModelHandler.ParseXmlString(hwcParameters, out hwcOptions);

            ETK_XETK_HWCPARAMETER[] newParamList = hwcOptions.DISPLAY_PARAMETERS;
            Array.Resize(ref newParamList, (hwcOptions.DISPLAY_PARAMETERS.Length + 1));

            hwcOptions.DISPLAY_PARAMETERS = newParamList;

            ETK_XETK_HWCPARAMETER newParamA2l = new ETK_XETK_HWCPARAMETER();
            newParamA2l.KEY = "FetkTDeviceSelection";

            newParamA2l.VALUE = "0";
            newParamA2l.SUGGESTED_CHANGE = "";

            hwcOptions.DISPLAY_PARAMETERS[hwcOptions.DISPLAY_PARAMETERS.Length - 1] = newParamA2l;

            hwcParameters = DataModelHandler.ToString(hwcOptions);
        }

        /// <summary>
        /// Creates the application data.
        /// </summary>
        /// <typeparam name="TDevice">The type of the T device.</typeparam>
        /// <typeparam name="TDevice2">The type of the 2nd device.</typeparam>
        /// <param name="firstDeviceList">The first device list.</param>
        /// <param name="secondDeviceList">The 2nd device list.</param>
        /// <param name="iniFileDictionary">The ini file dictionary.</param>
        /// <returns></returns>
        public string CreateAppData<TDevice, TDevice2>(
            TDevice[] firstDeviceList,
            TDevice2[] secondDeviceList,
            Dictionary<string, string> iniFileDictionary = null)
        {
            // Needs loaded contents, so Initialize must have found and loaded a map item first.
            int featureCount = _contents.HWCOptions.Features.Length;
            int deviceCount = firstDeviceList.Length + secondDeviceList.Length;

            ETK_XETK_HWC hwcOptions = new ETK_XETK_HWC();
            hwcOptions.DISPLAY_PARAMETERS = new ETK_XETK_HWCPARAMETER[featureCount];
            
            // One display parameter is written per feature, in feature order, which puts the
            // merged common features ahead of the device features.
            for (int hwcParameterIndex = 0; hwcParameterIndex < featureCount; hwcParameterIndex++) {
                HWCOptionsFeature hwcFeature = _contents.HWCOptions.Features[hwcParameterIndex];
                hwcOptions.DISPLAY_PARAMETERS[hwcParameterIndex] = CreateHwcParameter(hwcFeature, iniFileDictionary);
            }

            string appData = DataModelHandler.ToString (hwcOptions);

            // For example, one XETK plus one FETK with BaseId "4" gives a count of 2, so both
            // selection entries are appended after the feature entries.
            AddBackwardCompatibilityDeviceSelections(ref appData, deviceCount);

            return appData;
        }

        public TDevice[] GetDeviceList<TDevice>()
        {
        // Walks ETKS, XETKS, FETKS, XETKMS, FETKMS and METKS in that order and keeps the devices
        // that are TDevice, so the result follows this order; a missing array is skipped.
        List<TDevice> deviceList = new List<TDevice>();
            if (a2lDataModel.ETK_XETK_DEVICES.ETKS != null)
            {
            foreach (ETK_XETK_DEVICESETK device in a2lDataModel.ETK_XETK_DEVICES.ETKS) {
                    if (device is TDevice)
                    {
                        deviceList.Add((TDevice)Convert.ChangeType(device, typeof(TDevice)));
                    }                    
                }
            }

            if (a2lDataModel.ETK_XETK_DEVICES.XETKS != null)
            {
                foreach (ETK_XETK_DEVICESXETK device in a2lDataModel.ETK_XETK_DEVICES.XETKS) {
                    if (device is TDevice)
                    {
                        deviceList.Add((TDevice)Convert.ChangeType(device, typeof(TDevice)));
                    }
                }
            }

            if (a2lDataModel.ETK_XETK_DEVICES.FETKS != null)
            {
                foreach (ETK_XETK_DEVICESFETK device in a2lDataModel.ETK_XETK_DEVICES.FETKS) {
                    if (device is TDevice)
                    {
                        deviceList.Add((TDevice)Convert.ChangeType(device, typeof(TDevice)));
                    }
                }
            }

            if (a2lDataModel.ETK_XETK_DEVICES.XETKMS != null)
            {
                foreach (ETK_XETK_DEVICESXETKM device in a2lDataModel.ETK_XETK_DEVICES.XETKMS)
                {
                    if (device is TDevice)
                    {
                        deviceList.Add((TDevice)Convert.ChangeType(device, typeof(TDevice)));
                    }
                }
            }

            if (a2lDataModel.ETK_XETK_DEVICES.FETKMS != null)
            {
                foreach (ETK_XETK_DEVICESFETKM device in a2lDataModel.ETK_XETK_DEVICES.FETKMS)
                {
                    if (device is TDevice)
                    {
                        deviceList.Add((TDevice)Convert.ChangeType(device, typeof(TDevice)));
                    }
                }
            }

            if (a2lDataModel.ETK_XETK_DEVICES.METKS != null) {
                foreach (ETK_XETK_DEVICESMETK device in a2lDataModel.ETK_XETK_DEVICES.METKS) {
                    if (device is TDevice) {
                        deviceList.Add((TDevice)Convert.ChangeType(device, typeof(TDevice)));
                    }
                }
            }
            return deviceList.ToArray();
        }

        public bool IsConfigFeatureSetInA2LModel(string[] matchingKeys)
        {
            // The result starts false and only flips to true; a device kind with a null array is
            // skipped.
            bool configFeatureValue = false;
            if (matchingKeys == null)
            {
                return false;
            }

            if (a2lDataModel.ETK_XETK_DEVICES.XETKS != null)
            {
                foreach (ETK_XETK_DEVICESXETK xetk in a2lDataModel.ETK_XETK_DEVICES.XETKS)
                {
                    foreach (ETK_XETK_DEVICESXETKCONFIG config in xetk.XETK_CONFIG_PAIRS)
                    {
                        // The A2L parameter name is lowercased before the lookup, so matchingKeys
                        // must hold lowercase names; the value must be exactly "1".
                        string parameter = config.PARAMETER.ToLower();
                        if (matchingKeys.Contains(parameter) && (config.VALUE == "1"))
                        {
                            configFeatureValue = true;
                            // The break leaves only the inner loop, but the flag stays true, so
                            // the result is not changed by the remaining devices.
                            break;
                        }
                    }
                }
            }

            // A hit among XETKs returns at once; otherwise FETKs and then METKs are searched,
            // while ETKS are not searched at all.
            if (configFeatureValue)
            {
                return configFeatureValue;
            }

            if (a2lDataModel.ETK_XETK_DEVICES.FETKS != null)
            {
                foreach (ETK_XETK_DEVICESFETK xetk in a2lDataModel.ETK_XETK_DEVICES.FETKS)
                {
                    foreach (ETK_XETK_DEVICESFETKCONFIG config in xetk.XETK_CONFIG_PAIRS)
                    {
                        string parameter = config.PARAMETER.ToLower();
                        if (matchingKeys.Contains(parameter) && (config.VALUE == "1"))
                        {
                            configFeatureValue = true;
                            break;
                        }
                    }
                }
            }

            if (a2lDataModel.ETK_XETK_DEVICES.METKS != null)
            {
                foreach (ETK_XETK_DEVICESMETK metk in a2lDataModel.ETK_XETK_DEVICES.METKS)
			    {
                    foreach (ETK_XETK_DEVICESMETKCONFIG config in metk.XETK_CONFIG_PAIRS) {
                        string parameter = config.PARAMETER.ToLower ();
                        if (matchingKeys.Contains (parameter) && (config.VALUE == "1")) {
                            configFeatureValue = true;
                            break;
                        }
                    }
                }
            }

            return configFeatureValue;
        }

        private void UpdateHWCOptionsAvailability()
		{
			// A missing or empty feature list is left untouched.
			if ((_contents.HWCOptions.Features == null) || (_contents.HWCOptions.Features.Length == 0)) { 
				return; 
			}

        	XmlDocument dataModelDoc = new XmlDocument();
            // The A2L string is parsed once here and shared with the state filtering of every
            // feature.
            dataModelDoc.LoadXml(a2lDataModelString);

            List<HWCOptionsFeature> availableHwcOptions = new List<HWCOptionsFeature>();
            foreach(HWCOptionsFeature hwcOption in _contents.HWCOptions.Features) { 
			
				
				// A feature with an XPath condition is kept only if its XPath selects a node in
				// the A2L document; features with other conditions are kept unless the trace rule
				// below drops them.
				if (hwcOption.Availability.Condition == AvailabilityCondition.XPath) 
				{ 
					
					string xPath = hwcOption.Availability.XPath;
					XmlNode node =  dataModelDoc.SelectSingleNode(xPath);
					if (node == null)
					{
						// or the XPath is modified between FETK => ETK
						string modifiedXpath = xPath.Replace("/FETKS/FETK/", "/ETKS/ETK/");

                        if (dataModelDoc.SelectSingleNode(modifiedXpath) == null)
						{ 
							continue;
						}
						else
						{
							// The feature is rewritten to the ETK path so that GetStartupValue
							// later reads its start value from the same ETK device.
							hwcOption.Availability.XPath = modifiedXpath;
							if (hwcOption.StartupValueXPath != null)
							{
								hwcOption.StartupValueXPath = hwcOption.StartupValueXPath.Replace("/FETKS/FETK/", "/ETKS/ETK/");
							}
						}
					}

				}
				else if (hwcOption.Name == RecoverableTraceErrorAllowed)
				{
					string[] matchingKeys = new string[] 
					{
						"continuemeasurementondtuoverflow",
						"continuemeasurementondmcoverflow"
					};

					// keep existing parameter only if a2l file has a correct value
					if (!IsConfigFeatureSetInA2LModel(matchingKeys))
					{
						continue;
					}

				}

				// Only kept features have their states filtered, and the filter changes the
				// feature object in place.
				UpdateHWCOptionValuesAvailability(hwcOption, dataModelDoc);
				availableHwcOptions.Add(hwcOption);
			}

			// The array is rebuilt from the kept features, which keeps their original relative
			// order.
			_contents.HWCOptions.Features = new HWCOptionsFeature[availableHwcOptions.Count];
			for (int i = 0; i < availableHwcOptions.Count; i++) {
				_contents.HWCOptions.Features[i] = availableHwcOptions[i];
			}
		}

		private void UpdateHWCOptionValuesAvailability(HWCOptionsFeature option, XmlDocument dataModelDoc)
		{
			// A feature without states is left as it is.
			if ((option.States == null) || (option.States.Length == 0)) { 
				return; 
			}

			List<HWCOptionsFeatureState> availableValues = new List<HWCOptionsFeatureState>();

			foreach(HWCOptionsFeatureState state in option.States) {
				// A state with no availability XPath is always kept.
				if ((state.Availability != null) && (state.Availability.XPath != null))
				{
					XmlNode node = dataModelDoc.SelectSingleNode(state.Availability.XPath);
					if (node == null)
					{ 
						continue;
					}
					// Without a value list, finding the node is enough; with a list, the node's
					// text must equal one entry exactly, with case counted.
					if ((state.Availability.Values != null) && (state.Availability.Values.Length > 0))
					{
						string stateValue = node.InnerText;
						bool bmatch = false;
						foreach(string availItem in state.Availability.Values)
						{
							if (availItem == stateValue)
							{
								bmatch = true;
								break;
							}
						}
						if (!bmatch)
						{ 
							continue; 
						}
					}
				}

				availableValues.Add(state);
			}
			// If every state is dropped, States becomes an empty array, and
			// DetermineHwcParameterValue then returns the start value instead of a state name.
			option.States = new HWCOptionsFeatureState[availableValues.Count];
			for (int i = 0; i < availableValues.Count; i++) {
				option.States[i] = availableValues[i];
			}
		}

		private void LoadDeviceInformation()
		{
			// The map item's Destination is used as the path of the application information file.
			string filepath = this.appInfoMapItem.Destination;

            DataModelHandler.LoadXmlContents (filepath, out _contents );
            // If the load yields null, only an error is logged and _contents stays null.
            if (_contents != null)
            {
                LoadDefaultHwcOptions(filepath);
                Logger.LogInfo("Application information loaded from '{0}'.", filepath);
            }
            else
            {
                Logger.LogError("Could not load application information from '{0}'!", filepath);
            }                        
		}

        private void LoadDefaultHwcOptions(string destination)
        {
            // The ETK type never gets the common options.
            if (_initializerType == OhiDeviceType.OhiDeviceTypeEtk)  return;

            string filePath = GetCommonFeatureFilePath(destination);
            if (File.Exists(filePath))
            {
                AppendHwcOptions(filePath);
            }                        
        }

        private static string GetCommonFeatureFilePath(string destination)
        {            
            // For example, a destination "maps/Device.xml" gives "maps/CommonHWCOptions.xml", a
            // file in the same folder.
            return Path.Combine(Path.GetDirectoryName(destination), CommonFeaturesFileName);
        }

        private void AppendHwcOptions(string filePath)
        {
            HWCOptions hwcOptions;
            DataModelHandler.LoadXmlContents(filePath, out hwcOptions);

            // The common features are placed first and the device features after them; features
            // with the same name in both files are both kept.
            List<HWCOptionsFeature> list = new List<HWCOptionsFeature>(hwcOptions.Features);
            list.AddRange(_contents.HWCOptions.Features);
            _contents.HWCOptions.Features = list.ToArray();                        
        }

        private void AddBackwardCompatibilityDeviceSelections(ref string hwcParameters, int deviceCount)
        {
            // The selection entries are only added when there is more than one device in total.
            if (deviceCount <= 1)
            {
                return;
            }

            AddA2lDeviceSelection(ref hwcParameters);

            if (ContainsFetkTDevice())
            {
                AddFetkTDeviceSelection(ref hwcParameters);
            }
        }        

        private bool ContainsFetkTDevice()
        {
            // Without an FETKS array there is no FETK device to test, so the answer is false.
            if (a2lDataModel.ETK_XETK_DEVICES.FETKS == null)
            {
                return false;
            }

            foreach (ETK_XETK_DEVICESFETK a2lFetk in a2lDataModel.ETK_XETK_DEVICES.FETKS)
            {
                if (IsFetkT(a2lFetk))
                {
                    return true;
                }
            }

            return false;
        }

        private ETK_XETK_HWCPARAMETER CreateHwcParameter (
			HWCOptionsFeature hwcFeature,
			Dictionary<string, string> iniFileDictionary)
		{
			// The feature name becomes the key, and the suggested change always starts empty.
			ETK_XETK_HWCPARAMETER hwcParameter = new ETK_XETK_HWCPARAMETER
			{
				KEY = hwcFeature.Name,
				VALUE = DetermineHwcParameterValue(hwcFeature, iniFileDictionary),
				SUGGESTED_CHANGE = "",
			};
			return hwcParameter;
		}

        private string DetermineHwcParameterValue(HWCOptionsFeature hwcFeature,
			Dictionary<string, string> iniFileDictionary)
        {
            string startUpValue = GetStartupValue(hwcFeature);

            // For example, an Input feature with no start value and InputMaxRange 255 yields
            // "255"; with InputMaxRange 0 and InputMinRange 10 it yields "10".
            if ((hwcFeature.SelectionType == SelectionType.Input) && string.IsNullOrEmpty(startUpValue)) {
                // no start up value given for input field => use min/max range (same as hardware default values)
                return (hwcFeature.InputMaxRange > 0) ? hwcFeature.InputMaxRange.ToString() : hwcFeature.InputMinRange.ToString();
            }

            // A feature without states returns its start value unchanged, which may be null when
            // no source supplies one.
            if ((hwcFeature.States  == null) || (hwcFeature.States.Length == 0)) {
                return startUpValue;
            }

            // For the trace overflow feature the value comes only from the ini dictionary, and any
            // start value is not used.
            return (hwcFeature.Name == RecoverableTraceErrorAllowed)
                    ? ResolveRecoverableTraceErrorAllowed(iniFileDictionary)
                    : ResolveStateValue(hwcFeature, startUpValue);
        }

        private static string ResolveStateValue(HWCOptionsFeature hwcFeature, string startUpValue)
        {
            // Matching ignores case but returns the state's own spelling: a start value "on"
            // against states "Off" and "On" gives "On".
            if (!string.IsNullOrEmpty(startUpValue)) {
                HWCOptionsFeatureState matchingState = hwcFeature.States.FirstOrDefault (
                   state => string.Equals (state.Name, startUpValue, StringComparison.OrdinalIgnoreCase));
                if (matchingState != null) {
                    return matchingState.Name;
                }
            }

            // With no start value, or one that matches no state, the first state wins, so "x" in
            // the example above gives "Off"; the caller guarantees that States is not empty.
            return hwcFeature.States[0].Name;            
        }

        private static string ResolveRecoverableTraceErrorAllowed(
            Dictionary<string, string> iniFileDictionary)
        {
            if (iniFileDictionary != null && iniFileDictionary.ContainsKey(RecoverableTraceIniFileKey))
            {
                // Only the exact string "1" enables it; any other value, a missing key or a null
                // dictionary gives "Disabled".
                return (iniFileDictionary[RecoverableTraceIniFileKey] == "1") ? "AccordingToA2LFile" : "Disabled";
            }

            return "Disabled";
        }

        private string GetStartupValue(HWCOptionsFeature hwcFeature)
		{
			// An XPath start value takes precedence over a user option; the cached A2L string is
			// parsed again on every call.
			if (!string.IsNullOrEmpty(hwcFeature.StartupValueXPath))
			{
                XmlDocument dataModelDoc = new XmlDocument();
                dataModelDoc.LoadXml(a2lDataModelString);

                XmlNode startUpValueNode = dataModelDoc.SelectSingleNode(hwcFeature.StartupValueXPath);
                if (startUpValueNode == null)
                {
                    return null; // keep system default
                }
                // InnerText returns the node's text, including that of any child elements.
                return startUpValueNode.InnerText;
			}

			// A user option is read only when no XPath is configured, and it needs
			// UserOptionsReader to be set beforehand.
			if (!string.IsNullOrEmpty(hwcFeature.StartupValueUserOptions))
			{
                if (UserOptionsReader == null)
                {
                    return null; // keep system default
                }
                return UserOptionsReader.GetValueString (hwcFeature.StartupValueUserOptions);
			}

			return null; // keep system default
		}
	}
}
