/*
 * Fills a key/value dictionary from one section of an INI file under the shared file path, and
 * adds default settings. File values overwrite existing keys while defaults only fill gaps, so
 * file values win whichever call runs first.
 */
using System.Collections.Generic;
using Dorsavel.ETKDevice.ThirdParty;

namespace Dorsavel.ETKDevice
{
  public static class DeviceIniFileHandler
  {
    /// <summary>
    /// Returns false and leaves iniData unchanged when the file cannot be read; relativeIniPath is
    /// appended to the shared path as plain text.
    /// </summary>
    public static bool SetIniFileContent(Dictionary<string, string> iniData, string relativeIniPath, string iniSection)
    {
      var ini = IniFileReader.ReadIniFromFile(EGAWrapperAccess.Instance.Access.GetDORSAVELSharedFilePath() + relativeIniPath);
      if (ini != null)
      {
        // Some of the settings are case sensitve. Hence only original keys can be used.
        foreach(var key in ini.GetKeys(iniSection))
        {
          var value = ini.GetValue(iniSection, key);
          SetIniValue(iniData, key, value, true);
        }

        return true;
      }
      return false;
    }

    public static void SetIniValue(Dictionary<string, string> ini, string key, string value, bool overwrite)
    {
      if (ini.ContainsKey(key))
      {
        if (overwrite)
        {
          ini[key] = value;
        }
      }
      else
      {
        ini.Add(key, value);
      }
    }

    public static void SetDefaultValues(Dictionary<string, string> iniData)
    {
      SetIniValue(iniData, "PRODUCER_THREAD_PRIORITY", "0", false);
      SetIniValue(iniData, "BUFFER_SIZE_TCP", "10", false);
    }
  }
}
