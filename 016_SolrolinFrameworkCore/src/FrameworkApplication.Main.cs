using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Xml;

using Solrolin.Framework.Core.Assemblies;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Extensions.PluginLoader;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.Framework.Core {
	/// <summary>
	/// The application of the framework (one per process at a time). Run goes through the states
	/// Initialize (OnInitialize: the main plug-in description, the splash screen at
	/// "Application.SplashScreen", SearchPlugins: the *.plugin.xml files in the locations of the
	/// app.config section "SearchPath" (SearchPathConfigurationHandler), else in the application
	/// root directory, LoadPlugins), Autostart (the IAutostartCommand/ICommand objects under
	/// "Application.Autostart"), Startup (OnStartup) and Run (the IEntryPointCommand or ICommand at
	/// "Application.EntryPoint"), then shuts down. Quit asks the ApplicationShutdownRequestEvent
	/// subscribers and the shutdown handler first.
	/// </summary>
	public abstract class FrameworkApplication {
		/// <summary>
		/// The start-up states; the second group marks the progress a splash screen shows.
		/// </summary>
		public enum State {
			Uninitialized,
			Initialize,
			SearchPlugins,
			LoadPlugins,
			Autostart,
			Startup,
			Run,
			InitializeStart,
			InitializeDone,
			LoadPluginsDone,
			LoadLayoutDone,
			ShowShellDone,
		}

		/// <summary>The log service of the framework log (DefaultApplicationLog writes there).</summary>
		internal const string c_logServiceId = "Solrolin.Framework.Core.Logging";
		/// <summary>The app.config section (SearchPathConfigurationHandler) with the plug-in search paths.</summary>
		private const string SearchPathSectionName = "SearchPath";
		private const string SplashScreenPath = "Application.SplashScreen";
		private const string AutostartPath = "Application.Autostart";
		private const string EntryPointPath = "Application.EntryPoint";

		internal static FrameworkApplication s_instance;

		internal IAssemblyResolver m_assemblyResolver;
		internal IFrameworkApplicationShutdownHandler m_shutdownHandler;
		internal FrameworkApplicationContext m_applicationContext;
		internal FrameworkDirectoryInfo m_directoryInfo;
		internal string[] m_commandLineArgs;
		internal ILogManager m_loggingManager;
		internal IExtensionManager m_extensionManager;
		internal IExtensionPointTypeManager m_extensionPointTypeManager;
		internal IPluginLoader m_pluginLoader;
		internal StringCollection m_pluginSearchLocations;

		private FrameworkApplicationState m_state = FrameworkApplicationState.Uninitialized;
		private ISplashScreen m_splashScreen;
		private ILogObserver m_frameworkLogObserver;
		private bool m_isDown;

		public event ApplicationDownEventHandler ApplicationDownEvent;
		public event ApplicationShutdownEventHandler ApplicationShutdownEvent;
		public event ApplicationShutdownRequestEventHandler ApplicationShutdownRequestEvent;
		public event ApplicationStateChangedEventHandler ApplicationStateChangedEvent;
		public event ApplicationStateProgressChangedEventHandler ApplicationStateProgressChangedEvent;

		/// <exception cref="ApplicationSingletonException">Thrown if another application is running.</exception>
		protected FrameworkApplication(FrameworkApplicationContext context, string[] args) {
			if (s_instance != null && !s_instance.m_isDown) {
				throw new ApplicationSingletonException("Only one framework application may exist at a time.");
			}
			Check.EnsureNotNull(context, "Application context required!");
			s_instance = this;
			SAF.GOT.Initialize();

			m_applicationContext = context;
			m_commandLineArgs = args ?? new string[0];
			m_loggingManager = LogManager.Inst;
			m_loggingManager.AddService(c_logServiceId);
			m_directoryInfo = new FrameworkDirectoryInfo(context);
			m_assemblyResolver = new AssemblyResolver();
			m_shutdownHandler = new FrameworkApplicationDefaultShutdownHandler();
			m_extensionManager = new ExtensionManager();
			m_extensionPointTypeManager = new ExtensionPointTypeManager();
		}

		/// <summary>The running application (the last one created).</summary>
		public static FrameworkApplication Instance {
			get { return s_instance; }
		}

		public string ApplicationName {
			get { return m_applicationContext.Name; }
		}

		public IExtensionManager GetExtensionManager() {
			return m_extensionManager;
		}

		public ILogManager GetLoggingManager() {
			return m_loggingManager;
		}

		public string GetLogServiceId() {
			return c_logServiceId;
		}

		public IAssemblyResolver GetAssemblyResolver() {
			return m_assemblyResolver;
		}

		/// <exception cref="System.Collections.Generic.KeyNotFoundException"></exception>
		public string GetDirectory(FrameworkDirectory directory) {
			return m_directoryInfo[directory];
		}

		protected void SetDirectory(FrameworkDirectory directory, string path) {
			m_directoryInfo[directory] = path;
		}

		public void Run() {
			Run(RunMode.Application);
		}

		/// <summary>
		/// Runs the application and shuts it down when the entry point returns. An exception goes
		/// to the log and to OnException, so does one a window leaves in the message loop (a menu
		/// command's), after which the loop goes on.
		/// </summary>
		public void Run(RunMode runMode) {
			System.Windows.Forms.Application.ThreadException += OnThreadException;
			try {
				OnInitializeFrameworkDirectories();
				m_frameworkLogObserver = OnCreateFrameworkLoggingObserver();
				if (m_frameworkLogObserver != null) {
					m_loggingManager.AddObserver(c_logServiceId, m_frameworkLogObserver);
				}
				DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "Starting {0} {1} ({2}) ...", m_applicationContext.Name, m_applicationContext.Version, m_applicationContext.Vendor), MessageType.Info);
				m_pluginLoader = OnCreatePluginLoader(m_extensionManager, m_extensionPointTypeManager);

				ChangeState(FrameworkApplicationState.Initialize);
				OnInitialize();

				ChangeState(FrameworkApplicationState.Autostart);
				bool cancelled = RunAutostartCommands();
				RaiseStateChanged(State.LoadLayoutDone);

				if (!cancelled) {
					ChangeState(FrameworkApplicationState.Startup);
					bool started = OnStartup();
					RaiseStateChanged(State.ShowShellDone);

					if (started) {
						RaiseStateChanged(State.InitializeDone);
						ChangeState(FrameworkApplicationState.Run);
						RunEntryPoint(runMode);
					}
				}
			} catch (Exception exception) {
				DefaultApplicationLog.AddEntry(exception);
				CloseSplashScreen();
				OnException(exception);
			} finally {
				System.Windows.Forms.Application.ThreadException -= OnThreadException;
				if (!m_isDown) {
					try {
						Shutdown();
					} catch (Exception exception) {
						DefaultApplicationLog.AddEntry(exception);
					}
				}
			}
		}

		/// <summary>
		/// Requests the shutdown: the request event subscribers may reject it, the handler decides.
		/// Returns false (the application stays up) if the shutdown was rejected.
		/// </summary>
		public bool Quit() {
			if (m_isDown) {
				return true;
			}
			FrameworkApplicationShutdownContext context = new FrameworkApplicationShutdownContext();
			if (ApplicationShutdownRequestEvent != null) {
				ApplicationShutdownRequestEvent(context);
			}
			if (!m_shutdownHandler.Handle(context)) {
				DefaultApplicationLog.AddEntry("Shutdown rejected.", MessageType.Info);
				return false;
			}
			Shutdown();
			return true;
		}

		public void CloseSplashScreen() {
			if (m_splashScreen != null) {
				ISplashScreen splashScreen = m_splashScreen;
				m_splashScreen = null;
				splashScreen.CloseWindow();
			}
		}

		#region Hooks
		/// <summary>
		/// Loads the main plug-in description, shows the splash screen, then searches and loads
		/// the plug-in descriptions. Subclasses call this first and use the extension tree after it.
		/// </summary>
		protected virtual void OnInitialize() {
			RaiseStateChanged(State.InitializeStart);
			string mainDescription = OnGetMainPluginDescriptionSource();
			m_pluginLoader.Load(mainDescription, new PluginLoadingYield());
			ShowSplashScreen();

			ChangeState(FrameworkApplicationState.SearchPlugins);
			m_pluginSearchLocations = GetPluginSearchLocations();
			StringCollection descriptions = new XmlPluginSearcher().SearchForPlugins(m_pluginSearchLocations, mainDescription, RaiseProgressChanged);

			ChangeState(FrameworkApplicationState.LoadPlugins);
			new PluginLoadingManager(m_pluginLoader).LoadPlugins(descriptions, RaiseProgressChanged);
			RaiseStateChanged(State.LoadPluginsDone);
		}

		/// <summary>Returns false to end the application without running the entry point.</summary>
		protected virtual bool OnStartup() {
			return true;
		}

		protected virtual void OnShutdown() {
		}

		protected virtual void OnException(Exception exception) {
		}

		protected abstract IPluginLoader OnCreatePluginLoader(IExtensionManager extensionManager, IExtensionPointTypeManager extensionPointTypeManager);

		/// <summary>The observer that writes the framework log; none by default.</summary>
		protected virtual ILogObserver OnCreateFrameworkLoggingObserver() {
			return null;
		}

		/// <summary>Sets application specific directories (SetDirectory) before anything else runs.</summary>
		protected virtual void OnInitializeFrameworkDirectories() {
		}

		/// <summary>The main plug-in description: Framework.xml in the start directory.</summary>
		protected virtual string OnGetMainPluginDescriptionSource() {
			return Path.Combine(GetDirectory(FrameworkDirectory.Start), "Framework.xml");
		}
		#endregion

		#region Implementation
		private void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) {
			DefaultApplicationLog.AddEntry(e.Exception);
			OnException(e.Exception);
		}

		private void ChangeState(FrameworkApplicationState state) {
			if (!state.IsValid(this)) {
				throw new FrameworkException("Invalid application state.", string.Format(CultureInfo.InvariantCulture, "The application is not set up for the state '{0}'.", state.State), "Check the OnCreate... overrides of the application class.");
			}
			m_state = state;
			DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "Application state '{0}'.", state.State), MessageType.Debug);
			RaiseStateChanged(state.State);
		}

		private void RaiseStateChanged(State state) {
			if (ApplicationStateChangedEvent != null) {
				ApplicationStateChangedEvent(state);
			}
		}

		private void RaiseProgressChanged(int steps, int position) {
			if (ApplicationStateProgressChangedEvent != null) {
				ApplicationStateProgressChangedEvent(steps, position);
			}
		}

		private void ShowSplashScreen() {
			if (m_extensionManager.HasNode(SplashScreenPath)) {
				m_splashScreen = m_extensionManager.GetNode(SplashScreenPath).CreateInstance(ErrorPolicy.OnErrorResume) as ISplashScreen;
				if (m_splashScreen != null) {
					m_splashScreen.ShowWindow();
				}
			}
		}

		/// <summary>
		/// The locations of the app.config section, else the application root directory.
		/// </summary>
		private static StringCollection GetPluginSearchLocations() {
			StringCollection locations = ConfigurationManager.GetSection(SearchPathSectionName) as StringCollection;
			if (locations == null) {
				XmlDocument document = new XmlDocument();
				locations = (StringCollection)new SearchPathConfigurationHandler().Create(null, null, document.CreateElement(SearchPathSectionName));
			}
			return locations;
		}

		/// <summary>
		/// Runs the autostart commands in their order; returns true if one cancelled the start.
		/// </summary>
		private bool RunAutostartCommands() {
			if (!m_extensionManager.HasNode(AutostartPath)) {
				return false;
			}
			AutostartCommandArgs args = new AutostartCommandArgs();
			m_extensionManager.GetNode(AutostartPath).CreateInstances(null, CreationPolicy.Flat, delegate(object parent, object command) {
				if (args.IsCancelled()) {
					return;
				}
				if (command is IAutostartCommand) {
					((IAutostartCommand)command).Run(args);
				} else if (command is ICommand) {
					((ICommand)command).Run();
				}
			});
			if (args.IsCancelled()) {
				DefaultApplicationLog.AddEntry("Start cancelled by an autostart command.", MessageType.Info);
			}
			return args.IsCancelled();
		}

		private void RunEntryPoint(RunMode runMode) {
			if (!m_extensionManager.HasNode(EntryPointPath)) {
				CloseSplashScreen();
				return;
			}
			object command = m_extensionManager.GetNode(EntryPointPath).CreateInstance(ErrorPolicy.OnErrorThrow);
			if (command is IEntryPointCommand) {
				((IEntryPointCommand)command).Run(runMode);
			} else if (command is ICommand) {
				((ICommand)command).Run();
			} else {
				throw new FrameworkException("No entry point command.", string.Format(CultureInfo.InvariantCulture, "The object at '{0}' is neither an IEntryPointCommand nor an ICommand.", EntryPointPath), "Revise the plugin configuration.");
			}
			CloseSplashScreen();
		}

		/// <summary>
		/// ApplicationShutdownEvent, OnShutdown, ApplicationDownEvent, then the framework log and
		/// the global object table are closed.
		/// </summary>
		private void Shutdown() {
			m_isDown = true;
			try {
				CloseSplashScreen();
				if (ApplicationShutdownEvent != null) {
					ApplicationShutdownEvent();
				}
				OnShutdown();
				if (ApplicationDownEvent != null) {
					ApplicationDownEvent();
				}
				DefaultApplicationLog.AddEntry("Application down.", MessageType.Info);
			} finally {
				if (m_frameworkLogObserver != null) {
					m_loggingManager.RemoveObserver(c_logServiceId, m_frameworkLogObserver);
					m_frameworkLogObserver = null;
				}
				SAF.GOT.Shutdown();
			}
		}
		#endregion
	}
}
