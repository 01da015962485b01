/*
 * Maps a device's current configuration features to one entry of an application info map read from
 * a per-device-family XML file. AppInfoFile picks and caches the file path for the device type.
 * Initialize loads that file once per device type through InitializeAppInfoMap, which checks the
 * header versions and fills a list of entries. GetMatchingItem then returns the first entry whose
 * every required feature is met by the supplied features plus the active feature toggles. The file
 * paths, the entry list and the last loaded device type are static, so all instances share them,
 * and Initialize must run before matching or the list is empty or belongs to another device type.
 */
using Dorsavel.Base.Shared;
using Dorsavel.ETKA2LHandler;
using QuaneRix.FeatureToggle;
using Dorsavel.HWConfiguration.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Dorsavel.ETKDevice
{
  public class AppInfoMapHandling
  {
    /// <summary>
    /// Map file names per device family; each is looked up in the XML folder next to a shared
    /// driver DLL.
    /// </summary>
    public static readonly string APP_INFO_MAP_ETK_FILE = "EtkAppInfoMap.xml";
    public static readonly string APP_INFO_MAP_XETK_FILE = "XEtkAppInfoMap.xml";
    public static readonly string APP_INFO_MAP_FETK_FILE = "FEtkAppInfoMap.xml";
    public static readonly string APP_INFO_MAP_GETK_FILE = "GEtkAppInfoMap.xml";
    public static readonly string APP_INFO_MAP_FETKM_FILE = "FEtkmAppInfoMap.xml";
    public static readonly string APP_INFO_MAP_METK_FILE = "MEtkAppInfoMap.xml";

    /// <summary>
    /// Highest header values accepted: CheckVersion rejects a map whose Cid, StructureVersion or
    /// DataVersion is greater, while equal or lower values pass.
    /// </summary>
    public static readonly string SUPPORTED_CID = "1";
    public static readonly string SUPPORTED_STRUCTURE_VERSION = "V1.0.0";
    public static readonly string SUPPORTED_DATA_VERSION = "V1.0.0";

    /// <summary>
    /// Per-family path caches, filled on first use by CreateAppInfoFilePath and never reset in this
    /// class.
    /// </summary>
    private static string etkAppInfoFile = null;
    private static string xetkAppInfoFile = null;
    private static string fetkAppInfoFile = null;
    private static string getkAppInfoFile = null;
    private static string fetkmAppInfoFile = null;
    private static string xetkAppInfoXml = null;
    private static string _metkAppInfoXml = null;
    /// <summary>
    /// Entries of the last loaded map, in file order, shared by every instance and cleared at the
    /// start of each load.
    /// </summary>
    private static List<AppInfoMapItem> appInfoMapItems = new List<AppInfoMapItem>();
    /// <summary>
    /// Device type whose map was last loaded or attempted; it starts as UNKNOWN, so the first
    /// Initialize for any other type loads.
    /// </summary>
    private static OhiDeviceType _initializedDeviceType = OhiDeviceType.UNKNOWN;
    private OhiDeviceType _currentDeviceType;

    public AppInfoMapHandling(OhiDeviceType currentDeviceType)
    {
      _currentDeviceType = currentDeviceType;
    }

    public string AppInfoFile
    {
      get
      {
        // Device types are checked in this order, and any type not listed falls through to the
        // plain ETK map located via etkc_1b.dll. The FETK, FETKM and METK maps are located via
        // a1b_XETK.dll, so they sit in the same XML folder as the XETK map.
        if (_currentDeviceType == OhiDeviceType.XETK_ASAP1B_NET4 ||
          _currentDeviceType == OhiDeviceType.XETK_ASAP1B_QNX4 ||
          _currentDeviceType == OhiDeviceType.XETK_ASAP1B_NET4_USB)
        {
          CreateAppInfoFilePath(ref xetkAppInfoFile, "a1b_XETK.dll", APP_INFO_MAP_XETK_FILE);
          return xetkAppInfoFile;
        }
        else if (_currentDeviceType == OhiDeviceType.FETK_ASAP1B)
        {
          CreateAppInfoFilePath(ref fetkAppInfoFile, "a1b_XETK.dll", APP_INFO_MAP_FETK_FILE);
          return fetkAppInfoFile;
        }
        else if (_currentDeviceType == OhiDeviceType.GETK_ASAP1B || _currentDeviceType == OhiDeviceType.GETK_ASAP1B_BATTERY)
        {
          CreateAppInfoFilePath(ref getkAppInfoFile, "a1b_GETK.dll", APP_INFO_MAP_GETK_FILE);
          return getkAppInfoFile;
        }
        else if (_currentDeviceType == OhiDeviceType.FETKM_ETHERNET || _currentDeviceType == OhiDeviceType.FETKM_USB)
        {
          CreateAppInfoFilePath(ref fetkmAppInfoFile, "a1b_XETK.dll", APP_INFO_MAP_FETKM_FILE);
          return fetkmAppInfoFile;
        }
        else if (_currentDeviceType == OhiDeviceType.METK_USB)
        {
          CreateAppInfoFilePath(ref _metkAppInfoXml, "a1b_XETK.dll", APP_INFO_MAP_METK_FILE);
          return _metkAppInfoXml;
        }
        CreateAppInfoFilePath(ref etkAppInfoFile, "etkc_1b.dll", APP_INFO_MAP_ETK_FILE);
        return etkAppInfoFile;
      }
    }

    /// <summary>
    /// Fills filePath only while it is null, so the registry lookup runs once per cache field. The
    /// result is the shared DLL's folder plus "XML" plus the file name, for example &lt;DLL
    /// folder&gt;\XML\XEtkAppInfoMap.xml for a1b_XETK.dll.
    /// </summary>
    private static void CreateAppInfoFilePath(ref string filePath, string dllName, string fileName)
    {
      if (filePath == null)
      {
        var eas = EGAWrapperAccess.Instance.Access.GetSharedDllPathFromRegistry(dllName);
        string path = Path.Combine(Path.GetDirectoryName(eas), "XML");

        // Create App Info File Path
        filePath = Path.Combine(path, fileName);
      }
    }

    public void Initialize()
    {
      //The an app info map for a device was initialized before, but nothing changed -> do not reload
      if (_currentDeviceType == _initializedDeviceType)
      {
        return;
      }
      InitializeAppInfoMap();
    }

    private void InitializeAppInfoMap()
    {
      // Clearing first means a failed load leaves no entries rather than those of the previous
      // device type.
      appInfoMapItems.Clear();
      // A missing file is reported here, outside the try, as file-not-found with the missing-file
      // message.
      if (AppInfoFile != null && !File.Exists(AppInfoFile))
      {
        throw CreateErrorResultException(ErrorResult.ERR_FILE_NOT_FOUND, XETKStringTable.AppInfoFileMissing, null, AppInfoFile);
      }
      try
      {
        if (AppInfoFile != null)
        {
          var docXML = new XmlDocument();
          docXML.Load(AppInfoFile);
          // The root node must be XETKMapFile; CheckVersion throws if it is absent or its header
          // is newer than supported.
          CheckVersion(docXML.SelectSingleNode("XETKMapFile"));
          xetkAppInfoXml = docXML.OuterXml;
          LoadAppInfoMapItems(docXML);
        }
      }
      catch (Exception e)
      {
        // Any failure inside the try, including version errors CheckVersion already raised and
        // logged, is wrapped again as ERR_FILE_NOT_FOUND with the parsing-failed message and the
        // original as inner exception.
        throw CreateErrorResultException(ErrorResult.ERR_FILE_NOT_FOUND, XETKStringTable.AppInfoParsingFailed, e, AppInfoFile);
      }
      finally
      {
        // Runs even on failure, so a failed load is not retried for the same device type; only a
        // change of device type triggers another load.
        _initializedDeviceType = _currentDeviceType; // Re-initialization only if device type changed
      }
    }

    public AppInfoMapItem GetMatchingItem<TConfig>(TConfig[] ohiConfigFeatures)
    {
      // TConfig needs public properties named PARAMETER and VALUE holding strings; values of
      // another type become null through the as cast. Each PARAMETER must be unique, as a repeated
      // key makes Dictionary.Add throw.
      Type t = typeof(TConfig);
      var keyProperty = t.GetProperty("PARAMETER"); //Use generic names for key and value properties,
      var valueProperty = t.GetProperty("VALUE");   //to support similar but not identical structs.
      Dictionary<string, string> dict = new Dictionary<string, string>();
      foreach (var confObj in ohiConfigFeatures)
      {
        string key = keyProperty.GetValue(confObj) as string;
        string value = valueProperty.GetValue(confObj) as string;
        dict.Add(key, value);
      }
      return GetMatchingItem(dict);
    }

    /// <summary>
    /// A map feature is met by an exact key and value match first; otherwise BaseId and Extension
    /// are compared with values derived from the etkid/etksubid and hardwadvid features. Value
    /// comparisons are ordinal and case-sensitive.
    /// </summary>
    private bool IsFeatureMet(KeyValuePair<string, string> featureToMeet, Dictionary<string, string> featuresToCheck)
    {
      if(featuresToCheck.ContainsKey(featureToMeet.Key) && featureToMeet.Value == featuresToCheck[featureToMeet.Key])
      {
        return true;
      }
      if (featureToMeet.Key == "BaseId")
      {
        string dmetkBaseID = GetdmETKBaseID(featuresToCheck);
        if (featureToMeet.Value == dmetkBaseID)
        {
          return true;
        }
      }
      if (featureToMeet.Key == "Extension")
      {
        string dmetkExtension = GetdmETKExtension(featuresToCheck);
        if (featureToMeet.Value == dmetkExtension)
        {
          return true;
        }
      }
      return false;
    }

    private AppInfoMapItem GetMatchingItem(Dictionary<string, string> ohiFeatures)
    {
      // The caller's dictionary is copied so the toggles added below do not change it; a toggle
      // name already present as a feature key makes Add throw.
      Dictionary<string, string> featuresToMatch = new Dictionary<string, string>(ohiFeatures);

      foreach (var featureToggle in GetActiveFeatureToggles())
      {
        featuresToMatch.Add(featureToggle.Key, featureToggle.Value);
      }

      AppInfoMapItem matchingItem = null;
      // The first entry in file order whose features are all met wins, so order in the map file
      // sets priority. An entry with no ConfigFeatures matches any input, because All over an
      // empty set is true.
      matchingItem = appInfoMapItems.Where(appInfo =>
         appInfo.ConfigFeatures.All(mapFeature =>
          IsFeatureMet(mapFeature, featuresToMatch))).FirstOrDefault();

      if (matchingItem != null)
      {
        return matchingItem;
      }

      Logger.LogError("No application info item matches the current A2L configuration features!");
      return null;
    }

    /// <summary>
    /// Appends the sub id to the id in decimal by scaling the id by 10, 100 or 1000 for a sub id
    /// below 10, below 100, or 100 and above. For example etkid 5 with etksubid 12 gives 5 * 100 +
    /// 12 = 512, and with etksubid 3 gives 53. Keys are matched in any casing, the last one seen
    /// wins, and an empty string is returned when no etkid is present.
    /// </summary>
    private string GetdmETKBaseID(Dictionary<string, string> ohiConfigFeatures)
    {
      uint baseID = 0;
      string etkIDValue = "";
      string etkSubIDValue = "";
      string returnValue = "";

      foreach (var ohiConfigFeature in ohiConfigFeatures)
      {
        if (ohiConfigFeature.Key.ToLower() == "etkid")
        {
          etkIDValue = ohiConfigFeature.Value;
        }
        if (ohiConfigFeature.Key.ToLower() == "etksubid")
        {
          etkSubIDValue = ohiConfigFeature.Value;
        }
      }
      if (etkIDValue != "")
      {
        uint DigitFactor = 10;
        if (Convert.ToInt32(etkSubIDValue) >= 100)
        {
          DigitFactor = 1000;
        }
        else if (Convert.ToInt32(etkSubIDValue) >= 10)
        {
          DigitFactor = 100;
        }
        baseID = Convert.ToUInt32(etkIDValue) * DigitFactor + Convert.ToUInt32(etkSubIDValue);
        returnValue = baseID.ToString();
      }
      return returnValue;
    }

    /// <summary>
    /// Returns the value of the last hardwadvid key in any casing, or an empty string when there is
    /// none.
    /// </summary>
    private string GetdmETKExtension(Dictionary<string, string> ohiConfigFeatures)
    {
      string extensionValue = "";

      foreach (var ohiConfigFeature in ohiConfigFeatures)
      {
        if (ohiConfigFeature.Key.ToLower() == "hardwadvid")
        {
          extensionValue = ohiConfigFeature.Value;
        }
      }
      return extensionValue;
    }

    private void LoadAppInfoMapItems(XmlDocument doc)
    {
      // Each MapEntry becomes one item; within an entry a repeated ConfigFeature key keeps its
      // first value.
      foreach (XmlNode mapEntryNode in doc.SelectNodes("XETKMapFile/MapEntries/MapEntry"))
      {
        AppInfoMapItem appInfoItem = new AppInfoMapItem();
        foreach (XmlNode configFeatureNode in mapEntryNode.SelectNodes("ConfigFeatures/ConfigFeature"))
        {
          string key = configFeatureNode.SelectSingleNode("Key").InnerText;
          string value = configFeatureNode.SelectSingleNode("Value").InnerText;
          if (!appInfoItem.ConfigFeatures.ContainsKey(key))
          {
            appInfoItem.ConfigFeatures.Add(key, value);
          }
        }
        XmlNode destinationNode = mapEntryNode.SelectSingleNode("Destination");
        // The destination directory is the folder of the shared DLL named in DorsavelShared,
        // combined with Path; the file name is FileName.Extension.
        string destPath = Path.Combine(Path.GetDirectoryName(EGAWrapperAccess.Instance.Access.GetSharedDllPathFromRegistry(destinationNode.SelectSingleNode("DorsavelShared").InnerText)), destinationNode.SelectSingleNode("Path").InnerText);
        string fileName = string.Format("{0}.{1}", destinationNode.SelectSingleNode("FileName").InnerText, destinationNode.SelectSingleNode("Extension").InnerText);
        appInfoItem.Destination = Path.Combine(destPath, fileName);
        XmlNode descriptionNode = mapEntryNode.SelectSingleNode("Description");
        // Description is optional; without the node the item's Description is left unset.
        if (descriptionNode != null)
        {
          appInfoItem.Description = descriptionNode.InnerText;
        }

        appInfoMapItems.Add(appInfoItem);
      }
      Logger.LogInfo("{0} application info items loaded.", appInfoMapItems.Count);
    }

    private void CheckVersion(XmlNode rootNode)
    {
      if (rootNode == null)
      {
        throw CreateErrorResultException(ErrorResult.ERR_UNEXPECTED, XETKStringTable.AppInfoInvalidFormat, null, AppInfoFile);
      }

      // Each header attribute is parsed with DorsavelVersion, so Cid "1" reads as V1.0.0, and a
      // Cid of "2" becomes V2.0.0, which is greater than V1.0.0 and is rejected.
      var mapCid = new DorsavelVersion(rootNode.Attributes.GetNamedItem("Cid").InnerText);
      if (mapCid > new DorsavelVersion(SUPPORTED_CID))
      {
        throw CreateErrorResultException(ErrorResult.ERR_CONFIG_INCONSISTENT, XETKStringTable.AppInfoInvalidCID, null, AppInfoFile, SUPPORTED_CID);
      }

      var mapStructureVersion = new DorsavelVersion(rootNode.Attributes.GetNamedItem("StructureVersion").InnerText);
      if (mapStructureVersion > new DorsavelVersion(SUPPORTED_STRUCTURE_VERSION))
      {
        throw CreateErrorResultException(ErrorResult.ERR_CONFIG_INCONSISTENT, XETKStringTable.AppInfoInvalidStructureVersion, null, AppInfoFile, SUPPORTED_STRUCTURE_VERSION);
      }

      var mapDataVersion = new DorsavelVersion(rootNode.Attributes.GetNamedItem("DataVersion").InnerText);
      if (mapDataVersion > new DorsavelVersion(SUPPORTED_DATA_VERSION))
      {
        throw CreateErrorResultException(ErrorResult.ERR_CONFIG_INCONSISTENT, XETKStringTable.AppInfoInvalidDataVersion, null, AppInfoFile, SUPPORTED_DATA_VERSION);
      }
    }

    /// <summary>
    /// Returns rather than throws, so callers write throw at the call site. errorMessage is a
    /// format string filled from args, here the map file path and sometimes the supported version,
    /// and the text is logged before the exception is built.
    /// </summary>
    private Exception CreateErrorResultException(ErrorResult result, string errorMessage, Exception innerException, params object[] args)
    {
      string message = string.Format(errorMessage, args);
      Logger.LogError(message);

      return new ErrorResultException(result, message, innerException);
    }

    private Dictionary<string, string> GetActiveFeatureToggles()
    {
      Dictionary<string, string> activeToggles = new Dictionary<string, string>();

      // Each enabled toggle is added with value "1", so a map entry can require a toggle by
      // listing its name as a ConfigFeature key with value 1. Disabled toggles are left out, so
      // such an entry cannot match.
      Action<string> addActiveToggle = (toggleName) =>
      {
        var featureToggleUtil = new FeatureToggle(toggleName);
        if (featureToggleUtil.Value)
        {
          activeToggles.Add(toggleName, "1");
        }
      };

      addActiveToggle("ETKSW_1993_BRXETKS4M");
      addActiveToggle("ETKSW_2524_MultipleLogicalECUForFETK");
      addActiveToggle("ETKSW_6151_FETKS11C");
      addActiveToggle("ETKUS_1420_XETKS16B");
      addActiveToggle("ETKUS_1428_XETKS16C");
      addActiveToggle("ETKUS_3239_FETKT6");
      addActiveToggle("ETKUS_4899_MEtkNxpSupport");

      return activeToggles;
    }
  }
}
