/*
 * Provides menu commands that open and close configuration tabs, and a tabbing manager that keeps
 * its list of open configuration views in step with the main window and the project workspace. The
 * commands reach the manager through TabbingManagerProxy, which resolves and caches it on first
 * use. The manager's constructor subscribes to the main window's view-close event and to the
 * workspace's add, remove, open-project and close-project events. These events drive Open and
 * Close. A shared blocking counter stops OnViewClose from handling views that Open or Close is
 * already managing. Logging, workspace and manager lookups all go through lazily cached static
 * proxies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using FunctionLibrary.SAFWrapping;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.Tabbing;

namespace DORSAVEL.XCT.UIP.Tabbing
{
    #region Commands
    /// <summary>
    /// Class CloseConfigurationCmd
    /// </summary>
    public class CloseConfigurationCmd : IMenuCommand, ICommand
    {
        #region Interface member functions

        /// <summary>
        /// Closes a configuration from the tabbing view.
        /// </summary>
        public void Run()
        {
            try
            {
                // pConfig stays null when no workspace is available, so the close step is skipped
                // instead of dereferencing a missing workspace.
                IConfiguration pConfig = null;
                if (WorkspaceProxy.Workspace != null)
                    pConfig = WorkspaceProxy.Workspace.ActiveConfiguration;
                if (pConfig != null)
                {
                    // The inner catch also logs the NullReferenceException raised when the proxy
                    // could not resolve a tabbing manager.
                    try
                    {
                        TabbingManagerProxy.TabbingManager.Close(pConfig);

                    }
                    catch (Exception ex) { ServiceProxy.Logging.AddEntry(ex); }
                }
            }
            catch (Exception ex) { ServiceProxy.Logging.AddEntry(ex); }
        }

        /// <summary>
        /// Called when [update UI].
        /// </summary>
        /// <param name="context">The context.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            // The enabled state follows the same guards as Run, so the item is clickable only when
            // Run has a configuration to close.
            if (WorkspaceProxy.Workspace != null)
                context.Enabled = WorkspaceProxy.Workspace.ActiveConfiguration != null;
            else
                context.Enabled = false;
        }

        #endregion
    }

    /// <summary>
    /// Class ShowConfigurationCmd
    /// </summary>
    public class ShowConfigurationCmd : IContextMenuCommand, IMenuCommand, ICommand, IConfigAssignment
    {
        /// <summary>
        /// Assigned either through the Configuration property or through SetContext, whichever the
        /// caller uses.
        /// </summary>
        protected IConfiguration m_pConfiguration; // The configuration this cmd is attached to.
        public ShowConfigurationCmd()
            : base()
        {
            m_pConfiguration = null;
        }

        #region Interface member functions

        /// <summary>
        /// Gets or Sets the Configuration.
        /// </summary>
        /// <value>The Configuration.</value>
        public IConfiguration Configuration
        {
            get
            {
                return m_pConfiguration;
            }
            set
            {
                m_pConfiguration = value;
            }
        }

        /// <summary>
        /// Diplays the configuration tab into the tabbing view
        /// </summary>
        public void Run()
        {
            try
            {
                // Open either brings an existing tab for this configuration to the front or
                // creates a new one, so repeated runs do not duplicate tabs.
                TabbingManagerProxy.TabbingManager.Open(m_pConfiguration);
            }
            catch (Exception ex) { ServiceProxy.Logging.AddEntry(ex); }
        }

        /// <summary>
        /// Update the UI.
        /// </summary>
        /// <param name="context">The context.</param>
        public void OnUpdateUI(IMenuItemContext context)
        {
            // The item stays disabled until a configuration has been assigned.
            context.Enabled = m_pConfiguration != null ? true : false;
        }

        /// <summary>
        /// Sets the configuration from the given context.
        /// </summary>
        /// <param name="context">context</param>
        public void SetContext(Object context)
        {
            // The as cast yields null for a context that is not an IConfiguration, which disables
            // the command through OnUpdateUI.
            m_pConfiguration = context as IConfiguration;
        }

        #endregion
    }
    #endregion

    #region ServiceProxy

    /// <summary>
    /// proxy service class for the SAFes
    /// </summary>
    internal class ServiceProxy : SAFWrapperProvider
    {
        /// <summary>
        /// Cached after the first successful creation; if creation throws, it stays null and the
        /// next access tries again.
        /// </summary>
        private static ILogging m_sLogging;

        internal static ILogging Logging
        {
            get
            {
                if (m_sLogging == null)
                {
                    try
                    {
                        // A failure here is written to the framework's default application log,
                        // because this logging service is the thing that could not be created.
                        m_sLogging = SAFWrapperProvider.New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception ex) { Solrolin.Framework.Core.Logging.DefaultApplicationLog.AddEntry(ex); }
                }
                // Returns null when creation failed.
                return m_sLogging;
            }
        }
    }
    #endregion

    #region Implementations

    /// <summary>
    /// Class TabbingManager
    /// </summary>
    public class TabbingManager : ITabbingManager
    {
        /// <summary>
        /// Holds one entry per configuration that currently has an open tab; Open scans it to avoid
        /// opening a second tab.
        /// </summary>
        protected List<IConfigurationView> m_pConfigViews; // The list of configuration views in the tabbing
        /// <summary>
        /// This is a counter rather than a flag, so overlapping Block/Unblock pairs keep events
        /// blocked until every pair has unblocked.
        /// </summary>
        protected int m_iEventBlocking;
        /// <summary>
        /// Remains null when no window manager could be resolved.
        /// </summary>
        protected IMainWindow m_pMainWindow;

        #region Construction / Destruction
        public TabbingManager()
        {
            m_iEventBlocking = 0;
            m_pMainWindow = null;
            m_pConfigViews = new List<IConfigurationView>();
            try
            {
                // Try may return null, which is why the result is checked before subscribing.
                IWindowManager pWindowManager = Solrolin.Framework.Core.SAF.Try<IWindowManager>("Application.GUI.WindowManager");
                if (pWindowManager != null)
                {
                    // Lets the manager drop its entry when the user closes a configuration tab
                    // directly in the window.
                    pWindowManager.MainWindow.OnViewClose += OnViewClose;
                    m_pMainWindow = pWindowManager.MainWindow;
                }
                if (WorkspaceProxy.Workspace != null)
                {
                    // These four workspace events open and close tabs automatically as
                    // configurations and projects come and go.
                    WorkspaceProxy.Workspace.OnAddConfigEventHandler += OnAddConfig;
                    WorkspaceProxy.Workspace.OnRemoveConfigEventHandler += OnRemoveConfig;
                    WorkspaceProxy.Workspace.AfterOpenProjectEventHandler += AfterOpenProject;
                    WorkspaceProxy.Workspace.BeforeCloseProjectEventHandler += BeforeCloseProject;
                }
            }
            catch (Exception ex) { ServiceProxy.Logging.AddEntry(ex); }
        }

        #endregion

        #region Interface ITabbingManager

        public void Open(IConfiguration pConfig)
        {
            IConfigurationView pConfigView;
            bool bConfigAlreadyOpend = false;
            // The catch does not rethrow, so UnblockEvents below is reached after an exception and
            // the counter returns to its earlier value.
            BlockEvents();
            try
            {
                // Check if the config view is already instanciated
                foreach (IConfigurationView confView in m_pConfigViews)
                {
                    // Matches by reference equality of the configuration object.
                    if (confView.Configuration == pConfig)
                    {
                        bConfigAlreadyOpend = true;
                        // Bring the config view to the front
                        m_pMainWindow.ShowView(confView);
                        break;
                    }
                }
                if (!bConfigAlreadyOpend)
                {
                    // A fresh view is created through the SAF wrapper, and its configuration is
                    // assigned before it is shown.
                    pConfigView = SAFWrapperProvider.New<IConfigurationView>("XCT.GUI.ConfigurationView");
                    pConfigView.Configuration = pConfig;
                    m_pMainWindow.ShowView(pConfigView);
                    // The view is added to the list only after ShowView returns, so a view whose
                    // display threw is not tracked.
                    m_pConfigViews.Add(pConfigView);
                }
            }
            catch (Exception ex) { ServiceProxy.Logging.AddEntry(ex); }
            UnblockEvents();
        }

        public void Close(IConfiguration pConfig)
        {
            // Blocking here makes OnViewClose ignore any view-close event raised during
            // RemoveView, so the view is not removed and disposed twice.
            BlockEvents();

            try
            {
                foreach (IConfigurationView confView in m_pConfigViews)
                {
                    if (confView.Configuration == pConfig)
                    {
                        // The flag is set before removal so the view can tell a menu close from a
                        // close by the user.
                        confView.ClosedViaMenuCommand = true;
                        m_pMainWindow.RemoveView(confView);
                        // Removing from the list inside the foreach works only because break
                        // follows at once; continuing the enumeration would throw
                        // InvalidOperationException.
                        m_pConfigViews.Remove(confView);
                        if (confView is IDisposable)
                            ((IDisposable)confView).Dispose();
                        break;
                    }
                }
            }
            catch (Exception ex) { ServiceProxy.Logging.AddEntry(ex); }
            UnblockEvents();

        }
        #endregion

        protected void OnAddConfig(IConfiguration sender, EventArgs e)
        {			
			// Configurations that report IsUpdating are skipped, so no tab is opened while they
			// are mid-update.
			if (sender.IsUpdating() == false) {
				Open(sender);
			}
        }

        /// <summary>
        /// Like OnAddConfig, this skips configurations that are updating, so their tab stays open.
        /// </summary>
        protected void OnRemoveConfig(IConfiguration sender, EventArgs e)
        {
			if (sender.IsUpdating() == false)
            {
				Close(sender);
			}
        }

        protected void OnViewClose(IMainWindow MainWindow, IMainWindowViewEventArguments e)
        {
            // Acts only on closes that do not come from Open or Close, such as a user closing the
            // tab in the window.
            if (!IsBlockedEvents() && e.View is IConfigurationView)
            {
                // List.Remove simply returns false when the view is not tracked, so an unknown
                // view causes no error.
                m_pConfigViews.Remove(e.View as IConfigurationView);
                if (e.View is IDisposable)
                {
                    (e.View as IDisposable).Dispose();
                }
            }
        }

        protected void AfterOpenProject(IProject pProject, EventArgs e)
        {
            // Each configuration is opened in turn; any that already has a tab is only brought to
            // the front.
            foreach (IConfiguration pConfig in pProject.Configurations)
            {
                Open(pConfig);
            }
        }

        protected void BeforeCloseProject(IProject pProject, EventArgs e)
        {
            // ToList takes a snapshot, so the loop does not enumerate the project's live
            // collection while closing its configurations.
            foreach (IConfiguration pConfig in pProject.Configurations.ToList()) {
                Close(pConfig);
            }
        }

        protected void BlockEvents()
        {
            m_iEventBlocking++;
        }

        protected void UnblockEvents()
        {
            m_iEventBlocking--;
        }

        protected bool IsBlockedEvents()
        {
            // True while any Open or Close call is in progress.
            return m_iEventBlocking > 0 ? true : false;
        }
    }
    #endregion

    #region TabbingManagerProxy

    /// <summary>
    /// TabbingManagerProxy
    /// </summary>
    internal class TabbingManagerProxy
    {
        /// <summary>
        /// Cached after the first successful lookup; it stays null, and is looked up again, while
        /// resolution fails.
        /// </summary>
        private static ITabbingManager m_sTabbingManager;

        internal static ITabbingManager TabbingManager
        {
            get
            {
                if (m_sTabbingManager == null)
                {
                    try
                    {
                        m_sTabbingManager = Solrolin.Framework.Core.SAF.Try<ITabbingManager>("XCT.UIP.TabbingManager");
                    }
                    catch (Exception ex) { ServiceProxy.Logging.AddEntry(ex); }
                }
                return m_sTabbingManager;

            }
        }
        #endregion
    }

    #region Commands
    /// <summary>
    /// Class StartTabbingManagerCmd
    /// </summary>
    public class StartTabbingManagerCmd : ICommand
    {
        #region Interface member functions

        /// <summary>
        /// Starts the tabbing manager
        /// </summary>
        public void Run()
        {
            // Reading the property is enough to make the proxy resolve and cache the manager; the
            // local variable is not used afterwards.
            var manager = TabbingManagerProxy.TabbingManager;
        }

        #endregion
    }
    #endregion

    #region WorkspaceProxy
    /// <summary>
    /// proxy service class for the project workspace SAF
    /// </summary>
    internal class WorkspaceProxy
    {
        /// <summary>
        /// Cached the same way as the other proxies: it stays null and is retried on each access
        /// until creation succeeds.
        /// </summary>
        private static IWorkspace m_sWorkspace;

        internal static IWorkspace Workspace
        {
            get
            {
                if (m_sWorkspace == null)
                {
                    try
                    {
                        m_sWorkspace = SAFWrapperProvider.New<IWorkspace>("XCT.BLC.Workspace");
                    }
                    catch (Exception ex) { ServiceProxy.Logging.AddEntry(ex); }
                }
                // Callers test this for null, because it stays null when the workspace could not
                // be created.
                return m_sWorkspace;
            }
        }
    }
    #endregion
}
