using Dorsavel.HWConfiguration.Framework;
using System.Collections.Generic;
using System.Xml;

namespace Dorsavel.ETKDevice
{
  /// <summary>
  /// Helper class which handles the backup and retrieval of the application info in a unified way
  /// </summary>
  public class AppInfoDataModelBackup
  {
    readonly IConsistentConfig _configManager;
    private Dictionary<string, string> _backupData;

    /// <summary>
    /// Public constructor to initialize backup data.
    /// </summary>
    /// <param name="configManager"></param>
    public AppInfoDataModelBackup(IConsistentConfig configManager)
    {
      _configManager = configManager;
      RetrieveBackupData();
    }

    /// <summary>
    /// Retrieves the backup data from the current XETK data model.
    /// </summary>
    private void RetrieveBackupData()
    {
      // The snapshot is taken at construction, so values from the model present then can be
      // reapplied after the model is replaced. An empty model gives an empty backup, and
      // BackupHwcData then does nothing.
      _backupData = new Dictionary<string, string>();
      string appInfo = _configManager.GetDataModel(AppInfoItem.DataModelRootName);
      if (string.IsNullOrWhiteSpace(appInfo))
      {
        return;
      }
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(appInfo);
      foreach (XmlNode configPairKey in doc.SelectNodes(AppInfoItem.XPathAppDataKey))
      {
        string key = configPairKey.InnerText;
        string value = doc.SelectSingleNode(string.Format(AppInfoItem.XPathAppDataFeatureValue, key)).InnerText;
        // A repeated key throws here, and a key without a matching value node throws before it.
        _backupData.Add(key, value);
      }
    }

    /// <summary>
    /// Adapt the new XETK data model with the old given
    /// </summary>
    /// <param name="schema"></param>
    /// <param name="dependencyController"></param>
    public void BackupHwcData(string schema, IDependencyController dependencyController)
    {
      if (_backupData.Count == 0)
      {
        return;
      }
      string appInfo = _configManager.GetDataModel(AppInfoItem.DataModelRootName);
      if (string.IsNullOrWhiteSpace(appInfo))
      {
        return;
      }
      XmlDocument newAppInfoDataModel = new XmlDocument();
      newAppInfoDataModel.LoadXml(appInfo);
      // Only keys still present in the new model are restored. Keys that no longer exist are
      // dropped, and new keys keep their new values.
      foreach (KeyValuePair<string, string> item in _backupData)
      {
        XmlNode nodeValue = newAppInfoDataModel.SelectSingleNode(string.Format(AppInfoItem.XPathAppDataFeatureValue, item.Key));
        if (nodeValue != null)
        {
          nodeValue.InnerText = item.Value;
        }
      }
      // Written back whenever a backup and a model exist, even if no value changed.
      _configManager.SetDataModel(newAppInfoDataModel.OuterXml, schema, dependencyController);
    }
  }
}
