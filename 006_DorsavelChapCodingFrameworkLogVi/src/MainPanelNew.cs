/*
 * Main window of a log viewer. It loads one or more log files through MultiLogHandler and shows
 * their rows in a virtual LoggerListView. Rows can be filtered by module, category and attribute
 * lists, and highlighted by user rules or built-in rules. A separate tab edits a
 * CLogConfiguration. The constructor copies command-line files and saved view settings into the
 * controls, and then DoLoad fills the three filter lists. Filter and highlight edits only set
 * m_bChangedOptions; UpdateListView later pushes filters and highlight rules into the list view.
 * Timed or manual reloads read new data incrementally through ReloadLoggerListView. Closing the
 * form writes geometry, highlight rows and column widths back to the configuration.
 */
#region Using Directives

using System;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Dorsavel.Chap.CodingFramework;
using Dorsavel.Chap.CodingFramework.LogViewerCL;

#endregion

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    public class MainPanelNew : System.Windows.Forms.Form
    {

        #region Member

        #region HighlightProvider

        /// <summary>
        /// Minimum number of highlight rows shown in the panel; saved highlight lists shorter than
        /// this are padded with blank rows in the constructor.
        /// </summary>
        private const int c_DefaultHighlightControlCount = 3;
        /// <summary>
        /// Built-in highlight colours used by GetHighlightSpecifications when the error or warning
        /// checkboxes are set; they are shared static instances reused on every reconfigure.
        /// </summary>
        private static HighlightColor Exception { get; } = new HighlightColor { ForeColor = Color.Yellow, BackColor = Color.Red };
        private static HighlightColor Error { get; } = new HighlightColor { ForeColor = Color.White, BackColor = Color.Red };
        private static HighlightColor Warning { get; } = new HighlightColor { ForeColor = Color.Empty, BackColor = Color.Yellow };

        /// <summary>
        /// Static label table used to turn the category keys "0", "1" and "2" into the labels that
        /// the built-in highlight rules compare against.
        /// </summary>
        private static ILabelTable Categories { get; } = new CTableCategory();

        #endregion

        private System.Windows.Forms.CheckedListBox cLBxModule;
        private System.Windows.Forms.GroupBox gBxModuleSelection;
        private System.Windows.Forms.CheckedListBox cLBxCategory;
        private System.Windows.Forms.GroupBox gBxCategorySelection;
        private System.Windows.Forms.Button btReLoad;
        private CheckBox checkHighlightErrors;
        private CheckBox checkHighlightWarnings;
        private CheckedListBox cLBxAttributes;
        private GroupBox gBItems;
        private GroupBox gBxCategoryMask;
        private GroupBox gBxFileLocation;
        private GroupBox gBxFlush;
        private GroupBox gBxMaxFileSize;
        private GroupBox groupBoxViewerSettings;
        private NumericUpDown nUDFlushLevel;
        private NumericUpDown nUDMaxFileSize;
        private RadioButton rBCategory;
        private RadioButton rBNone;
        private TabControl tabControl;
        private TabPage tabViewConfig;
        private TabPage tabLogConfig;
        private TabPage tabViewer;
        private TextBox tBFileLocation;

        /// <summary>
        /// Virtual-mode list view that shows the log rows; it is bound to m_Logger in the
        /// constructor and rebuilt through Reconfigure in UpdateListView.
        /// </summary>
        private LoggerListView listViewLogger;

        /// <summary>
        /// Holds the input file list, parsed line data, the label handlers for modules, categories
        /// and attributes, and persisted view settings; almost every method here reads or changes
        /// it.
        /// </summary>
        public MultiLogHandler m_Logger = new MultiLogHandler();
        /// <summary>
        /// Logging configuration edited on the Log Configuration tab; the numeric, radio and
        /// category-checkbox handlers write straight into it.
        /// </summary>
        private CLogConfiguration m_LoggingSettings = new CLogConfiguration();

        private ContextMenuStrip contextMenuStripLog;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem reloadToolStripMenuItem;
        private ToolStripMenuItem setTimeRefStartToolStripMenuItem;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Timestamps of the reference row and the currently selected row; UpdateTextBoxInfo shows
        /// both and their difference in the status bar.
        /// </summary>
        private DateTime refTime;
        private DateTime actTime;

        /// <summary>
        /// Dirty flag for view options. It starts true so the first UpdateListView call configures
        /// the list. Option and filter events set it, and UpdateListView clears it when it applies
        /// the changes.
        /// </summary>
        private bool m_bChangedOptions = true;
        private ToolStripMenuItem autoResizeContentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItemSA;
        private ToolStripMenuItem toolStripMenuItemSN;
        private ToolStripTextBox FindTexttoolStripTextBox;
        private CheckBox checkHighlightsOnly;
        private ContextMenuStrip contextMenuStripCat;
        private ToolStripMenuItem toogleMarker;
        private System.Windows.Forms.ToolStripMenuItem gotoNextMarkerToolStripMenuItem;
        private CheckBox chkAutoreload;
        private MaskedTextBox maskedTextBoxAutoreloadPeriod;
        private System.Windows.Forms.Timer timerReload;
        private CheckBox chkAutoscroll;
        private ToolTip toolTip1;
        private ToolStripMenuItem gotoLineToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelInfo;
        private ToolStripStatusLabel toolStripStatusLabelNumberOfLines;
        private TabPage tabLogfiles;
        private Button btSaveCSVMerge;
        private Button btRemoveMerge;
        private Button btAddMerge;
        private Button btOpenMerge;
        private OpenFileDialog openMergeFileDialog;
        private ListView listViewFilesMerge;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private SaveFileDialog saveAsCSVDialog;

        private HighlightManagementPanel pnlHighlights;
        private SplitContainer spltConfig;

        /// <summary>
        /// Result of the last full DoLoad; ReloadLoggerListView falls back to a full load while
        /// this is false.
        /// </summary>
        private bool loadSuccess;
        private TableLayoutPanel pnlTableAttributes;
        private TableLayoutPanel pnlTableViewerSettings;
        private FlowLayoutPanel pnlHighlightSettings;
        private CheckBox cbException;
        private CheckBox cbError;
        private CheckBox cbTraceFunction;
        private CheckBox cbTraceClass;
        private CheckBox cbTraceModule;
        private CheckBox cbInfo;
        private CheckBox cbWarning;
        private CheckBox cbTracePerformance;
        private CheckBox cbTraceData;
        private CheckBox cbTraceLoop;
        private Button btnRestoreDefaults;

        /// <summary>
        /// Category checkboxes whose Tag holds a bit position (0 to 9); CalculateCategoryMask and
        /// UpdateCategoryCheckBoxCheckStates depend on those tags.
        /// </summary>
        private List<CheckBox> categoryCheckboxes;

        /// <summary>
        /// Order matters here: controls must exist before categoryCheckboxes is filled.
        /// Command-line files must replace the input list before the merge list and list view are
        /// built. Settings go into the controls before the first load.
        /// </summary>
        public MainPanelNew()
        {
            InitializeComponent();

            categoryCheckboxes = new List<CheckBox>()
            {
                cbException, cbError, cbWarning, cbInfo,
                cbTraceModule, cbTraceClass, cbTraceFunction, cbTraceLoop, cbTraceData, cbTracePerformance
            };

            // These three group boxes are turned on explicitly so the logging configuration can be
            // edited.
            gBxCategoryMask.Enabled = true;
            gBxFlush.Enabled = true;
            gBxMaxFileSize.Enabled = true;


            EvaluateCommandLineArguments();

            // Mirrors every input file known to the logger into the LogFile(s) list, which is
            // keyed by path so repeats are skipped.
            foreach (string file in m_Logger.InputFiles)
            {
                AddMergeFileListViewItem(file);
            }

            listViewLogger.Initialize(this.m_Logger);
            // Saved geometry is clamped: the position cannot be negative, and the size cannot be
            // smaller than the designer size. For example, a saved Left of -8 becomes 0.
            Left = Math.Max(0, m_Logger.GuiWinInfo.Left);
            Top = Math.Max(0, m_Logger.GuiWinInfo.Top);
            Width = Math.Max(Width, m_Logger.GuiWinInfo.Width);
            Height = Math.Max(Height, m_Logger.GuiWinInfo.Height);
            // The window state is stored as an int by CMainPanel_FormClosing and cast back here.
            WindowState = (FormWindowState)m_Logger.GuiWinInfo.WindowState;
            UpdateFileNameDisplay();
            
         
            //ViewSettings -> GUI
            checkHighlightErrors.Checked = m_Logger.LogViewSettings.error.Used;
            checkHighlightWarnings.Checked = m_Logger.LogViewSettings.warning.Used;
            // The handler is attached before rows are added, so additions reported by the panel
            // reach pnlHighlights_CollectionChanged, which hooks each new row's property changes.
            pnlHighlights.HighlightCollectionChanged += pnlHighlights_CollectionChanged;
            {
                IEnumerable<Highlight> highlights = m_Logger.LogViewSettings.highlights;
                // Pads the saved highlights with blank "cdata" rows up to the default count; with
                // one saved highlight, two blank rows are added. int.MaxValue in Color means "no
                // colour".
                if (m_Logger.LogViewSettings.highlights.Count < c_DefaultHighlightControlCount)
                {
                    highlights = highlights.Concat(Enumerable.Repeat(new Highlight() {Used = true, Text = string.Empty, Attribute = "cdata", Color = int.MaxValue}, c_DefaultHighlightControlCount - m_Logger.LogViewSettings.highlights.Count));
                }
                foreach (var m_highlight in highlights)
                {
                    // Converts the stored ARGB int back to a Color, mapping the int.MaxValue
                    // sentinel to Color.Empty, the same encoding CMainPanel_FormClosing writes.
                    Color backColor = m_highlight.Color != int.MaxValue ? Color.FromArgb(m_highlight.Color) : Color.Empty;
                    pnlHighlights.Add(new HighlightControl
                    {
                        Checked = m_highlight.Used,
                        Criteria = m_highlight.Text,
                        Highlight = new HighlightColor {ForeColor = Color.Empty, BackColor = backColor},
                        Attribute = m_highlight.Attribute
                    }); 
                }
            }

            nUDFlushLevel.Value = m_LoggingSettings.FlushLevel;
            // The configuration stores the maximum size in bytes while the control shows
            // megabytes; for example, 104857600 bytes shows as 100.
            nUDMaxFileSize.Value = m_LoggingSettings.MaxFileSize / 1024 / 1024;
            tBFileLocation.Text = m_LoggingSettings.FileLocation;

            rBCategory.Checked = m_LoggingSettings.FilterType.TypeCategory;
            rBNone.Checked = m_LoggingSettings.FilterType.TypeNone;
            // Sets the category checkboxes from the configuration's bit mask without triggering
            // mask recalculation.
            UpdateCategoryCheckBoxCheckStates();

            // Restores the last chosen CSV delimiter as the save dialog's filter index;
            // btSaveCSVMerge_Click writes the choice back.
            saveAsCSVDialog.FilterIndex = m_Logger.CSVDelimiter;
            loadSuccess = DoLoad();
            if (loadSuccess)
            {
                // The initial view is built only if the first load worked; otherwise
                // ReloadLoggerListView retries a full load later.
                UpdateListView();
                // The selected time starts equal to the reference time, so the status bar starts
                // with a zero difference.
                actTime = refTime;
                UpdateTextBoxInfo();
                foreach (ColumnHeader column in listViewLogger.Columns.Cast<ColumnHeader>())
                {
                    // Saved column widths are matched by header text; columns without a saved
                    // entry keep their current width.
                    var col = m_Logger.LogViewSettings.columns.FirstOrDefault((value => value.Id == column.Text));
                    if (col != null)
                    {
                        column.Width = col.Width;
                    }
                }
            }
        }


        /// <summary>
        /// Replaces the logger's input files with the command-line arguments that name existing
        /// files. Skip(1) drops the executable path. If no argument names an existing file, the
        /// previously configured files are kept.
        /// </summary>
        private void EvaluateCommandLineArguments()
        {
            var fileArgs = Environment.GetCommandLineArgs().Skip(1).Where(File.Exists);
            // Materialised once, so File.Exists runs only once per argument rather than once for
            // Any and again for the loop.
            var paramsUsed = fileArgs.ToList();
            if (paramsUsed.Any())
            {
                m_Logger.RemoveInputFiles();
            }

            foreach (var arg in paramsUsed)
            {
                m_Logger.AddInputFile(arg);
            }
        }

        /// <summary>
        /// Disposes the designer component container, which owns the context menus, reload timer
        /// and tooltip, along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built control tree and event wiring. Handler names hooked here are the entry
        /// points for all user actions below. The Viewer tab is added first, which is why index 0
        /// is treated as the view tab.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPanelNew));
            this.cLBxModule = new System.Windows.Forms.CheckedListBox();
            this.contextMenuStripCat = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSA = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSN = new System.Windows.Forms.ToolStripMenuItem();
            this.gBxModuleSelection = new System.Windows.Forms.GroupBox();
            this.gBxCategorySelection = new System.Windows.Forms.GroupBox();
            this.cLBxCategory = new System.Windows.Forms.CheckedListBox();
            this.btReLoad = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabViewer = new System.Windows.Forms.TabPage();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelNumberOfLines = new System.Windows.Forms.ToolStripStatusLabel();
            this.listViewLogger = new Dorsavel.Chap.CodingFramework.LogViewerGui.LoggerListView();
            this.contextMenuStripLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.autoResizeContentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FindTexttoolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.reloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setTimeRefStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toogleMarker = new System.Windows.Forms.ToolStripMenuItem();
            this.gotoNextMarkerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gotoLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabViewConfig = new System.Windows.Forms.TabPage();
            this.spltConfig = new System.Windows.Forms.SplitContainer();
            this.pnlTableAttributes = new System.Windows.Forms.TableLayoutPanel();
            this.gBItems = new System.Windows.Forms.GroupBox();
            this.cLBxAttributes = new System.Windows.Forms.CheckedListBox();
            this.groupBoxViewerSettings = new System.Windows.Forms.GroupBox();
            this.pnlTableViewerSettings = new System.Windows.Forms.TableLayoutPanel();
            this.pnlHighlightSettings = new System.Windows.Forms.FlowLayoutPanel();
            this.checkHighlightsOnly = new System.Windows.Forms.CheckBox();
            this.checkHighlightWarnings = new System.Windows.Forms.CheckBox();
            this.checkHighlightErrors = new System.Windows.Forms.CheckBox();
            this.pnlHighlights = new Dorsavel.Chap.CodingFramework.LogViewerGui.HighlightManagementPanel();
            this.tabLogfiles = new System.Windows.Forms.TabPage();
            this.listViewFilesMerge = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.btSaveCSVMerge = new System.Windows.Forms.Button();
            this.btRemoveMerge = new System.Windows.Forms.Button();
            this.btAddMerge = new System.Windows.Forms.Button();
            this.btOpenMerge = new System.Windows.Forms.Button();
            this.tabLogConfig = new System.Windows.Forms.TabPage();
            this.btnRestoreDefaults = new System.Windows.Forms.Button();
            this.gBxCategoryMask = new System.Windows.Forms.GroupBox();
            this.cbException = new System.Windows.Forms.CheckBox();
            this.rBCategory = new System.Windows.Forms.RadioButton();
            this.cbTracePerformance = new System.Windows.Forms.CheckBox();
            this.rBNone = new System.Windows.Forms.RadioButton();
            this.cbTraceData = new System.Windows.Forms.CheckBox();
            this.cbTraceLoop = new System.Windows.Forms.CheckBox();
            this.cbTraceFunction = new System.Windows.Forms.CheckBox();
            this.cbTraceClass = new System.Windows.Forms.CheckBox();
            this.cbTraceModule = new System.Windows.Forms.CheckBox();
            this.cbInfo = new System.Windows.Forms.CheckBox();
            this.cbWarning = new System.Windows.Forms.CheckBox();
            this.cbError = new System.Windows.Forms.CheckBox();
            this.gBxFileLocation = new System.Windows.Forms.GroupBox();
            this.tBFileLocation = new System.Windows.Forms.TextBox();
            this.gBxMaxFileSize = new System.Windows.Forms.GroupBox();
            this.nUDMaxFileSize = new System.Windows.Forms.NumericUpDown();
            this.gBxFlush = new System.Windows.Forms.GroupBox();
            this.nUDFlushLevel = new System.Windows.Forms.NumericUpDown();
            this.chkAutoreload = new System.Windows.Forms.CheckBox();
            this.maskedTextBoxAutoreloadPeriod = new System.Windows.Forms.MaskedTextBox();
            this.timerReload = new System.Windows.Forms.Timer(this.components);
            this.chkAutoscroll = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.openMergeFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveAsCSVDialog = new System.Windows.Forms.SaveFileDialog();
            this.gBxModuleSelection.SuspendLayout();
            this.contextMenuStripCat.SuspendLayout();
            this.gBxCategorySelection.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabViewer.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStripLog.SuspendLayout();
            this.tabViewConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spltConfig)).BeginInit();
            this.spltConfig.Panel1.SuspendLayout();
            this.spltConfig.Panel2.SuspendLayout();
            this.spltConfig.SuspendLayout();
            this.pnlTableAttributes.SuspendLayout();
            this.gBItems.SuspendLayout();
            this.groupBoxViewerSettings.SuspendLayout();
            this.pnlTableViewerSettings.SuspendLayout();
            this.pnlHighlightSettings.SuspendLayout();
            this.tabLogfiles.SuspendLayout();
            this.tabLogConfig.SuspendLayout();
            this.gBxCategoryMask.SuspendLayout();
            this.gBxFileLocation.SuspendLayout();
            this.gBxMaxFileSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nUDMaxFileSize)).BeginInit();
            this.gBxFlush.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nUDFlushLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // cLBxModule
            // 
            this.cLBxModule.CheckOnClick = true;
            this.cLBxModule.ContextMenuStrip = this.contextMenuStripCat;
            this.cLBxModule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cLBxModule.HorizontalScrollbar = true;
            this.cLBxModule.Location = new System.Drawing.Point(4, 19);
            this.cLBxModule.Margin = new System.Windows.Forms.Padding(4);
            this.cLBxModule.Name = "cLBxModule";
            this.cLBxModule.Size = new System.Drawing.Size(337, 314);
            this.cLBxModule.TabIndex = 0;
            this.cLBxModule.SelectedIndexChanged += new System.EventHandler(this.LoggerCategoriesChangedEvent);
            // 
            // contextMenuStripCat
            // 
            this.contextMenuStripCat.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStripCat.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSA,
            this.toolStripMenuItemSN});
            this.contextMenuStripCat.Name = "contextMenuStripCat";
            this.contextMenuStripCat.ShowImageMargin = false;
            this.contextMenuStripCat.Size = new System.Drawing.Size(113, 48);
            // 
            // toolStripMenuItemSA
            // 
            this.toolStripMenuItemSA.Name = "toolStripMenuItemSA";
            this.toolStripMenuItemSA.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemSA.Text = "Select All";
            this.toolStripMenuItemSA.Click += new System.EventHandler(this.toolStripMenuItemSA_Click);
            // 
            // toolStripMenuItemSN
            // 
            this.toolStripMenuItemSN.Name = "toolStripMenuItemSN";
            this.toolStripMenuItemSN.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemSN.Text = "Select None";
            this.toolStripMenuItemSN.Click += new System.EventHandler(this.toolStripMenuItemSN_Click);
            // 
            // gBxModuleSelection
            // 
            this.gBxModuleSelection.Controls.Add(this.cLBxModule);
            this.gBxModuleSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBxModuleSelection.Location = new System.Drawing.Point(4, 4);
            this.gBxModuleSelection.Margin = new System.Windows.Forms.Padding(4);
            this.gBxModuleSelection.Name = "gBxModuleSelection";
            this.gBxModuleSelection.Padding = new System.Windows.Forms.Padding(4);
            this.gBxModuleSelection.Size = new System.Drawing.Size(345, 337);
            this.gBxModuleSelection.TabIndex = 2;
            this.gBxModuleSelection.TabStop = false;
            this.gBxModuleSelection.Text = "Module Selection";
            // 
            // gBxCategorySelection
            // 
            this.gBxCategorySelection.Controls.Add(this.cLBxCategory);
            this.gBxCategorySelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBxCategorySelection.Location = new System.Drawing.Point(357, 4);
            this.gBxCategorySelection.Margin = new System.Windows.Forms.Padding(4);
            this.gBxCategorySelection.Name = "gBxCategorySelection";
            this.gBxCategorySelection.Padding = new System.Windows.Forms.Padding(4);
            this.gBxCategorySelection.Size = new System.Drawing.Size(345, 337);
            this.gBxCategorySelection.TabIndex = 1;
            this.gBxCategorySelection.TabStop = false;
            this.gBxCategorySelection.Text = "Category Selection";
            // 
            // cLBxCategory
            // 
            this.cLBxCategory.CheckOnClick = true;
            this.cLBxCategory.ContextMenuStrip = this.contextMenuStripCat;
            this.cLBxCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cLBxCategory.Location = new System.Drawing.Point(4, 19);
            this.cLBxCategory.Margin = new System.Windows.Forms.Padding(4);
            this.cLBxCategory.Name = "cLBxCategory";
            this.cLBxCategory.Size = new System.Drawing.Size(337, 314);
            this.cLBxCategory.TabIndex = 0;
            this.cLBxCategory.SelectedIndexChanged += new System.EventHandler(this.LoggerCategoriesChangedEvent);
            // 
            // btReLoad
            // 
            this.btReLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btReLoad.Location = new System.Drawing.Point(988, 7);
            this.btReLoad.Margin = new System.Windows.Forms.Padding(4);
            this.btReLoad.Name = "btReLoad";
            this.btReLoad.Size = new System.Drawing.Size(89, 27);
            this.btReLoad.TabIndex = 3;
            this.btReLoad.Text = "&Reload";
            this.toolTip1.SetToolTip(this.btReLoad, "Reloads the log file (F5)");
            this.btReLoad.Click += new System.EventHandler(this.Load_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabViewer);
            this.tabControl.Controls.Add(this.tabViewConfig);
            this.tabControl.Controls.Add(this.tabLogfiles);
            this.tabControl.Controls.Add(this.tabLogConfig);
            this.tabControl.Location = new System.Drawing.Point(11, 10);
            this.tabControl.Margin = new System.Windows.Forms.Padding(4);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(1069, 530);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabViewer
            // 
            this.tabViewer.Controls.Add(this.statusStrip1);
            this.tabViewer.Controls.Add(this.listViewLogger);
            this.tabViewer.Location = new System.Drawing.Point(4, 25);
            this.tabViewer.Margin = new System.Windows.Forms.Padding(4);
            this.tabViewer.Name = "tabViewer";
            this.tabViewer.Size = new System.Drawing.Size(1061, 501);
            this.tabViewer.TabIndex = 1;
            this.tabViewer.Text = "Viewer";
            this.tabViewer.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelInfo,
            this.toolStripStatusLabelNumberOfLines});
            this.statusStrip1.Location = new System.Drawing.Point(0, 479);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.statusStrip1.Size = new System.Drawing.Size(1061, 22);
            this.statusStrip1.TabIndex = 2;
            // 
            // toolStripStatusLabelInfo
            // 
            this.toolStripStatusLabelInfo.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Right | System.Windows.Forms.ToolStripStatusLabelBorderSides.None)));
            this.toolStripStatusLabelInfo.Name = "toolStripStatusLabelInfo";
            this.toolStripStatusLabelInfo.Size = new System.Drawing.Size(1041, 17);
            this.toolStripStatusLabelInfo.Spring = true;
            this.toolStripStatusLabelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelNumberOfLines
            // 
            this.toolStripStatusLabelNumberOfLines.Name = "toolStripStatusLabelNumberOfLines";
            this.toolStripStatusLabelNumberOfLines.Size = new System.Drawing.Size(0, 17);
            // 
            // listViewLogger
            // 
            this.listViewLogger.AllowColumnReorder = true;
            this.listViewLogger.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLogger.ContextMenuStrip = this.contextMenuStripLog;
            this.listViewLogger.FullRowSelect = true;
            this.listViewLogger.HideSelection = false;
            this.listViewLogger.Location = new System.Drawing.Point(0, 0);
            this.listViewLogger.Margin = new System.Windows.Forms.Padding(4);
            this.listViewLogger.Name = "listViewLogger";
            this.listViewLogger.RefTimeIndex = -1;
            this.listViewLogger.Size = new System.Drawing.Size(1057, 472);
            this.listViewLogger.TabIndex = 0;
            this.listViewLogger.UseCompatibleStateImageBehavior = false;
            this.listViewLogger.View = System.Windows.Forms.View.Details;
            this.listViewLogger.VirtualMode = true;
            this.listViewLogger.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewLogger_ColumnClick);
            this.listViewLogger.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewLogger_ItemSelectionChanged);
            // 
            // contextMenuStripLog
            // 
            this.contextMenuStripLog.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStripLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoResizeContentToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.findToolStripMenuItem,
            this.FindTexttoolStripTextBox,
            this.reloadToolStripMenuItem,
            this.setTimeRefStartToolStripMenuItem,
            this.toogleMarker,
            this.gotoNextMarkerToolStripMenuItem,
            this.gotoLineToolStripMenuItem});
            this.contextMenuStripLog.Name = "contextMenuStrip";
            this.contextMenuStripLog.ShowImageMargin = false;
            this.contextMenuStripLog.Size = new System.Drawing.Size(199, 205);
            // 
            // autoResizeContentToolStripMenuItem
            // 
            this.autoResizeContentToolStripMenuItem.Name = "autoResizeContentToolStripMenuItem";
            this.autoResizeContentToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.autoResizeContentToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.autoResizeContentToolStripMenuItem.Text = "Auto Resize Content";
            this.autoResizeContentToolStripMenuItem.Click += new System.EventHandler(this.autoResizeContentToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // findToolStripMenuItem
            // 
            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            this.findToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.findToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.findToolStripMenuItem.Text = "Find next";
            this.findToolStripMenuItem.Click += new System.EventHandler(this.findToolStripMenuItem_Click);
            // 
            // FindTexttoolStripTextBox
            // 
            this.FindTexttoolStripTextBox.AcceptsReturn = true;
            this.FindTexttoolStripTextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FindTexttoolStripTextBox.Name = "FindTexttoolStripTextBox";
            this.FindTexttoolStripTextBox.Size = new System.Drawing.Size(100, 23);
            this.FindTexttoolStripTextBox.Text = "Text to find";
            // 
            // reloadToolStripMenuItem
            // 
            this.reloadToolStripMenuItem.Name = "reloadToolStripMenuItem";
            this.reloadToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.R)));
            this.reloadToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.reloadToolStripMenuItem.Text = "Reload";
            this.reloadToolStripMenuItem.Click += new System.EventHandler(this.reloadToolStripMenuItem_Click);
            // 
            // setTimeRefStartToolStripMenuItem
            // 
            this.setTimeRefStartToolStripMenuItem.Name = "setTimeRefStartToolStripMenuItem";
            this.setTimeRefStartToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.setTimeRefStartToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.setTimeRefStartToolStripMenuItem.Text = "Set Reference Time";
            this.setTimeRefStartToolStripMenuItem.Click += new System.EventHandler(this.setStartRefTime);
            // 
            // toogleMarker
            // 
            this.toogleMarker.Name = "toogleMarker";
            this.toogleMarker.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F2)));
            this.toogleMarker.Size = new System.Drawing.Size(198, 22);
            this.toogleMarker.Text = "Toggle Marker";
            this.toogleMarker.Click += new System.EventHandler(this.toogleMarker_Click);
            // 
            // gotoNextMarkerToolStripMenuItem
            // 
            this.gotoNextMarkerToolStripMenuItem.Name = "gotoNextMarkerToolStripMenuItem";
            this.gotoNextMarkerToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.gotoNextMarkerToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.gotoNextMarkerToolStripMenuItem.Text = "Goto Next Marker";
            this.gotoNextMarkerToolStripMenuItem.Click += new System.EventHandler(this.gotoNextMarkerToolStripMenuItem_Click);
            // 
            // gotoLineToolStripMenuItem
            // 
            this.gotoLineToolStripMenuItem.Name = "gotoLineToolStripMenuItem";
            this.gotoLineToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
            this.gotoLineToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.gotoLineToolStripMenuItem.Text = "Goto Line...";
            this.gotoLineToolStripMenuItem.Click += new System.EventHandler(this.gotoLineToolStripMenuItem_Click);
            // 
            // tabViewConfig
            // 
            this.tabViewConfig.Controls.Add(this.spltConfig);
            this.tabViewConfig.Location = new System.Drawing.Point(4, 25);
            this.tabViewConfig.Margin = new System.Windows.Forms.Padding(4);
            this.tabViewConfig.Name = "tabViewConfig";
            this.tabViewConfig.Size = new System.Drawing.Size(1061, 501);
            this.tabViewConfig.TabIndex = 0;
            this.tabViewConfig.Text = "View Configuration";
            this.tabViewConfig.UseVisualStyleBackColor = true;
            // 
            // spltConfig
            // 
            this.spltConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spltConfig.Location = new System.Drawing.Point(0, 0);
            this.spltConfig.Margin = new System.Windows.Forms.Padding(4);
            this.spltConfig.Name = "spltConfig";
            this.spltConfig.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spltConfig.Panel1
            // 
            this.spltConfig.Panel1.Controls.Add(this.pnlTableAttributes);
            // 
            // spltConfig.Panel2
            // 
            this.spltConfig.Panel2.Controls.Add(this.groupBoxViewerSettings);
            this.spltConfig.Size = new System.Drawing.Size(1061, 501);
            this.spltConfig.SplitterDistance = 345;
            this.spltConfig.SplitterWidth = 5;
            this.spltConfig.TabIndex = 0;
            // 
            // pnlTableAttributes
            // 
            this.pnlTableAttributes.ColumnCount = 3;
            this.pnlTableAttributes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.pnlTableAttributes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.pnlTableAttributes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.pnlTableAttributes.Controls.Add(this.gBxModuleSelection, 0, 0);
            this.pnlTableAttributes.Controls.Add(this.gBxCategorySelection, 1, 0);
            this.pnlTableAttributes.Controls.Add(this.gBItems, 2, 0);
            this.pnlTableAttributes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTableAttributes.Location = new System.Drawing.Point(0, 0);
            this.pnlTableAttributes.Margin = new System.Windows.Forms.Padding(4);
            this.pnlTableAttributes.Name = "pnlTableAttributes";
            this.pnlTableAttributes.RowCount = 1;
            this.pnlTableAttributes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlTableAttributes.Size = new System.Drawing.Size(1061, 345);
            this.pnlTableAttributes.TabIndex = 1;
            // 
            // gBItems
            // 
            this.gBItems.Controls.Add(this.cLBxAttributes);
            this.gBItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBItems.Location = new System.Drawing.Point(710, 4);
            this.gBItems.Margin = new System.Windows.Forms.Padding(4);
            this.gBItems.Name = "gBItems";
            this.gBItems.Padding = new System.Windows.Forms.Padding(4);
            this.gBItems.Size = new System.Drawing.Size(347, 337);
            this.gBItems.TabIndex = 0;
            this.gBItems.TabStop = false;
            this.gBItems.Text = "Item Selection";
            // 
            // cLBxAttributes
            // 
            this.cLBxAttributes.CheckOnClick = true;
            this.cLBxAttributes.ContextMenuStrip = this.contextMenuStripCat;
            this.cLBxAttributes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cLBxAttributes.Location = new System.Drawing.Point(4, 19);
            this.cLBxAttributes.Margin = new System.Windows.Forms.Padding(4);
            this.cLBxAttributes.Name = "cLBxAttributes";
            this.cLBxAttributes.Size = new System.Drawing.Size(339, 314);
            this.cLBxAttributes.TabIndex = 0;
            this.cLBxAttributes.SelectedIndexChanged += new System.EventHandler(this.LoggerCategoriesChangedEvent);
            // 
            // groupBoxViewerSettings
            // 
            this.groupBoxViewerSettings.Controls.Add(this.pnlTableViewerSettings);
            this.groupBoxViewerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxViewerSettings.Location = new System.Drawing.Point(0, 0);
            this.groupBoxViewerSettings.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxViewerSettings.Name = "groupBoxViewerSettings";
            this.groupBoxViewerSettings.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxViewerSettings.Size = new System.Drawing.Size(1061, 151);
            this.groupBoxViewerSettings.TabIndex = 0;
            this.groupBoxViewerSettings.TabStop = false;
            this.groupBoxViewerSettings.Text = "Viewer Settings";
            // 
            // pnlTableViewerSettings
            // 
            this.pnlTableViewerSettings.ColumnCount = 1;
            this.pnlTableViewerSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlTableViewerSettings.Controls.Add(this.pnlHighlightSettings, 0, 0);
            this.pnlTableViewerSettings.Controls.Add(this.pnlHighlights, 0, 1);
            this.pnlTableViewerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTableViewerSettings.Location = new System.Drawing.Point(4, 19);
            this.pnlTableViewerSettings.Margin = new System.Windows.Forms.Padding(4);
            this.pnlTableViewerSettings.Name = "pnlTableViewerSettings";
            this.pnlTableViewerSettings.RowCount = 2;
            this.pnlTableViewerSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlTableViewerSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlTableViewerSettings.Size = new System.Drawing.Size(1053, 128);
            this.pnlTableViewerSettings.TabIndex = 4;
            // 
            // pnlHighlightSettings
            // 
            this.pnlHighlightSettings.Controls.Add(this.checkHighlightsOnly);
            this.pnlHighlightSettings.Controls.Add(this.checkHighlightWarnings);
            this.pnlHighlightSettings.Controls.Add(this.checkHighlightErrors);
            this.pnlHighlightSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHighlightSettings.Location = new System.Drawing.Point(4, 4);
            this.pnlHighlightSettings.Margin = new System.Windows.Forms.Padding(4);
            this.pnlHighlightSettings.Name = "pnlHighlightSettings";
            this.pnlHighlightSettings.Size = new System.Drawing.Size(1045, 30);
            this.pnlHighlightSettings.TabIndex = 0;
            // 
            // checkHighlightsOnly
            // 
            this.checkHighlightsOnly.Location = new System.Drawing.Point(4, 4);
            this.checkHighlightsOnly.Margin = new System.Windows.Forms.Padding(4);
            this.checkHighlightsOnly.Name = "checkHighlightsOnly";
            this.checkHighlightsOnly.Size = new System.Drawing.Size(197, 25);
            this.checkHighlightsOnly.TabIndex = 0;
            this.checkHighlightsOnly.Tag = "";
            this.checkHighlightsOnly.Text = "Show Highlights only";
            this.checkHighlightsOnly.CheckedChanged += new System.EventHandler(this.LoggerOptionsChangedEvent);
            // 
            // checkHighlightWarnings
            // 
            this.checkHighlightWarnings.Location = new System.Drawing.Point(209, 4);
            this.checkHighlightWarnings.Margin = new System.Windows.Forms.Padding(4);
            this.checkHighlightWarnings.Name = "checkHighlightWarnings";
            this.checkHighlightWarnings.Size = new System.Drawing.Size(171, 25);
            this.checkHighlightWarnings.TabIndex = 1;
            this.checkHighlightWarnings.Text = "Highlight Warnings";
            this.checkHighlightWarnings.CheckedChanged += new System.EventHandler(this.LoggerOptionsChangedEvent);
            // 
            // checkHighlightErrors
            // 
            this.checkHighlightErrors.Checked = true;
            this.checkHighlightErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkHighlightErrors.Location = new System.Drawing.Point(388, 4);
            this.checkHighlightErrors.Margin = new System.Windows.Forms.Padding(4);
            this.checkHighlightErrors.Name = "checkHighlightErrors";
            this.checkHighlightErrors.Size = new System.Drawing.Size(160, 25);
            this.checkHighlightErrors.TabIndex = 2;
            this.checkHighlightErrors.Tag = "";
            this.checkHighlightErrors.Text = "Highlight Errors";
            this.checkHighlightErrors.CheckedChanged += new System.EventHandler(this.LoggerOptionsChangedEvent);
            // 
            // pnlHighlights
            // 
            this.pnlHighlights.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHighlights.Location = new System.Drawing.Point(4, 42);
            this.pnlHighlights.Margin = new System.Windows.Forms.Padding(4);
            this.pnlHighlights.Name = "pnlHighlights";
            this.pnlHighlights.Size = new System.Drawing.Size(1045, 82);
            this.pnlHighlights.TabIndex = 3;
            // 
            // tabLogfiles
            // 
            this.tabLogfiles.Controls.Add(this.listViewFilesMerge);
            this.tabLogfiles.Controls.Add(this.btSaveCSVMerge);
            this.tabLogfiles.Controls.Add(this.btRemoveMerge);
            this.tabLogfiles.Controls.Add(this.btAddMerge);
            this.tabLogfiles.Controls.Add(this.btOpenMerge);
            this.tabLogfiles.Location = new System.Drawing.Point(4, 25);
            this.tabLogfiles.Margin = new System.Windows.Forms.Padding(4);
            this.tabLogfiles.Name = "tabLogfiles";
            this.tabLogfiles.Size = new System.Drawing.Size(1061, 501);
            this.tabLogfiles.TabIndex = 3;
            this.tabLogfiles.Text = "LogFile(s)";
            this.tabLogfiles.UseVisualStyleBackColor = true;
            // 
            // listViewFilesMerge
            // 
            this.listViewFilesMerge.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewFilesMerge.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listViewFilesMerge.FullRowSelect = true;
            this.listViewFilesMerge.HideSelection = false;
            this.listViewFilesMerge.Location = new System.Drawing.Point(4, 39);
            this.listViewFilesMerge.Margin = new System.Windows.Forms.Padding(4);
            this.listViewFilesMerge.Name = "listViewFilesMerge";
            this.listViewFilesMerge.Size = new System.Drawing.Size(1049, 454);
            this.listViewFilesMerge.TabIndex = 4;
            this.listViewFilesMerge.UseCompatibleStateImageBehavior = false;
            this.listViewFilesMerge.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Path";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Last Write";
            // 
            // btSaveCSVMerge
            // 
            this.btSaveCSVMerge.Location = new System.Drawing.Point(408, 4);
            this.btSaveCSVMerge.Margin = new System.Windows.Forms.Padding(4);
            this.btSaveCSVMerge.Name = "btSaveCSVMerge";
            this.btSaveCSVMerge.Size = new System.Drawing.Size(127, 28);
            this.btSaveCSVMerge.TabIndex = 3;
            this.btSaveCSVMerge.Text = "Save as CSV...";
            this.btSaveCSVMerge.UseVisualStyleBackColor = true;
            this.btSaveCSVMerge.Click += new System.EventHandler(this.btSaveCSVMerge_Click);
            // 
            // btRemoveMerge
            // 
            this.btRemoveMerge.Location = new System.Drawing.Point(273, 4);
            this.btRemoveMerge.Margin = new System.Windows.Forms.Padding(4);
            this.btRemoveMerge.Name = "btRemoveMerge";
            this.btRemoveMerge.Size = new System.Drawing.Size(127, 28);
            this.btRemoveMerge.TabIndex = 2;
            this.btRemoveMerge.Text = "Remove";
            this.btRemoveMerge.UseVisualStyleBackColor = true;
            this.btRemoveMerge.Click += new System.EventHandler(this.btRemoveMerge_Click);
            // 
            // btAddMerge
            // 
            this.btAddMerge.Location = new System.Drawing.Point(139, 4);
            this.btAddMerge.Margin = new System.Windows.Forms.Padding(4);
            this.btAddMerge.Name = "btAddMerge";
            this.btAddMerge.Size = new System.Drawing.Size(127, 28);
            this.btAddMerge.TabIndex = 1;
            this.btAddMerge.Text = "Add...";
            this.btAddMerge.UseVisualStyleBackColor = true;
            this.btAddMerge.Click += new System.EventHandler(this.btAddMerge_Click);
            // 
            // btOpenMerge
            // 
            this.btOpenMerge.Location = new System.Drawing.Point(4, 4);
            this.btOpenMerge.Margin = new System.Windows.Forms.Padding(4);
            this.btOpenMerge.Name = "btOpenMerge";
            this.btOpenMerge.Size = new System.Drawing.Size(127, 28);
            this.btOpenMerge.TabIndex = 0;
            this.btOpenMerge.Text = "Open...";
            this.btOpenMerge.UseVisualStyleBackColor = true;
            this.btOpenMerge.Click += new System.EventHandler(this.btOpenMerge_Click);
            // 
            // tabLogConfig
            // 
            this.tabLogConfig.Controls.Add(this.btnRestoreDefaults);
            this.tabLogConfig.Controls.Add(this.gBxCategoryMask);
            this.tabLogConfig.Controls.Add(this.gBxFileLocation);
            this.tabLogConfig.Controls.Add(this.gBxMaxFileSize);
            this.tabLogConfig.Controls.Add(this.gBxFlush);
            this.tabLogConfig.Location = new System.Drawing.Point(4, 25);
            this.tabLogConfig.Margin = new System.Windows.Forms.Padding(4);
            this.tabLogConfig.Name = "tabLogConfig";
            this.tabLogConfig.Size = new System.Drawing.Size(1061, 501);
            this.tabLogConfig.TabIndex = 2;
            this.tabLogConfig.Text = "Log Configuration";
            this.tabLogConfig.UseVisualStyleBackColor = true;
            // 
            // btnRestoreDefaults
            // 
            this.btnRestoreDefaults.Location = new System.Drawing.Point(214, 267);
            this.btnRestoreDefaults.Name = "btnRestoreDefaults";
            this.btnRestoreDefaults.Size = new System.Drawing.Size(182, 46);
            this.btnRestoreDefaults.TabIndex = 7;
            this.btnRestoreDefaults.Text = "Restore defaults";
            this.btnRestoreDefaults.UseVisualStyleBackColor = true;
            this.btnRestoreDefaults.Click += new System.EventHandler(this.btnRestoreDefaults_Click);
            // 
            // gBxCategoryMask
            // 
            this.gBxCategoryMask.Controls.Add(this.cbException);
            this.gBxCategoryMask.Controls.Add(this.rBCategory);
            this.gBxCategoryMask.Controls.Add(this.cbTracePerformance);
            this.gBxCategoryMask.Controls.Add(this.rBNone);
            this.gBxCategoryMask.Controls.Add(this.cbTraceData);
            this.gBxCategoryMask.Controls.Add(this.cbTraceLoop);
            this.gBxCategoryMask.Controls.Add(this.cbTraceFunction);
            this.gBxCategoryMask.Controls.Add(this.cbTraceClass);
            this.gBxCategoryMask.Controls.Add(this.cbTraceModule);
            this.gBxCategoryMask.Controls.Add(this.cbInfo);
            this.gBxCategoryMask.Controls.Add(this.cbWarning);
            this.gBxCategoryMask.Controls.Add(this.cbError);
            this.gBxCategoryMask.Location = new System.Drawing.Point(4, 7);
            this.gBxCategoryMask.Margin = new System.Windows.Forms.Padding(4);
            this.gBxCategoryMask.Name = "gBxCategoryMask";
            this.gBxCategoryMask.Padding = new System.Windows.Forms.Padding(4);
            this.gBxCategoryMask.Size = new System.Drawing.Size(203, 307);
            this.gBxCategoryMask.TabIndex = 5;
            this.gBxCategoryMask.TabStop = false;
            this.gBxCategoryMask.Text = "Filter";
            // 
            // cbException
            // 
            this.cbException.AutoSize = true;
            this.cbException.Location = new System.Drawing.Point(7, 46);
            this.cbException.Name = "cbException";
            this.cbException.Size = new System.Drawing.Size(85, 20);
            this.cbException.TabIndex = 10;
            this.cbException.Tag = 0;
            this.cbException.Text = "Exception";
            this.cbException.UseVisualStyleBackColor = true;
            // 
            // rBCategory
            // 
            this.rBCategory.AutoSize = true;
            this.rBCategory.Location = new System.Drawing.Point(7, 21);
            this.rBCategory.Margin = new System.Windows.Forms.Padding(4);
            this.rBCategory.Name = "rBCategory";
            this.rBCategory.Size = new System.Drawing.Size(80, 20);
            this.rBCategory.TabIndex = 1;
            this.rBCategory.TabStop = true;
            this.rBCategory.Text = "Category";
            this.rBCategory.UseVisualStyleBackColor = true;
            this.rBCategory.CheckedChanged += new System.EventHandler(this.rBCategory_CheckedChanged);
            // 
            // cbTracePerformance
            // 
            this.cbTracePerformance.AutoSize = true;
            this.cbTracePerformance.Location = new System.Drawing.Point(7, 279);
            this.cbTracePerformance.Name = "cbTracePerformance";
            this.cbTracePerformance.Size = new System.Drawing.Size(139, 20);
            this.cbTracePerformance.TabIndex = 9;
            this.cbTracePerformance.Tag = 9;
            this.cbTracePerformance.Text = "TracePerformance";
            this.cbTracePerformance.UseVisualStyleBackColor = true;
            // 
            // rBNone
            // 
            this.rBNone.AutoSize = true;
            this.rBNone.Location = new System.Drawing.Point(120, 21);
            this.rBNone.Margin = new System.Windows.Forms.Padding(4);
            this.rBNone.Name = "rBNone";
            this.rBNone.Size = new System.Drawing.Size(58, 20);
            this.rBNone.TabIndex = 0;
            this.rBNone.TabStop = true;
            this.rBNone.Text = "None";
            this.rBNone.UseVisualStyleBackColor = true;
            this.rBNone.CheckedChanged += new System.EventHandler(this.rBNone_CheckedChanged);
            // 
            // cbTraceData
            // 
            this.cbTraceData.AutoSize = true;
            this.cbTraceData.Location = new System.Drawing.Point(7, 253);
            this.cbTraceData.Name = "cbTraceData";
            this.cbTraceData.Size = new System.Drawing.Size(91, 20);
            this.cbTraceData.TabIndex = 8;
            this.cbTraceData.Tag = 8;
            this.cbTraceData.Text = "TraceData";
            this.cbTraceData.UseVisualStyleBackColor = true;
            // 
            // cbTraceLoop
            // 
            this.cbTraceLoop.AutoSize = true;
            this.cbTraceLoop.Location = new System.Drawing.Point(7, 227);
            this.cbTraceLoop.Name = "cbTraceLoop";
            this.cbTraceLoop.Size = new System.Drawing.Size(93, 20);
            this.cbTraceLoop.TabIndex = 7;
            this.cbTraceLoop.Tag = 7;
            this.cbTraceLoop.Text = "TraceLoop";
            this.cbTraceLoop.UseVisualStyleBackColor = true;
            // 
            // cbTraceFunction
            // 
            this.cbTraceFunction.AutoSize = true;
            this.cbTraceFunction.Location = new System.Drawing.Point(7, 201);
            this.cbTraceFunction.Name = "cbTraceFunction";
            this.cbTraceFunction.Size = new System.Drawing.Size(112, 20);
            this.cbTraceFunction.TabIndex = 6;
            this.cbTraceFunction.Tag = 6;
            this.cbTraceFunction.Text = "TraceFunction";
            this.cbTraceFunction.UseVisualStyleBackColor = true;
            // 
            // cbTraceClass
            // 
            this.cbTraceClass.AutoSize = true;
            this.cbTraceClass.Location = new System.Drawing.Point(7, 175);
            this.cbTraceClass.Name = "cbTraceClass";
            this.cbTraceClass.Size = new System.Drawing.Size(96, 20);
            this.cbTraceClass.TabIndex = 5;
            this.cbTraceClass.Tag = 5;
            this.cbTraceClass.Text = "TraceClass";
            this.cbTraceClass.UseVisualStyleBackColor = true;
            // 
            // cbTraceModule
            // 
            this.cbTraceModule.AutoSize = true;
            this.cbTraceModule.Location = new System.Drawing.Point(7, 149);
            this.cbTraceModule.Name = "cbTraceModule";
            this.cbTraceModule.Size = new System.Drawing.Size(107, 20);
            this.cbTraceModule.TabIndex = 4;
            this.cbTraceModule.Tag = 4;
            this.cbTraceModule.Text = "TraceModule";
            this.cbTraceModule.UseVisualStyleBackColor = true;
            // 
            // cbInfo
            // 
            this.cbInfo.AutoSize = true;
            this.cbInfo.Location = new System.Drawing.Point(7, 123);
            this.cbInfo.Name = "cbInfo";
            this.cbInfo.Size = new System.Drawing.Size(47, 20);
            this.cbInfo.TabIndex = 3;
            this.cbInfo.Tag = 3;
            this.cbInfo.Text = "Info";
            this.cbInfo.UseVisualStyleBackColor = true;
            // 
            // cbWarning
            // 
            this.cbWarning.AutoSize = true;
            this.cbWarning.Location = new System.Drawing.Point(7, 97);
            this.cbWarning.Name = "cbWarning";
            this.cbWarning.Size = new System.Drawing.Size(76, 20);
            this.cbWarning.TabIndex = 2;
            this.cbWarning.Tag = 2;
            this.cbWarning.Text = "Warning";
            this.cbWarning.UseVisualStyleBackColor = true;
            // 
            // cbError
            // 
            this.cbError.AutoSize = true;
            this.cbError.Location = new System.Drawing.Point(7, 71);
            this.cbError.Name = "cbError";
            this.cbError.Size = new System.Drawing.Size(55, 20);
            this.cbError.TabIndex = 1;
            this.cbError.Tag = 1;
            this.cbError.Text = "Error";
            this.cbError.UseVisualStyleBackColor = true;
            // 
            // gBxFileLocation
            // 
            this.gBxFileLocation.Controls.Add(this.tBFileLocation);
            this.gBxFileLocation.Location = new System.Drawing.Point(215, 7);
            this.gBxFileLocation.Margin = new System.Windows.Forms.Padding(4);
            this.gBxFileLocation.Name = "gBxFileLocation";
            this.gBxFileLocation.Padding = new System.Windows.Forms.Padding(4);
            this.gBxFileLocation.Size = new System.Drawing.Size(378, 59);
            this.gBxFileLocation.TabIndex = 6;
            this.gBxFileLocation.TabStop = false;
            this.gBxFileLocation.Text = "File location";
            // 
            // tBFileLocation
            // 
            this.tBFileLocation.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tBFileLocation.Location = new System.Drawing.Point(12, 23);
            this.tBFileLocation.Margin = new System.Windows.Forms.Padding(4);
            this.tBFileLocation.Name = "tBFileLocation";
            this.tBFileLocation.ReadOnly = true;
            this.tBFileLocation.Size = new System.Drawing.Size(354, 22);
            this.tBFileLocation.TabIndex = 0;
            // 
            // gBxMaxFileSize
            // 
            this.gBxMaxFileSize.Controls.Add(this.nUDMaxFileSize);
            this.gBxMaxFileSize.Location = new System.Drawing.Point(215, 178);
            this.gBxMaxFileSize.Margin = new System.Windows.Forms.Padding(4);
            this.gBxMaxFileSize.Name = "gBxMaxFileSize";
            this.gBxMaxFileSize.Padding = new System.Windows.Forms.Padding(4);
            this.gBxMaxFileSize.Size = new System.Drawing.Size(181, 63);
            this.gBxMaxFileSize.TabIndex = 4;
            this.gBxMaxFileSize.TabStop = false;
            this.gBxMaxFileSize.Text = "Max logfile size [MB]";
            // 
            // nUDMaxFileSize
            // 
            this.nUDMaxFileSize.Location = new System.Drawing.Point(11, 28);
            this.nUDMaxFileSize.Margin = new System.Windows.Forms.Padding(4);
            this.nUDMaxFileSize.Maximum = new decimal(new int[] {
            -1304428544,
            434162106,
            542,
            0});
            this.nUDMaxFileSize.Name = "nUDMaxFileSize";
            this.nUDMaxFileSize.Size = new System.Drawing.Size(165, 22);
            this.nUDMaxFileSize.TabIndex = 0;
            this.nUDMaxFileSize.ValueChanged += new System.EventHandler(this.nUDMaxFileSize_ValueChanged);
            // 
            // gBxFlush
            // 
            this.gBxFlush.Controls.Add(this.nUDFlushLevel);
            this.gBxFlush.Location = new System.Drawing.Point(215, 92);
            this.gBxFlush.Margin = new System.Windows.Forms.Padding(4);
            this.gBxFlush.Name = "gBxFlush";
            this.gBxFlush.Padding = new System.Windows.Forms.Padding(4);
            this.gBxFlush.Size = new System.Drawing.Size(181, 60);
            this.gBxFlush.TabIndex = 3;
            this.gBxFlush.TabStop = false;
            this.gBxFlush.Text = "Flush level log entries";
            // 
            // nUDFlushLevel
            // 
            this.nUDFlushLevel.Location = new System.Drawing.Point(11, 28);
            this.nUDFlushLevel.Margin = new System.Windows.Forms.Padding(4);
            this.nUDFlushLevel.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.nUDFlushLevel.Name = "nUDFlushLevel";
            this.nUDFlushLevel.Size = new System.Drawing.Size(165, 22);
            this.nUDFlushLevel.TabIndex = 0;
            this.nUDFlushLevel.ValueChanged += new System.EventHandler(this.nUDFlushLevel_ValueChanged);
            // 
            // chkAutoreload
            // 
            this.chkAutoreload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoreload.AutoSize = true;
            this.chkAutoreload.Location = new System.Drawing.Point(838, 10);
            this.chkAutoreload.Margin = new System.Windows.Forms.Padding(4);
            this.chkAutoreload.Name = "chkAutoreload";
            this.chkAutoreload.Size = new System.Drawing.Size(110, 20);
            this.chkAutoreload.TabIndex = 1;
            this.chkAutoreload.Text = "&Autoreload (s)";
            this.toolTip1.SetToolTip(this.chkAutoreload, "Updates the view every n seconds (CTRL + E)");
            this.chkAutoreload.UseVisualStyleBackColor = true;
            this.chkAutoreload.CheckedChanged += new System.EventHandler(this.chkAutoreload_CheckedChanged);
            // 
            // maskedTextBoxAutoreloadPeriod
            // 
            this.maskedTextBoxAutoreloadPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.maskedTextBoxAutoreloadPeriod.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
            this.maskedTextBoxAutoreloadPeriod.HidePromptOnLeave = true;
            this.maskedTextBoxAutoreloadPeriod.Location = new System.Drawing.Point(945, 9);
            this.maskedTextBoxAutoreloadPeriod.Margin = new System.Windows.Forms.Padding(4);
            this.maskedTextBoxAutoreloadPeriod.Mask = "000";
            this.maskedTextBoxAutoreloadPeriod.Name = "maskedTextBoxAutoreloadPeriod";
            this.maskedTextBoxAutoreloadPeriod.PromptChar = ' ';
            this.maskedTextBoxAutoreloadPeriod.Size = new System.Drawing.Size(37, 22);
            this.maskedTextBoxAutoreloadPeriod.TabIndex = 2;
            this.maskedTextBoxAutoreloadPeriod.Text = "5";
            this.maskedTextBoxAutoreloadPeriod.ValidatingType = typeof(int);
            this.maskedTextBoxAutoreloadPeriod.TextChanged += new System.EventHandler(this.maskedTextBoxAutoreloadPeriod_TextChanged);
            // 
            // timerReload
            // 
            this.timerReload.Tick += new System.EventHandler(this.timerReload_Tick);
            // 
            // chkAutoscroll
            // 
            this.chkAutoscroll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoscroll.AutoSize = true;
            this.chkAutoscroll.Location = new System.Drawing.Point(718, 10);
            this.chkAutoscroll.Margin = new System.Windows.Forms.Padding(4);
            this.chkAutoscroll.Name = "chkAutoscroll";
            this.chkAutoscroll.Size = new System.Drawing.Size(85, 20);
            this.chkAutoscroll.TabIndex = 4;
            this.chkAutoscroll.Text = "Auto&scroll";
            this.toolTip1.SetToolTip(this.chkAutoscroll, "Scroll the view to the bottom if the log is updated (CTRL + L)");
            this.chkAutoscroll.UseVisualStyleBackColor = true;
            this.chkAutoscroll.Visible = false;
            // 
            // openMergeFileDialog
            // 
            this.openMergeFileDialog.Filter = "Log files (*.log)|*.log|All files (*.*)|*.*";
            this.openMergeFileDialog.Multiselect = true;
            // 
            // saveAsCSVDialog
            // 
            this.saveAsCSVDialog.Filter = "\',\' separator|*.csv|\';\' separator|*.csv|\'<pipe>\' separator|*.csv|\'<tab>\' separa" +
    "tor|*.csv";
            // 
            // MainPanelNew
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1096, 555);
            this.Controls.Add(this.chkAutoscroll);
            this.Controls.Add(this.maskedTextBoxAutoreloadPeriod);
            this.Controls.Add(this.chkAutoreload);
            this.Controls.Add(this.btReLoad);
            this.Controls.Add(this.tabControl);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MainPanelNew";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LogViewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CMainPanel_FormClosing);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.CMainPanel_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.CMainPanel_DragOver);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainPanel_KeyDown);
            this.MouseWheel += new MouseEventHandler(MainPanel_MouseWheel);
            this.gBxModuleSelection.ResumeLayout(false);
            this.contextMenuStripCat.ResumeLayout(false);
            this.gBxCategorySelection.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabViewer.ResumeLayout(false);
            this.tabViewer.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStripLog.ResumeLayout(false);
            this.contextMenuStripLog.PerformLayout();
            this.tabViewConfig.ResumeLayout(false);
            this.spltConfig.Panel1.ResumeLayout(false);
            this.spltConfig.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spltConfig)).EndInit();
            this.spltConfig.ResumeLayout(false);
            this.pnlTableAttributes.ResumeLayout(false);
            this.gBItems.ResumeLayout(false);
            this.groupBoxViewerSettings.ResumeLayout(false);
            this.pnlTableViewerSettings.ResumeLayout(false);
            this.pnlHighlightSettings.ResumeLayout(false);
            this.tabLogfiles.ResumeLayout(false);
            this.tabLogConfig.ResumeLayout(false);
            this.gBxCategoryMask.ResumeLayout(false);
            this.gBxCategoryMask.PerformLayout();
            this.gBxFileLocation.ResumeLayout(false);
            this.gBxFileLocation.PerformLayout();
            this.gBxMaxFileSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nUDMaxFileSize)).EndInit();
            this.gBxFlush.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nUDFlushLevel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Methods

        #region Load

        /// <summary>
        /// Full load: opens, reads and closes all input files, then rebuilds the module, category
        /// and attribute lists from the logger's label handlers. It returns false as soon as
        /// opening or reading fails, leaving the lists as they were.
        /// </summary>
        private bool DoLoad()
        {
            if (!m_Logger.OpenInputFiles())
            {
                return false;
            }
            if (!m_Logger.ReadInputFiles())
            {
                return false;
            }
            m_Logger.CloseInputFiles();

            cLBxCategory.Items.Clear();
            cLBxAttributes.Items.Clear();
            cLBxModule.Items.Clear();

            // Items are added before the handler is stored in Tag, and both use the same handler's
            // labels, so list index i lines up with handler label i in SetCheckedState.
            cLBxCategory.Items.AddRange(m_Logger.Categories.Labels.ToArray());
            cLBxAttributes.Items.AddRange(m_Logger.Attributes.Labels.ToArray());
            cLBxModule.Items.AddRange(m_Logger.Modules.Labels.ToArray());

            // Each list keeps its label handler in Tag; the check helpers find it there to map
            // list indexes to label status.
            cLBxCategory.Tag = m_Logger.Categories;
            cLBxAttributes.Tag = m_Logger.Attributes;
            cLBxModule.Tag = m_Logger.Modules;


            SetCheckedState(cLBxCategory);
            SetCheckedState(cLBxAttributes);
            SetCheckedState(cLBxModule);
            // Forces the next UpdateListView to reapply filters, since the label sets may have
            // changed.
            m_bChangedOptions = true;

            return true;
        }

        #endregion

        /// <summary>
        /// Applies pending option changes to the list view. It pushes attribute, module and
        /// category filters into the line data, then rebuilds the display with the current
        /// highlight rules. The reference time is reset to the first visible row. When nothing
        /// changed, it only focuses the list.
        /// </summary>
        protected void UpdateListView()
        {
            // Update list box only if a change (incl. initial call) occured
            if (m_bChangedOptions)
            {
                try
                {
                    // The flag is cleared before the work so that option events raised during the
                    // rebuild mark a fresh change instead of being lost.
                    m_bChangedOptions = false;

                    // The attribute filter selects which columns or items are used. Module and
                    // category filters keep only rows whose "Module" or "Category" value is among
                    // the checked labels.
                    m_Logger.LineData.SetAttribFilter(m_Logger.Attributes.UsedLabels);
                    m_Logger.LineData.SetAttribItemFilter("Module", m_Logger.Modules.UsedLabels);
                    m_Logger.LineData.SetAttribItemFilter("Category", m_Logger.Categories.UsedLabels);

                    listViewLogger.Reconfigure(new DisplaySettings()
                    {
                        ShowHighlightsOnly = checkHighlightsOnly.Checked,
                        Highlighter = new LogSpecHighlighter {Highlights = GetHighlightSpecifications().ToList()}
                    });

                    // With exactly one selected row, that row is scrolled into view and focused
                    // again after the rebuild.
                    if (listViewLogger.SelectedIndices.Count == 1)
                    {
                        listViewLogger.EnsureVisible(listViewLogger.SelectedIndices[0]);
                        listViewLogger.FocusedItem = listViewLogger.Items[listViewLogger.SelectedIndices[0]];
                    }

                    // The reference time is reset to the first visible row, and RefTimeIndex -1
                    // clears any marked reference row.
                    refTime = listViewLogger.ToTime(0);
                    listViewLogger.RefTimeIndex = -1;
                    UpdateTextBoxInfo();
                }
                catch (NullReferenceException)
                {
                    // A null reference during reconfiguration triggers a full reload, which sets
                    // m_bChangedOptions again so the next call retries the update.
                    DoLoad();
                }
            }
            else
            {
                // curently no update: Just focus the list view!
                listViewLogger.Focus();
            }
        }

        #region Drag&Drop

        static bool IsShiftPressed(DragEventArgs e)
        {
            // 4 = SHIFT key state flag
            return (4 == (e.KeyState & 4));
        }

        /// <summary>
        /// Shows Copy when Shift is held, meaning the dropped files are added, and Move otherwise,
        /// meaning they replace the current files; non-file data is refused.
        /// </summary>
        private void CMainPanel_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if ((e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop)))
            {
                bool shiftPressed = IsShiftPressed(e);
                e.Effect = shiftPressed ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;    // No valid data to drop...
            }
        }

        /// <summary>
        /// Without Shift the current file list is cleared first, so a plain drop replaces the files
        /// and a Shift-drop appends them. The view is then fully reloaded.
        /// </summary>
        private void CMainPanel_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

            if (!IsShiftPressed(e))
            {
                ClearMergeFiles();
            }

            AddMergeFiles(files);
            DoLoad();
            UpdateFileNameDisplay();
            UpdateListView();
        }

        #endregion

        #region Check/Uncheck helpers

        /// <summary>
        /// Copies each label's stored status from the Tag handler into the list's check marks. If
        /// Tag holds no handler, nothing is changed.
        /// </summary>
        protected void SetCheckedState(CheckedListBox listBox)
        {
            ListBoxHandler handler = listBox.Tag as ListBoxHandler;
            if (handler != null)
            {
                var labels = handler.LabelsAsStrings;
                for (int i = 0; i < handler.Count; i++)
                {
                    bool bStatus = handler.GetStatus(labels[i]);
                    listBox.SetItemChecked(i, bStatus);
                }
            }
        }

        /// <summary>
        /// Sets every item to the given check state. It updates both the list box and the handler,
        /// because SetItemChecked does not raise SelectedIndexChanged, where GetCheckedState would
        /// otherwise sync them. It returns true only if at least one item actually changed.
        /// </summary>
        protected bool SetCheckedStateValue(CheckedListBox listBox, bool value)
        {
            bool changed = false;
            ListBoxHandler handler = listBox.Tag as ListBoxHandler;
            if (handler != null)
            {
                var labels = handler.LabelsAsStrings;
                for (int i = 0; i < handler.Count; i++)
                {
                    if (value != listBox.GetItemChecked(i))
                    {
                        listBox.SetItemChecked(i, value);
                        handler.SetStatus(labels[i], value);
                        changed = true;
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Reverse of SetCheckedState: writes every item's check mark back into the handler under
        /// the item's text.
        /// </summary>
        protected void GetCheckedState(CheckedListBox listBox)
        {
            ListBoxHandler handler = listBox.Tag as ListBoxHandler;
            if (handler != null)
            {
                for (int i = 0; i < listBox.Items.Count; i++)
                {
                    handler.SetStatus((String)listBox.Items[i], listBox.GetItemChecked(i));
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Window title shows the first input file plus a count of the rest; for three files it
        /// reads "first (+2 others) - LogViewer".
        /// </summary>
        private void UpdateFileNameDisplay()
        {
            if (m_Logger.InputFiles.Count == 0)
            {
                this.Text = "LogViewer";
                return;
            }
            else if (1 == m_Logger.InputFiles.Count)
            {
                this.Text = m_Logger.InputFiles[0] + " - LogViewer";
            }
            else
            {
                // Extend namestring
                this.Text = m_Logger.InputFiles[0] + " (+" + (m_Logger.InputFiles.Count - 1) + " others) - LogViewer";
            }
        }

        private void Load_Click(object sender, System.EventArgs e)
        {
            ReloadLoggerListView();
        }

        /// <summary>
        /// Each added highlight row gets its property-change event wired to the dirty flag. Any
        /// change to the collection, including removal, also marks the options as changed.
        /// </summary>
        private void pnlHighlights_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (var newControl in e.NewItems.Cast<HighlightControl>())
                {
                    newControl.HighlightPropertyChanged += LoggerOptionsChangedEvent;
                }
            }

            LoggerOptionsChangedEvent(sender, e);
        }

        private void LoggerOptionsChangedEvent(Object sender, EventArgs e)
        {
            m_bChangedOptions = true;
        }

        /// <summary>
        /// Raised by the three filter lists; the handler is synced from the list that fired before
        /// the view is marked dirty.
        /// </summary>
        private void LoggerCategoriesChangedEvent(object sender, EventArgs e)
        {
            GetCheckedState((CheckedListBox)sender);
            LoggerOptionsChangedEvent(sender, e);
        }

        /// <summary>
        /// Pending option changes are applied only when the Viewer tab is shown again. On other
        /// tabs the reload timer is stopped, and the autoreload and autoscroll boxes are disabled.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool viewTab = tabControl.SelectedIndex == 0; // view tab enabled?

            if (viewTab) // Only edit while in view mode!
            {
                UpdateListView();
                // Restarts the timer if autoreload is still checked, since it was stopped when the
                // Viewer tab was left.
                AutoReloadHandler();
                listViewLogger.Focus();
            }
            else
            {
                timerReload.Stop();
            }

            chkAutoreload.Enabled = viewTab;
            chkAutoscroll.Enabled = viewTab;
        }

        #endregion

        /// <summary>
        /// Stores window state, geometry, highlight rows and column widths in the logger's
        /// settings. It then persists the configuration with a ".bak" backup path and writes the
        /// settings back.
        /// </summary>
        private void CMainPanel_FormClosing(object sender, FormClosingEventArgs e)
        {
            WinInfo guiWinInfo = new WinInfo();

            guiWinInfo.WindowState = (int)WindowState;
            // Bounds are copied only in the Normal state, so maximised or minimised bounds are not
            // saved; otherwise only the state is set on the new WinInfo.
            if (WindowState == System.Windows.Forms.FormWindowState.Normal)
            {
                guiWinInfo.Left = Left;
                guiWinInfo.Top = Top;
                guiWinInfo.Width = Width;
                guiWinInfo.Height = Height;
            }
            m_Logger.GuiWinInfo = guiWinInfo;

            LogViewSettings viewSettings = m_Logger.LogViewSettings;
            viewSettings.error.Used = checkHighlightErrors.Checked;
            viewSettings.warning.Used = checkHighlightWarnings.Checked;
            viewSettings.highlights.Clear();
            foreach (var highlight in pnlHighlights.Highlights)
            {
                // Rows with neither criteria text nor a colour are dropped. A row without a
                // background colour is stored with the int.MaxValue sentinel that the constructor
                // maps back to Color.Empty.
                if (!string.IsNullOrEmpty(highlight.Criteria) || !HighlightColor.IsNullOrEmpty(highlight.Highlight))
                {
                    int colorValue = (!HighlightColor.IsNullOrEmpty(highlight.Highlight) && highlight.Highlight.BackColor != Color.Empty)
                        ? highlight.Highlight.BackColor.ToArgb()
                        : int.MaxValue;

                    viewSettings.highlights.Add(new Highlight
                    {
                        Used = highlight.Checked,
                        Text = highlight.Criteria,
                        Color = colorValue,
                        Attribute = highlight.Attribute
                    });
                }
            }
            viewSettings.columns.Clear();
            foreach (var column in listViewLogger.Columns.Cast<ColumnHeader>())
            {
                viewSettings.columns.Add(new Column()
                {
                    Id = column.Text,
                    Width = column.Width
                });
            }

            m_Logger.Config.Persist(new LogViewerConfig.MigrateInfo{Version = LogViewerConfig.Version, BackupFile = m_Logger.Config.Path + ".bak"});

            m_Logger.WriteBackSettings();
        }

        #region Changed events

        private void nUDFlushLevel_ValueChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.FlushLevel = (ulong)nUDFlushLevel.Value;
        }

        private void nUDMaxFileSize_ValueChanged(object sender, EventArgs e)
        {
            // Converts the megabyte value shown in the control to bytes; for example, 5 becomes
            // 5242880.
            m_LoggingSettings.MaxFileSize = (ulong)nUDMaxFileSize.Value * 1024 * 1024;
        }


        /// <summary>
        /// Radio handlers run on every change of their own button, including unchecking, so the
        /// last button changed decides the filter type and whether the category boxes are enabled.
        /// </summary>
        private void rBNone_CheckedChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.FilterType = CLogConfiguration.CFilter.TFilter.None;
            ChangeCategoryCheckBoxEnabledStates(false);
        }

        private void rBCategory_CheckedChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.FilterType = CLogConfiguration.CFilter.TFilter.Category;
            ChangeCategoryCheckBoxEnabledStates(true);
        }

        private void ChangeCategoryCheckBoxEnabledStates(bool value)
        {
            foreach (CheckBox checkBox in categoryCheckboxes)
            {
                checkBox.Enabled = value;
            }
        }

        /// <summary>
        /// Sets each box from its bit in CategoryMask. The change handler is detached during the
        /// loop, so that setting one box does not recompute the mask from boxes not yet updated.
        /// Detaching first also keeps repeated calls from attaching the handler twice.
        /// </summary>
        private void UpdateCategoryCheckBoxCheckStates()
        {
            foreach (CheckBox checkBox in categoryCheckboxes)
            {
                checkBox.CheckedChanged -= categoryCheckBox_Changed;
            }

            foreach (CheckBox checkBox in categoryCheckboxes)
            {
                int checkBoxPin = (int)checkBox.Tag;
                // The Tag is the bit position; Tag 3 gives mask 8, and the box is checked when bit
                // 3 is set in CategoryMask.
                int categoryBitmask = 1 << checkBoxPin;
                if ((categoryBitmask & m_LoggingSettings.CategoryMask) == categoryBitmask)
                {
                    checkBox.Checked = true;
                }
                else
                {
                    checkBox.Checked = false;
                }
            }

            foreach (CheckBox checkBox in categoryCheckboxes)
            {
                checkBox.CheckedChanged += categoryCheckBox_Changed;
            }
        }

        /// <summary>
        /// Sums one bit per checked box; Error (Tag 1) and Info (Tag 3) give 2 + 8 = 10.
        /// </summary>
        private uint CalculateCategoryMask()
        {
            uint categoryMask = 0;
            foreach (var checkBox in categoryCheckboxes)
            {
                if (checkBox.Checked)
                {
                    int pinNumber = (int)checkBox.Tag;
                    categoryMask += (uint)(1 << pinNumber);
                }
            }
            return categoryMask;
        }

        #endregion

        #region MenuStrip events

        /// <summary>
        /// Copies every selected row, as formatted by the list view, to the clipboard, one row per
        /// line.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StringBuilder buffer = new StringBuilder();
            foreach (int idx in listViewLogger.SelectedIndices)
            {
                buffer.Append(listViewLogger.ToString(idx)).Append(Environment.NewLine);
            }
            Clipboard.SetData(DataFormats.Text, buffer.ToString());
        }

        private void reloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReloadLoggerListView();
        }

        /// <summary>
        /// Makes the first selected row the time reference. RefTimeIndex lets the list view mark
        /// that row. The status bar then shows differences relative to it.
        /// </summary>
        private void setStartRefTime(object sender, EventArgs e)
        {
            if (listViewLogger.SelectedIndices.Count == 0)
            {
                return;
            }
            int index = listViewLogger.SelectedIndices[0];
            refTime = listViewLogger.ToTime(index);
            listViewLogger.RefTimeIndex = index;
            UpdateTextBoxInfo();
        }

        private void listViewLogger_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            actTime = listViewLogger.ToTime(e.ItemIndex);
            UpdateTextBoxInfo();
        }

        /// <summary>
        /// Status bar shows reference, selected and difference times, and the count of visible rows
        /// against all parsed lines. For reference 10:00:00.500000 and selection 10:00:02.750000,
        /// the difference reads 00:00:02.2500000. A selection earlier than the reference gives a
        /// negative difference.
        /// </summary>
        private void UpdateTextBoxInfo()
        {
            TimeSpan ts = actTime - refTime;
            toolStripStatusLabelInfo.Text = string.Format(CultureInfo.InvariantCulture, "Reference: {0} Selected: {1} Difference: {2}", refTime.ToString("HH:mm:ss.ffffff"), actTime.ToString("HH:mm:ss.ffffff"), ts.ToString("c"));
            toolStripStatusLabelNumberOfLines.Text = string.Format("Visualizing {0} of {1} entries.", listViewLogger.Items.Count, m_Logger.LineData.Lines);
            listViewLogger.Update();
        }

        private void autoResizeContentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listViewLogger.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        private void findToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listViewLogger.FindNext(FindTexttoolStripTextBox.Text);
        }

        private void toolStripMenuItemSA_Click(object sender, EventArgs e)
        {
            contextMenuStripCat_SelectAllEventHandler(true, sender, e);
        }

        private void toolStripMenuItemSN_Click(object sender, EventArgs e)
        {
            contextMenuStripCat_SelectAllEventHandler(false, sender, e);
        }

        /// <summary>
        /// The category context menu is shared by the module, category and attribute lists.
        /// SourceControl tells which list was right-clicked. The dirty flag is only raised when a
        /// check state actually changed.
        /// </summary>
        private void contextMenuStripCat_SelectAllEventHandler(bool selected, object sender, EventArgs e)
        {
            CheckedListBox itemBox = contextMenuStripCat.SourceControl as CheckedListBox;
            if (itemBox != null)
            {
                m_bChangedOptions |= SetCheckedStateValue(itemBox, selected);
            }
        }

        private void toogleMarker_Click(object sender, EventArgs e)
        {
            listViewLogger.ToggleMarker();
            listViewLogger.Update();
        }

        private void gotoNextMarkerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listViewLogger.GotoNextMarker();
        }

        #endregion

        #region Autoreload

        private void chkAutoreload_CheckedChanged(object sender, EventArgs e)
        {
            AutoReloadHandler();
        }

        /// <summary>
        /// Starts the timer from the period box when autoreload is checked, stops it when
        /// unchecked, and shows the autoscroll option only while the timer runs. An empty period
        /// stops the timer.
        /// </summary>
        private void AutoReloadHandler()
        {
            if (chkAutoreload.Checked)
            {
                int timerinterval = -1;
                if (String.IsNullOrEmpty(maskedTextBoxAutoreloadPeriod.Text))
                {
                    timerinterval = 0;
                    timerReload.Stop();
                }
                else
                {
                    timerinterval = Int32.Parse(maskedTextBoxAutoreloadPeriod.Text);
                }

                if (timerinterval > 0)
                {
                    // The period is in seconds; "5" gives 5000 ms. The "000" mask limits it to
                    // three digits, at most 999 s.
                    timerReload.Interval = timerinterval * 1000;
                    timerReload.Start();
                    chkAutoscroll.Visible = true;
                }
            }
            else
            {
                timerReload.Stop();
                chkAutoscroll.Visible = false;
            }
        }

        /// <summary>
        /// Reloads are skipped while the window is minimised.
        /// </summary>
        private void timerReload_Tick(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                return;
            }

            ReloadLoggerListView();
        }

        /// <summary>
        /// Incremental reload: reads only new data when the last full load worked; otherwise it
        /// retries a full load and rebuilds the view. Only the module list is rebuilt after an
        /// update, since new modules can appear in new lines.
        /// </summary>
        private void ReloadLoggerListView()
        {
            //do full load if it failed before or not all Filesnames are set
            if (!loadSuccess)
            {
                loadSuccess = DoLoad();
                if (loadSuccess)
                {
                    UpdateListView();
                    actTime = refTime;
                    UpdateTextBoxInfo();
                }
                return;
            }

            if (!m_Logger.OpenInputFiles())
            {
                return;
            }

            cLBxAttributes.Tag = m_Logger.Attributes;
            UpdateType updateType = m_Logger.ReadInputFilesUpdate();
            if (updateType != UpdateType.None)
            {
                cLBxModule.Tag = m_Logger.Modules;
                cLBxModule.Items.Clear();
                cLBxModule.Items.AddRange(m_Logger.Modules.Labels.ToArray());
                SetCheckedState(cLBxModule);

                m_Logger.LineData.SetAttribItemFilter("Module", m_Logger.Modules.UsedLabels);
                // Passes whether the update reported LogFlushed, so the list view can tell
                // appended lines from a flushed log.
                listViewLogger.UpdateLines(false, updateType.HasFlag(UpdateType.LogFlushed));
            }

            // With autoscroll on, the last row becomes the top row so new entries stay in view.
            if (chkAutoscroll.Checked && listViewLogger.Items.Count > 0)
            {
                listViewLogger.TopItem = listViewLogger.Items[listViewLogger.Items.Count - 1];
            }

            UpdateTextBoxInfo();
            m_Logger.CloseInputFiles();
        }

        /// <summary>
        /// Keyboard shortcuts, seen first because KeyPreview is set. F5 reloads only when
        /// autoreload is off. Ctrl+F6 and Ctrl+Shift+F6 cycle tabs with wrap-around; with four
        /// tabs, forward from index 3 goes to 0. Ctrl+E and Ctrl+L toggle autoreload and
        /// autoscroll. Ctrl+minus, Ctrl+plus and Ctrl+0 change the list font.
        /// </summary>
        private void MainPanel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5 && !chkAutoreload.Checked)
            {
                btReLoad.PerformClick();
            }

            if (e.Control && e.KeyCode == Keys.F6)
            {
                int selection = 0;
                if (e.Shift)
                {
                    selection = tabControl.SelectedIndex - 1;
                    if (selection < 0)
                    {
                        selection = tabControl.TabCount - 1;
                    }
                }
                else
                {
                    selection = tabControl.SelectedIndex + 1;

                    if (selection > (tabControl.TabCount - 1))
                    {
                        selection = 0;
                    }
                }
                tabControl.SelectTab(selection);
            }

            if (e.Control && e.KeyCode == Keys.E && chkAutoreload.Enabled)
            {
                chkAutoreload.Checked = !chkAutoreload.Checked;
            }

            if (e.Control && e.KeyCode == Keys.L && chkAutoscroll.Enabled && chkAutoreload.Checked)
            {
                chkAutoscroll.Checked = !chkAutoscroll.Checked;
            }

            // font size changes
            if (e.Control && (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract))
            {
                // Font size is kept between 1 and 30 points; Ctrl+0 restores 8.25.
                listViewLogger.Font = new Font(listViewLogger.Font.FontFamily, Math.Max(1,listViewLogger.Font.Size-1));
            }
            if (e.Control && (e.KeyCode == Keys.Oemplus || e.KeyCode == Keys.Add))
            {
                listViewLogger.Font = new Font(listViewLogger.Font.FontFamily, Math.Min(30,listViewLogger.Font.Size+1));
            }
            if (e.Control && e.KeyCode == Keys.D0)
            {
                listViewLogger.Font = new Font(listViewLogger.Font.FontFamily, 8.25f);
            }
        }

        /// <summary>
        /// Ctrl plus the mouse wheel resizes the list font within the same 1 to 30 point range as
        /// the keyboard shortcuts.
        /// </summary>
        private void MainPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (Control.ModifierKeys.HasFlag(Keys.Control))
            {
                if (e.Delta < 0)
                {
                    listViewLogger.Font = new Font(listViewLogger.Font.FontFamily, Math.Max(1, listViewLogger.Font.Size - 1));
                }
                else
                {
                    listViewLogger.Font = new Font(listViewLogger.Font.FontFamily, Math.Min(30, listViewLogger.Font.Size + 1));
                }
            }
        }

        private void maskedTextBoxAutoreloadPeriod_TextChanged(object sender, EventArgs e)
        {
            AutoReloadHandler();
        }
        #endregion

        private void listViewLogger_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            listViewLogger.OrderBy(e.Column);
        }

        /// <summary>
        /// Replaces the file list with the chosen files and reloads. The view itself is refreshed
        /// when the Viewer tab is shown, because DoLoad sets the dirty flag.
        /// </summary>
        private void btOpenMerge_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == openMergeFileDialog.ShowDialog(this))
            {
                ClearMergeFiles();
                AddMergeFiles(openMergeFileDialog.FileNames);
                DoLoad();
                UpdateFileNameDisplay();
            }
        }

        /// <summary>
        /// Same as Open, but the chosen files are appended to the current list.
        /// </summary>
        private void btAddMerge_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == openMergeFileDialog.ShowDialog(this))
            {
                AddMergeFiles(openMergeFileDialog.FileNames);
                DoLoad();
                UpdateFileNameDisplay();
            }
        }

        public void AddMergeFiles(string[] mergeFileNames)
        {
            foreach (string mergeFile in mergeFileNames)
            {
                AddMergeFileListViewItem(mergeFile);
            }
        }

        /// <summary>
        /// Adds one file to the logger and the merge list. The list key is the path as given, so
        /// the same path is not added twice, and paths that do not exist are skipped. Width -1
        /// sizes each column to its longest item.
        /// </summary>
        private void AddMergeFileListViewItem(string mergeFile)
        {
            if (!listViewFilesMerge.Items.ContainsKey(mergeFile))
            {
                FileInfo fileInfo = new FileInfo(mergeFile); //check file validity
                if (!fileInfo.Exists)
                {
                    return;
                }
                m_Logger.AddInputFile(mergeFile);
                ListViewItem newMergeFile = new ListViewItem();
                newMergeFile.Name = mergeFile;
                newMergeFile.Text = fileInfo.Name;
                newMergeFile.SubItems.Add(fileInfo.DirectoryName);
                newMergeFile.SubItems.Add(fileInfo.LastWriteTime.ToString());

                listViewFilesMerge.Items.Add(newMergeFile);

                foreach (var i in listViewFilesMerge.Columns)//resize all columns to fit for maximum content
                {
                    ((ColumnHeader)i).Width = -1;
                }
            }
        }

        private void btRemoveMerge_Click(object sender, EventArgs e)
        {
            ClearSelectedMergeFiles();
            DoLoad();
            UpdateFileNameDisplay();
        }

        /// <summary>
        /// Settings are written back while the current files are still registered, then the list
        /// and the logger's file set are emptied.
        /// </summary>
        public void ClearMergeFiles()
        {
            m_Logger.WriteBackSettings();
            listViewFilesMerge.Items.Clear();
            m_Logger.RemoveInputFiles();
        }

        public void ClearSelectedMergeFiles()
        {
            m_Logger.WriteBackSettings();
            foreach (ListViewItem selectedMergeFile in listViewFilesMerge.SelectedItems) //calls are seperated to make use of the "removeat" error killing function
            {
                // The path is rebuilt from the Path and Name subitems, which
                // AddMergeFileListViewItem filled from DirectoryName and Name.
                m_Logger.RemoveInputFile(Path.Combine(selectedMergeFile.SubItems[1].Text, selectedMergeFile.SubItems[0].Text)); //create Path from File,directory info
            }
            foreach (ListViewItem selectedMergeFile in listViewFilesMerge.SelectedItems)
            {
                listViewFilesMerge.Items.Remove(selectedMergeFile);
            }
        }

        /// <summary>
        /// The filter index chosen in the dialog (1 to 4, one per delimiter entry) is stored as the
        /// CSV delimiter. UpdateListView runs first, so the dump uses the same filters as the
        /// viewer.
        /// </summary>
        private void btSaveCSVMerge_Click(object sender, EventArgs e)
        {
            if (saveAsCSVDialog.ShowDialog(this) == DialogResult.OK)
            {
                UpdateListView(); //Refresh is not enough to bring the correct amount, apply the same settings as the viewer                
                m_Logger.CSVDelimiter = saveAsCSVDialog.FilterIndex;
                m_Logger.DumpToCSVFile(saveAsCSVDialog.FileName);
            }
        }

        private void gotoLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is given the highest line id, the line count minus one; the chosen line
            // is then scrolled into view.
            var dlg = new GoToLineDialog(m_Logger.LineData.Lines - 1);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                listViewLogger.EnsureLineIdVisible(dlg.Line);
            }
        }

        /// <summary>
        /// Built lazily on each reconfigure. It yields checked user rows with non-empty criteria
        /// first, then the exception and error rules when error highlighting is on, then the
        /// warning rule. All built-in rules compare the "cat" attribute with a label from
        /// Categories.
        /// </summary>
        private IEnumerable<LogSpecHighlighter.HighlightSpecification> GetHighlightSpecifications()
        {
            foreach (var highlight in pnlHighlights.Highlights)
            {
                if (highlight.Checked && !string.IsNullOrEmpty(highlight.Criteria))
                {
                    yield return new LogSpecHighlighter.HighlightSpecification
                    {
                        Attribute = highlight.Attribute,
                        Highlight = highlight.Highlight,
                        CriteriaMatcher = GetCriteriaMatcher(highlight)
                    };
                }
            }


            if(checkHighlightErrors.Checked)
            {
                // exceptions
                yield return new LogSpecHighlighter.HighlightSpecification
                {
                    Attribute = "cat",
                    Highlight = Exception,
                    CriteriaMatcher = GetCriteriaMatcher("cat", Categories.GetLabel("0")),
                };
                // errors
                yield return new LogSpecHighlighter.HighlightSpecification
                {
                    Attribute = "cat",
                    Highlight = Error,
                    CriteriaMatcher = GetCriteriaMatcher("cat", Categories.GetLabel("1")),
                };
            }
            if(checkHighlightWarnings.Checked)
            {
                // warnings
                yield return new LogSpecHighlighter.HighlightSpecification
                {
                    Attribute = "cat",
                    Highlight = Warning,
                    CriteriaMatcher = GetCriteriaMatcher("cat", Categories.GetLabel("2")),
                };
            }
        }

        private static Predicate<string> GetCriteriaMatcher(HighlightControl highlight)
        {
            return GetCriteriaMatcher(highlight.Attribute, highlight.Criteria);
        }

        private void categoryCheckBox_Changed(object sender, EventArgs e)
        {
            m_LoggingSettings.CategoryMask = CalculateCategoryMask();
        }

        /// <summary>
        /// Resets the logging configuration. Mask 15 sets bits 0 to 3, which checks the boxes
        /// tagged 0 to 3. Flush level becomes 1 and the maximum size 100 MB, stored as 104857600
        /// bytes.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, EventArgs e)
        {
            m_LoggingSettings.CategoryMask = 15;
            m_LoggingSettings.FlushLevel = 1;
            m_LoggingSettings.MaxFileSize = 100 * 1024 * 1024;
            m_LoggingSettings.FilterType = CLogConfiguration.CFilter.TFilter.Category;

            nUDFlushLevel.Value = m_LoggingSettings.FlushLevel;
            nUDMaxFileSize.Value = m_LoggingSettings.MaxFileSize / 1024 / 1024;

            // rBNone is cleared before rBCategory is set, so the Category handler runs last and
            // leaves the filter type as Category with the boxes enabled.
            rBNone.Checked = false;
            rBCategory.Checked = true;

            UpdateCategoryCheckBoxCheckStates();
        }

        /// <summary>
        /// Matching rule for highlights. The "cdata" attribute matches on a case-insensitive
        /// substring, so "time" matches "Timeout occurred". Every other attribute needs an exact,
        /// case-sensitive match.
        /// </summary>
        private static Predicate<string> GetCriteriaMatcher(string category, string criteria)
        {
            if(category == "cdata")
            {
                return (value  => value.IndexOf(criteria , StringComparison.OrdinalIgnoreCase) >= 0);
            }

            return (value => value == criteria);
        }

        #endregion
    }
}
