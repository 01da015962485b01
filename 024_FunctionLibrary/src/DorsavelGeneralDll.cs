/*
 * Wraps exports of a native DLL that return the log, temp and shared-file directories, the
 * application language and the application's registry key name. Every public accessor first calls
 * RegisterApplication(APP_NAME), which registers with the native DLL and then with a COM
 * registration helper; a static flag stops any further registration once that succeeds. Pointers
 * returned by the DLL are read as ANSI strings. Language names from the DLL are turned into
 * cultures through cultureMapping. GetDriversAndToolsVersion combines the native registry key name
 * with a read of the local machine registry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace FunctionLibrary
{
  public class DorsavelGeneralDll
  {
    #region CONSTANTS

    /// <summary>
    /// Name under which every accessor in this class registers before it calls into the native DLL.
    /// </summary>
    public const String APP_NAME = "XCT";

    private const String DORSAVEL_GENERAL_DLL = "DorsavelGeneral143.dll";

    #endregion

    #region DLL INCLUDES
    [DllImport("Ole32.dll")]
    private static extern void CoFreeUnusedLibraries();

    [DllImport(DORSAVEL_GENERAL_DLL, EntryPoint = "getDORSAVELLogFilePath", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr _getDorsavelLogFilePath();
    [DllImport(DORSAVEL_GENERAL_DLL, EntryPoint = "getDORSAVELTempFilePath", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr _getDorsavelTempFilePath();
    /// <summary>
    /// Takes a DLL file name; getDorsavelSharedFilePath passes an empty string.
    /// </summary>
    [DllImport(DORSAVEL_GENERAL_DLL, EntryPoint = "GetSharedDllPathFromRegistry", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr _getDorsavelSharedFilePath(String dllFileName);

    [DllImport(DORSAVEL_GENERAL_DLL, EntryPoint = "RegisterApp", CallingConvention = CallingConvention.Cdecl)]
    private static extern void nativeRegisterApplication(String applicationName, String applicationPath);

    /// <summary>
    /// The native side writes into the caller's buffer; maxLength is that buffer's capacity, 100 in
    /// GetApplicationLanguage.
    /// </summary>
    [DllImport(DORSAVEL_GENERAL_DLL, EntryPoint = "GetLanguageForApp", CallingConvention = CallingConvention.Cdecl)]
    private static extern void getLanguageForApp(StringBuilder language, uint maxLength);

    [DllImport(DORSAVEL_GENERAL_DLL, EntryPoint = "SetLanguageForApp", CallingConvention = CallingConvention.Cdecl)]
    private static extern void setLanguageForApp(String language);

    [DllImport(DORSAVEL_GENERAL_DLL, EntryPoint = "GetAppRegKeyName", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr _getAppRegKeyName();


    #endregion

    #region STATIC FIELDS
    /// <summary>
    /// Set only after both the native and the COM registration return; if either throws, it stays
    /// false and the next accessor call tries again.
    /// </summary>
    private static bool registered;

    /// <summary>
    /// Keys are culture names and values are the language names used by the native DLL;
    /// TranslateLanguage searches by value.
    /// </summary>
    private static readonly Dictionary<String, String> cultureMapping;

    // init static fields
    static DorsavelGeneralDll()
    {
      cultureMapping = new Dictionary<string, string>();
      cultureMapping.Add("en-US", "EnglishUS");
      cultureMapping.Add("de-DE", "German");
      cultureMapping.Add("fr-FR", "French");
      cultureMapping.Add("ja-JP", "Japanese");
      cultureMapping.Add("ko-KR", "Korean");
      cultureMapping.Add("zh-CN", "Chinese");
      cultureMapping.Add("de-CH", "CLL");
    }

    /// <summary>
    /// Holds the COM helper created during registration for as long as the process runs.
    /// </summary>
    private static Interop.Asap1bAccess.IRegistrationHelper registrationHelper;

    #endregion

    #region PROPERTIES
    /// <summary>
    /// Returns the same dictionary instance, so entries a caller adds are also seen by
    /// TranslateLanguage.
    /// </summary>
    public static Dictionary<String, String> CultureMapping { get { return cultureMapping; } }
    #endregion

    #region PUBLIC METHODS

    public static String getDorsavelLogFilePath()
    {
      RegisterApplication(APP_NAME);
      return Marshal.PtrToStringAnsi(_getDorsavelLogFilePath());
    }

    public static String getDorsavelTempFilePath()
    {
      RegisterApplication(APP_NAME);
      return Marshal.PtrToStringAnsi(_getDorsavelTempFilePath());
    }
    public static String getDorsavelSharedFilePath()
    {
      RegisterApplication(APP_NAME);
      return Marshal.PtrToStringAnsi(_getDorsavelSharedFilePath(""));
    }

    public static void RegisterApplication(String appName)
    {
      // The trailing separator is removed, so a base directory ending in a backslash is passed
      // without it.
      var applicationDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

      RegisterApplication(appName, applicationDir);
    }

    public static void RegisterApplication(String appName, String appPath)
    {
      // Only the first call that succeeds has any effect; later calls with another name or path
      // are ignored.
      if (registered)
      {
        return;
      }

      // Native registration runs before the COM helper is created.
      nativeRegisterApplication(appName, appPath);

      registrationHelper = new Interop.Asap1bAccess.RegistrationHelperClass();
      registrationHelper.RegisterApplication(appName);
      registered = true;
    }


    public static String GetApplicationLanguage()
    {
      RegisterApplication(APP_NAME);
      var builder = new StringBuilder(100);
      getLanguageForApp(builder, 100);

      return builder.ToString();
    }
    public static void SetApplicationLanguage(String language)
    {
      RegisterApplication(APP_NAME);
      setLanguageForApp(language);
    }
    
    public static String GetAppRegKeyName()
    {
      RegisterApplication(APP_NAME);
      return Marshal.PtrToStringAnsi(_getAppRegKeyName());
    }
    
    /// <summary>
    /// Exact, case-sensitive match on the mapped value, so "Japanese" gives ja-JP. A null language
    /// throws inside the try and is swallowed, as is any failure creating the CultureInfo.
    /// </summary>
    public static CultureInfo TranslateLanguage(String language)
    {
      RegisterApplication(APP_NAME);
      try
      {
        foreach (var item in cultureMapping)
        {
          if (language.Equals(item.Value))
          {
            return new CultureInfo(item.Key);
          }
        }
      }
      catch (Exception)
      {
      }

      // Returned when nothing matches; ResourceInfoProvider sets this default to fi-FI.
      return ResourceInfoProvider.DefaultCulture;
    }

    public static CultureInfo CurrentCultureInfo
    {
      // Not cached: each read queries the native DLL again.
      get { return TranslateLanguage(GetApplicationLanguage()); }
    }

    public static String GetDriversAndToolsVersion()
    {
      String version = null;

      String appRegKey = GetAppRegKeyName();

      RegistryKey hklm = Registry.LocalMachine;
      RegistryKey registryKey = hklm.OpenSubKey(appRegKey);

      if (registryKey == null)
      {
        // Fallback used when the native key name does not exist: SOFTWARE\DORSAVEL\ETKTools\4.5.
        // The null-conditional chain gives null if any level is missing.
        registryKey = hklm.OpenSubKey("SOFTWARE")?.OpenSubKey("DORSAVEL")?.OpenSubKey("ETKTools");
        if (registryKey != null)
        {
          registryKey = registryKey.OpenSubKey("4.5");
        }

      }
      if (registryKey != null)
      {
        // Null when the ProductLabel value is absent; a value that is not a string makes the cast
        // throw.
        version = (string)registryKey.GetValue("ProductLabel");
      }

      return version;
    }
    #endregion
  }
}
