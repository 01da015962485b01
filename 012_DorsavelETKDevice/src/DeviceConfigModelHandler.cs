using Dorsavel.HWConfiguration.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Dorsavel.ETKDevice
{
  /// <summary>
  /// SetValue adds or overwrites, so the last value set for a key wins.
  /// </summary>
  internal class DeviceConfigFeatureMap : Dictionary<string, string>
  {
    public void SetValue(string key, string value)
    {
      if (ContainsKey(key))
      {
        this[key] = value;
      }
      else
      {
        Add(key, value);
      }
    }
  }

  /// <summary>
  /// Keyed by the device id in decimal text, e.g. 42 becomes "42", matching the DEVICE_ID text in
  /// the A2L model.
  /// </summary>
  internal class DeviceConfigModelMap : Dictionary<string, DeviceConfigFeatureMap>
  {
  }

  /// <summary>
  /// A helper class to provide device specific attributes of the XTEKGeneric.HWC model.
  /// Currently it provides:
  /// - Parameters which pave the device lists
  /// </summary>
  public class DeviceConfigModelHandler
  {
    private const string A2LDevicesXPath = "ETK_XETK_DATA/ETK_XETK_DEVICES";
    private const string XmlKey = "KEY";
    private const string XmlValue = "VALUE";
    private const string XmlDeviceId = "DEVICE_ID";
    private const string XmlConfigPairs = "XETK_CONFIG_PAIRS";

    private readonly IConsistentConfig _configManager;
    private readonly string _hwcSchema;
    private readonly IDependencyController _hwcDependencyController;

    private readonly DeviceConfigModelMap _deviceConfigModelMap;
    private readonly string _defaultDeviceId;

    private HWCOptionsFeature[] _hwcFeatures;

    /// <summary>
    /// A public constructor. The constructor recognizes all device specific features and stores
    /// a structure where all combinations of features and devices is reflected.
    /// All features which are not mentioned in an XETKGenerc model are identified and initialized
    /// with the value which is regarded as default for the current XETK driver and stored flat in
    /// the contest of the relevant feature.
    /// </summary>
    /// <param name="relevantDeviceIDs"></param>
    /// <param name="configManager"></param>
    /// <param name="hwcSchema"></param>
    /// <param name="hwcDependencyController"></param>
    public DeviceConfigModelHandler(ulong[] relevantDeviceIDs, IConsistentConfig configManager, string hwcSchema, IDependencyController hwcDependencyController)
    {
      _deviceConfigModelMap = new DeviceConfigModelMap();

      // A repeated device id makes Add throw.
      foreach (var deviceId in relevantDeviceIDs)
      {
        _deviceConfigModelMap.Add(deviceId.ToString(), new DeviceConfigFeatureMap());
      };

      _configManager = configManager;
      _hwcSchema = hwcSchema;
      _hwcDependencyController = hwcDependencyController;
      // The first id stands in when selection "0" is applied; "0" is used when no ids are given.
      _defaultDeviceId = relevantDeviceIDs.Length > 0 ? relevantDeviceIDs[0].ToString() : "0";
    }

    // Initializes the structure of combinations of device ids and feature values
    public void Initialize(string a2lDataModel, HWCOptionsFeature[] hwcFeatures)
    {
      // Must run before the devices are read, since collecting values walks the filtered feature
      // list.
      GetDeviceSpecificHwcFeatures(hwcFeatures);

      var doc = new XmlDocument();
      doc.LoadXml(a2lDataModel);
      // Devices sit two levels below ETK_XETK_DEVICES. A model without that path throws.
      foreach (XmlNode deviceNodeCollection in doc.SelectSingleNode(A2LDevicesXPath).ChildNodes)
      {
        foreach (XmlNode child in deviceNodeCollection.ChildNodes)
        {
          CreateDeviceConfigModel(child);
        }
      }
    }

    private void GetDeviceSpecificHwcFeatures(HWCOptionsFeature[] hwcFeatures)
    {
      var deviceSpecificHwcFeatures = new List<HWCOptionsFeature>();

      foreach (var hwcFeature in hwcFeatures)
      {
        // Only features whose startup XPath points into XETK_CONFIG_PAIRS count as device
        // specific.
        if (!string.IsNullOrWhiteSpace(hwcFeature.StartupValueXPath) && hwcFeature.StartupValueXPath.Contains(XmlConfigPairs))
        {
          deviceSpecificHwcFeatures.Add(hwcFeature);
        }
      }
      _hwcFeatures = deviceSpecificHwcFeatures.ToArray();
    }

    private void CreateDeviceConfigModel(XmlNode deviceNode)
    {
      var deviceIdNode = deviceNode.SelectSingleNode(XmlDeviceId);
      if (deviceIdNode == null)
      {
        return;
      }

      var deviceId = deviceIdNode.InnerText;
      // Devices outside the relevant id list are ignored.
      if (!_deviceConfigModelMap.ContainsKey(deviceId))
      {
        return;
      }

      var configsPairsNode = deviceNode.SelectSingleNode(XmlConfigPairs);
      if (configsPairsNode != null)
      {
        CollectDeviceDependentFeatureValues(configsPairsNode, deviceId);
      }
    }

    private void CollectDeviceDependentFeatureValues(XmlNode configPairsNode, string deviceId)
    {
      var deviceConfigFeatures = _deviceConfigModelMap[deviceId];

      foreach (var hwcFeature in _hwcFeatures)
      {
        var nodeConfig = configPairsNode.SelectSingleNode("CONFIG[PARAMETER='" + hwcFeature.Name + "']");
        // The A2L value wins, then the first state's name, otherwise "".
        string initVal = "";

        if (nodeConfig != null)
        {
          initVal = nodeConfig.SelectSingleNode(XmlValue).InnerText;
        }
        else if (hwcFeature.States != null && hwcFeature.States.Length > 0)
        {
          initVal = hwcFeature.States[0].Name;
        }

        deviceConfigFeatures.SetValue(hwcFeature.Name, initVal);
      }
    }

    /// <summary>
    /// Needs to be called when the device selection is changed in the UI.
    /// </summary>
    /// <param name="dataModel">The XTEK data model in its sate before applying the new value</param>
    /// <param name="xPath">The xPath of the device selection parameter</param>
    /// <param name="oldValue">The value which was selected before changing the value</param>
    /// <returns>true if the data model had to get modified, false if not</returns>
    public bool ApplyDeviceSelectionChange(string dataModel, string xPath, string oldValue)
    {
      var appInfoModel = new XmlDocument();
      appInfoModel.LoadXml(dataModel);

      // xPath ends at the VALUE node; removing "/VALUE" gives the PARAMETER node holding KEY and
      // VALUE, e.g. ".../PARAMETER[KEY='x']/VALUE" becomes ".../PARAMETER[KEY='x']".
      var deviceModeNode = appInfoModel.SelectSingleNode(xPath.Replace("/VALUE", ""));
      var key = deviceModeNode.SelectSingleNode(XmlKey).InnerText;
      if (key == AppInfoItem.A2LDeviceSelection)
      {
        var newValue = deviceModeNode.SelectSingleNode(XmlValue).InnerText;
        ApplyNewDeviceConfig(appInfoModel, newValue);
        // Returns true whenever the device selection changed, even for an id without stored
        // features.
        return true;
      }

      return false;
    }

    /// <summary>
    /// Adapt the XETK data model to the device specific features of the A2L file
    /// </summary>
    /// <param name="appDataModel"></param>
    /// <returns></returns>
    public string AdaptInitialFeatureValues(string appDataModel)
    {
      var docAppInfo = new XmlDocument();
      docAppInfo.LoadXml(appDataModel);

      var xpath = "ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[" + XmlKey + "='" + AppInfoItem.A2LDeviceSelection + "']";
      var deviceModeNode = docAppInfo.SelectSingleNode(xpath);
      if (deviceModeNode != null)
      {
        var newA2LDeviceSelection = deviceModeNode.SelectSingleNode(XmlValue).InnerText;
        ApplyNewDeviceConfig(docAppInfo, newA2LDeviceSelection);
      }

      return docAppInfo.OuterXml;
    }

    private void ApplyNewDeviceConfig(XmlDocument hwcDoc, string newDeviceId)
    {
      // Selection "0" stands for the default device.
      var key_deviceId = newDeviceId == "0" ? _defaultDeviceId : newDeviceId;

      if (_deviceConfigModelMap.ContainsKey(key_deviceId))
      {
        var deviceFeatureMap = _deviceConfigModelMap[key_deviceId];

        foreach (var keyValue in deviceFeatureMap)
        {
          var key = keyValue.Key;
          var value = keyValue.Value;
          // A value becomes the state's own spelling; a value not among the states becomes "".
          value = NormalizeHwcFeatureValue(key, value);

          var xpath = "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[" + XmlKey + "='" + key + "']/" + XmlValue;
          var nodeValue = hwcDoc.SelectSingleNode(xpath);

          // Every device-specific feature must have a DISPLAY_PARAMETERS entry in the model, or
          // this throws.
          nodeValue.InnerText = value;
        }
      }

      // Written back even for an unknown device id, then with no values changed.
      _configManager.SetDataModel(hwcDoc.DocumentElement.OuterXml, _hwcSchema, _hwcDependencyController);
    }

    /// <summary>
    /// Keys and values are compared case-insensitively. Returns the state's canonical spelling, or
    /// "" if no state matches.
    /// </summary>
    private string NormalizeHwcFeatureValue(string key, string value)
    {
      foreach (var feat in _hwcFeatures)
      {
        if (string.Compare(key, feat.Name, true) == 0 && feat.States != null)
        {
          foreach (var state in feat.States)
          {
            if (string.Compare(value, state.Name, true) == 0)
            {
              return state.Name;
            }
          }
        }
      }

      return string.Empty;
    }
  }
}
