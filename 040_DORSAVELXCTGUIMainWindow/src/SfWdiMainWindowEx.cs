/*
 * Hosts the application's main MDI window. It docks pad controls through a docking manager and
 * shows view forms as tabbed MDI children. It saves window, dock and toolbar layout between
 * sessions and applies a selectable visual style to its three UI components. ShowWindow restores
 * the saved dock and bar state and then the start size and style; ShowPad and HidePad check a pad
 * before docking, showing or hiding its control; ShowView, HideView and RemoveView track each view
 * by its form and raise view events as forms open, hide and close. Closing first runs the quit
 * check and stores geometry and style in the WindowManager property set, then writes the dock and
 * bar layout to an XML file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

using Microsoft.Win32;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Runtime.Serialization;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Services.PropertyService;

using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.UIP.Project;

using LoggingLevel = DORSAVEL.XCT.ASC.Logging.LoggingLevel;

using FunctionLibrary;
using FunctionLibrary.SAFWrapping;


namespace DORSAVEL.XCT.GUI.MainWindow {
    #region SfWdiMainWindow

    /// <summary>
    /// Implements IMainWindowEx on a WinForms MDI container form; pads become docked controls and
    /// views become MDI child forms.
    /// </summary>
    public class SfWdiMainWindowEx : Form, IMainWindowEx {

        #region Fields

        /// <summary>
        /// Owns the menus and toolbars; its bar layout is saved on close and loaded again in
        /// ShowWindow through the same serializer as the dock state.
        /// </summary>
        private SfMainFrameBarManager m_mainFrameBarManager;

        /// <summary>
        /// Docks every pad's interior control onto this form; HasPad, ShowPad and HidePad all work
        /// on the controls registered here.
        /// </summary>
        private DockingManager m_dockingManager;
        /// <summary>
        /// Container that owns the docking manager and the timer created in InitializeComponent, so
        /// disposing it in Dispose also releases both of them.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Set once InitializeSize has run, so later ShowWindow calls do not reapply the startup
        /// size and run mode.
        /// </summary>
        private bool m_sizeInitialized;

        /// <summary>
        /// Set only by the two-argument ShowPad when the pad's TabText equals the application log
        /// resource key; stays null until then, and the error-logged handler does nothing while it
        /// is null.
        /// </summary>
        private IPad applicationLogPad;

        /// <summary>
        /// Maps each MDI child form to the view that owns it; a form is added on its first ShowView
        /// and removed only when it has actually closed, so the keys are exactly the open view
        /// forms.
        /// </summary>
        private Dictionary<Form, IView> m_viewDictionary = new Dictionary<Form, IView>();

        /// <summary>
        /// Caption format loaded once at construction; ExtractTitle feeds it to string.Format, so a
        /// {0} placeholder in it receives the version text or an empty string.
        /// </summary>
        private string m_ApplicationTitle = ServiceProxy.ResourceService.LoadString("Text.MainWindow.Caption");
        /// <summary>
        /// Empty means no document is open, and ExtractTitle then shows only the formatted
        /// application title.
        /// </summary>
        private string m_DocumentTitle = "";

        /// <summary>
        /// Set by InitializeStyle, which the constructor already calls, so ShowWindow does not read
        /// the stored style a second time.
        /// </summary>
        private bool m_styleInitialized;
        /// <summary>
        /// Current visual appearance; the constructor sets it to Default before InitializeStyle
        /// runs so that the VisualStyle setter has a defined value to compare against.
        /// </summary>
        private VisualAppearance m_Style;

        /// <summary>
        /// Turns MDI children into tabs; UpdateStyle sets its tab renderer for each visual
        /// appearance.
        /// </summary>
        private TabbedMDIManager m_tabbedMdiManager;
        /// <summary>
        /// One-second timer, enabled in InitializeComponent, whose ticks call Workspace.Update.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer;

        /// <summary>
        /// True until the first OnShown, so TopMost is cleared only on the first display.
        /// </summary>
        private bool m_isInitialDisplay = true;

        #endregion

        #region Ctor/Dtor

        public SfWdiMainWindowEx() {
            // Must run first: it creates the bar manager, docking manager and timer that the
            // following lines configure.
            InitializeComponent();
            InitializeOnlineHelpHandling();

            m_Style = VisualAppearance.Default;
            // Binds the bar manager to this form once more after designer initialization, before
            // style and tabbed MDI are set up.
            m_mainFrameBarManager.Form = this;

            // Sets the caption from the resource title; no document title exists yet, so only the
            // application title is formatted.
            Text = ExtractTitle();
            Icon = ServiceProxy.ResourceService.LoadIcon("Icon.MainWindow");

            // create the tabbed mdi manager.
            m_tabbedMdiManager = new TabbedMDIManager();
            // Created and attached before InitializeStyle, so that UpdateStyle finds a non-null
            // manager and sets its tab renderer together with the other two components.
            m_tabbedMdiManager.AttachToMdiContainer(this);


            // initialize the window style
            InitializeStyle();


            // Office2003 menu colors are a static event, so this subscription lives for as long as
            // the static event source holds the handler; each change reapplies the current style.
            Office2003Colors.MenuColorsChanged += OnMenuColorsChanged;
            Resize += OnResize;
            // Idle fires each time the message queue empties, so the logging buffer is cleared
            // after every burst of UI work.
            Application.Idle += OnIdle;

            DragEnter += OnDragEnter;
            DragDrop += OnDragDrop;
            // AllowDrop must be true or Windows Forms never raises DragEnter and DragDrop for this
            // form.
            AllowDrop = true;
        }

        #endregion

        #region Class handling

        private void InitializeOnlineHelpHandling() {
            // Hooks the framework's online help launcher to this form at construction time.
            OnlineHelpLaunch.SetupApplicationHook(this);
        }

        private void OnIdle(object sender, EventArgs e) {
            // Runs on every Application.Idle event and flushes buffered log entries.
            ServiceProxy.Logging.ClearLoggingBuffer();
        }

        private void OnResize(object sender, System.EventArgs e) {
            // The workspace can be absent, for example while unloaded, so it is only updated when
            // present.
            if (WorkspaceProxy.Workspace != null) {
                // Device support is turned off while the window is minimized and turned on again
                // by the next resize to normal or maximized.
                WorkspaceProxy.Workspace.ActiveDeviceSupport = (this.WindowState != FormWindowState.Minimized);
            }
        }

        private void OnDragEnter(object sender, DragEventArgs e) {
            DragDropItem dragDropItem = new DragDropItem();
            // DragDropItem classifies the dragged data; any recognized action accepts the drop as
            // a copy, and an Undefined action rejects it.
            dragDropItem.Initialize(e);

            e.Effect = (dragDropItem.Action != DragDropAction.Undefined) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void OnDragDrop(object sender, DragEventArgs e) {
            try {
                // Clears errors left from an earlier drop so that only this drop's failures are
                // collected.
                ServiceProxy.ErrorBuffer.Clear();
                HandleDragDropObject(e);
            } catch (ApplicationException applicationException) {
                // Only ApplicationException is turned into a collected error message; any other
                // exception type propagates out of the drop handler.
                ServiceProxy.ErrorBuffer.Add(applicationException.Message);
            }

            // Errors collected by the error messaging service are shown in one dialog with the
            // open-project title and text, then cleared so the next drop starts empty.
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0) {
                string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenProject.Title");
                string text = ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenProject.Error");
                ServiceProxy.ErrorMessaging.ShowErrors(title, text);
                ServiceProxy.ErrorMessaging.ClearErrors();
            }
        }

        private void HandleDragDropObject(DragEventArgs e) {
            DragDropItem dragDropItem = new DragDropItem();
            // The drop is classified again here from the event arguments, independently of the
            // classification in DragEnter.
            dragDropItem.Initialize(e);

            if (dragDropItem.Action == DragDropAction.OpenProject) {
                // The command is created by its registered name; its file path is set through
                // IFilePathAssignment before Run, since the command reads the path when it runs.
                ICommand command = SAFWrapperProvider.New<ICommand>("XCT.BLW.OpenProjectCmd");
                (command as IFilePathAssignment).FilePath = dragDropItem.PrimaryFilePath;
                command.Run();

                return;
            }

            // Both A2L cases import the primary file first; only the A2L-with-project case later
            // applies the secondary file's configuration. Any other action falls through and does
            // nothing.
            if (dragDropItem.Action == DragDropAction.OpenA2lFile ||
                dragDropItem.Action == DragDropAction.OpenA2lWithProjectFile) {
                // True for a plain A2L drop, where the selection command creates a project; false
                // when a project configuration file comes with the A2L file.
                bool createProject = (dragDropItem.Action == DragDropAction.OpenA2lFile);

                IImportA2LFileCmd importA2LFileCmd = SAFWrapperProvider.New<IImportA2LFileCmd>("XCT.BLW.ImportA2lFileCmd");
                importA2LFileCmd.FilePath = dragDropItem.PrimaryFilePath;

                importA2LFileCmd.Run();

                // Runs after the import because it consumes the import's Descriptors and
                // ProjectFilePath; the dialog is parented to this window.
                IConfigurationSelectionCmd configurationSelectionCmd =
                    SAFWrapperProvider.New<IConfigurationSelectionCmd>("XCT.UIP.ConfigurationSelectionCmd");
                configurationSelectionCmd.ApplyProjectConfigurationExtension(createProject);
                configurationSelectionCmd.Descriptors = importA2LFileCmd.Descriptors;
                configurationSelectionCmd.FilePath = importA2LFileCmd.ProjectFilePath;
                configurationSelectionCmd.SetDialogParent(this);
                configurationSelectionCmd.Run();

                // The configuration is applied only when a project was actually opened; if the
                // selection is cancelled or fails, OpenedProject is null and the secondary file is
                // not read.
                if (!createProject && configurationSelectionCmd.OpenedProject != null) {
                    // Reads the whole secondary file as text and passes it unparsed to the
                    // configuration applicator.
                    string projectConfiguration = File.ReadAllText(dragDropItem.SecondaryFilePath);
                    SAFWrapperProvider.New<IProjectConfigurationApplicator>("XCT.BLC.ProjectConfigurationApplicator").
                        ApplyProjectConfiguration(configurationSelectionCmd.OpenedProject, projectConfiguration);
                }

                return;
            }
        }

        /// <summary>
        /// Releases the components container together with the docking manager and timer it owns;
        /// any exception is logged at Debug level and not rethrown, so disposal never throws out of
        /// this window.
        /// </summary>
        protected override void Dispose(bool disposing) {
            try {
                if (disposing && components != null) {
                    components.Dispose();
                }
                base.Dispose(disposing);

            } catch (Exception exception) {
                ServiceProxy.Logging.AddEntry(String.Format(CultureInfo.InvariantCulture, "Error disposing AbstractMdiMainWindow: {0}", exception.ToString()),
                    LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Clears TopMost only on the first Shown, then subscribes to error-logged notifications
        /// from the logging service when that service is available.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);

            // Required after minimize via context menu.
            // See bug report BQ23-96826 for further information.
            if (m_isInitialDisplay) {
                m_isInitialDisplay = false;
                TopMost = false;
            }

            ILogging logging = SAFWrapperProvider.New<ILogging>("XCT.ASC.Logging");
            if (logging != null) {
                logging.OnErrorMessageLogged += OnErrorMessageLoggedHandler;
            }
        }

        /// <summary>
        /// The logging event can arrive on a worker thread; Invoke re-enters this handler on the UI
        /// thread and waits for it to finish.
        /// </summary>
        private void OnErrorMessageLoggedHandler(object sender, EventArgs e) {
            if (this.InvokeRequired) {
                this.Invoke(new EventHandler(OnErrorMessageLoggedHandler), new object[] { sender, e });
            } else {
                // Acts only when the log pad is known and currently visible; ShowPad then finds it
                // already docked and visible and just activates it, bringing it to the front.
                if (applicationLogPad != null && this.DockingManager.GetDockVisibility((Control)this.applicationLogPad.Interior)) {
                    this.ShowPad(this.applicationLogPad);
                }
            }
        }

        /// <summary>
        /// Builds the serializer for the dock and bar layout: the user settings directory is made
        /// absolute and created when missing, and the XML file is named after the application name.
        /// </summary>
        private static AppStateSerializer GetAppStateSerializer() {
            string dir = FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.UserSettings);
            dir = Path.GetFullPath(dir);

            if (!Directory.Exists(dir)) {
                Directory.CreateDirectory(dir);
            }

            return new AppStateSerializer(SerializeMode.XMLFile, Path.Combine(dir, FrameworkApplication.Instance.ApplicationName));
        }

        protected override void OnClosing(CancelEventArgs e) {
            // base.OnClosing raises the Closing event, so the OnClosing handler wired in
            // InitializeComponent runs first and may cancel; the layout is saved only when closing
            // goes ahead.
            base.OnClosing(e);

            if (!e.Cancel) {
                AppStateSerializer serializer = SfWdiMainWindowEx.GetAppStateSerializer();
                DockingManager.SaveDockState(serializer);
                m_mainFrameBarManager.SaveBarState(serializer);
                // Writes the state to the file immediately; the dock and bar state are only
                // collected into the serializer before this call.
                serializer.PersistNow();

            }
        }

        /// <summary>
        /// Applies the Current.* values saved at the last close in a fixed order: window state,
        /// then location, then size.
        /// </summary>
        private void RestoreWindowSettings(IPropertySet propertySet) {
            this.RestoreWindowState(propertySet.GetProperty(
                "Appearance.MainWindow.Current.ApplicationRunMode", "normal"));
            this.RestoreWindowLocation(
                propertySet.GetProperty("Appearance.MainWindow.Current.Location.X", null),
                propertySet.GetProperty("Appearance.MainWindow.Current.Location.Y", null));
            this.RestoreWindowSize(
                propertySet.GetProperty("Appearance.MainWindow.Current.Size.X", null),
                propertySet.GetProperty("Appearance.MainWindow.Current.Size.Y", null));
        }

        /// <summary>
        /// Each dimension is replaced only when its stored value is a boxed int; null or any other
        /// type keeps the current size, e.g. stored width 1024 with missing height keeps the
        /// present height.
        /// </summary>
        private void RestoreWindowSize(object oSizeX, object oSizeY) {
            Size size = this.Size;
            if(oSizeX != null && oSizeX is int) {
                size.Width = (int)oSizeX;
            }
            if(oSizeY != null && oSizeY is int) {
                size.Height = (int)oSizeY;
            }

            this.Size = size;
        }

        /// <summary>
        /// Like RestoreWindowSize, each coordinate is taken only from a boxed int, otherwise the
        /// current one is kept.
        /// </summary>
        private void RestoreWindowLocation(object oLocationX, object oLocationY) {
            Point location = this.Location;
            if(oLocationX != null && oLocationX is int) {
                location.X = (int)oLocationX;
            }
            if(oLocationY != null && oLocationY is int) {
                location.Y = (int)oLocationY;
            }

            // The default start position would place the window itself and ignore this location.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = location;
        }

        private void RestoreWindowState(object oMode) {
            // Lowercase names such as "maximized" as written at close are accepted because parsing
            // ignores case; a non-string value means normal, and a string naming no
            // FormWindowState member makes Enum.Parse throw.
            string mode = (oMode != null && oMode is string)? ((string)oMode).ToLower(CultureInfo.InvariantCulture) : "normal";
            this.WindowState = (FormWindowState)Enum.Parse(WindowState.GetType(), mode, true);
        }

        private void OnClosing(object sender, CancelEventArgs e) {
            // The application quit check may refuse; closing is then cancelled and nothing is
            // saved, and the override above then skips the dock and bar save as well.
            if (!FrameworkApplication.Instance.Quit()) {
                e.Cancel = true;
                return;
            }

            // Save the window size
            IPropertySet propertySet = ServiceProxy.PropertyService.GetPropertySet("WindowManager");
            if(propertySet != null) {
                // A minimized window is restored to normal first, so the saved run mode, location
                // and size describe a usable window instead of the minimized state.
                if(this.WindowState == FormWindowState.Minimized) {
                    this.WindowState = FormWindowState.Normal;
                }
                // Saved in lowercase, e.g. FormWindowState.Maximized becomes "maximized", which
                // RestoreWindowState parses back case-insensitively.
                propertySet.SetProperty("Appearance.MainWindow.Current.ApplicationRunMode", this.WindowState.ToString().ToLower(CultureInfo.InvariantCulture));
                propertySet.SetProperty("Appearance.MainWindow.Current.Location.X", this.Location.X);
                propertySet.SetProperty("Appearance.MainWindow.Current.Location.Y", this.Location.Y);
                propertySet.SetProperty("Appearance.MainWindow.Current.Size.X", this.Size.Width);
                propertySet.SetProperty("Appearance.MainWindow.Current.Size.Y", this.Size.Height);
                // Saves the style name in lowercase, e.g. Office2007 becomes "office2007", which
                // RestoreWindowStyle parses back at the next start.
                propertySet.SetProperty("Appearance.MainWindow.Current.Style",
                    this.VisualStyle.ToString().ToLower(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Applies the Startup.* settings of the WindowManager property set once; when that set is
        /// missing, nothing changes but the size still counts as initialized.
        /// </summary>
        private void InitializeSize() {
            // The sizes set here are the window's own: the font scaling of the first show
            // (AutoScaleBaseSize, Mono's font differs) must not enlarge them afterwards.
            this.AutoScale = false;
            // Defaults: run mode "normal" and 800 by 600 when the startup properties are absent.
            IPropertySet propertySet = ServiceProxy.PropertyService.GetPropertySet("WindowManager");
            if(propertySet != null) {
                object oRunMode = propertySet.GetProperty("Appearance.MainWindow.Startup.ApplicationRunMode", "normal");
                object oWidth = propertySet.GetProperty("Appearance.MainWindow.Startup.Size.Width", 800);
                object oHeight = propertySet.GetProperty("Appearance.MainWindow.Startup.Size.Height", 600);

                // The run mode is lowercased so the case labels match any casing; a non-string
                // value becomes empty and falls to the default branch.
                string sRunMode = ((oRunMode != null && oRunMode is string) ? ((string)oRunMode).ToLower(CultureInfo.InvariantCulture) : String.Empty);
                switch(sRunMode) {
                    case "minimized":       this.WindowState = FormWindowState.Minimized;   break;
                    case "maximized":       this.WindowState = FormWindowState.Maximized;   break;
                    // "normal" deliberately shares the default branch, which also applies the
                    // startup width and height.
                    case "normal":          goto default;
                    // "restore" uses the Current.* state, location and size written when the
                    // window last closed, instead of the startup size.
                    case "restore":
                        this.RestoreWindowSettings(propertySet);
                        break;
                    // Reached by "normal", an empty or an unknown run mode: the window becomes
                    // normal and each dimension is set from its startup value when that value is
                    // an int, e.g. defaults give 800 by 600.
                    default:
                        this.WindowState = FormWindowState.Normal;

                        Size size = this.Size;
                        size.Width = (oWidth != null && oWidth is int) ? (int)oWidth : size.Width;
                        size.Height = (oHeight != null && oHeight is int) ? (int)oHeight : size.Height;

                        this.Size = size;
                        break;
                }
            }

            m_sizeInitialized = true;
        }

        #endregion

        // <ADT reference="3698">
        #region IMainWindowEx Members
        // </ADT>

        public string DocumentTitle {
            // Recomputes the caption at once; an empty string shows the application title alone.
            set {
                m_DocumentTitle = value;
                Text = ExtractTitle();
            }
        }

        public string ApplicationTitle {
            // Replaces the caption format, so a {0} placeholder in the new value is also filled by
            // ExtractTitle.
            set {
                m_ApplicationTitle = value;
                Text = ExtractTitle();
            }
        }

        public void ShowWindow() {
            // Loads the dock and bar layout from the same XML file that closing writes, before the
            // one-time size and style setup and before the form is shown.
            AppStateSerializer serializer = GetAppStateSerializer();
            DockingManager.LoadDockState(serializer);
            m_mainFrameBarManager.LoadBarState(serializer);

            if(!m_sizeInitialized) {
                this.InitializeSize();
            }
            if(!m_styleInitialized) {
                this.InitializeStyle();
            }

            this.Show();
            this.Activate();
        }

        public void CloseWindow() {
            // Goes through the normal closing path, so the quit check and all layout saving run as
            // for a user close.
            this.Close();
        }

        /// <summary>
        /// Ensures the pad's interior exists and is a Control, because ShowPad, HidePad and
        /// RemovePad cast it to Control directly.
        /// </summary>
        private static void CheckPadInterior(IPad pad) {
            if (pad.Interior == null) {
                throw new InvalidArgumentException("pad.Iterior",
                    "The pad content must not be null.",
                    "Check the pad implementation.");
            }

            // The cast = null appeared e.g. within
            // SfWdiMainWindow.ShowPad( IPad pad ) for a plugin
            // pad which is IWindow. But the check ensures that the next cast
            // does not crash and the cause could be forwarded.
            if (!(pad.Interior is Control)) {
                throw new InvalidArgumentException("pad.Iterior",
                    "The pad content must derived from 'System.Windows.Forms.Control'.",
                    "*) Check the pad implementation.\r\n" +
                    "*) Revise your plugin configurations (Check your GAL dependent settings).");
            }
        }

        /// <summary>
        /// A null tab icon is allowed and simply leaves the dock icon unset; any non-null value
        /// must be an Icon because AddPad casts it.
        /// </summary>
        private static void CheckPadIcon(IPad pad) {
            // The code inside the if-clause is guarded e.g. against a
            // plugin window which provides a Bitmap for Window.Icon.
            if (pad.TabIcon !=null && !(pad.TabIcon is Icon)) {
                throw new InvalidArgumentException("pad.TabIcon",
                    "The pad icon must derived from 'System.Drawing.Icon'.",
                    "*) Check the pad implementation.\r\n" +
                    "*) Revise your plugin configurations (Check your GAL dependent settings).");
            }
        }

        /// <summary>
        /// A position hint may be null, a boxed DockingStyle or another pad; a pad hint needs a
        /// Control interior because ExtractPadPosition uses it as the docking parent.
        /// </summary>
        private static void CheckPadPositionHint(IPad pad) {
            IPad positionHint = pad.PositionHint as IPad;

            if (pad.PositionHint != null &&
                !(pad.PositionHint is DockingStyle) &&
                positionHint==null)
            {
                throw new InvalidArgumentException("pad.PositionHint",
                    "The pad position hint must derived from 'Syncfusion.Windows.Forms.Tools.DockingStyle' or 'Solrolin.Framework.Core.GAL.IPad'.",
                    "*) Check the pad implementation.\r\n" +
                    "*) Revise your plugin configurations (Check your GAL dependent settings).");
            }

            if (positionHint != null) {
                if (positionHint.Interior == null) {
                    throw new InvalidArgumentException("( ( IPad ) pad.PositionHint ).Interior",
                        "The pad content must not be null.",
                        "Check the pad implementation.");
                }

                if (!(positionHint.Interior is Control)) {
                    throw new InvalidArgumentException("( ( IPad ) pad.PositionHint ).Interior",
                        "The pad content must derived from 'System.Windows.Forms.Control'.",
                        "*) Check the pad implementation.\r\n" +
                        "*) Revise your plugin configurations (Check your GAL dependent settings).");
                }
            }
        }

        /// <summary>
        /// Same rules as CheckPadPositionHint, applied to a position passed by the caller instead
        /// of the pad's own hint.
        /// </summary>
        private static void CheckPadPosition(object position) {
            IPad positionPad = position as IPad;

            if (position != null &&
                !(position is DockingStyle) &&
                positionPad == null)
            {
                throw new InvalidArgumentException("position",
                    "The pad position must derived from 'Syncfusion.Windows.Forms.Tools.DockingStyle' or 'Solrolin.Framework.Core.GAL.IPad'.",
                    "*) Check the pad implementation.\r\n" +
                    "*) Revise your plugin configurations (Check your GAL dependent settings).");
            }

            if (positionPad != null) {
                if (positionPad.Interior == null) {
                    throw new InvalidArgumentException("( ( IPad ) position ).Interior",
                        "The pad content must not be null.",
                        "Check the pad implementation.");
                }

                if (!(positionPad.Interior is Control)) {
                    throw new InvalidArgumentException("( ( IPad ) position ).Interior",
                        "The pad content must derived from 'System.Windows.Forms.Control'.",
                        "*) Check the pad implementation.\r\n" +
                        "*) Revise your plugin configurations (Check your GAL dependent settings).");
                }
            }
        }

        /// <summary>
        /// Runs first in every pad method so that a null pad is reported as an argument error
        /// instead of a NullReferenceException in a later check.
        /// </summary>
        private static void CheckPadArgument(IPad pad) {
            if (pad == null) {
                throw new InvalidArgumentException("pad",
                    "The pad reference must not be null.",
                    "Lookup stack dump for calling method to fix.");
            }
        }

        /// <summary>
        /// Leaves the caller's defaults when position is null. A pad gives Tabbed docking inside
        /// that pad's control, and a DockingStyle replaces only the style while the parent stays
        /// the main form. E.g. a hint of DockingStyle.Bottom yields Bottom on this form.
        /// </summary>
        private static void ExtractPadPosition(object position, ref DockingStyle dockingStyle, ref Control parent) {
            if (position != null) {
                IPad positionPad = position as IPad;

                if (positionPad != null) {
                    dockingStyle = DockingStyle.Tabbed;
                    parent = (Control)positionPad.Interior;

                } else {
                    // The unboxing cast is reached only after CheckPadPosition or
                    // CheckPadPositionHint has confirmed the value is a DockingStyle.
                    dockingStyle = (DockingStyle)position;
                }
            }
        }

        /// <summary>
        /// A pad that is not yet docked is added; a docked one is made visible again when hidden
        /// and activated unless it is already the active control.
        /// </summary>
        private void ShowPad(IPad pad, Control parent, DockingStyle dockingStyle) {
            Control control = (Control)pad.Interior;

            if (!HasPad(pad)) {
                this.AddPad(pad, parent, dockingStyle);
            } else {
                if (DockingManager.GetDockVisibility(control) == false) {
                    DockingManager.SetDockVisibility(control, true);
                }

                if (DockingManager.ActiveControl == null || !DockingManager.ActiveControl.Equals(control)) {
                    DockingManager.ActivateControl(control);
                }
            }
        }

        private void AddPad(IPad pad, Control parent, DockingStyle dockingStyle) {
            Control control = (Control)pad.Interior;

            // The docking size is the control's width for Left or Right docking and its height
            // otherwise, e.g. a 200 by 150 control gets 200 on the left and 150 at the bottom.
            int effectiveWidth = (dockingStyle == DockingStyle.Left || dockingStyle ==  DockingStyle.Right) ? control.Width : control.Height;
            DockingManager.DockControl(control, parent, dockingStyle, effectiveWidth);

            if (pad.TabText != null) {
                // TabText is a resource key, so the label shown on the dock tab is the loaded
                // string, not the key.
                string tabText = ServiceProxy.ResourceService.LoadString(pad.TabText);
                DockingManager.SetDockLabel(control, tabText);
            }

            if (pad.TabIcon != null) {
                // Docks a 16 by 16 copy of the icon, whatever the size of the pad's icon.
                DockingManager.SetDockIcon((Control)pad.Interior, new Icon((Icon)pad.TabIcon, 16, 16));
            }
        }

        /// <summary>
        /// Compares by reference against every control the docking manager holds, so a pad counts
        /// as docked only when its exact interior instance was docked.
        /// </summary>
        private bool HasPad(IPad pad) {

            IEnumerator ienum = DockingManager.Controls;
            while (ienum.MoveNext()) {
                if (pad.Interior == ienum.Current) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Docks at the pad's own position hint, or on the left of the main form when the hint is
        /// null.
        /// </summary>
        public void ShowPad(IPad pad) {
            CheckPadArgument(pad);
            CheckPadInterior(pad);
            CheckPadIcon(pad);
            CheckPadPositionHint(pad);

            DockingStyle dockingStyle = DockingStyle.Left;
            Control parent = this;

            ExtractPadPosition(pad.PositionHint, ref dockingStyle, ref parent);

            ShowPad(pad, parent, dockingStyle );
        }

        public void ShowPad(IPad pad, object position) {

            CheckPadArgument(pad);
            CheckPadInterior(pad);
            CheckPadIcon(pad);
            CheckPadPositionHint(pad);
            CheckPadPosition(position);

            DockingStyle dockingStyle = DockingStyle.Left;
            Control parent = this;

            // An explicit position takes precedence; the pad's own hint is used only when position
            // is null.
            ExtractPadPosition( (position != null) ? position : pad.PositionHint, ref dockingStyle, ref parent );
            ShowPad( pad, parent, dockingStyle );

            // The pad is remembered for the error-logged handler only when shown through this
            // overload with the application log tab text key.
            if (pad.TabText == "Text.Pad.TabText.ApplicationLog") {
                applicationLogPad = pad;
            }
        }

        public void ShowPadAsync(IPad pad) {
            // BeginInvoke queues the call on the UI thread and returns immediately, so argument
            // errors from the checks are raised on the UI thread and never reach the caller.
            this.BeginInvoke(new ShowPadAsyncDelegate(this.ShowPad), pad);
        }

        public void ShowPadAsync(IPad pad, object position) {
            this.BeginInvoke(new ShowPadWithPositionAsyncDelegate(this.ShowPad), pad, position);
        }

        public void HidePad(IPad pad) {
            CheckPadArgument(pad);
            CheckPadInterior(pad);

            // Hidden pads stay docked, so a later ShowPad finds them through HasPad and only makes
            // them visible again.
            DockingManager.SetDockVisibility((Control)pad.Interior, false);
        }

        public void HidePadAsync(IPad pad) {
            this.BeginInvoke(new HidePadAsyncDelegate(this.HidePad), pad);
        }

        public void RemovePad(IPad pad) {
            CheckPadArgument(pad);
            CheckPadInterior(pad);

            // Syncfusion 4.1 has no visible means to 'RemovePad' a pad
            // dynamically, so we just Hide( ) do it.
            FrameworkApplication.Instance.GetLoggingManager().AddEntry(
                FrameworkApplication.Instance.GetLogServiceId(),
                "'RemovePad' is not supported by SyncFusionUI. The pad is hide.",
                MessageType.Warning);

            ( ( Control ) pad.Interior ).Hide( );
        }

        public void ShowView(IView view) {
            // The cast to Form is unchecked here, unlike HideView and RemoveView, so the interior
            // must already be a Form.
            Form child = (Form)view.Interior;
            if (!m_viewDictionary.ContainsKey(child)) {

                // Uses TabText when set, otherwise the form's existing text, and passes either
                // through the string utility parser before use.
                child.Text = ServiceProxy.StringUtilityService.Parse((String.IsNullOrEmpty(view.TabText)) ? child.Text : view.TabText);
                child.Icon = (view.TabIcon == null) ? child.Icon : (Icon)view.TabIcon;

                m_viewDictionary.Add(child, view);
                // The handlers are attached once per registration; the entry leaves the dictionary
                // only in OnMdiChildClosed, so a view that was just hidden is never hooked twice.
                child.Closing += new CancelEventHandler(OnMDIChildClosing);
                child.Closed += new EventHandler(OnMdiChildClosed);
                // Making the form an MDI child hands it to the tabbed MDI manager; OnViewOpen is
                // raised after this but before the form is shown.
                child.MdiParent = this;


                if (OnViewOpen != null) {
                    OnViewOpen(this, new MainWindowViewEventArguments(view));
                }

                child.Show();

            } else {
                // The view is already registered: the existing form is made visible and activated
                // instead of being set up again.
                Form control = (Form)m_viewDictionary[child].Interior;
                control.Visible = true;
                control.Activate();
            }

            // Raised on both paths, for the first opening and for reshowing an existing view.
            if (OnViewShow != null) {
                OnViewShow(this, new MainWindowViewEventArguments(view));
            }

        }

        public void HideView(IView view) {
            if (view == null) {
                throw new InvalidArgumentException("view",
                    "The view reference must not be null.",
                    "Lookup stack dump for calling method to fix.");
            }

            if (view.Interior == null) {
                throw new InvalidArgumentException("view.Iterior",
                    "The view content must not be null.",
                    "Check the view implementation.");
            }

            if (!(view.Interior is Form)) {
                throw new InvalidArgumentException("view.Iterior",
                    "The view content must derived from 'System.Windows.Forms.Form'.",
                    "*) Check the view implementation.\r\n" +
                    "*) Revise your plugin configurations (Check your GAL dependent settings).");
            }

            Form child = (Form)view.Interior;
            // Views that were never shown are ignored without error, and OnViewHide is raised only
            // when a registered form is actually hidden.
            if (m_viewDictionary.ContainsKey(child)) {

                ((Form)m_viewDictionary[child].Interior).Hide();

                if (OnViewHide != null) {
                    OnViewHide(this, new MainWindowViewEventArguments(view));
                }
            }
        }

        public void RemoveView(IView view) {
            if (view == null) {
                throw new InvalidArgumentException("view",
                    "The view reference must not be null.",
                    "Lookup stack dump for calling method to fix.");
            }

            if (view.Interior == null) {
                throw new InvalidArgumentException("view.Iterior",
                    "The view content must not be null.",
                    "Check the view implementation.");
            }

            if (!(view.Interior is Form)) {
                throw new InvalidArgumentException("view.Iterior",
                    "The view content must derived from 'System.Windows.Forms.Form'.",
                    "*) Check the view implementation.\r\n" +
                    "*) Revise your plugin configurations (Check your GAL dependent settings).");
            }

            Form child = (Form)view.Interior;
            // Closing a registered form triggers OnMDIChildClosing, which may cancel or hide
            // instead; an unregistered view is ignored.
            if (m_viewDictionary.ContainsKey(child)) {
                ((Form)m_viewDictionary[child].Interior).Close();
            }

        }

        /// <summary>
        /// With no subscriber the close proceeds. Cancel takes precedence over Hide, and Hide
        /// cancels the close and hides the view, raising OnViewHide, so the form stays registered.
        /// </summary>
        private void OnMDIChildClosing(object sender, CancelEventArgs e) {
            Form child = sender as Form;
            if (m_viewDictionary.ContainsKey(child)) {
                IView view = m_viewDictionary[child];

                if (OnViewClosing != null) {
                    MainWindowViewClosingEventArguments eventArguments = new MainWindowViewClosingEventArguments(view);

                    OnViewClosing(this, eventArguments);

                    if (eventArguments.Cancel) {
                        e.Cancel = true;

                    } else if (eventArguments.Hide) {
                        e.Cancel = true;
                        HideView(view);
                    }
                }
            }
        }

        /// <summary>
        /// OnViewClose is raised before the entry is removed, so Views still lists the view while
        /// handlers run; afterwards ShowView would set the form up as new.
        /// </summary>
        private void OnMdiChildClosed(object sender, EventArgs e) {
            Form child = sender as Form;
            if (m_viewDictionary.ContainsKey(child)) {

                IView view = m_viewDictionary[child];

                if (OnViewClose != null) {
                    OnViewClose(this, new MainWindowViewEventArguments(view));
                }

                m_viewDictionary.Remove(child);
            }
        }

        /// <summary>
        /// Raise order for one view: OnViewOpen then OnViewShow on first display, OnViewClosing
        /// when a close is requested, OnViewHide when hidden, and OnViewClose once the form has
        /// closed.
        /// </summary>
        public event OnViewOpenEventHandler OnViewOpen;
        public event OnViewShowEventHandler OnViewShow;
        public event OnViewHideEventHandler OnViewHide;
        public event OnViewClosingEventHandler OnViewClosing;
        public event OnViewCloseEventHandler OnViewClose;

        public IView CurrentView {
            get {
                IView result = null;

                // Null when no MDI child is active or when the active child was not opened through
                // ShowView.
                Form form = this.ActiveMdiChild;
                if (form != null && m_viewDictionary.ContainsKey(form)) {
                    result = m_viewDictionary[form];
                }

                return result;
            }
        }

        public IView[] Views {
            get {
                // Copies the values into a new array, so callers can keep it while views open and
                // close.
                IView[] views = new IView[m_viewDictionary.Values.Count];
                m_viewDictionary.Values.CopyTo(views, 0);
                return views;
            }
        }

        #endregion

        // <ADT reference="3698">

        protected DockingManager DockingManager {
            get {
                // Exposes the designer-created docking manager to derived classes.
                return m_dockingManager;
            }
        }
        // </ADT>

        #region Utilities

        private string ExtractTitle() {
            // With hiding active the caption is formatted with an empty string and trimmed, e.g. a
            // format "Tool {0}" gives "Tool"; otherwise {0} receives the drivers and tools
            // version.
            string resultTitle = (IsBetaLabelHidingActive()) ? string.Format(m_ApplicationTitle, "").Trim() :
                                                               string.Format(m_ApplicationTitle, FunctionLibrary.DorsavelGeneralDll.GetDriversAndToolsVersion());
            if (m_DocumentTitle.Length > 0) {
                // With a document title the caption becomes the document title, " - " and the
                // stored application title as it stands.
                resultTitle = m_DocumentTitle + " - " + m_ApplicationTitle;
            }

            return resultTitle;
        }


        private static bool IsBetaLabelHidingActive() {
            //is the registry key set?
            RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(@"Software\DORSAVEL\ETKTools\4.5");
            // A missing key or value means the label stays shown; only a value that converts to
            // exactly 1 hides it.
            if (rootKey != null) {
                object val = rootKey.GetValue("VersionLabelHidden");
                uint versionLabelHidden = 0;
                if (val != null)
                    versionLabelHidden = Convert.ToUInt32(val);
                //return value 1: hide beta label, return value 0: show beta label
                if (versionLabelHidden == 1)
                    return true;
            }
            return false;
        }
        #endregion

        #region Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SfWdiMainWindowEx));
            this.m_mainFrameBarManager = new Solrolin.Framework.Core.GAL.SyncFusionUI.SfMainFrameBarManager();
            this.m_dockingManager = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
            this.m_Timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_mainFrameBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dockingManager)).BeginInit();
            this.SuspendLayout();
            // 
            // m_mainFrameBarManager
            // 
            this.m_mainFrameBarManager.AutoLoadToolBarPositions = false;
            this.m_mainFrameBarManager.AutoPersistCustomization = false;
            this.m_mainFrameBarManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("m_mainFrameBarManager.BarPositionInfo")));
            this.m_mainFrameBarManager.CurrentBaseFormType = "";
            this.m_mainFrameBarManager.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_mainFrameBarManager.Form = this;
            this.m_mainFrameBarManager.ResetCustomization = false;
            this.m_mainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Default;
            this.m_mainFrameBarManager.ThemesEnabled = true;
            this.m_mainFrameBarManager.UpdateUIMFCStyle = true;
            // 
            // m_dockingManager
            // 
            this.m_dockingManager.HostControl = this;
            this.m_dockingManager.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Default;
            // 
            // m_Timer
            // 
            this.m_Timer.Interval = 1000;
            this.m_Timer.Enabled = true;
            this.m_Timer.Tick += new System.EventHandler(this.OnTimerTick);
            // 
            // SfWdiMainWindowEx
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(632, 446);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "SfWdiMainWindowEx";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            ((System.ComponentModel.ISupportInitialize)(this.m_mainFrameBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dockingManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        
        #region Visual Appearance

        /// <summary>
        /// Raised after UpdateStyle has applied a changed style and after every menu color change.
        /// </summary>
        public event EventHandler OnVisualStyleChanged;

        public VisualAppearance VisualStyle {
            get { return m_Style; }
            set {
                // Only a real change updates the components and raises the event; setting the same
                // style again does nothing.
                if (m_Style != value) {
                    m_Style = value;
                    UpdateStyle();
                    if (OnVisualStyleChanged != null) {
                        OnVisualStyleChanged(this, new EventArgs());
                    }
                }
            }
        }

        protected virtual void OnMenuColorsChanged(object sender, EventArgs e) {
            // Reapplies the current style without changing it, then notifies listeners as for a
            // style change.
            UpdateStyle();
            if (OnVisualStyleChanged != null) {
                OnVisualStyleChanged(this, new EventArgs());
            }
        }

        private void InitializeStyle() {
            // Reads the style saved at the last close, "default" when absent; with no property set
            // the style stays as it is but still counts as initialized.
            IPropertySet propertySet = ServiceProxy.PropertyService.GetPropertySet("WindowManager");
            if (propertySet != null) {
                object oStyle = propertySet.GetProperty("Appearance.MainWindow.Current.Style", "default");
                this.RestoreWindowStyle(oStyle);
            }

            m_styleInitialized = true;
        }


        private void UpdateStyle() {

            // Each appearance sets the tab renderer, the bar manager style and the docking manager
            // style, and each component is touched only when it exists. Only WindowsXP turns
            // themes on, and only for the bar manager. Office2010 reuses the Office2007 tab
            // renderer.
            switch (VisualStyle) {

                // Default Style
                case VisualAppearance.Default: {
                        if (m_tabbedMdiManager != null) {
                            m_tabbedMdiManager.TabStyle = typeof(TabRenderer2D);
                            m_tabbedMdiManager.ThemesEnabled = false;
                        }

                        if (m_mainFrameBarManager != null) {
                            m_mainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Default;
                            m_mainFrameBarManager.ThemesEnabled = false;
                        }
                        if (m_dockingManager != null) {
                            m_dockingManager.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Default;
                            m_dockingManager.ThemesEnabled = false;
                        }
                    }
                    break;
                    // WindowsXP Style
                case VisualAppearance.WindowsXP: {
                        if (m_tabbedMdiManager != null) {
                            m_tabbedMdiManager.TabStyle = typeof(TabRenderer2D);
                            m_tabbedMdiManager.ThemesEnabled = false;
                        }

                        if (m_mainFrameBarManager != null) {
                            m_mainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Default;
                            m_mainFrameBarManager.ThemesEnabled = true;
                        }
                        if (m_dockingManager != null) {
                            m_dockingManager.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Default;
                            m_dockingManager.ThemesEnabled = false;
                        }
                    }
                    break;

                // Office 2003
                case VisualAppearance.Office2003: {
                        if (m_tabbedMdiManager != null) {
                            m_tabbedMdiManager.TabStyle = typeof(TabRendererVS2008);
                            m_tabbedMdiManager.ThemesEnabled = false;
                        }

                        if (m_mainFrameBarManager != null) {
                            m_mainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
                            m_mainFrameBarManager.ThemesEnabled = false;
                        }
                        if (m_dockingManager != null) {
                            m_dockingManager.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Office2003;
                            m_dockingManager.ThemesEnabled = false;
                        }
                    }
                    break;

                // Office 2007
                case VisualAppearance.Office2007: {
                        if (m_tabbedMdiManager != null) {
                            m_tabbedMdiManager.TabStyle = typeof(TabRendererOffice2007);
                            m_tabbedMdiManager.ThemesEnabled = false;
                        }

                        if (m_mainFrameBarManager != null) {
                            m_mainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
                            m_mainFrameBarManager.ThemesEnabled = false;
                        }
                        if (m_dockingManager != null) {
                            m_dockingManager.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Office2007;
                            m_dockingManager.ThemesEnabled = false;
                        }
                    }
                    break;

                case VisualAppearance.Office2010:
                    {
                        if (m_tabbedMdiManager != null)
                        {
                            m_tabbedMdiManager.TabStyle = typeof(Syncfusion.Windows.Forms.Tools.TabRendererOffice2007);
                            m_tabbedMdiManager.ThemesEnabled = false;
                        }

                        if (m_mainFrameBarManager != null)
                        {
                            m_mainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Office2010;
                            m_mainFrameBarManager.ThemesEnabled = false;
                        }

                        if (m_dockingManager != null)
                        {
                            m_dockingManager.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Office2010;
                            m_dockingManager.ThemesEnabled = false;
                        }
                    }
                    break;

                // Whidbey
                case VisualAppearance.Whidbey: {
                        if (m_tabbedMdiManager != null) {
                            m_tabbedMdiManager.TabStyle = typeof(TabRendererWhidbey); ;
                            m_tabbedMdiManager.ThemesEnabled = false;
                        }

                        if (m_mainFrameBarManager != null) {
                            m_mainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Whidbey;
                            m_mainFrameBarManager.ThemesEnabled = false;
                        }
                        if (m_dockingManager != null) {
                            m_dockingManager.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Whidbey;
                            m_dockingManager.ThemesEnabled = false;
                        }
                    }
                    break;
                // Any appearance without its own case gets the same settings as Default.
                default: {
                        if (m_tabbedMdiManager != null) {
                            m_tabbedMdiManager.TabStyle = typeof(TabRenderer2D);
                            m_tabbedMdiManager.ThemesEnabled = false;
                        }

                        if (m_mainFrameBarManager != null) {
                            m_mainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Default;
                            m_mainFrameBarManager.ThemesEnabled = false;
                        }
                        if (m_dockingManager != null) {
                            m_dockingManager.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Default;
                            m_dockingManager.ThemesEnabled = false;
                        }
                    }
                    break;
            }
        }

        private void RestoreWindowStyle(object oStyle) {
            // A missing or non-string value means "default"; parsing ignores case, so "office2007"
            // restores Office2007. If the parsed style equals the current one, the VisualStyle
            // setter leaves the components unchanged.
            string stringStyle = (oStyle == null || !(oStyle is string)) ?
                "default" : ((string)oStyle).ToLower(CultureInfo.InvariantCulture);
            this.VisualStyle = (VisualAppearance)Enum.Parse(VisualStyle.GetType(),
                stringStyle, true);
        }

        #endregion        

        private void OnTimerTick(object sender, EventArgs e) {
            // Called every second by m_Timer on the UI thread.
            if (WorkspaceProxy.Workspace != null) // may be null if unloaded
            {
                WorkspaceProxy.Workspace.Update();
            }
        }

        /// <summary>
        /// Concrete delegate types for BeginInvoke, which needs a delegate instance and cannot take
        /// a method group directly; each one matches a ShowPad or HidePad overload.
        /// </summary>
        private delegate void ShowPadAsyncDelegate(IPad pad);
        private delegate void ShowPadWithPositionAsyncDelegate(IPad pad, object position);
        private delegate void HidePadAsyncDelegate(IPad pad);
    }

    #endregion
}
