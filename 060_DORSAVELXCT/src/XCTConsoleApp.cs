/*
 * Hosts the console application on the plugin framework. It sets up framework directories,
 * services, template files and culture. On startup it restores the launch directory, loads the
 * network adapter settings, parses the command line and runs the script through Launch with a
 * CommandWorker. On shutdown it saves the adapter settings, closes the application settings and
 * removes temp files. The launch directory is recorded only in OnInitialize, and relative script
 * paths are resolved against it, so OnInitialize has to run before OnStartup.
 */
using System;
using System.Diagnostics;
using System.IO;
using FunctionLibrary;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.FileUtilityService;
using Solrolin.Framework.Services.PropertyService;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.StringUtilityService;
using System.Globalization;
using System.Threading;
using DORSAVEL.XCT.BLC.Project;
using IronPython.Runtime.Types;
using System.Windows.Forms;
using DORSAVEL.XCT.BLW.Project;
using Microsoft.Scripting.Hosting;
using IronPython;
using IronPython.Hosting;
using IronPython.Modules;
using IronPython.Runtime.Exceptions;
using DORSAVEL.XCT;
using DORSAVEL.XCT.HAC.Project;
using DORSAVEL.XCT.APIObjects;

namespace DORSAVEL.XCT
{
    public class XCTConsoleApp : FrameworkApplication
    {
        #region Fields

        private DateTime m_SplashStartupTime;
        private string[] arguments;
        /// <summary>
        /// The working directory at process start, captured in OnInitialize before that directory
        /// is changed; relative script paths from the command line are resolved against it.
        /// </summary>
        private string _launchDirectory;
        #endregion

        #region Construction
        /// <summary>
        /// The base constructor gets a context built fresh by ApplicationContextProvider; the raw
        /// arguments are kept for the parser in OnStartup.
        /// </summary>
        public XCTConsoleApp(String[] Args) : base(ApplicationContextProvider.Context, Args)
        {
            arguments = Args;
        }

        #endregion

        #region Member Functions

        protected override string OnGetMainPluginDescriptionSource()
        {
            // The main plugin description is read from ConsoleFramework.xml in the start
            // directory.
            return Path.Combine(GetDirectory(FrameworkDirectory.Start), "ConsoleFramework.xml");
        }

        protected override void OnInitialize()
        {
            var asmLocation = AppDomain.CurrentDomain.BaseDirectory;


            // Switches to the executable's base directory, so relative paths used during framework
            // initialization resolve there, and keeps the previous directory as the launch
            // directory.
            _launchDirectory = SetWorkingDirectory(asmLocation);


            base.OnInitialize();

            m_SplashStartupTime = DateTime.Now;
            // Each service is registered only if its extension node exists; InitializeCulture
            // below needs the resource service to be registered by then.
            RegisterService<IResourceService>("Framework.Services.ResourceService");
            RegisterService<IStringUtilityService>("Framework.Services.StringUtilityService");
            RegisterService<IPropertyService>("Framework.Services.PropertyService");
            RegisterService<IFileUtilityService>("Framework.Services.FileUtilityService");

            // Copy the template files to the user's directory, if they do not already exist
            CopyTemplateFileToUserDirectory("WindowManager.properties.xml");
            CopyTemplateFileToUserDirectory("ApplicationSettings.xml");
            // Application settings are read from the user's copy in application data, which the
            // template copy above creates when it is missing.
            TempFiles.ApplicationSettingsFilePath = Path.Combine(GetDirectory(FrameworkDirectory.ApplicationData), "ApplicationSettings.xml");

            InitializeCulture();
        }


        // ----------------------------------------------------------------

        private string SetWorkingDirectory(string workingDir)
        {
            string oldWorkingDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = workingDir;
            return oldWorkingDirectory;
        }

        // ----------------------------------------------------------------

        protected override bool OnStartup()
        {
            base.OnStartup();

            // Restores the directory the process was started in, so relative paths from the
            // command line resolve against it again.
            SetWorkingDirectory(_launchDirectory);

            // Reading the property creates the application settings instance now, so creation
            // errors surface here before the script runs.
            IApplicationSettings appSettings = WorkspaceProxy.ApplicationSettings;

            // Network adapter settings are loaded from NWAdapterSettings.xml in application data
            // and written back to the same file in OnShutdown.
            NwAdapterManagerProxy.nwAdapterMgr.Deserialize(System.IO.Path.Combine(GetDirectory(FrameworkDirectory.ApplicationData), "NWAdapterSettings.xml"));

            bool result = false;
            try
            {
                var commandLineParser = new CommandLineParser(arguments);
                // Initialize throws CommandLineException for an empty command line, and the catch
                // below turns it into the reported error.
                commandLineParser.Initialize();

                // Determine the directory of the python script
                var scriptEnvironment = new RuntimeScriptEnvironment(commandLineParser, _launchDirectory);

                CommandWorker worker = new CommandWorker(scriptEnvironment);
                var launcher = new Launch();
                launcher.LaunchScript(commandLineParser, worker);
                result = true;
            }
            catch (Exception e1)
            {
                // Any failure, including parse errors and exceptions from the script, is printed
                // in red and rethrown as an ApplicationException carrying the same text.
                var errorMessage = $"An error occurred: {e1.Message}";
                ConsoleLogging.WriteLine("{0}", ConsoleLoggingType.Error, errorMessage);
                throw new ApplicationException(errorMessage);
            }

            // result is true only when LaunchScript returned normally; a script ending with
            // sys.exit leaves the process before this point.
            if (result)
            {
                ConsoleLogging.WriteLine();
                ConsoleLogging.WriteLine("Processed script successfully.", ConsoleLoggingType.Info);
            }
            return true;
        }
        [Conditional("DEBUG")]
        private void PrintException(System.Exception ex)
        {
            ConsoleLogging.WriteLine(ex.StackTrace, ConsoleLoggingType.Warning);
        }

        // ----------------------------------------------------------------


        protected override void OnShutdown()
        {
            NwAdapterManagerProxy.nwAdapterMgr.Serialize(System.IO.Path.Combine(GetDirectory(FrameworkDirectory.ApplicationData), "NWAdapterSettings.xml"));
            // Closes the application settings instance created lazily through WorkspaceProxy.
            WorkspaceProxy.ApplicationSettings.Close();

            //Remove all temp files
            TempFiles.RemoveAllTempFiles();

            base.OnShutdown();
        }


        // ----------------------------------------------------------------

        protected override void OnException(Exception exception)
        {
            // The exception's ToString, including its stack trace, goes to standard output, and
            // the exit code is set to 1.
            System.Console.WriteLine("Exception: " + exception);
            Environment.ExitCode = 1;
        }

        // ----------------------------------------------------------------

        protected override IPluginLoader OnCreatePluginLoader(IExtensionManager extensionManager, IExtensionPointTypeManager extensionPointTypeManager)
        {
            return new XmlPluginLoader(extensionManager, extensionPointTypeManager);
        }

        //----------------------------------------------------------------
        protected override ILogObserver OnCreateFrameworkLoggingObserver()
        {
            // Framework log entries go to XCT.log in the application log directory set in
            // OnInitializeFrameworkDirectories.
            return new LogFileObserver(Path.Combine(GetDirectory(FrameworkDirectory.ApplicationLog), "XCT.log"), LogFilePolicy.Default);
        }

        // ----------------------------------------------------------------

        private void CopyTemplateFileToUserDirectory(string filename)
        {
            try
            {
                // Templates live in the Template subfolder of the start directory, for example
                // Template\ApplicationSettings.xml, and are copied under the same file name into
                // application data.
                string templateFile = Path.Combine(GetDirectory(FrameworkDirectory.Start), Path.Combine("Template", filename));
                string usersFile = Path.Combine(GetDirectory(FrameworkDirectory.ApplicationData), filename);

                // An existing user file is never overwritten and a missing template is silently
                // skipped; the data directory is created on demand.
                if (!File.Exists(usersFile) && File.Exists(templateFile))
                {
                    if (!Directory.Exists(GetDirectory(FrameworkDirectory.ApplicationData)))
                    {
                        Directory.CreateDirectory(GetDirectory(FrameworkDirectory.ApplicationData));
                    }

                    File.Copy(templateFile, usersFile,false);
                }
            }
            catch (Exception e)
            {
                // Copy failures are only logged at Info level, so initialization continues without
                // the file.
                DefaultApplicationLog.AddEntry(filename + ": " + e, MessageType.Info);
            }
        }

        // ----------------------------------------------------------------

        private static void RegisterService<T>(string extension) where T : class
        {
            // A missing extension node leaves the service unregistered without any error.
            if (SAF.HasNode(extension))
            {
                SAF.GOT.Set<T>(extension);
            }
        }
        
        // ----------------------------------------------------------------

        private static CultureInfo GetDorsavelCulture()
        {
            string cultureStr = DorsavelGeneralDll.GetApplicationLanguage();
            CultureInfo culture = DorsavelGeneralDll.TranslateLanguage(cultureStr);
            // Falls back to en-US when the language setting cannot be translated to a culture.
            return culture != null ? culture : new CultureInfo("en-US");
        }

        // ----------------------------------------------------------------
 
        private void InitializeCulture()
        {

            // The same culture is applied to the application, to the current thread's formatting
            // and UI cultures, and to the resource service, replacing the en-US culture set in
            // EntryPoint.Main.
            System.Windows.Forms.Application.CurrentCulture = GetDorsavelCulture();

            Thread.CurrentThread.CurrentCulture = System.Windows.Forms.Application.CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;

            SAF.GOT.Get<IResourceService>().SetCultureInfo(System.Windows.Forms.Application.CurrentCulture.Name);
        }

        // ----------------------------------------------------------------

        protected override void OnInitializeFrameworkDirectories()
        {
            // The application and framework logs share the directory of the configured log file
            // path, and the temp directory comes from the configured temp file path.
            // CreateDirectory also creates any missing parent directories.
            string dir = Path.GetDirectoryName(DorsavelGeneralDll.getDorsavelLogFilePath());
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir); //create directory if it doesn't exist!
            }
            SetDirectory(FrameworkDirectory.ApplicationLog, dir);
            SetDirectory(FrameworkDirectory.FrameworkLog, dir);

            dir = Path.GetDirectoryName(DorsavelGeneralDll.getDorsavelTempFilePath());
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir); //create directory if it doesn't exist!
            }
            SetDirectory(FrameworkDirectory.ApplicationTemp, dir);
        }

        #endregion
    }

    /// <summary>
    /// Builds a new framework application context, with fixed name strings and a fixed version, on
    /// every access.
    /// </summary>
    class ApplicationContextProvider
    {
        public static FrameworkApplicationContext Context
        {
            get
            {
                FrameworkApplicationContext ctx = new FrameworkApplicationContext("XCT", "DORSAVEL");
                ctx.Version = "0.1.0";
                return ctx;
            }
        }
    }
}
