/*
 * Builds file and folder paths for the application. Temp and INI names are numbered and placed in
 * the native temp directory; the data exchange and device info files go in the native log
 * directory, and help and disclaimer paths go under the application directory. Numbered names
 * change on every call, while the other paths are found once and cached. RemoveAllTempFiles
 * deletes the numbered project and INI files, plus folders named after each project file, skipping
 * any single delete that fails.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace FunctionLibrary
{
  public class TempFiles
  {
    /// <summary> Default name for temporary project files </summary>
    public const string TEMP_FILE = "XCTTempProject{0}.xct";
    /// <summary> Default name for A2L temporary file </summary>
    public const string A2L_FILE = "A2LTempFile.a2l";
    /// <summary> Default name for configuration data sent to and received from driver</summary>
    public const string INI_FILE = "XCTA1bDriverParams{0}.ini";
    // help documentation folder
    public const string HELP_DIR = "Help";
    // disclaimer folder
    public const string DISCLAIMER_DIR = "Disclaimer";
    // disclaimer file name
    public const string DISCLAIMER_FILE = "disclaimer.htm";

    /// <summary> Default name for data exchange file to tc driver</summary>
    public const string DATA_EXCHANGE_FILE_UP = "XCTA1bDataExchangeUp.xml";
    /// <summary> Default name for data exchange file from driver</summary>
    public const string DATA_EXCHANGE_FILE_DOWN = "XCTA1bDataExchangeDown.xml";

    public const string DEVICE_INFO_FILE = "XCTDeviceInfo.xml";

    public const string APPLICATION_SETTINGS = "ApplicationSettings.xml";
    public const string NW_ADAPTER_SETTINGS = "NWAdapterSettings.xml";

    /// <summary>
    /// Start at zero and go up before formatting, so the first name is "XCTTempProject1.xct". The
    /// counts are not saved, so numbering starts over in each process.
    /// </summary>
    private static uint tempFileCount;
    private static uint iniFileCount;
    private static string dataExchangeFileUp;
    private static string dataExchangeFileDown;
    private static string deviceInfoFile;
    /// <summary>
    /// Has no default; it stays null until a caller sets it.
    /// </summary>
    private static string applicationSettingsFilePath;
    private static string applicationDir;
    private static string a2lTempFilePath;

    #region PROPERTIES

    public static string ApplicationSettingsFilePath
    {
      get { return applicationSettingsFilePath; }
      set { applicationSettingsFilePath = value; }
    }

    public static string ApplicationDirectory
    {
      get
      {
        // Found once, with its trailing separator removed.
        if (applicationDir == null)
        {
          applicationDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        }

        return applicationDir;
      }
    }

    public static string OnlineHelpFilePath
    {
      get { return Path.Combine(OnlineHelpDir, @"Default.htm"); }
    }

    public static string OnlineHelpDir
    {
      get
      {
        var path = HELP_DIR;
        // Only a language that maps to ja-JP picks the Japanese help; every other language,
        // including the default culture, uses the English help. Worked out again on each read,
        // which queries the native DLL.
        path = DorsavelGeneralDll.TranslateLanguage(DorsavelGeneralDll.GetApplicationLanguage()).Name == "ja-JP" 
          ? Path.Combine(path, "XCT_Help_JA") : Path.Combine(path, "XCT_Help_EN");
        var dir = Path.Combine(ApplicationDirectory, path);
        return dir;
      }
    }

    public static string DisclaimerDir
    {
      get { return Path.Combine(ApplicationDirectory, DISCLAIMER_DIR); }
    }

    public static string DisclaimerFilePath
    {
      get { return Path.Combine(DisclaimerDir, DISCLAIMER_FILE); }
    }
    #endregion

    public static String GetNewTempFilePath()
    {
      // Joined by plain string concatenation, not Path.Combine, so the file is inside the temp
      // folder only if the native path ends with a separator.
      return DorsavelGeneralDll.getDorsavelTempFilePath() + string.Format(TEMP_FILE, ++tempFileCount);
    }

    public static String GetA2LTempFilePath()
    {
      if (a2lTempFilePath == null)
      {
        // Found once and reused; unlike project and INI files, this name has no number.
        a2lTempFilePath = DorsavelGeneralDll.getDorsavelTempFilePath() + A2L_FILE;
      }
      return a2lTempFilePath;
    }

    public static String GetNewIniFilePath()
    {
      return DorsavelGeneralDll.getDorsavelTempFilePath() + string.Format(INI_FILE, ++iniFileCount);
    }

    public static String GetDataExchangeUpFilePath()
    {
      // Cached after the first call; an empty string is treated like null and built again.
      if (string.IsNullOrEmpty(dataExchangeFileUp))
      {
        // Comes from the log directory, not the temp directory.
        dataExchangeFileUp = DorsavelGeneralDll.getDorsavelLogFilePath() + DATA_EXCHANGE_FILE_UP;
      }
      return dataExchangeFileUp;
    }

    public static String GetDeviceInfoFilePath()
    {
      if (string.IsNullOrEmpty(deviceInfoFile))
      {
        deviceInfoFile = DorsavelGeneralDll.getDorsavelLogFilePath() + DEVICE_INFO_FILE;
      }
      return deviceInfoFile;
    }

    public static String GetDataExchangeDownFilePath()
    {
      if (string.IsNullOrEmpty(dataExchangeFileDown))
      {
        dataExchangeFileDown = DorsavelGeneralDll.getDorsavelLogFilePath() + DATA_EXCHANGE_FILE_DOWN;
      }
      return dataExchangeFileDown;
    }

    public static void RemoveAllTempFiles()
    {
      // Runs one delete and ignores any exception, so a locked file does not stop the cleanup. The
      // directory listings themselves are not guarded.
      Action<Action> saveDelete = delegate(Action action)
      {
        try
        {
          action();
        }
        catch (Exception)
        {
        }
      };


      // Cleanup TEMP_FILE files
      var files = Directory.GetFiles(DorsavelGeneralDll.getDorsavelTempFilePath(), string.Format(TEMP_FILE, "*"));
      // The pattern expands to "XCTTempProject*.xct" in the temp directory.
      foreach (var file in files)
      {
        // Also remove the directories that may contain resynced data
        saveDelete(() => File.Delete(file));

        var parentDir = Path.GetDirectoryName(file);
        var filename = Path.GetFileNameWithoutExtension(file);
        // Finds sibling folders whose names start with the file name without its extension, for
        // example "XCTTempProject3" and any folder beginning with it.
        var pattern = string.Format(@"{0}*", filename);
        var dirs = Directory.GetDirectories(parentDir, pattern);
        foreach (var dir in dirs)
        {
          saveDelete(() => Directory.Delete(dir, true));
        }
      }

      // Cleanup INI_FILE files
      files = Directory.GetFiles(DorsavelGeneralDll.getDorsavelTempFilePath(), string.Format(INI_FILE, "*"));
      // INI files matching "XCTA1bDriverParams*.ini" are deleted; no folders are removed for them.
      foreach (var file in files)
      {
        saveDelete(() => File.Delete(file));
      }
    }

  }
}
