/*
 * Runs the application inside the framework by overriding its lifecycle hooks. Initialization
 * registers services, copies template settings, sets the culture and starts online help. Startup
 * keeps the splash visible for at least one second, may show a disclaimer whose rejection kills
 * the process, and loads the network adapter settings that shutdown saves again.
 * m_SplashStartupTime links initialization to startup, and the user application folder holds the
 * templates, settings and adapter file. Exceptions passed to OnException appear in a modal dialog,
 * and framework logging goes to a log file.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;

using System.Globalization;

using Dorsavel.Base.UI.Framework.Help;
using System.IO;
using System.Resources;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.StandardDialogs;
using DORSAVEL.XCT.Resources;
using FunctionLibrary;
using Microsoft.Win32;

// This is the main framework class for the XCT application.
// Just put high level stuff in here and create support classes in
// client code if you need some code called from within the framework.

namespace DORSAVEL.XCT
{
  public class XCT : FrameworkApplication
  {
    DateTime m_SplashStartupTime;
    static Dorsavel.Base.UI.Framework.Help.HelpCore.IHelpCoreFacade ohCore;
    public XCT(string[] Args) : base(ApplicationContextProvider.Context, Args) 
    {
    }
    protected override void OnInitialize()
    {
      base.OnInitialize();
      // This timestamp is compared in OnStartup to enforce the minimum splash time.
      m_SplashStartupTime = DateTime.Now;

      // Registration comes before InitializeCulture, which looks up the resource service
      // registered here.
      RegisterService<Solrolin.Framework.Services.ResourceService.IResourceService>("Framework.Services.ResourceService");
      RegisterService<Solrolin.Framework.Services.StringUtilityService.IStringUtilityService>("Framework.Services.StringUtilityService");
      RegisterService<Solrolin.Framework.Services.PropertyService.IPropertyService>("Framework.Services.PropertyService");
      RegisterService<Solrolin.Framework.Services.FileUtilityService.IFileUtilityService>("Framework.Services.FileUtilityService");

      // The copy runs before the settings path below is set, so the path normally names an
      // existing file, and an existing user copy is kept.
      CopyTemplateFileToUserDirectory("WindowManager.properties.xml");
      CopyTemplateFileToUserDirectory("ApplicationSettings.xml");
			
			FunctionLibrary.TempFiles.ApplicationSettingsFilePath = Path.Combine(GetDirectory(FrameworkDirectory.UserApplication), "ApplicationSettings.xml");

      InitializeCulture();
      //Init the OnlineHelpCore
      ohCore = new Dorsavel.Base.UI.Framework.Help.HelpCore.FacadeEnvelope().SingletonInstance;
      // The facade is a singleton, so Init runs only if no earlier call has initialized it.
      if (!ohCore.IsInitialized)
      {
        ohCore.Init(new FunctionLibrary.XCTOnlineHelpAppInfo(), new FunctionLibrary.XCTOnlineHelpManager());
      }
    }

    protected override bool OnStartup()
    {
      bool startup = base.OnStartup();
      TimeSpan tempTimeSpan = DateTime.Now - m_SplashStartupTime;
      // For example, if 0.3 s passed since initialization, the thread sleeps 0.7 s. At 1 s or more
      // there is no wait.
      if (tempTimeSpan.TotalSeconds < 1)
      {
        Thread.Sleep(TimeSpan.FromSeconds(1) - tempTimeSpan);
      }

      IApplicationSettings appSettings = WorkspaceProxy.ApplicationSettings;

      if (CheckRegistryForDisclaimerDialog())
      {
        DisclaimerDialog disDial = new DisclaimerDialog();
        string language = DorsavelGeneralDll.GetApplicationLanguage();
        // A language that cannot be translated falls back to en-US, which also leads to English
        // below.
        CultureInfo ci = DorsavelGeneralDll.TranslateLanguage(language) ?? new CultureInfo("en-US");
        // Only these five culture names select a non-English disclaimer. Any other culture, such
        // as de-AT, gets English.
        if (ci.Name == "de-DE" || ci.Name == "de-CH")
        {
          disDial.Language = ELanguageType.DE;
        }
        else
          if (ci.Name == "fr-FR")
          {
            disDial.Language = ELanguageType.FR;
          }
          else
            if (ci.Name == "ja-JP")
            {
              disDial.Language = ELanguageType.JA;
            }
            else
              if (ci.Name == "zh-CN")
              {
                disDial.Language = ELanguageType.ZH;
              }
              else
              {
                disDial.Language = ELanguageType.EN;
              }
        disDial.DialogType = EApplicationDialogType.XCT;
        if (disDial.ShowDialog() != DialogResult.OK)
        {
          // Declining ends the process at once, so OnShutdown does not run and nothing is saved.
          Process.GetCurrentProcess().Kill();
        }
      }

      // This reads the same file that OnShutdown writes, so adapter settings carry over between
      // runs.
      NwAdapterManagerProxy.nwAdapterMgr.Deserialize(Path.Combine(GetDirectory(FrameworkDirectory.UserApplication), "NWAdapterSettings.xml"));

      // Success is reported whatever the base OnStartup result stored above was.
      return true;
    }

    /// <summary>
    /// Check the regsitry for an entry which causes the disclaimer dialog to be skipped on startup.
    /// </summary>
    /// <returns>true if the disclaimer needs to be shown, false otherwise</returns>
    private bool CheckRegistryForDisclaimerDialog()
    {
      //"CurrentUser" or "LocalMachine" is specified in ETK Installer
      RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\DORSAVEL\ETKTools\4.2");
      if (key != null) //key would be empty if ETK Packages installated for all users had been used
      {
        //Skip disclaimer dialog if set to true in registry
        object value = key.GetValue("ADS_All");
        // Any other value, or no ADS_All value at all, keeps the dialog. A value that cannot be
        // converted makes Convert throw.
        if (value != null && Convert.ToUInt32(value) == 1)
          return false;
      }

      return true;
    }

    /// <summary>
    /// Adapters are saved first, then settings are closed and temp files deleted, and the framework
    /// shuts down last.
    /// </summary>
    protected override void OnShutdown()
    {
      NwAdapterManagerProxy.nwAdapterMgr.Serialize(Path.Combine(GetDirectory(FrameworkDirectory.UserApplication), "NWAdapterSettings.xml"));

			IApplicationSettings appSettings = WorkspaceProxy.ApplicationSettings;			
			appSettings.Close();
			TempFiles.RemoveAllTempFiles();
			base.OnShutdown();
    }

    protected override void OnException(Exception exception)
    {
      Form dlg = new Solrolin.Framework.Base.ExceptionDialog(exception);
      dlg.ShowDialog();
    }

    protected override Solrolin.Framework.Core.Extensions.IPluginLoader OnCreatePluginLoader(Solrolin.Framework.Core.Extensions.IExtensionManager extensionManager, Solrolin.Framework.Core.Extensions.IExtensionPointTypeManager extensionPointTypeManager)
    {
      return new Solrolin.Framework.Core.Extensions.XmlPluginLoader(extensionManager, extensionPointTypeManager);
    }

    protected override ILogObserver OnCreateFrameworkLoggingObserver()
    {
      // The log is recreated after each restart and its timestamps are in UTC.
      return new LogFileObserver(Path.Combine(GetDirectory(FrameworkDirectory.LogFiles), "XCT.log"), LogFilePolicy.OverwriteAfterRestart, ObserverDepth.Deep, 1024, 16, LogTimePolicy.UTC);
    }

    /// <summary>
    /// Copies Base/Template/&lt;name&gt; into the user application folder only when the user has no
    /// copy and the template exists, so user edits are never overwritten. Any failure is written to
    /// the application log instead of stopping initialization.
    /// </summary>
    private void CopyTemplateFileToUserDirectory(string filename)
    {
      try
      {
        string sourceFilePath = Path.Combine(GetDirectory(FrameworkDirectory.Base), Path.Combine("Template", filename));
        string destinationFilePath = Path.Combine(GetDirectory(FrameworkDirectory.UserApplication), filename);

        if (!File.Exists(destinationFilePath) && File.Exists(sourceFilePath))
        {
          if (!System.IO.Directory.Exists(GetDirectory(FrameworkDirectory.UserApplication)))
          {
            System.IO.Directory.CreateDirectory(GetDirectory(FrameworkDirectory.UserApplication));
          }
          File.Copy(sourceFilePath, destinationFilePath, false);
        }
      }
      catch (Exception exception)
      {
        DefaultApplicationLog.AddEntry(filename + ": " + exception, MessageType.Error);
      }
    }
    private static void RegisterService<T>(string extension) where T : class
    {
      // Extensions without a node are skipped silently, so a missing service shows up only when
      // something fetches it.
      if (SAF.HasNode(extension))
      {
        SAF.GOT.Set<T>(extension);
      }
    }
    private static CultureInfo GetDorsavelCulture()
    {
      string language = DorsavelGeneralDll.GetApplicationLanguage();
      CultureInfo ci = DorsavelGeneralDll.TranslateLanguage(language);
      // An unknown language yields en-US instead of null.
      return ci ?? new CultureInfo("en-US");
    }
    /// <summary>
    ///   <para>
    /// initialisiert die aktuelle Kultur / UI-Kultur
    ///   </para>
    /// </summary>
    private void InitializeCulture()
    {
      // Formatting culture, UI culture and the resource service all get the same culture, so text
      // and number formats follow one language.
      System.Windows.Forms.Application.CurrentCulture = GetDorsavelCulture();
      Thread.CurrentThread.CurrentCulture = System.Windows.Forms.Application.CurrentCulture;
      Thread.CurrentThread.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
      SAF.GOT.Get<Solrolin.Framework.Services.ResourceService.IResourceService>().SetCultureInfo(System.Windows.Forms.Application.CurrentCulture.Name);
    }

    /// <summary>
    /// Log files and user documents share the folder of the log file path. That folder and the temp
    /// folder are created if missing.
    /// </summary>
    protected override void OnInitializeFrameworkDirectories()
    {
      string path = Path.GetDirectoryName(DorsavelGeneralDll.getDorsavelLogFilePath());
      if (!Directory.Exists(path)) Directory.CreateDirectory(path);
      SetDirectory(FrameworkDirectory.LogFiles, path);
      SetDirectory(FrameworkDirectory.UserDocuments, path);

      path = Path.GetDirectoryName(DorsavelGeneralDll.getDorsavelTempFilePath());
      if (!Directory.Exists(path)) Directory.CreateDirectory(path);
      SetDirectory(FrameworkDirectory.TemporaryFiles, path);
    }
  }
}
