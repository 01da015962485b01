using System;
using System.Collections.Generic;
using System.Linq;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Knows the registered device models and finds, for a device in OHI data, its model (by the value of the
    /// model's device feature in the device's config pairs), its microcontroller and its hardware features; fills
    /// the config features of a configuration from the hardware features of OHI data.
    /// </summary>
    public class ConfigFeaturesInfoProvider
    {
        /// <summary>
        /// Registered name and model pairs, shared by all instances and locked on itself.
        /// Registration order decides which match Identify reports first.
        /// </summary>
        private static readonly List<KeyValuePair<string, IModelData>> s_models = new List<KeyValuePair<string, IModelData>>();

        private readonly IConfigFeatures _configFeatures;
        /// <summary>
        /// Lower case keys whose features are marked Logical; compared against lower-cased keys,
        /// and a null argument becomes an empty list.
        /// </summary>
        private readonly string[] _logicalKeys;

        public ConfigFeaturesInfoProvider(IConfigFeatures configFeatures)
            : this(configFeatures, new string[0], new string[0])
        {
        }

        public ConfigFeaturesInfoProvider(IConfigFeatures configFeatures, string[] nonLogicalHasKey, string[] logicalHasKey)
        {
            _configFeatures = configFeatures;
            _logicalKeys = logicalHasKey ?? new string[0];
        }

        #region model registry

        public static void RegisterModel(IModelData modelData, string name)
        {
            lock (s_models)
            {
                // Models compare by reference, so registering the same instance again replaces its
                // name and moves it to the end of the order.
                s_models.RemoveAll(m => m.Value == modelData);
                s_models.Add(new KeyValuePair<string, IModelData>(name, modelData));
            }
        }

        public static void UnregisterModel(IModelData modelData)
        {
            lock (s_models)
            {
                s_models.RemoveAll(m => m.Value == modelData);
            }
        }

        private static List<KeyValuePair<string, IModelData>> ModelsOfType(EDeviceType deviceType)
        {
            lock (s_models)
            {
                // Returns a copy taken under the lock, so callers can enumerate it without holding
                // the lock; null models are skipped.
                return s_models.Where(m => m.Value != null && GetDeviceTypeFromModelName(m.Value) == deviceType).ToList();
            }
        }

        #endregion

        #region static look-ups

        /// <summary>
        /// The device type of a model: the device element of the model file (ETK, XETK, FETK, XETKM, FETKM, METK),
        /// else the part of the model name before the first '-'.
        /// </summary>
        public static EDeviceType GetDeviceTypeFromModelName(IModelData modelData)
        {
            EDeviceType deviceType;
            string typeName = modelData?.XETK?.DeviceTypeName;
            if (!string.IsNullOrEmpty(typeName) && Enum.TryParse(typeName, true, out deviceType))
            {
                return deviceType;
            }

            // Fallback example: a model named "XETK-S30" gives "XETK", parsed ignoring case. A
            // name with no dash, or one starting with a dash, gives Unknown.
            string modelName = modelData?.ModelName ?? string.Empty;
            int dash = modelName.IndexOf('-');
            if (dash > 0 && Enum.TryParse(modelName.Substring(0, dash), true, out deviceType))
            {
                return deviceType;
            }

            return EDeviceType.Unknown;
        }

        public static ModelIdentification GetModelIdentification(ETK_XETK_DATA data, EDeviceType deviceType, int index)
        {
            IModelData modelData;
            return Identify(data, deviceType, index, out modelData);
        }

        private static ModelIdentification Identify(ETK_XETK_DATA data, EDeviceType deviceType, int index, out IModelData modelData)
        {
            modelData = null;
            var identification = new ModelIdentification();
            var featureInfos = GetFeatureInfos(data, deviceType, index);
            // Null when the OHI data has no devices or the index lies outside the devices of that
            // type; the result then has no identifier.
            if (featureInfos == null)
            {
                return identification;
            }

            var models = ModelsOfType(deviceType);
            var matches = new List<KeyValuePair<string, IModelData>>();
            foreach (var model in models)
            {
                // First pass: a model matches when the device's config pairs hold its device
                // feature key and the stored value is one of that feature's states.
                var deviceFeature = model.Value.ConfigFeatureHandling?.GetDeviceFeature();
                string value;
                if (deviceFeature != null && TryGetValue(featureInfos, deviceFeature.Key, out value) && deviceFeature.GetState(value) != null)
                {
                    matches.Add(model);
                }
            }

            if (matches.Count == 0)
            {
                // No model names the device's value: take a model of the same base device whose device feature
                // the device carries.
                foreach (var model in models)
                {
                    // The first model whose key the device carries, and whose value another model
                    // with the same BaseId accepts, is taken alone. Models without XETK data never
                    // qualify here.
                    var deviceFeature = model.Value.ConfigFeatureHandling?.GetDeviceFeature();
                    string value;
                    if (deviceFeature != null && TryGetValue(featureInfos, deviceFeature.Key, out value)
                        && models.Any(other => other.Value.XETK != null && model.Value.XETK != null
                            && other.Value.XETK.BaseId == model.Value.XETK.BaseId
                            && other.Value.ConfigFeatureHandling?.GetDeviceFeature()?.GetState(value) != null))
                    {
                        matches.Add(model);
                        identification.ExchangeabilityUsed = true;
                        break;
                    }
                }
            }

            if (matches.Count > 0)
            {
                // The first match in registration order gives the identifier (its registered name)
                // and the model. More than one first-pass match marks a dual-model ETK, but the
                // fallback only ever adds one.
                identification.ModelIdentifier = matches[0].Key;
                modelData = matches[0].Value;
                identification.IsDualModelEtk = matches.Count > 1;
            }

            return identification;
        }

        public static string GetModelIdentifier(ETK_XETK_DATA data, EDeviceType deviceType, int index)
        {
            return GetModelIdentification(data, deviceType, index).ModelIdentifier;
        }

        /// <summary>
        /// The microcontroller the device's config pairs name for the model's microcontroller feature.
        /// </summary>
        public static string GetControllerName(ETK_XETK_DATA data, EDeviceType deviceType, int index)
        {
            IModelData modelData;
            Identify(data, deviceType, index, out modelData);
            // The model's microcontroller feature key is looked up in the same config pairs; the
            // result is null when no model was found or the key is absent.
            var mcuFeature = modelData?.ConfigFeatureHandling?.GetMcuFeature();
            string value;
            if (mcuFeature != null && TryGetValue(GetFeatureInfos(data, deviceType, index), mcuFeature.Key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Rewrites the device feature of the devices of the source model to the value of the destination model.
        /// </summary>
        public static void ChangeExtensionId(ETK_XETK_DATA ohiData, IModelData sourceModel, IModelData destinationModel)
        {
            var sourceFeature = sourceModel?.ConfigFeatureHandling?.GetDeviceFeature();
            var destinationFeature = destinationModel?.ConfigFeatureHandling?.GetDeviceFeature();
            if (ohiData?.ETK_XETK_DEVICES == null || sourceFeature == null || destinationFeature == null)
            {
                return;
            }
            // Every rewritten pair gets the destination feature's default value, whatever value it
            // had before.
            string destinationValue = destinationFeature.GetDefaultValue();

            // Device entries are untyped objects, so dynamic is used to reach their config pairs.
            // Only devices of the source model's device type are visited.
            foreach (dynamic device in Devices(ohiData, GetDeviceTypeFromModelName(sourceModel)))
            {
                if (device == null || device.XETK_CONFIG_PAIRS == null)
                {
                    continue;
                }
                foreach (dynamic pair in device.XETK_CONFIG_PAIRS)
                {
                    // Only pairs with the source key (ignoring case) and a value the source
                    // feature knows as a state are rewritten; all other pairs stay unchanged.
                    if (string.Equals((string)pair.PARAMETER, sourceFeature.Key, StringComparison.OrdinalIgnoreCase)
                        && sourceFeature.GetState((string)pair.VALUE) != null)
                    {
                        pair.PARAMETER = destinationFeature.Key;
                        pair.VALUE = destinationValue;
                    }
                }
            }
        }

        private static IEnumerable<object> Devices(ETK_XETK_DATA data, EDeviceType deviceType)
        {
            // Null device arrays and unknown device types both yield an empty sequence, so callers
            // can count and enumerate without null checks.
            var devices = data.ETK_XETK_DEVICES;
            switch (deviceType)
            {
                case EDeviceType.ETK: return devices.ETKS ?? new object[0];
                case EDeviceType.XETK: return devices.XETKS ?? new object[0];
                case EDeviceType.FETK: return devices.FETKS ?? new object[0];
                case EDeviceType.XETKM: return devices.XETKMS ?? new object[0];
                case EDeviceType.FETKM: return devices.FETKMS ?? new object[0];
                case EDeviceType.METK: return devices.METKS ?? new object[0];
                default: return new object[0];
            }
        }

        private static Dictionary<string, (string value, bool hide)> GetFeatureInfos(ETK_XETK_DATA data, EDeviceType deviceType, int index)
        {
            // The index is checked against the devices of the requested type only.
            if (data?.ETK_XETK_DEVICES == null || index < 0 || index >= Devices(data, deviceType).Count())
            {
                return null;
            }
            return ConfigFeatureInfoMap.GetFeatureInfo(data, deviceType, index);
        }

        private static bool TryGetValue(Dictionary<string, (string value, bool hide)> infos, string key, out string value)
        {
            value = null;
            if (infos == null || key == null)
            {
                return false;
            }
            // The lookup is a linear scan ignoring case, and the first matching key wins; the hide
            // flag is not used here.
            foreach (var info in infos)
            {
                if (string.Equals(info.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    value = info.Value.value;
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region configuration features

        /// <summary>
        /// The hardware features (key and value) of the states the configuration's features are set to.
        /// </summary>
        public Dictionary<string, string> GetHardwareFeatures(IModelData modelData)
        {
            var hardwareFeatures = new Dictionary<string, string>();
            // An empty dictionary comes back when the model has no feature handling or the
            // instance has no features.
            if (modelData?.ConfigFeatureHandling == null || _configFeatures == null)
            {
                return hardwareFeatures;
            }

            foreach (IConfigFeature configFeature in _configFeatures.ConfigFeature)
            {
                var modelFeature = modelData.ConfigFeatureHandling.GetConfigFeature(configFeature.Key);
                // Features unknown to the model or not assembled add nothing.
                if (modelFeature == null || !modelFeature.IsAssembled())
                {
                    continue;
                }
                var state = modelFeature.GetState(configFeature.Value);
                if (state?.HardwareFeatures == null)
                {
                    continue;
                }
                foreach (var hardwareFeature in state.HardwareFeatures)
                {
                    // Keys repeated across states overwrite earlier ones, so the last
                    // configuration feature in order wins.
                    hardwareFeatures[hardwareFeature.Key] = hardwareFeature.Value;
                }
            }
            return hardwareFeatures;
        }

        /// <summary>
        /// Fills the configuration's features from the model: an assembled feature takes the state whose hardware
        /// features the parameters (lower case keys and values) hold, another feature the value stored under its key,
        /// a feature the parameters do not name its default value.
        /// </summary>
        public void ExtractConfigFeatures(IModelData modelData, Dictionary<string, string> parameters)
        {
            if (modelData?.ConfigFeatureHandling?.ConfigFeatures == null || _configFeatures == null)
            {
                return;
            }

            // One new entry is added to the configuration's features for every feature of the
            // model.
            foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature in modelData.ConfigFeatureHandling.ConfigFeatures)
            {
                var newConfigFeature = new ConfigFeature();
                newConfigFeature.Key = modelFeature.Key;
                string value = null;
                bool logical = false;

                if (modelFeature.IsAssembled())
                {
                    foreach (var state in modelFeature.States)
                    {
                        // A state matches when each of its hardware features appears in the
                        // parameters under its lower-cased key with the lower-cased value; a null
                        // value counts as empty. For example, {"RAM":"On"} matches parameters
                        // {"ram":"on"}. A state without hardware features never matches, and the
                        // first match wins.
                        if (state.HardwareFeatures != null && state.HardwareFeatures.Length > 0
                            && state.HardwareFeatures.All(hw => parameters.TryGetValue(hw.Key.ToLower(), out var hwValue) && hwValue == (hw.Value ?? string.Empty).ToLower()))
                        {
                            value = state.Value;
                            // Logical is set when any of the chosen state's hardware feature keys
                            // is a logical key.
                            logical = state.HardwareFeatures.Any(hw => _logicalKeys.Contains(hw.Key.ToLower()));
                            break;
                        }
                    }
                }
                else
                {
                    string key = modelFeature.Key.ToLower();
                    string parameterValue;
                    if (parameters.TryGetValue(key, out parameterValue))
                    {
                        // The parameters are lower case; the state keeps the model's spelling.
                        var state = modelFeature.States?.FirstOrDefault(s => s.Values.Length > 0 && string.Equals(s.Value, parameterValue, StringComparison.OrdinalIgnoreCase));
                        // For example, parameter "fast" and state "Fast" store "Fast". Without a
                        // matching state with values, the lower case parameter text is stored as
                        // it is.
                        value = state != null ? state.Value : parameterValue;
                        logical = _logicalKeys.Contains(key);
                    }
                }

                if (value == null)
                {
                    // The configuration's default takes precedence over the model's default, and
                    // such a feature stays non-logical.
                    value = _configFeatures.ConfigData?.Configuration?.GetFeatureDefaultValue(modelFeature.Key) ?? modelFeature.GetDefaultValue();
                }

                newConfigFeature.Value = value;
                newConfigFeature.Logical = logical;
                _configFeatures.ConfigFeature.Add(newConfigFeature);
            }
        }

        #endregion
    }
}
