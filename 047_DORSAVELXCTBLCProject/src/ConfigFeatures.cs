/*
 * Keeps the list of configuration features for one device model and moves their values between
 * that list and the device entries of OHI data. Populate clears the list and refills it, either
 * from the model's defined features matched against OHI values or through a hardware feature
 * provider. It then applies the enabling tables to the raw OHI values, applies the enabling and
 * disabling tables to the list values, and raises AfterPopulated. ExtractData goes the other way:
 * it picks a device entry by type and index, sets its id and replaces its config pairs with a
 * filtered copy of the list or of the hardware features. ModelData must be assigned before
 * Populate, CreateModelConfigFeatures or the plausibility checks, because those read it without a
 * null check; the PlausibilityCheck overloads recompute the flag that Valid reports.
 */
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using IModel = DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Represent a set of ConfigFeature values
    /// </summary>
    public class ConfigFeatures : IConfigFeatures
    {
        /// <summary>
        /// Working set that every method reads and writes. Populate clears and refills it. Key
        /// lookups here are linear, case-sensitive and return the first match, so duplicate keys
        /// hide each other.
        /// </summary>
        private List<IConfigFeature> m_lstConfigFeatures = new List<IConfigFeature>();

        /// <summary>
        /// Starts true and is reset to true at the start of each PlausibilityCheck run; only those
        /// runs set it to false.
        /// </summary>
        private bool m_bValid = true;

        /// <summary>
        /// Stays null until the ModelData setter is called. ExtractData's helpers and
        /// ProcessAllConfigFeatureEnables return early when it is null, but most other methods
        /// dereference it directly.
        /// </summary>
        private IModelData modelData = null;
        /// <summary>
        /// Source of default feature values through Configuration.GetFeatureDefaultValue, used when
        /// OHI data lacks a feature and for the extended-default filter.
        /// </summary>
        private IConfigData configData;

        /// <summary>
        /// Raised once at the end of Populate, after the list and its enabled states are final,
        /// with this instance as the argument.
        /// </summary>
        public event ConfigFeatureListEventHandler AfterPopulated;

        public event ConfigFeatureListEventHandler AfterValueChanged;

        public ConfigFeatures(IConfigData configData)
        {
            this.configData = configData;
        }

        /// <summary>
        /// Getter of Member m_lstConfigFeatures
        /// </summary>
        public List<IConfigFeature> ConfigFeature => m_lstConfigFeatures;

        /// <summary>
        /// Getter of Member m_bValid
        /// </summary>
        public bool Valid
        {
            get
            {
                // Without plausibility tables in the model, this reports true whatever m_bValid
                // holds, so a false left by an earlier check is not visible.
                if (ModelData == null
                    || ModelData.ConfigFeatureHandling == null
                    || ModelData.ConfigFeatureHandling.PlausibilityTables == null)
                {
                    return true;
                }

                return m_bValid;
            }
        }

        public IModelData ModelData
        {
            get { return modelData; }
            set { modelData = value; }
        }

        public IConfigData ConfigData
        {
            get { return configData; }
        }

        /// <summary>
        /// Extracts Features out of OHI - Data 
        /// </summary>
        /// <param name="pOhi">Pointer to OHI - Data</param>
        /// <param name="deviceType"></param>
        /// <param name="index"></param>
        /// <param name="deviceId"></param>
        /// <param name="useHardwareFeatures"></param>
        public void ExtractData(ETK_XETK_DATA pOhi, EDeviceType deviceType, int index, int deviceId,
            bool useHardwareFeatures)
        {
            // The length check skips indexes past the end of the array for this device type. In
            // that case nothing is written and no exception is raised.
            if (deviceType == EDeviceType.XETK && (pOhi.ETK_XETK_DEVICES.XETKS.Length > index))
            {
                var device = pOhi.ETK_XETK_DEVICES.XETKS[index];
                // The caller's deviceId is stored on the chosen entry before its config pairs are
                // replaced, so the id is set even if extraction later returns early.
                device.DEVICE_ID = (ulong)deviceId;
                if (useHardwareFeatures)
                {
                    ExtractHardwareFeatures<ETK_XETK_DEVICESXETKCONFIG>(device);
                }
                else
                {
                    ExtractConfigFeatures<ETK_XETK_DEVICESXETKCONFIG>(device);
                }
            }
            else if (deviceType == EDeviceType.ETK && (pOhi.ETK_XETK_DEVICES.ETKS.Length > index))
            {
                var device = pOhi.ETK_XETK_DEVICES.ETKS[index];
                device.DEVICE_ID = (ulong)deviceId;
                if (useHardwareFeatures)
                {
                    ExtractHardwareFeatures<ETK_XETK_DEVICESETKCONFIG>(device);
                }
                else
                {
                    ExtractConfigFeatures<ETK_XETK_DEVICESETKCONFIG>(device);
                }
            }

            // both configs should be there in one ETK_XETK_DATA with the version 4.0.0
            // exception is introduced, because old example file does not contain both, can be removed with version5
            try
            {
                // The empty catch below swallows any exception from the remaining device types,
                // such as a missing array or a value that removeLeadingZeros cannot parse. XETK
                // and ETK devices, handled above, let such exceptions reach the caller.
                if (deviceType == EDeviceType.FETK && (pOhi.ETK_XETK_DEVICES.FETKS.Length > index))
                {
                    var device = pOhi.ETK_XETK_DEVICES.FETKS[index];
                    device.DEVICE_ID = (ulong)deviceId;
                    if (useHardwareFeatures)
                    {
                        ExtractHardwareFeatures<ETK_XETK_DEVICESFETKCONFIG>(device);
                    }
                    else
                    {
                        ExtractConfigFeatures<ETK_XETK_DEVICESFETKCONFIG>(device);
                    }
                }

                if (deviceType == EDeviceType.FETKM && (pOhi.ETK_XETK_DEVICES.FETKMS.Length > index))
                {
                    var device = pOhi.ETK_XETK_DEVICES.FETKMS[index];
                    device.DEVICE_ID = (ulong)deviceId;
                    if (useHardwareFeatures)
                    {

                        ExtractHardwareFeatures<ETK_XETK_DEVICESFETKMCONFIG>(device);
                    }
                    else
                    {
                        ExtractConfigFeatures<ETK_XETK_DEVICESFETKMCONFIG>(device);
                    }
                }

                if (deviceType == EDeviceType.XETKM && (pOhi.ETK_XETK_DEVICES.XETKMS.Length > index))
                {
                    var device = pOhi.ETK_XETK_DEVICES.XETKMS[index];
                    device.DEVICE_ID = (ulong)deviceId;
                    if (useHardwareFeatures)
                    {
                        ExtractHardwareFeatures<ETK_XETK_DEVICESXETKMCONFIG>(device);
                    }
                    else
                    {
                        ExtractConfigFeatures<ETK_XETK_DEVICESXETKMCONFIG>(device);
                    }
                }

                if (deviceType == EDeviceType.METK && (pOhi.ETK_XETK_DEVICES.METKS.Length > index))
                {
                    var device = pOhi.ETK_XETK_DEVICES.METKS[index];
                    device.DEVICE_ID = (ulong)deviceId;
                    if (useHardwareFeatures)
                    {
                        ExtractHardwareFeatures<ETK_XETK_DEVICESMETKCONFIG>(device);
                    }
                    else
                    {
                        ExtractConfigFeatures<ETK_XETK_DEVICESMETKCONFIG>(device);
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// Extracts Features out of OHI - Data - copies data from model data into device specific OHI object (which is TOhiConfigType)
        /// </summary>
        /// <typeparam name="TOhiConfigType">OHI feature type which is overwritten withe the ModelData set</typeparam>
        /// <param name="device">Device (backing ETK file) from OHI with type TOhiConfigType</param>
        private void ExtractConfigFeatures<TOhiConfigType>(dynamic device) where TOhiConfigType : new()
        {
            // Without model or config data the device entry keeps its existing pairs. Otherwise
            // its XETK_CONFIG_PAIRS is replaced completely, not merged. Because device is dynamic,
            // TOhiConfigType must expose PARAMETER and VALUE (and LOGICAL for multi-device
            // models), or binding fails at run time.
            if (modelData == null || configData == null)
            {
                return;
            }

            // The filter uses the device type derived from the model name, not the deviceType that
            // ExtractData was called with.
            EDeviceType deviceType = ConfigFeaturesInfoProvider.GetDeviceTypeFromModelName(modelData);

            // The XETK_CONFIG_PAIRS elements are overwritten from model data
            var xetk_config_pairs = new List<TOhiConfigType>();

            foreach (var configFeature in m_lstConfigFeatures)
            {
                // OHI config pairs extraction is not to extract in cases
                // 1. for non device specific OHI ETK is model type is eco, ete, efeth, edap
                // 2. the feature has default value
                // 3. the feature is not an extended feature
                // this logic is need as the feature from model is not required to be copied into the OHI for non device specific OHI
                if (deviceType == EDeviceType.ETK || IsAlwaysNeededFeature(configFeature.Key) || IsExtendedAndDefault(configFeature.Key, configFeature.Value) == false)
                {
                    dynamic config = new TOhiConfigType();
                    config.PARAMETER = configFeature.Key;
                    // Values are normalised before writing, for example "0012" becomes "12" and
                    // "0x00FF" becomes "0xff". The extended-default check above still compares the
                    // raw value.
                    config.VALUE = removeLeadingZeros(configFeature.Value);

                    // Only XETKM and FETKM models carry the logical flag. LOGICALSpecified is set
                    // to true so that XML serialization writes the LOGICAL value.
                    if (deviceType == EDeviceType.XETKM || deviceType == EDeviceType.FETKM)
                    {
                        config.LOGICAL = configFeature.Logical;
                        config.LOGICALSpecified = true;
                    }

                    xetk_config_pairs.Add(config);
                }
            }

            device.XETK_CONFIG_PAIRS = xetk_config_pairs.ToArray();
        }

        /// <summary>
        /// Extracts Features out of OHI - Data - copies data from hardware features (features with key and value) into device specific OHI object (which is TOhiConfigType)
        /// </summary>
        /// <typeparam name="TOhiConfigType">OHI feature type which is overwritten withe the ModelData set</typeparam>
        /// <param name="device">Device (backing ETK file) from OHI with type TOhiConfigType</param>
        private void ExtractHardwareFeatures<TOhiConfigType>(dynamic device) where TOhiConfigType : new()
        {
            if (modelData == null || configData == null)
            {
                return;
            }

            // Hardware features come from the info provider as a key/value dictionary built from
            // the model data. Unlike config features, their values are written unchanged and no
            // LOGICAL flag is set.
            ConfigFeaturesInfoProvider infoProvider = new ConfigFeaturesInfoProvider(this);
            Dictionary<string, string> hardwareFeatures = infoProvider.GetHardwareFeatures(ModelData);
            var xetk_config_pairs = new List<TOhiConfigType>();

            EDeviceType deviceType = ConfigFeaturesInfoProvider.GetDeviceTypeFromModelName(modelData);

            foreach (KeyValuePair<string, string> hardwareFeature in hardwareFeatures)
            {
                // OHI config pairs extraction is not to extract in cases
                // 1. for non device specific OHI ETK is model type is eco, ete, efeth, edap
                // 2. the feature has default value
                // 3. the feature is not an extended feature
                // this logic is need as the feature from model is not required to be copied into the OHI for non device specific OHI
                if (deviceType == EDeviceType.ETK || IsAlwaysNeededFeature(hardwareFeature.Key) || IsExtendedAndDefault(hardwareFeature.Key, hardwareFeature.Value) == false)
                {
                    dynamic config = new TOhiConfigType();
                    config.PARAMETER = hardwareFeature.Key;
                    config.VALUE = hardwareFeature.Value;
                    xetk_config_pairs.Add(config);
                }
            }

            device.XETK_CONFIG_PAIRS = xetk_config_pairs.ToArray();
        }

        /// <summary>
        /// Determines if a input feature key is in any case needed in the special OHI content
        /// </summary>
        /// <param name="featureKey"></param>
        /// <returns>true, if featureKey is in need included in the OHI content</returns>
        private static bool IsAlwaysNeededFeature(string featureKey)
        {
            // The list is rebuilt on every call, and matching is exact and case-sensitive, so
            // "baseid" would not count as always needed.
            List<string> alwaysNeededKeys = new List<string>();
            alwaysNeededKeys.Add("BaseId");
            alwaysNeededKeys.Add("Extension");
            alwaysNeededKeys.Add("CpuType");
            alwaysNeededKeys.Add("EtkId");
            alwaysNeededKeys.Add("EtkSubId");
            alwaysNeededKeys.Add("HardwAdvId");
            return alwaysNeededKeys.Contains(featureKey);
        }

        /// <summary>
        /// Determines if the value of the input whether configFeatureKey configFetureValue is extended and has default value
        /// </summary>
        /// <param name="connfigFeatureKey"></param>
        /// <param name="configFetureValue"></param>
        /// <returns>true, if configFeatureKey has the configFetureValue is extended and has default value </returns>
        private bool IsExtendedAndDefault(string connfigFeatureKey, string configFetureValue)
        {
            var configFeatureKeyToCheck = connfigFeatureKey;
            var configFeatureValueToCheck = configFetureValue;
            // When the key is a model config feature, that feature and the given value are checked
            // directly.
            DORSAVEL.XCT.BLC.Model.IConfigFeature configFeature = modelData.ConfigFeatureHandling.GetConfigFeature(connfigFeatureKey);
            if (configFeature == null)
            {
                // Otherwise the key is treated as a hardware feature. The search looks for the
                // config feature whose current state lists a hardware feature with this key, and
                // then checks that owner's key and value instead. The first owner found in list
                // order wins.
                foreach (var cf in m_lstConfigFeatures)
                {
                    configFeature = modelData.ConfigFeatureHandling.GetConfigFeature(cf.Key);
                    IState configChoice = configFeature?.GetState(cf.Value);
                    if (configChoice != null && configChoice.HardwareFeatures != null)
                    {
                        IHardwareFeature hardwareFeature = configChoice.HardwareFeatures
                            .Cast<IHardwareFeature>()
                            .Where(hw => hw.Key == connfigFeatureKey)
                            .SingleOrDefault();
                        if (hardwareFeature != null)
                        {
                            configFeatureKeyToCheck = cf.Key;
                            configFeatureValueToCheck = cf.Value;
                            break;
                        }
                    }
                }
            }
            // The comparison with the default is ordinal, so "0x0A" and "0xa" count as different
            // values.
            if (configFeature != null
                && configFeature.IsExtended
                && configFeatureValueToCheck == this.configData.Configuration.GetFeatureDefaultValue(configFeatureKeyToCheck))
            {
                return true;
            }
            return false;
        }

        // Remove leading zeros from config features in eta project
        // If leading "0x" are detectet, the input is treated as hex value, otherwise as decimal value
        private string removeLeadingZeros(string val)
        {
            // Null and empty input both give an empty string, never null.
            if (string.IsNullOrEmpty(val))
            {
                return "";
            }

            int fromBase = 10;
            // Leading whitespace is ignored for the checks. A value that does not start with "0"
            // is returned as given, whitespace included.
            string tval = val.TrimStart();
            // The prefix test ignores case, so "0X1F" is also read as hex.
            if (tval.StartsWith("0x", true, null))
            {
                fromBase = 16;
            }
            else if (!tval.StartsWith("0"))
            {
                return val;
            }
            // Convert.ToUInt32 accepts the "0x" prefix in base 16. It throws for non-digit
            // characters or for values above uint.MaxValue, for example "0x1FFFFFFFF".
            uint intValue = Convert.ToUInt32(tval, fromBase);
            string strValue;
            if (fromBase == 16)
            {
                // Hex output is lowercase with no padding, for example 255 gives "ff" and then
                // "0xff". A decimal input of "000" gives "0".
                strValue = Convert.ToString(intValue, fromBase);
                strValue = strValue.Insert(0, "0x");
            }
            else // fromBase == 10)
            {
                strValue = Convert.ToString(intValue, fromBase);
            }
            return strValue;
        }

        /// <summary>
        /// Extracts available ConfigFeatures from given pOhi. (pOhi also contains the DeviceData)
        /// </summary>
        /// <param name="pOhi">Pointer to OHI_Data to extract Features from</param>
        /// <param name="deviceType">Device type to extract Features from</param>
        /// <param name="iIndex">Index of Device to extract Features from</param>
        /// <param name="useHardwareFeatures">if true, use hardware featuers instead of config features</param>
        public void Populate(ETK_XETK_DATA pOhi, EDeviceType deviceType, int iIndex, bool useHardwareFeatures)
        {
            // The list is cleared before either path refills it, so any earlier state, including
            // enabled flags, is lost.
            m_lstConfigFeatures.Clear();

            if (useHardwareFeatures)
            {
                PopulateHardwareFeatures(pOhi, deviceType, iIndex);

                // initialize states of new ConfigFeatures (with default values..)
                // evaluate enablement
                EvaluateEnableCfgFeatures(pOhi, deviceType, iIndex);
            }
            else
            {
                // Fill ConfigFeatures with ConfigFeatures from pOhi  
                PopulateConfigFeatures(pOhi, deviceType, iIndex);

                // initialize states of new ConfigFeatures (with default values..)
                // evaluate enablement
                EvaluateEnableCfgFeatures(pOhi, deviceType, iIndex);
            }

            // This runs after the OHI-based enabling. Each key is processed in list order, so a
            // table matched by a later key can override one matched by an earlier key.
            ProcessAllConfigFeatureEnables();

            AfterPopulated?.Invoke(this);
        }

        /// <summary>
        /// Process enablement for all config features currently in the ConfigFeatures list.
        /// </summary>
        private void ProcessAllConfigFeatureEnables()
        {
            // With no model or feature handling, the enabled states stay as the populate step left
            // them.
            if (modelData?.ConfigFeatureHandling == null)
            {
                return;
            }

            foreach (var configFeature in m_lstConfigFeatures)
            {
                HandleConfigFeatureEnables(configFeature.Key);
            }
        }

        /// <summary>
        /// Create ConfigFeatures of all ModelConfigFeatures (based on given ModelData - Definition)
        /// </summary>
        public void CreateModelConfigFeatures()
        {
            // This appends without clearing, so a second call adds duplicates that
            // GetConfigFeature never returns. Undefined-type model features are skipped. New
            // entries start with an empty value.
            IConfigFeatureHandling configFeatureHandling = modelData.ConfigFeatureHandling;
            foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature configFeature in configFeatureHandling.ConfigFeatures)
            {
                if (configFeature.Type != global::DORSAVEL.XCT.BLC.Model.Type.UNDEFINED)
                {
                    ConfigFeature newConfigFeature = new ConfigFeature(configFeature.Key, string.Empty);
                    m_lstConfigFeatures.Add(newConfigFeature);
                }
            }
        }

        /// <summary>
        /// evals table for enabling
        /// </summary>
        private void HandleConfigFeatureEnables(string configFeatureKey)
        {
            // Enabling runs before disabling, so a disabling table for the same key can switch off
            // a feature that an enabling table has just switched on.
            ProcessEnablingTables(configFeatureKey);
            ProcessDisablingTables(configFeatureKey);
        }

        /// <summary>
        /// Processes enabling tables for configFeatureKey.
        /// </summary>
        /// <param name="modelConfigFeatureKey"></param>
        private void ProcessEnablingTables(string modelConfigFeatureKey)
        {
            // Only missing tables are checked here. ModelData and its feature handling must
            // already be non-null.
            if (modelData.ConfigFeatureHandling.EnablingTables == null)
            {
                return;
            }

            foreach (IFeatureConditionTable enablingTable in modelData.ConfigFeatureHandling.EnablingTables)
            {
                ProcessEnablingTable(enablingTable, modelConfigFeatureKey);
            }
        }

        private void ProcessEnablingTable(IFeatureConditionTable enableTable, string modelConfigFeatureKey)
        {
            // A table applies only when its condition key is this key and the feature's current
            // list value equals the table's condition value.
            if (modelConfigFeatureKey != enableTable.KeyCondition)
            {
                return;
            }

            var conditionFeature = m_lstConfigFeatures.Find(p => p.Key == modelConfigFeatureKey);
            if (conditionFeature == null || conditionFeature.Value != enableTable.ValueCondition)
            {
                return;
            }

            // Example: a table with condition Mode = "A" and related keys X and Y first switches
            // everything off and then switches X and Y on. Mode itself ends disabled unless it is
            // listed among the related keys. Related keys missing from the list are ignored.
            DisableAllConfigFeatures();

            foreach (var enableFeatureKey in enableTable.RelatedFeatureKeys)
            {
                var feature = m_lstConfigFeatures.Find(p => p.Key == enableFeatureKey);
                if (feature != null)
                {
                    feature.Enabled = true;
                }
            }
        }

        private void DisableAllConfigFeatures()
        {
            foreach (var feature in m_lstConfigFeatures)
            {
                feature.Enabled = false;
                // The disabling link is cleared too, so no feature keeps pointing at a disabler
                // after an enabling table resets the list.
                feature.DisablingConfigFeature = null;
            }
        }

        /// <summary>
        /// Processes disabling tables for configFeatureKey.
        /// </summary>
        /// <param name="modelConfigFeatureKey"></param>
        private void ProcessDisablingTables(string modelConfigFeatureKey)
        {
            IConfigFeatureHandling configFeatureHandling = modelData.ConfigFeatureHandling;

            if (configFeatureHandling.DisablingTables == null)
            {
                return;
            }

            foreach (IFeatureConditionTable currentDisableTable in configFeatureHandling.DisablingTables)
            {
                if (modelConfigFeatureKey != currentDisableTable.KeyCondition)
                {
                    continue;
                }

                var conditionFeature = m_lstConfigFeatures.Find(c => c.Key == modelConfigFeatureKey);
                // A missing condition feature counts as not matching, so the related features get
                // enabled.
                bool disableFeature = (conditionFeature != null && conditionFeature.Value == currentDisableTable.ValueCondition);

                foreach (string relatedFeatureKey in currentDisableTable.RelatedFeatureKeys)
                {
                    var feature = m_lstConfigFeatures.Find(c => c.Key == relatedFeatureKey);
                    if (feature != null)
                    {
                        // The related features are always overwritten, in both directions. When
                        // the condition does not hold, they are enabled again, even if an enabling
                        // table switched them off.
                        feature.Enabled = !disableFeature;
                        if (feature.Enabled == false)
                        {
                            // Re-enabling does not clear this link, so a feature may keep an old
                            // DisablingConfigFeature while enabled.
                            feature.DisablingConfigFeature = conditionFeature;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates enablement of given configfeature and reacts on it
        /// </summary>
        /// <param name="pOhi">Ohi_Data to extract current states of ConfigFeatures</param>
        /// <param name="deviceType">Type of Device which is given as parameter iIndex</param>
        /// <param name="iIndex">Current Index in use</param>
        private void EvaluateEnableCfgFeatures(ETK_XETK_DATA pOhi, EDeviceType deviceType, int iIndex)
        {
            // This works like ProcessEnablingTable but compares the raw OHI value for each table's
            // condition key, not the list value. Each matching table resets all features first, so
            // the last matching table in model order decides.
            IConfigFeatureHandling configFeatureHandling = modelData.ConfigFeatureHandling;
            if (configFeatureHandling.EnablingTables == null)
            {
                return;
            }

            foreach (IFeatureConditionTable enablingTable in configFeatureHandling.EnablingTables)
            {
                // A null result means the OHI device has no pair for the condition key, and the
                // table is skipped.
                string ohiFeatureKey = GetOHIFeatureKey(pOhi, deviceType, iIndex, enablingTable.KeyCondition);
                if (ohiFeatureKey == null || ohiFeatureKey != enablingTable.ValueCondition)
                {
                    continue;
                }

                foreach (IConfigFeature feature in m_lstConfigFeatures)
                {
                    feature.Enabled = false;
                    feature.DisablingConfigFeature = null;
                }

                foreach (string enableFeatureKey in enablingTable.RelatedFeatureKeys)
                {
                    var feature = m_lstConfigFeatures.Find(p => p.Key == enableFeatureKey);
                    if (feature != null)
                    {
                        feature.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the VALUE of the first pair whose PARAMETER equals the key, or null. iIndex must
        /// be valid for the selected device array, and that entry's pairs must exist, because
        /// neither is checked here.
        /// </summary>
        private string GetOHIFeatureKey(ETK_XETK_DATA pOhi, EDeviceType deviceType, int iIndex, string key)
        {
            if (pOhi == null)
            {
                return null;
            }

            if (deviceType == EDeviceType.FETK)
            {
                foreach (ETK_XETK_DEVICESFETKCONFIG config in pOhi.ETK_XETK_DEVICES.FETKS[iIndex].XETK_CONFIG_PAIRS)
                {
                    if (config.PARAMETER == key)
                    {
                        return config.VALUE;
                    }
                }
            }
            else if (deviceType == EDeviceType.XETK)
            {
                foreach (ETK_XETK_DEVICESXETKCONFIG config in pOhi.ETK_XETK_DEVICES.XETKS[iIndex].XETK_CONFIG_PAIRS)
                {
                    if (config.PARAMETER == key)
                    {
                        return config.VALUE;
                    }
                }
            }
            else if (deviceType == EDeviceType.FETKM)
            {
                foreach (ETK_XETK_DEVICESFETKMCONFIG config in pOhi.ETK_XETK_DEVICES.FETKMS[iIndex].XETK_CONFIG_PAIRS)
                {
                    if (config.PARAMETER == key)
                    {
                        return config.VALUE;
                    }
                }
            }
            else if (deviceType == EDeviceType.XETKM)
            {
                foreach (ETK_XETK_DEVICESXETKMCONFIG config in pOhi.ETK_XETK_DEVICES.XETKMS[iIndex].XETK_CONFIG_PAIRS)
                {
                    if (config.PARAMETER == key)
                    {
                        return config.VALUE;
                    }
                }
            }
            else if (deviceType == EDeviceType.METK)
            {
                foreach (ETK_XETK_DEVICESMETKCONFIG config in pOhi.ETK_XETK_DEVICES.METKS[iIndex].XETK_CONFIG_PAIRS)
                {
                    if (config.PARAMETER == key)
                    {
                        return config.VALUE;
                    }
                }
            }
            else
            {
                // Any device type not handled above is read from the ETKS array.
                foreach (ETK_XETK_DEVICESETKCONFIG config in pOhi.ETK_XETK_DEVICES.ETKS[iIndex].XETK_CONFIG_PAIRS)
                {
                    if (config.PARAMETER == key)
                    {
                        return config.VALUE;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Extracts known ConfigFeatures from pOhi
        /// </summary>
        /// <param name="pOhi">Ohi_Data to extract ConfigFeatures</param>
        /// <param name="deviceType">Type of Device which is given as parameter iIndex</param>
        /// <param name="iIndex">Current Index in use</param>
        private void PopulateConfigFeatures(ETK_XETK_DATA pOhi, EDeviceType deviceType, int iIndex)
        {
            // One list entry is created per defined model feature, in model order. The OHI map
            // supplies the value (Item1) and the logical flag (Item2).
            IConfigFeatureHandling configFeatureHandling = modelData.ConfigFeatureHandling;

            var ohiFeatureInfos = ConfigFeatureInfoMap.GetFeatureInfo(pOhi, deviceType, iIndex);

            foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature configFeature in configFeatureHandling.ConfigFeatures)
            {
                if (configFeature.Type != global::DORSAVEL.XCT.BLC.Model.Type.UNDEFINED)
                {
                    ConfigFeature newConfigFeature = new ConfigFeature();
                    newConfigFeature.Key = configFeature.Key;

                    // Find matching value for current config feature in pOhi - Data
                    if (ohiFeatureInfos.ContainsKey(newConfigFeature.Key))
                    {
                        newConfigFeature.Value = ohiFeatureInfos[newConfigFeature.Key].Item1;
                        newConfigFeature.Logical = ohiFeatureInfos[newConfigFeature.Key].Item2;
                    }
                    else
                    {   // Config feature was not found in OHI -> Set default value
                        // A feature missing from OHI gets its configured default. An info entry is
                        // logged only when that default is non-empty and the feature is visible
                        // and basic, so hidden or extended defaults are applied silently.
                        newConfigFeature.Value = configData.Configuration.GetFeatureDefaultValue(configFeature.Key);

                        if (!string.IsNullOrEmpty(newConfigFeature.Value) && !configFeature.IsHidden && !configFeature.IsExtended)
                        {
                            String strName = ServiceProxy.ResourceService.LoadString(configFeature.Name);

                            ServiceProxy.Logging.AddResourceEntry
                                (
                                "Text.ConfigFeatures.SetToDefault",
                                LoggingLevel.INFO,
                                strName
                                );
                        }
                    }

                    m_lstConfigFeatures.Add(newConfigFeature);

                }
            }
        }

        /// <summary>
        /// Populates available Hardware Features extracted from pOhi. (pOhi also contains DeviceData)
        /// </summary>
        /// <param name="pOhi">Pointer to OhiData</param>
        /// <param name="deviceType">Type of device the Hardware Feature Calculation should be made for</param>
        /// <param name="index">Index of device the Hardware Feature Calculation should be made for</param>
        protected void PopulateHardwareFeatures(ETK_XETK_DATA pOhi, EDeviceType deviceType, int index)
        {
            var parameters = new Dictionary<string, string>();
            var ohiFeatureInfos = ConfigFeatureInfoMap.GetFeatureInfo(pOhi, deviceType, index);
            // Keys and values are lowercased before they go into the parameter map used for
            // hardware feature extraction.
            var configFeatureParameters = ohiFeatureInfos.Select(kvp => (kvp.Key.ToLower(), kvp.Value.Item1.ToLower())).ToArray();
            MapHandling.SetRange(parameters, configFeatureParameters, false);

            // Lowercased keys are split by the OHI logical flag, so the provider can tell which
            // parameters came from logical entries.
            var nonLogicalHasKey = ohiFeatureInfos
                .Where(kvp => kvp.Value.Item2 == false)
                .Select(kvp => kvp.Key.ToLower()).ToArray();
            var logicalHasKey = ohiFeatureInfos
                .Where(kvp => kvp.Value.Item2 == true)
                .Select(kvp => kvp.Key.ToLower()).ToArray();
            
            // Anything in the list after this point was added during the provider call below.
            // Without model data the list stays empty.
            m_lstConfigFeatures.Clear();

            if (modelData != null)
            {
                ConfigFeaturesInfoProvider configFeaturesInfoProvider = new ConfigFeaturesInfoProvider(this, nonLogicalHasKey, logicalHasKey);
                configFeaturesInfoProvider.ExtractConfigFeatures(modelData, parameters);
            }
        }

        /// <summary>
        /// Finds a ConfigFeature in collection by strKey.
        /// </summary>
        /// <param name="strKey">Key of ConfigFeature in collection</param>
        /// <returns>Found ConfigFeature/null</returns>
        public IConfigFeature GetConfigFeature(string strKey)
        {
            // strKey must be non-null, because the comparison is called on it. The comparison is
            // case-sensitive.
            foreach (IConfigFeature configFeature in m_lstConfigFeatures)
            {
                if (strKey.Equals(configFeature.Key))
                {
                    return configFeature;
                }
            }

            return null;
        }

        public void PlausibilityCheck()
        {
            // Every feature is checked, even after a failure, because each check also updates
            // valid flags, hidden values and enabled states. This overload does not consult the
            // plausibility check suppressor.
            m_bValid = true;

            foreach (IConfigFeature configFeature in m_lstConfigFeatures)
            {
                //Schritt 1: Prüfung Feature i (inkl. Setzen von Enabled-States)
                if (!PlausibilityCheck(configFeature))
                {
                    m_bValid = false;
                }
            }
        }

        public void PlausibilityCheck(string key)
        {

            // When plausibility checks are suppressed, m_bValid and all feature states are left
            // unchanged.
            if (!FunctionLibrary.PlausibilityCheckSuppressor.PlausiCheckEnabled)
                return;

            m_bValid = true;

            IConfigFeature configFeature = null;

            foreach (IConfigFeature tempConfigFeature in m_lstConfigFeatures)
            {
                // If several entries share the key, the last one is taken.
                if (string.Equals(key, tempConfigFeature.Key))
                {
                    configFeature = tempConfigFeature;
                }

                //Schritt 1: Prüfung Feature i (inkl. Setzen von Enabled-States)
                if (!PlausibilityCheck(tempConfigFeature))
                {
                    m_bValid = false;
                }
            }
            // The requested feature is checked once more after all the others, so its valid
            // states, hidden values and enable tables are applied last and win over changes made
            // by later features in the list.
            if (configFeature != null)
            {
                if (!PlausibilityCheck(configFeature))
                {
                    m_bValid = false;
                }
            }
        }

        private bool PlausibilityCheck(IConfigFeature configFeature)
        {
            bool valid = true;

            using (new CategoryManager(Categories.XctModel))
            {
                // The wrapper ties the model's plausibility tables to this one feature. Without a
                // handling table only the enable processing below runs, and the result stays true.
                ConfigFeaturePlausibilityCheckWrapper configFeatPlausiChecWrapper =
                    new ConfigFeaturePlausibilityCheckWrapper(ModelData, configFeature);

                // Find matching plausibility table to handle the passed ConfigFeature
                IPlausibilityTable plausibilityTable = configFeatPlausiChecWrapper.FindHandlingPlausibilityTable();

                if (plausibilityTable != null)
                {
                    // Find all possible Combinations for PlausibilityTable which
                    // can contain the current ConfigFeature
                    IValidCombination[] validCombinations = configFeatPlausiChecWrapper.FindPossibleCombinations();

                    if (validCombinations != null && validCombinations.Length > 0)
                    {
                        // Only visible features that exist both in this list and in the model are
                        // compared against the candidate combinations.
                        IConfigFeature[] cfs = GetNonHiddenConfigFeaturesForValidCombination(validCombinations);
                        IConfigFeatureActualState[] invalidStates = configFeatPlausiChecWrapper.GetBestMatchingInvalidCombinationStates(validCombinations, cfs);
                        // One differing state or none counts as plausible, and those states are
                        // marked valid. Two or more are logged as an invalid combination and
                        // marked invalid. Example: a best match that differs in one feature
                        // passes, but one that differs in two features fails.
                        if ((invalidStates != null) && (invalidStates.Length > 1))
                        {
                            ServiceProxy.Logging.AddResourceEntry
                                (
                                "Text.ConfigFeatures.InvalidCombination",
                                LoggingLevel.ERROR
                                );

                            SetValidState(invalidStates, false);
                            valid = false;
                        }
                        else
                        {
                            SetValidState(invalidStates, true);
                        }
                        
                        IConfigFeatureActualState[] hiddenStates = configFeatPlausiChecWrapper.GetHiddenFeatureStatesOfBestMatchingCombination();
                        // Hidden features are not chosen by the user. Their values are copied from
                        // the best matching combination, so they follow the visible choices.
                        foreach (IConfigFeatureActualState currentHiddenFeatureState in hiddenStates)
                        {
                            IConfigFeature hiddenFeature = GetConfigFeature(currentHiddenFeatureState.Key);
                            hiddenFeature.Value = currentHiddenFeatureState.StateValue;
                        }
                    }
                }

                // Enable tables are re-evaluated for this key even when no plausibility table
                // applies.
                HandleConfigFeatureEnables(configFeature.Key);
            }

            return valid;
        }

        private IConfigFeature[] GetNonHiddenConfigFeaturesForValidCombination(IValidCombination[] combinations)
        {
            // The set removes duplicates when several combinations name the same feature. The
            // order of the returned array is not defined.
            HashSet<IConfigFeature> configFeatures = new HashSet<IConfigFeature>();

            foreach (var combination in combinations)
            {
                foreach (var state in combination.ValidStates)
                {
                    IConfigFeature configFeature = GetConfigFeature(state.Key);
                    DORSAVEL.XCT.BLC.Model.IConfigFeature modelConfigFeature = ModelData.ConfigFeatureHandling.GetConfigFeature(state.Key);
                    if (configFeature != null && modelConfigFeature != null && !modelConfigFeature.IsHidden)
                    {
                        configFeatures.Add(configFeature);
                    }
                }
            }
            return configFeatures.ToList().ToArray();
        }

        private void SetValidState(IEnumerable<IConfigFeatureActualState> actualStates, bool valid)
        {
            IConfigFeatureHandling hpd = this.modelData.ConfigFeatureHandling;

            bool hasExtendedFeatures = false;
            foreach (IConfigFeatureActualState s in actualStates)
            {
                IConfigFeature configFeature = GetConfigFeature(s.Key);
                // ValidValue records the state value from the combination next to the feature's
                // current value.
                configFeature.Valid = valid;
                configFeature.ValidValue = s.StateValue;

                DORSAVEL.XCT.BLC.Model.IConfigFeature mfea = hpd.GetConfigFeature(configFeature.Key);
                if (mfea.IsExtended)
                {
                    hasExtendedFeatures = true;
                }
            }

            // Marking an extended feature, whether valid or invalid, moves a beginner workspace to
            // expert mode.
            if (WorkspaceProxy.Workspace.Mode == UserMode.BEGINNER && hasExtendedFeatures)
            {
                WorkspaceProxy.Workspace.Mode = UserMode.EXPERT;
            }
        }

        public ConfigFeatureDifferenceType GetDifferenceType(IConfigFeatures other)
        {
            if (other == null)
            {
                // A null comparison target is reported the same way as a different model.
                return ConfigFeatureDifferenceType.MODEL_NAME;
            }

            DORSAVEL.XCT.BLC.Model.IModelData otherModelData = other.ModelData;
            DORSAVEL.XCT.BLC.Model.IModelData thisModelData = ModelData;
            if (otherModelData.ModelName != thisModelData.ModelName)
            {
                return ConfigFeatureDifferenceType.MODEL_NAME;
            }
            IConfigFeatureHandling configFeatureHandling = thisModelData.ConfigFeatureHandling;

            //Basic
            foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature feature in configFeatureHandling.ConfigFeatures)
            {
                // Basic differences take precedence, and hidden basic features are ignored. Both
                // instances must hold an entry for every model feature key, or the value access
                // fails.
                if (!feature.IsExtended && !feature.IsHidden && GetConfigFeature(feature.Key).Value != other.GetConfigFeature(feature.Key).Value)
                {
                    return ConfigFeatureDifferenceType.BASIC;
                }
            }

            //Extended
            foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature feature in thisModelData.ConfigFeatureHandling.ConfigFeatures)
            {
                // Extended features are compared even when hidden, and only after no basic
                // difference was found.
                if (feature.IsExtended && GetConfigFeature(feature.Key).Value != other.GetConfigFeature(feature.Key).Value)
                {
                    return ConfigFeatureDifferenceType.EXTENDED;
                }
            }

            return ConfigFeatureDifferenceType.NONE;
        }

        public bool HasDifferencesToDefault(UserMode mode)
        {
            DORSAVEL.XCT.BLC.Model.IModelData mData = ModelData;
            // Expert mode selects only visible extended features. Any other mode selects only
            // visible basic features.
            bool extendedMode = mode == UserMode.EXPERT;
            foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature feature in mData.ConfigFeatureHandling.ConfigFeatures)
            {
                if (feature.IsHidden) continue;

                if (extendedMode != feature.IsExtended) continue;

                IConfigFeature configFeature = GetConfigFeature(feature.Key);
                // The comparison is ordinal string comparison against the configured default, so
                // an empty value differs from a non-empty default.
                if (configFeature.Value != configData.Configuration.GetFeatureDefaultValue(feature.Key))
                {
                    return true;
                }
            }
            return false;
        }

        public void SetConfigurationFeaturesToDefault(UserMode mode)
        {
            DORSAVEL.XCT.BLC.Model.IModelData mData = ModelData;
            bool extendedMode = mode == UserMode.EXPERT;

            foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature feature in mData.ConfigFeatureHandling.ConfigFeatures)
            {
                if (feature.IsHidden) continue;

                // The same selection as HasDifferencesToDefault, so after this call it returns
                // false for the same mode.
                if (extendedMode != feature.IsExtended) continue;

                IConfigFeature configFeature = GetConfigFeature(feature.Key);
                string defaultValue = configData.Configuration.GetFeatureDefaultValue(feature.Key);
                if (configFeature.Value != defaultValue)
                {
                    // The value is written directly. No plausibility check, enable processing or
                    // event follows, so callers must trigger those themselves.
                    configFeature.Value = defaultValue;
                }
            }
        }
    }
}
