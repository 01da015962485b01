/*
 * Shows one or more log files in a virtual LoggerListView, filtered by module, category and
 * attribute and coloured by highlight rules. It also edits the logging settings held by a
 * CLogRegistryHandler. The constructor applies command-line files, restores window bounds,
 * highlights and registry values, then calls DoLoad and UpdateListView. Most control events only
 * set m_Bchanged-style flag m_bChangedOptions, and the view is rebuilt lazily when UpdateListView
 * runs, for example on returning to the first tab. Button, F5, menu and timer reloads all go
 * through ReloadLoggerListView, which reads only the new data once a full load has succeeded. On
 * closing, window state, highlights and column widths are copied into the logger's settings and
 * persisted.
 */
namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Dorsavel.Chap.CodingFramework.LogViewerCL;

    /// <summary>
    /// Main window of the log viewer.
    /// </summary>
    public class MainPanel : Form
    {
        /// <summary>
        /// The constructor pads the saved highlights with blank entries up to this count. For
        /// example, one saved highlight gets two empty cdata rows appended, and three or more saved
        /// highlights get none.
        /// </summary>
        private const int c_DefaultHighlightControlCount = 3; // only for configuring the highlight panel

        private CheckedListBox cLBxModule;
        private GroupBox gBxModuleSelection;
        private CheckedListBox cLBxCategory;
        private GroupBox gBxCategorySelection;
        private Button btReLoad;
        private CheckBox checkHighlightErrors;
        private CheckBox checkHighlightWarnings;
        private CheckBox chkDestDebug;
        private CheckBox chkDestFile;
        private CheckBox chkDestMemory;
        private CheckedListBox cLBxAttributes;
        private GroupBox gBItems;
        private GroupBox gBxCategoryMask;
        private GroupBox gBxDests;
        private GroupBox gBxFileLocation;
        private GroupBox gBxFilterType;
        private GroupBox gBxFlush;
        private GroupBox gBxMaxBufferSize;
        private GroupBox gBxMaxFileSize;
        private GroupBox gBxModuleList;
        private GroupBox groupBoxViewerSettings;
        private LoggerListView listViewLogger;
        private NumericUpDown nUDFlushLevel;
        private NumericUpDown nUDMaxBufferSize;
        private NumericUpDown nUDMaxFileSize;
        private RadioButton rBCategory;
        private RadioButton rBModule;
        private RadioButton rBNone;
        private TabControl tabControl;
        private TabPage tabConfig;
        private TabPage tabRegistry;
        private TabPage tabViewer;
        private TextBox tBFileLocation;
        private TextBox tBModuleList;
        /// <summary>
        /// This is the shared model for every method. It holds the input file list, the parsed
        /// lines, the label tables for modules, categories and attributes, and the persisted viewer
        /// settings.
        /// </summary>
        public MultiLogHandler m_Logger = new MultiLogHandler();
        /// <summary>
        /// Every option-change handler and DoLoad set this flag. UpdateListView clears it before
        /// reconfiguring, and while it is false that method only focuses the list.
        /// </summary>
        private bool m_bChangedOptions = true; // Initial action to update view
        /// <summary>
        /// The Registry tab handlers write each control change straight into this object. The
        /// constructor reads it to fill those controls.
        /// </summary>
        private CLogRegistryHandler m_LoggingSettings = new CLogRegistryHandler();
        private ContextMenuStrip contextMenuStripLog;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem reloadToolStripMenuItem;
        private NumericUpDown nCategoryMask;
        private ToolStripMenuItem setTimeRefStartToolStripMenuItem;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The status bar shows actTime minus refTime. refTime is reset to the first row's time on
        /// each reconfigure, or to the chosen row's time by setStartRefTime.
        /// </summary>
        private DateTime refTime;
        private DateTime actTime;
        private ToolStripMenuItem autoResizeContentToolStripMenuItem;
        private ToolStripMenuItem findToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItemSA;
        private ToolStripMenuItem toolStripMenuItemSN;
        private ToolStripTextBox FindTexttoolStripTextBox;
        private CheckBox checkHighlightsOnly;
        private ContextMenuStrip contextMenuStripCat;
        private ToolStripMenuItem toogleMarker;
        private ToolStripMenuItem gotoNextMarkerToolStripMenuItem;
        private CheckBox chkAutoreload;
        private MaskedTextBox maskedTextBoxAutoreloadPeriod;
        private Timer timerReload;
        private CheckBox chkAutoscroll;
        private ToolTip toolTip1;
        private ToolStripMenuItem gotoLineToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelInfo;
        private ToolStripStatusLabel toolStripStatusLabelNumberOfLines;
        /// <summary>
        /// This holds the result of the last full DoLoad stored here. While it is false,
        /// ReloadLoggerListView retries a full load instead of an incremental update.
        /// </summary>
        private bool loadSuccess;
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
        /// These colours are used for category label "0" when error highlighting is on. Error
        /// covers label "1" and Warning covers label "2".
        /// </summary>
        private static HighlightColor Exception { get; } = new HighlightColor
        {
            ForeColor = Color.Yellow,
            BackColor = Color.Red
        };

        private static HighlightColor Error { get; } = new HighlightColor
        {
            ForeColor = Color.White,
            BackColor = Color.Red
        };

        private static HighlightColor Warning { get; } = new HighlightColor
        {
            ForeColor = Color.Empty,
            BackColor = Color.Yellow
        };

        /// <summary>
        /// This table is used to turn the fixed keys "0", "1" and "2" into category labels for the
        /// built-in error and warning highlights.
        /// </summary>
        private static ILabelTable Categories { get; } = new CTableCategory();

        private TableLayoutPanel pnlTableAttributes;
        private TableLayoutPanel pnlTableViewerSettings;
        private FlowLayoutPanel pnlHighlightSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPanel"/> class.
        /// </summary>
        public MainPanel()
        {
            // This call must come first because every following line reads or writes
            // designer-created controls.
            InitializeComponent();

            // disable the log file configuration part if there is not enough
            // rights to modify the registry
            this.gBxCategoryMask.Enabled = m_LoggingSettings.RegistryHKCUWriteAccess;
            this.gBxDests.Enabled = m_LoggingSettings.RegistryHKCUWriteAccess;
            this.gBxFilterType.Enabled = m_LoggingSettings.RegistryHKCUWriteAccess;
            this.gBxFlush.Enabled = m_LoggingSettings.RegistryHKCUWriteAccess;
            this.gBxMaxBufferSize.Enabled = m_LoggingSettings.RegistryHKCUWriteAccess;
            this.gBxMaxFileSize.Enabled = m_LoggingSettings.RegistryHKCUWriteAccess;

            // Command-line files replace the saved input list before the merge list and the list
            // view are filled.
            EvaluateCommandLineArguments();

            // Each known input file gets a row in the LogFile(s) tab list.
            foreach (string mergeFile in m_Logger.InputFiles)
            {
                this.AddMergeFileListViewItem(mergeFile);
            }

            // The list view is bound to the logger here, before any Reconfigure call in
            // UpdateListView.
            this.listViewLogger.Initialize(m_Logger);

            // Saved positions are clamped to at least 0 so a negative left or top is dropped.
            // Saved sizes are never allowed below the designer size.
            this.Left = Math.Max(0, m_Logger.GuiWinInfo.Left);
            this.Top = Math.Max(0, m_Logger.GuiWinInfo.Top);
            this.Width = Math.Max(Width, m_Logger.GuiWinInfo.Width);
            this.Height = Math.Max(Height, m_Logger.GuiWinInfo.Height);
            // The saved int is cast back to FormWindowState, the reverse of the cast in
            // CMainPanel_FormClosing.
            this.WindowState = (FormWindowState)m_Logger.GuiWinInfo.WindowState;
            this.UpdateFileNameDisplay();

            this.checkHighlightErrors.Checked = m_Logger.LogViewSettings.error.Used;
            this.checkHighlightWarnings.Checked = m_Logger.LogViewSettings.warning.Used;

            // This handler is subscribed before the highlight controls are added below. That way
            // the Add notifications reaching pnlHighlights_CollectionChanged can hook each
            // control's change event.
            this.pnlHighlights.HighlightCollectionChanged += this.pnlHighlights_CollectionChanged;

            IEnumerable<Highlight> highlights = m_Logger.LogViewSettings.highlights;
            // Enumerable.Repeat yields the same Highlight instance each time. It is only read to
            // build separate HighlightControls, so sharing it causes no trouble.
            if (m_Logger.LogViewSettings.highlights.Count < c_DefaultHighlightControlCount)
            {
                // because of the free text fields there are always 3 controls
                // shown in the highlight panel
                highlights = highlights.Concat(
                    Enumerable.Repeat(
                        new Highlight
                        {
                            Used = true,
                            Text = string.Empty,
                            Attribute = "cdata",
                            Color = int.MaxValue
                        },
                        c_DefaultHighlightControlCount - m_Logger.LogViewSettings.highlights.Count));
            }

            foreach (var highlight in highlights)
            {
                // int.MaxValue is the stored marker for no colour and maps to Color.Empty. The
                // closing handler writes int.MaxValue back when a row has no back colour.
                Color highlightColor = highlight.Color != int.MaxValue ? Color.FromArgb(highlight.Color) : Color.Empty;
                pnlHighlights.Add(
                    new HighlightControl
                    {
                        Checked = highlight.Used,
                        Criteria = highlight.Text,
                        Highlight = new HighlightColor { ForeColor = Color.Empty, BackColor = highlightColor },
                        Attribute = highlight.Attribute
                    });
            }

            // Setting these controls can raise their change handlers, which just write the value
            // back into m_LoggingSettings.
            this.chkDestFile.Checked = m_LoggingSettings.Destinations.File;
            this.chkDestDebug.Checked = m_LoggingSettings.Destinations.DebugOutput;
            this.chkDestMemory.Checked = m_LoggingSettings.Destinations.Memory;

            // A NumericUpDown Value setter throws ArgumentOutOfRangeException for numbers outside
            // Minimum and Maximum, and Minimum is the default 0 here.
            this.nUDFlushLevel.Value = m_LoggingSettings.FlushLevel;
            this.nUDMaxFileSize.Value = m_LoggingSettings.MaxFileSize;
            this.nUDMaxBufferSize.Value = m_LoggingSettings.BufferSize;

            this.tBFileLocation.Text = m_LoggingSettings.FileLocation;

            this.rBCategory.Checked = m_LoggingSettings.FilterType.TypeCategory;
            this.rBModule.Checked = m_LoggingSettings.FilterType.TypeModule;
            this.rBNone.Checked = m_LoggingSettings.FilterType.TypeNone;

            this.tBModuleList.Text = m_LoggingSettings.ModuleList;
            // The int mask is reinterpreted as unsigned so it fits the hexadecimal control's
            // range. For example, -1 becomes 0xFFFFFFFF, and nCategoryMask_ValueChanged reverses
            // the cast.
            this.nCategoryMask.Value = (uint)m_LoggingSettings.CategoryMask;

            // FilterIndex is 1-based and picks one of the four separator entries of the dialog
            // filter. The same index is stored as CSVDelimiter in btSaveCSVMerge_Click.
            this.saveAsCSVDialog.FilterIndex = this.m_Logger.CSVDelimiter;

            // The list view, status bar and column widths are set up only when this first load
            // succeeds.
            this.loadSuccess = this.DoLoad();

            if (this.loadSuccess)
            {
                this.UpdateListView();

                // The selected time is set equal to the reference, so the status bar starts with a
                // zero difference.
                this.actTime = this.refTime;
                this.UpdateTextBoxInfo();

                foreach (ColumnHeader column in this.listViewLogger.Columns.Cast<ColumnHeader>())
                {
                    // Saved widths are matched by header text, the same Id written in
                    // CMainPanel_FormClosing. Columns without a saved entry keep their width.
                    Column savedCol = this.m_Logger.LogViewSettings.columns.FirstOrDefault(value => value.Id == column.Text);
                    if (savedCol != null)
                    {
                        column.Width = savedCol.Width;
                    }
                }
            }
        }

        private void EvaluateCommandLineArguments()
        {
            // Skip(1) drops the program path, and paths that do not exist are ignored.
            var cmdLineInputFiles = Environment.GetCommandLineArgs().Skip(1).Where(File.Exists).ToList();

            // The saved input list is cleared only when at least one valid file was given, so a
            // plain start keeps the previous files.
            if (cmdLineInputFiles.Any())
            {
                this.m_Logger.RemoveInputFiles();
            }

            foreach (string file in cmdLineInputFiles)
            {
                this.m_Logger.AddInputFile(file);
            }
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPanel));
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
            this.listViewLogger = new LoggerListView();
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
            this.tabConfig = new System.Windows.Forms.TabPage();
            this.spltConfig = new System.Windows.Forms.SplitContainer();
            pnlTableAttributes = new TableLayoutPanel();
            this.gBItems = new System.Windows.Forms.GroupBox();
            this.cLBxAttributes = new System.Windows.Forms.CheckedListBox();
            this.groupBoxViewerSettings = new System.Windows.Forms.GroupBox();
            pnlTableViewerSettings = new TableLayoutPanel();
            pnlHighlightSettings = new FlowLayoutPanel();
            this.checkHighlightsOnly = new System.Windows.Forms.CheckBox();
            this.checkHighlightWarnings = new System.Windows.Forms.CheckBox();
            this.checkHighlightErrors = new System.Windows.Forms.CheckBox();
            pnlHighlights = new HighlightManagementPanel();
            this.tabLogfiles = new System.Windows.Forms.TabPage();
            this.listViewFilesMerge = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.btSaveCSVMerge = new System.Windows.Forms.Button();
            this.btRemoveMerge = new System.Windows.Forms.Button();
            this.btAddMerge = new System.Windows.Forms.Button();
            this.btOpenMerge = new System.Windows.Forms.Button();
            this.tabRegistry = new System.Windows.Forms.TabPage();
            this.gBxFilterType = new System.Windows.Forms.GroupBox();
            this.rBModule = new System.Windows.Forms.RadioButton();
            this.rBCategory = new System.Windows.Forms.RadioButton();
            this.rBNone = new System.Windows.Forms.RadioButton();
            this.gBxCategoryMask = new System.Windows.Forms.GroupBox();
            this.nCategoryMask = new System.Windows.Forms.NumericUpDown();
            this.gBxModuleList = new System.Windows.Forms.GroupBox();
            this.tBModuleList = new System.Windows.Forms.TextBox();
            this.gBxFileLocation = new System.Windows.Forms.GroupBox();
            this.tBFileLocation = new System.Windows.Forms.TextBox();
            this.gBxMaxBufferSize = new System.Windows.Forms.GroupBox();
            this.nUDMaxBufferSize = new System.Windows.Forms.NumericUpDown();
            this.gBxMaxFileSize = new System.Windows.Forms.GroupBox();
            this.nUDMaxFileSize = new System.Windows.Forms.NumericUpDown();
            this.gBxFlush = new System.Windows.Forms.GroupBox();
            this.nUDFlushLevel = new System.Windows.Forms.NumericUpDown();
            this.gBxDests = new System.Windows.Forms.GroupBox();
            this.chkDestMemory = new System.Windows.Forms.CheckBox();
            this.chkDestDebug = new System.Windows.Forms.CheckBox();
            this.chkDestFile = new System.Windows.Forms.CheckBox();
            this.chkAutoreload = new System.Windows.Forms.CheckBox();
            this.maskedTextBoxAutoreloadPeriod = new System.Windows.Forms.MaskedTextBox();
            this.timerReload = new System.Windows.Forms.Timer(this.components);
            this.chkAutoscroll = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.openMergeFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveAsCSVDialog = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStripCat.SuspendLayout();
            this.gBxModuleSelection.SuspendLayout();
            this.gBxCategorySelection.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabViewer.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStripLog.SuspendLayout();
            this.tabConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spltConfig)).BeginInit();
            this.spltConfig.Panel1.SuspendLayout();
            this.spltConfig.Panel2.SuspendLayout();
            this.spltConfig.SuspendLayout();
            pnlTableAttributes.SuspendLayout();
            this.gBItems.SuspendLayout();
            this.groupBoxViewerSettings.SuspendLayout();
            pnlTableViewerSettings.SuspendLayout();
            pnlHighlightSettings.SuspendLayout();
            this.tabLogfiles.SuspendLayout();
            this.tabRegistry.SuspendLayout();
            this.gBxFilterType.SuspendLayout();
            this.gBxCategoryMask.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nCategoryMask)).BeginInit();
            this.gBxModuleList.SuspendLayout();
            this.gBxFileLocation.SuspendLayout();
            this.gBxMaxBufferSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nUDMaxBufferSize)).BeginInit();
            this.gBxMaxFileSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nUDMaxFileSize)).BeginInit();
            this.gBxFlush.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nUDFlushLevel)).BeginInit();
            this.gBxDests.SuspendLayout();
            this.SuspendLayout();
            // 
            // cLBxModule
            // 
            this.cLBxModule.CheckOnClick = true;
            this.cLBxModule.ContextMenuStrip = this.contextMenuStripCat;
            this.cLBxModule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cLBxModule.HorizontalScrollbar = true;
            this.cLBxModule.Location = new System.Drawing.Point(3, 16);
            this.cLBxModule.Name = "cLBxModule";
            this.cLBxModule.Size = new System.Drawing.Size(252, 254);
            this.cLBxModule.TabIndex = 0;
            this.cLBxModule.SelectedIndexChanged += new System.EventHandler(this.LoggerCategoriesChangedEvent);
            // 
            // contextMenuStripCat
            // 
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
            this.gBxModuleSelection.Location = new System.Drawing.Point(3, 3);
            this.gBxModuleSelection.Name = "gBxModuleSelection";
            this.gBxModuleSelection.Size = new System.Drawing.Size(258, 273);
            this.gBxModuleSelection.TabIndex = 2;
            this.gBxModuleSelection.TabStop = false;
            this.gBxModuleSelection.Text = "Module Selection";
            // 
            // gBxCategorySelection
            // 
            this.gBxCategorySelection.Controls.Add(this.cLBxCategory);
            this.gBxCategorySelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBxCategorySelection.Location = new System.Drawing.Point(267, 3);
            this.gBxCategorySelection.Name = "gBxCategorySelection";
            this.gBxCategorySelection.Size = new System.Drawing.Size(258, 273);
            this.gBxCategorySelection.TabIndex = 1;
            this.gBxCategorySelection.TabStop = false;
            this.gBxCategorySelection.Text = "Category Selection";
            // 
            // cLBxCategory
            // 
            this.cLBxCategory.CheckOnClick = true;
            this.cLBxCategory.ContextMenuStrip = this.contextMenuStripCat;
            this.cLBxCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cLBxCategory.Location = new System.Drawing.Point(3, 16);
            this.cLBxCategory.Name = "cLBxCategory";
            this.cLBxCategory.Size = new System.Drawing.Size(252, 254);
            this.cLBxCategory.TabIndex = 0;
            this.cLBxCategory.SelectedIndexChanged += new System.EventHandler(this.LoggerCategoriesChangedEvent);
            // 
            // btReLoad
            // 
            this.btReLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btReLoad.Location = new System.Drawing.Point(741, 6);
            this.btReLoad.Name = "btReLoad";
            this.btReLoad.Size = new System.Drawing.Size(67, 22);
            this.btReLoad.TabIndex = 3;
            this.btReLoad.Text = "&Reload";
            this.toolTip1.SetToolTip(this.btReLoad, "Reloads the log file (F5)");
            this.btReLoad.Click += new System.EventHandler(this.Load_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabViewer);
            this.tabControl.Controls.Add(this.tabConfig);
            this.tabControl.Controls.Add(this.tabLogfiles);
            this.tabControl.Controls.Add(this.tabRegistry);
            this.tabControl.Location = new System.Drawing.Point(8, 8);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(802, 431);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabViewer
            // 
            this.tabViewer.Controls.Add(this.statusStrip1);
            this.tabViewer.Controls.Add(this.listViewLogger);
            this.tabViewer.Location = new System.Drawing.Point(4, 22);
            this.tabViewer.Name = "tabViewer";
            this.tabViewer.Size = new System.Drawing.Size(794, 405);
            this.tabViewer.TabIndex = 1;
            this.tabViewer.Text = "Viewer";
            this.tabViewer.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelInfo,
            this.toolStripStatusLabelNumberOfLines});
            this.statusStrip1.Location = new System.Drawing.Point(0, 383);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(794, 22);
            this.statusStrip1.TabIndex = 2;
            // 
            // toolStripStatusLabelInfo
            // 
            this.toolStripStatusLabelInfo.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.toolStripStatusLabelInfo.Name = "toolStripStatusLabelInfo";
            this.toolStripStatusLabelInfo.Size = new System.Drawing.Size(779, 17);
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
            this.listViewLogger.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLogger.ContextMenuStrip = this.contextMenuStripLog;
            this.listViewLogger.FullRowSelect = true;
            this.listViewLogger.Location = new System.Drawing.Point(0, 0);
            this.listViewLogger.Name = "listViewLogger";
            this.listViewLogger.RefTimeIndex = 0;
            this.listViewLogger.Size = new System.Drawing.Size(794, 384);
            this.listViewLogger.TabIndex = 0;
            this.listViewLogger.UseCompatibleStateImageBehavior = false;
            this.listViewLogger.View = System.Windows.Forms.View.Details;
            this.listViewLogger.VirtualMode = true;
            this.listViewLogger.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewLogger_ColumnClick);
            this.listViewLogger.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewLogger_ItemSelectionChanged);
            // 
            // contextMenuStripLog
            // 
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
            this.autoResizeContentToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.autoResizeContentToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.autoResizeContentToolStripMenuItem.Text = "Auto Resize Content";
            this.autoResizeContentToolStripMenuItem.Click += new System.EventHandler(this.autoResizeContentToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // findToolStripMenuItem
            // 
            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            this.findToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this.findToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.findToolStripMenuItem.Text = "Find next";
            this.findToolStripMenuItem.Click += new System.EventHandler(this.findToolStripMenuItem_Click);
            // 
            // FindTexttoolStripTextBox
            // 
            this.FindTexttoolStripTextBox.AcceptsReturn = true;
            this.FindTexttoolStripTextBox.Name = "FindTexttoolStripTextBox";
            this.FindTexttoolStripTextBox.Size = new System.Drawing.Size(100, 23);
            this.FindTexttoolStripTextBox.Text = "Text to find";
            // 
            // reloadToolStripMenuItem
            // 
            this.reloadToolStripMenuItem.Name = "reloadToolStripMenuItem";
            this.reloadToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Alt)));
            this.reloadToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.reloadToolStripMenuItem.Text = "Reload";
            this.reloadToolStripMenuItem.Click += new System.EventHandler(this.reloadToolStripMenuItem_Click);
            // 
            // setTimeRefStartToolStripMenuItem
            // 
            this.setTimeRefStartToolStripMenuItem.Name = "setTimeRefStartToolStripMenuItem";
            this.setTimeRefStartToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control)));
            this.setTimeRefStartToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.setTimeRefStartToolStripMenuItem.Text = "Set Reference Time";
            this.setTimeRefStartToolStripMenuItem.Click += new System.EventHandler(this.setStartRefTime);
            // 
            // toogleMarker
            // 
            this.toogleMarker.Name = "toogleMarker";
            this.toogleMarker.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F2 | System.Windows.Forms.Keys.Shift)));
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
            this.gotoLineToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control)));
            this.gotoLineToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.gotoLineToolStripMenuItem.Text = "Goto Line...";
            this.gotoLineToolStripMenuItem.Click += new System.EventHandler(this.gotoLineToolStripMenuItem_Click);
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.spltConfig);
            this.tabConfig.Location = new System.Drawing.Point(4, 22);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.Size = new System.Drawing.Size(794, 405);
            this.tabConfig.TabIndex = 0;
            this.tabConfig.Text = "Configuration";
            this.tabConfig.UseVisualStyleBackColor = true;
            // 
            // spltConfig
            // 
            this.spltConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spltConfig.Location = new System.Drawing.Point(0, 0);
            this.spltConfig.Name = "spltConfig";
            this.spltConfig.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spltConfig.Panel1
            // 
            this.spltConfig.Panel1.Controls.Add(pnlTableAttributes);
            // 
            // spltConfig.Panel2
            // 
            this.spltConfig.Panel2.Controls.Add(this.groupBoxViewerSettings);
            this.spltConfig.Size = new System.Drawing.Size(794, 405);
            this.spltConfig.SplitterDistance = 279;
            this.spltConfig.TabIndex = 0;
            // 
            // pnlTableAttributes
            // 
            pnlTableAttributes.ColumnCount = 3;
            pnlTableAttributes.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            pnlTableAttributes.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            pnlTableAttributes.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            pnlTableAttributes.Controls.Add(this.gBxModuleSelection, 0, 0);
            pnlTableAttributes.Controls.Add(this.gBxCategorySelection, 1, 0);
            pnlTableAttributes.Controls.Add(this.gBItems, 2, 0);
            pnlTableAttributes.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlTableAttributes.Location = new System.Drawing.Point(0, 0);
            pnlTableAttributes.Name = "pnlTableAttributes";
            pnlTableAttributes.RowCount = 1;
            pnlTableAttributes.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            pnlTableAttributes.Size = new System.Drawing.Size(794, 279);
            pnlTableAttributes.TabIndex = 1;
            // 
            // gBItems
            // 
            this.gBItems.Controls.Add(this.cLBxAttributes);
            this.gBItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBItems.Location = new System.Drawing.Point(531, 3);
            this.gBItems.Name = "gBItems";
            this.gBItems.Size = new System.Drawing.Size(260, 273);
            this.gBItems.TabIndex = 0;
            this.gBItems.TabStop = false;
            this.gBItems.Text = "Item Selection";
            // 
            // cLBxAttributes
            // 
            this.cLBxAttributes.CheckOnClick = true;
            this.cLBxAttributes.ContextMenuStrip = this.contextMenuStripCat;
            this.cLBxAttributes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cLBxAttributes.Location = new System.Drawing.Point(3, 16);
            this.cLBxAttributes.Name = "cLBxAttributes";
            this.cLBxAttributes.Size = new System.Drawing.Size(254, 254);
            this.cLBxAttributes.TabIndex = 0;
            this.cLBxAttributes.SelectedIndexChanged += new System.EventHandler(this.LoggerCategoriesChangedEvent);
            // 
            // groupBoxViewerSettings
            // 
            this.groupBoxViewerSettings.Controls.Add(pnlTableViewerSettings);
            this.groupBoxViewerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxViewerSettings.Location = new System.Drawing.Point(0, 0);
            this.groupBoxViewerSettings.Name = "groupBoxViewerSettings";
            this.groupBoxViewerSettings.Size = new System.Drawing.Size(794, 122);
            this.groupBoxViewerSettings.TabIndex = 0;
            this.groupBoxViewerSettings.TabStop = false;
            this.groupBoxViewerSettings.Text = "Viewer Settings";
            // 
            // pnlTableViewerSettings
            // 
            pnlTableViewerSettings.ColumnCount = 1;
            pnlTableViewerSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100F));
            pnlTableViewerSettings.Controls.Add(pnlHighlightSettings, 0, 0);
            pnlTableViewerSettings.Controls.Add(pnlHighlights, 0, 1);
            pnlTableViewerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlTableViewerSettings.Location = new System.Drawing.Point(3, 16);
            pnlTableViewerSettings.Name = "pnlTableViewerSettings";
            pnlTableViewerSettings.RowCount = 2;
            pnlTableViewerSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            pnlTableViewerSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            pnlTableViewerSettings.Size = new System.Drawing.Size(788, 103);
            pnlTableViewerSettings.TabIndex = 4;
            // 
            // pnlHighlightSettings
            // 
            pnlHighlightSettings.Controls.Add(this.checkHighlightsOnly);
            pnlHighlightSettings.Controls.Add(this.checkHighlightWarnings);
            pnlHighlightSettings.Controls.Add(this.checkHighlightErrors);
            pnlHighlightSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlHighlightSettings.Location = new System.Drawing.Point(3, 3);
            pnlHighlightSettings.Name = "pnlHighlightSettings";
            pnlHighlightSettings.Size = new System.Drawing.Size(782, 24);
            pnlHighlightSettings.TabIndex = 0;
            // 
            // checkHighlightsOnly
            // 
            this.checkHighlightsOnly.Location = new System.Drawing.Point(3, 3);
            this.checkHighlightsOnly.Name = "checkHighlightsOnly";
            this.checkHighlightsOnly.Size = new System.Drawing.Size(148, 20);
            this.checkHighlightsOnly.TabIndex = 0;
            this.checkHighlightsOnly.Tag = "";
            this.checkHighlightsOnly.Text = "Show Highlights only";
            this.checkHighlightsOnly.CheckedChanged += new System.EventHandler(this.LoggerOptionsChangedEvent);
            // 
            // checkHighlightWarnings
            // 
            this.checkHighlightWarnings.Location = new System.Drawing.Point(157, 3);
            this.checkHighlightWarnings.Name = "checkHighlightWarnings";
            this.checkHighlightWarnings.Size = new System.Drawing.Size(128, 20);
            this.checkHighlightWarnings.TabIndex = 1;
            this.checkHighlightWarnings.Text = "Highlight Warnings";
            this.checkHighlightWarnings.CheckedChanged += new System.EventHandler(this.LoggerOptionsChangedEvent);
            // 
            // checkHighlightErrors
            // 
            this.checkHighlightErrors.Checked = true;
            this.checkHighlightErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkHighlightErrors.Location = new System.Drawing.Point(291, 3);
            this.checkHighlightErrors.Name = "checkHighlightErrors";
            this.checkHighlightErrors.Size = new System.Drawing.Size(120, 20);
            this.checkHighlightErrors.TabIndex = 2;
            this.checkHighlightErrors.Tag = "";
            this.checkHighlightErrors.Text = "Highlight Errors";
            this.checkHighlightErrors.CheckedChanged += new System.EventHandler(this.LoggerOptionsChangedEvent);
            // 
            // pnlHighlights
            // 
            pnlHighlights.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlHighlights.Location = new System.Drawing.Point(3, 33);
            pnlHighlights.Name = "pnlHighlights";
            pnlHighlights.Size = new System.Drawing.Size(782, 67);
            pnlHighlights.TabIndex = 3;
            // 
            // tabLogfiles
            // 
            this.tabLogfiles.Controls.Add(this.listViewFilesMerge);
            this.tabLogfiles.Controls.Add(this.btSaveCSVMerge);
            this.tabLogfiles.Controls.Add(this.btRemoveMerge);
            this.tabLogfiles.Controls.Add(this.btAddMerge);
            this.tabLogfiles.Controls.Add(this.btOpenMerge);
            this.tabLogfiles.Location = new System.Drawing.Point(4, 22);
            this.tabLogfiles.Name = "tabLogfiles";
            this.tabLogfiles.Size = new System.Drawing.Size(794, 405);
            this.tabLogfiles.TabIndex = 3;
            this.tabLogfiles.Text = "LogFile(s)";
            this.tabLogfiles.UseVisualStyleBackColor = true;
            // 
            // listViewFilesMerge
            // 
            this.listViewFilesMerge.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewFilesMerge.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listViewFilesMerge.FullRowSelect = true;
            this.listViewFilesMerge.Location = new System.Drawing.Point(3, 32);
            this.listViewFilesMerge.Name = "listViewFilesMerge";
            this.listViewFilesMerge.Size = new System.Drawing.Size(788, 370);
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
            this.btSaveCSVMerge.Location = new System.Drawing.Point(306, 3);
            this.btSaveCSVMerge.Name = "btSaveCSVMerge";
            this.btSaveCSVMerge.Size = new System.Drawing.Size(95, 23);
            this.btSaveCSVMerge.TabIndex = 3;
            this.btSaveCSVMerge.Text = "Save as CSV...";
            this.btSaveCSVMerge.UseVisualStyleBackColor = true;
            this.btSaveCSVMerge.Click += new System.EventHandler(this.btSaveCSVMerge_Click);
            // 
            // btRemoveMerge
            // 
            this.btRemoveMerge.Location = new System.Drawing.Point(205, 3);
            this.btRemoveMerge.Name = "btRemoveMerge";
            this.btRemoveMerge.Size = new System.Drawing.Size(95, 23);
            this.btRemoveMerge.TabIndex = 2;
            this.btRemoveMerge.Text = "Remove";
            this.btRemoveMerge.UseVisualStyleBackColor = true;
            this.btRemoveMerge.Click += new System.EventHandler(this.btRemoveMerge_Click);
            // 
            // btAddMerge
            // 
            this.btAddMerge.Location = new System.Drawing.Point(104, 3);
            this.btAddMerge.Name = "btAddMerge";
            this.btAddMerge.Size = new System.Drawing.Size(95, 23);
            this.btAddMerge.TabIndex = 1;
            this.btAddMerge.Text = "Add...";
            this.btAddMerge.UseVisualStyleBackColor = true;
            this.btAddMerge.Click += new System.EventHandler(this.btAddMerge_Click);
            // 
            // btOpenMerge
            // 
            this.btOpenMerge.Location = new System.Drawing.Point(3, 3);
            this.btOpenMerge.Name = "btOpenMerge";
            this.btOpenMerge.Size = new System.Drawing.Size(95, 23);
            this.btOpenMerge.TabIndex = 0;
            this.btOpenMerge.Text = "Open...";
            this.btOpenMerge.UseVisualStyleBackColor = true;
            this.btOpenMerge.Click += new System.EventHandler(this.btOpenMerge_Click);
            // 
            // tabRegistry
            // 
            this.tabRegistry.Controls.Add(this.gBxFilterType);
            this.tabRegistry.Controls.Add(this.gBxCategoryMask);
            this.tabRegistry.Controls.Add(this.gBxModuleList);
            this.tabRegistry.Controls.Add(this.gBxFileLocation);
            this.tabRegistry.Controls.Add(this.gBxMaxBufferSize);
            this.tabRegistry.Controls.Add(this.gBxMaxFileSize);
            this.tabRegistry.Controls.Add(this.gBxFlush);
            this.tabRegistry.Controls.Add(this.gBxDests);
            this.tabRegistry.Location = new System.Drawing.Point(4, 22);
            this.tabRegistry.Name = "tabRegistry";
            this.tabRegistry.Size = new System.Drawing.Size(794, 405);
            this.tabRegistry.TabIndex = 2;
            this.tabRegistry.Text = "Registry";
            this.tabRegistry.UseVisualStyleBackColor = true;
            // 
            // gBxFilterType
            // 
            this.gBxFilterType.Controls.Add(this.rBModule);
            this.gBxFilterType.Controls.Add(this.rBCategory);
            this.gBxFilterType.Controls.Add(this.rBNone);
            this.gBxFilterType.Location = new System.Drawing.Point(300, 14);
            this.gBxFilterType.Name = "gBxFilterType";
            this.gBxFilterType.Size = new System.Drawing.Size(142, 91);
            this.gBxFilterType.TabIndex = 2;
            this.gBxFilterType.TabStop = false;
            this.gBxFilterType.Text = "Filter type";
            // 
            // rBModule
            // 
            this.rBModule.AutoSize = true;
            this.rBModule.Location = new System.Drawing.Point(6, 64);
            this.rBModule.Name = "rBModule";
            this.rBModule.Size = new System.Drawing.Size(60, 17);
            this.rBModule.TabIndex = 2;
            this.rBModule.TabStop = true;
            this.rBModule.Text = "Module";
            this.rBModule.UseVisualStyleBackColor = true;
            this.rBModule.CheckedChanged += new System.EventHandler(this.rBModule_CheckedChanged);
            // 
            // rBCategory
            // 
            this.rBCategory.AutoSize = true;
            this.rBCategory.Location = new System.Drawing.Point(6, 42);
            this.rBCategory.Name = "rBCategory";
            this.rBCategory.Size = new System.Drawing.Size(67, 17);
            this.rBCategory.TabIndex = 1;
            this.rBCategory.TabStop = true;
            this.rBCategory.Text = "Category";
            this.rBCategory.UseVisualStyleBackColor = true;
            this.rBCategory.CheckedChanged += new System.EventHandler(this.rBCategory_CheckedChanged);
            // 
            // rBNone
            // 
            this.rBNone.AutoSize = true;
            this.rBNone.Location = new System.Drawing.Point(6, 19);
            this.rBNone.Name = "rBNone";
            this.rBNone.Size = new System.Drawing.Size(51, 17);
            this.rBNone.TabIndex = 0;
            this.rBNone.TabStop = true;
            this.rBNone.Text = "None";
            this.rBNone.UseVisualStyleBackColor = true;
            this.rBNone.CheckedChanged += new System.EventHandler(this.rBNone_CheckedChanged);
            // 
            // gBxCategoryMask
            // 
            this.gBxCategoryMask.Controls.Add(this.nCategoryMask);
            this.gBxCategoryMask.Location = new System.Drawing.Point(300, 119);
            this.gBxCategoryMask.Name = "gBxCategoryMask";
            this.gBxCategoryMask.Size = new System.Drawing.Size(142, 55);
            this.gBxCategoryMask.TabIndex = 5;
            this.gBxCategoryMask.TabStop = false;
            this.gBxCategoryMask.Text = "Category mask";
            // 
            // nCategoryMask
            // 
            this.nCategoryMask.DecimalPlaces = 8;
            this.nCategoryMask.Hexadecimal = true;
            this.nCategoryMask.InterceptArrowKeys = false;
            this.nCategoryMask.Location = new System.Drawing.Point(6, 25);
            this.nCategoryMask.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nCategoryMask.Name = "nCategoryMask";
            this.nCategoryMask.Size = new System.Drawing.Size(130, 20);
            this.nCategoryMask.TabIndex = 0;
            this.nCategoryMask.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nCategoryMask.ValueChanged += new System.EventHandler(this.nCategoryMask_ValueChanged);
            // 
            // gBxModuleList
            // 
            this.gBxModuleList.Controls.Add(this.tBModuleList);
            this.gBxModuleList.Location = new System.Drawing.Point(300, 180);
            this.gBxModuleList.Name = "gBxModuleList";
            this.gBxModuleList.Size = new System.Drawing.Size(142, 53);
            this.gBxModuleList.TabIndex = 7;
            this.gBxModuleList.TabStop = false;
            this.gBxModuleList.Text = "Module list";
            // 
            // tBModuleList
            // 
            this.tBModuleList.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tBModuleList.Location = new System.Drawing.Point(6, 19);
            this.tBModuleList.Name = "tBModuleList";
            this.tBModuleList.ReadOnly = true;
            this.tBModuleList.Size = new System.Drawing.Size(130, 20);
            this.tBModuleList.TabIndex = 0;
            // 
            // gBxFileLocation
            // 
            this.gBxFileLocation.Controls.Add(this.tBFileLocation);
            this.gBxFileLocation.Location = new System.Drawing.Point(16, 180);
            this.gBxFileLocation.Name = "gBxFileLocation";
            this.gBxFileLocation.Size = new System.Drawing.Size(278, 53);
            this.gBxFileLocation.TabIndex = 6;
            this.gBxFileLocation.TabStop = false;
            this.gBxFileLocation.Text = "File location";
            // 
            // tBFileLocation
            // 
            this.tBFileLocation.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tBFileLocation.Location = new System.Drawing.Point(6, 19);
            this.tBFileLocation.Name = "tBFileLocation";
            this.tBFileLocation.ReadOnly = true;
            this.tBFileLocation.Size = new System.Drawing.Size(266, 20);
            this.tBFileLocation.TabIndex = 0;
            // 
            // gBxMaxBufferSize
            // 
            this.gBxMaxBufferSize.Controls.Add(this.nUDMaxBufferSize);
            this.gBxMaxBufferSize.Location = new System.Drawing.Point(158, 14);
            this.gBxMaxBufferSize.Name = "gBxMaxBufferSize";
            this.gBxMaxBufferSize.Size = new System.Drawing.Size(136, 50);
            this.gBxMaxBufferSize.TabIndex = 1;
            this.gBxMaxBufferSize.TabStop = false;
            this.gBxMaxBufferSize.Text = "Max buffer size [bytes]";
            // 
            // nUDMaxBufferSize
            // 
            this.nUDMaxBufferSize.Increment = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.nUDMaxBufferSize.Location = new System.Drawing.Point(6, 19);
            this.nUDMaxBufferSize.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.nUDMaxBufferSize.Name = "nUDMaxBufferSize";
            this.nUDMaxBufferSize.Size = new System.Drawing.Size(124, 20);
            this.nUDMaxBufferSize.TabIndex = 0;
            this.nUDMaxBufferSize.ValueChanged += new System.EventHandler(this.nUDMaxBufferSize_ValueChanged);
            // 
            // gBxMaxFileSize
            // 
            this.gBxMaxFileSize.Controls.Add(this.nUDMaxFileSize);
            this.gBxMaxFileSize.Location = new System.Drawing.Point(158, 125);
            this.gBxMaxFileSize.Name = "gBxMaxFileSize";
            this.gBxMaxFileSize.Size = new System.Drawing.Size(136, 49);
            this.gBxMaxFileSize.TabIndex = 4;
            this.gBxMaxFileSize.TabStop = false;
            this.gBxMaxFileSize.Text = "Max logfile size [bytes]";
            // 
            // nUDMaxFileSize
            // 
            this.nUDMaxFileSize.Increment = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.nUDMaxFileSize.Location = new System.Drawing.Point(6, 19);
            this.nUDMaxFileSize.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.nUDMaxFileSize.Name = "nUDMaxFileSize";
            this.nUDMaxFileSize.Size = new System.Drawing.Size(124, 20);
            this.nUDMaxFileSize.TabIndex = 0;
            this.nUDMaxFileSize.ValueChanged += new System.EventHandler(this.nUDMaxFileSize_ValueChanged);
            // 
            // gBxFlush
            // 
            this.gBxFlush.Controls.Add(this.nUDFlushLevel);
            this.gBxFlush.Location = new System.Drawing.Point(16, 125);
            this.gBxFlush.Name = "gBxFlush";
            this.gBxFlush.Size = new System.Drawing.Size(136, 49);
            this.gBxFlush.TabIndex = 3;
            this.gBxFlush.TabStop = false;
            this.gBxFlush.Text = "Flush level log entries";
            // 
            // nUDFlushLevel
            // 
            this.nUDFlushLevel.Location = new System.Drawing.Point(6, 19);
            this.nUDFlushLevel.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.nUDFlushLevel.Name = "nUDFlushLevel";
            this.nUDFlushLevel.Size = new System.Drawing.Size(124, 20);
            this.nUDFlushLevel.TabIndex = 0;
            this.nUDFlushLevel.ValueChanged += new System.EventHandler(this.nUDFlushLevel_ValueChanged);
            // 
            // gBxDests
            // 
            this.gBxDests.Controls.Add(this.chkDestMemory);
            this.gBxDests.Controls.Add(this.chkDestDebug);
            this.gBxDests.Controls.Add(this.chkDestFile);
            this.gBxDests.Location = new System.Drawing.Point(16, 14);
            this.gBxDests.Name = "gBxDests";
            this.gBxDests.Size = new System.Drawing.Size(136, 91);
            this.gBxDests.TabIndex = 0;
            this.gBxDests.TabStop = false;
            this.gBxDests.Text = "Destinations";
            // 
            // chkDestMemory
            // 
            this.chkDestMemory.AutoSize = true;
            this.chkDestMemory.Location = new System.Drawing.Point(6, 19);
            this.chkDestMemory.Name = "chkDestMemory";
            this.chkDestMemory.Size = new System.Drawing.Size(63, 17);
            this.chkDestMemory.TabIndex = 0;
            this.chkDestMemory.Text = "Memory";
            this.chkDestMemory.UseVisualStyleBackColor = true;
            this.chkDestMemory.CheckedChanged += new System.EventHandler(this.chkDestMemory_CheckedChanged);
            // 
            // chkDestDebug
            // 
            this.chkDestDebug.AutoSize = true;
            this.chkDestDebug.Location = new System.Drawing.Point(6, 42);
            this.chkDestDebug.Name = "chkDestDebug";
            this.chkDestDebug.Size = new System.Drawing.Size(90, 17);
            this.chkDestDebug.TabIndex = 1;
            this.chkDestDebug.Text = "DebugOutput";
            this.chkDestDebug.UseVisualStyleBackColor = true;
            this.chkDestDebug.CheckedChanged += new System.EventHandler(this.chkDestDebug_CheckedChanged);
            // 
            // chkDestFile
            // 
            this.chkDestFile.AutoSize = true;
            this.chkDestFile.Location = new System.Drawing.Point(6, 65);
            this.chkDestFile.Name = "chkDestFile";
            this.chkDestFile.Size = new System.Drawing.Size(42, 17);
            this.chkDestFile.TabIndex = 2;
            this.chkDestFile.Text = "File";
            this.chkDestFile.UseVisualStyleBackColor = true;
            this.chkDestFile.CheckedChanged += new System.EventHandler(this.chkDestFile_CheckedChanged);
            // 
            // chkAutoreload
            // 
            this.chkAutoreload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoreload.AutoSize = true;
            this.chkAutoreload.Location = new System.Drawing.Point(620, 8);
            this.chkAutoreload.Name = "chkAutoreload";
            this.chkAutoreload.Size = new System.Drawing.Size(91, 17);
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
            this.maskedTextBoxAutoreloadPeriod.Location = new System.Drawing.Point(709, 7);
            this.maskedTextBoxAutoreloadPeriod.Mask = "000";
            this.maskedTextBoxAutoreloadPeriod.Name = "maskedTextBoxAutoreloadPeriod";
            this.maskedTextBoxAutoreloadPeriod.PromptChar = ' ';
            this.maskedTextBoxAutoreloadPeriod.Size = new System.Drawing.Size(29, 20);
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
            this.chkAutoscroll.Location = new System.Drawing.Point(530, 8);
            this.chkAutoscroll.Name = "chkAutoscroll";
            this.chkAutoscroll.Size = new System.Drawing.Size(72, 17);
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
            this.saveAsCSVDialog.Filter = "\',\' separator|*.csv|\';\' separator|*.csv|\'<pipe>\' separator|*.csv|\'<tab>\' separato" +
                "r|*.csv";
            // 
            // MainPanel
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(822, 451);
            this.Controls.Add(this.chkAutoscroll);
            this.Controls.Add(this.maskedTextBoxAutoreloadPeriod);
            this.Controls.Add(this.chkAutoreload);
            this.Controls.Add(this.btReLoad);
            this.Controls.Add(this.tabControl);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MainPanel";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LogViewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CMainPanel_FormClosing);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.CMainPanel_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.CMainPanel_DragOver);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainPanel_KeyDown);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.MainPanel_MouseWheel);
            this.contextMenuStripCat.ResumeLayout(false);
            this.gBxModuleSelection.ResumeLayout(false);
            this.gBxCategorySelection.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabViewer.ResumeLayout(false);
            this.tabViewer.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStripLog.ResumeLayout(false);
            this.contextMenuStripLog.PerformLayout();
            this.tabConfig.ResumeLayout(false);
            this.spltConfig.Panel1.ResumeLayout(false);
            this.spltConfig.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spltConfig)).EndInit();
            this.spltConfig.ResumeLayout(false);
            pnlTableAttributes.ResumeLayout(false);
            this.gBItems.ResumeLayout(false);
            this.groupBoxViewerSettings.ResumeLayout(false);
            pnlTableViewerSettings.ResumeLayout(false);
            pnlHighlightSettings.ResumeLayout(false);
            this.tabLogfiles.ResumeLayout(false);
            this.tabRegistry.ResumeLayout(false);
            this.gBxFilterType.ResumeLayout(false);
            this.gBxFilterType.PerformLayout();
            this.gBxCategoryMask.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nCategoryMask)).EndInit();
            this.gBxModuleList.ResumeLayout(false);
            this.gBxModuleList.PerformLayout();
            this.gBxFileLocation.ResumeLayout(false);
            this.gBxFileLocation.PerformLayout();
            this.gBxMaxBufferSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nUDMaxBufferSize)).EndInit();
            this.gBxMaxFileSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nUDMaxFileSize)).EndInit();
            this.gBxFlush.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nUDFlushLevel)).EndInit();
            this.gBxDests.ResumeLayout(false);
            this.gBxDests.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// DoLoad runs open, read and close on the logger. If open or read fails it returns false
        /// without calling CloseInputFiles and leaves the three checked list boxes unchanged.
        /// Callers must still call UpdateListView to see the result.
        /// </summary>
        private bool DoLoad()
        {
            bool loadSuccess = this.m_Logger.OpenInputFiles();
            if (!loadSuccess)
            {
                return false;
            }

            loadSuccess = this.m_Logger.ReadInputFiles();
            if (!loadSuccess)
            {
                return false;
            }

            this.m_Logger.CloseInputFiles();

            // The three checked list boxes are refilled from the logger's label tables in table
            // order. SetCheckedState relies on that order.
            this.cLBxCategory.Items.Clear();
            this.cLBxAttributes.Items.Clear();
            this.cLBxModule.Items.Clear();

            this.cLBxCategory.Items.AddRange(this.m_Logger.Categories.Labels.ToArray());
            this.cLBxAttributes.Items.AddRange(this.m_Logger.Attributes.Labels.ToArray());
            this.cLBxModule.Items.AddRange(this.m_Logger.Modules.Labels.ToArray());

            // Tag carries the label table so that SetCheckedState, SetCheckedStateValue and
            // GetCheckedState can reach it from the list box alone.
            this.cLBxCategory.Tag = this.m_Logger.Categories;
            this.cLBxAttributes.Tag = this.m_Logger.Attributes;
            this.cLBxModule.Tag = this.m_Logger.Modules;

            SetCheckedState(this.cLBxCategory);
            SetCheckedState(this.cLBxAttributes);
            SetCheckedState(this.cLBxModule);

            // This forces the next UpdateListView to apply the freshly loaded filters and
            // highlights.
            this.m_bChangedOptions = true;
            return true;
        }

        /// <summary>
        /// Update the view
        /// </summary>
        protected void UpdateListView()
        {
            if (m_bChangedOptions)
            {
                try
                {
                    // The flag is cleared before the work. If a NullReferenceException occurs,
                    // DoLoad below sets it again so the next call retries.
                    this.m_bChangedOptions = false;
                    // The attribute, module and category filters are taken from each table's used
                    // labels. They are pushed into the line data before Reconfigure, so the view
                    // is built from filtered lines.
                    this.m_Logger.LineData.SetAttribFilter(this.m_Logger.Attributes.UsedLabels);
                    this.m_Logger.LineData.SetAttribItemFilter("Module", this.m_Logger.Modules.UsedLabels);
                    this.m_Logger.LineData.SetAttribItemFilter("Category", this.m_Logger.Categories.UsedLabels);

                    // A new highlighter is built from the current panel state. Its specifications
                    // are listed as custom rows first, then errors, then warnings.
                    this.listViewLogger.Reconfigure(
                        new DisplaySettings
                        {
                            ShowHighlightsOnly = this.checkHighlightsOnly.Checked,
                            Highlighter = new LogSpecHighlighter
                            {
                                Highlights = GetHighlightSpecifications().ToList()
                            }
                        });
                    // After reconfiguring, a single selected row is scrolled into view and focused
                    // again.
                    if (listViewLogger.SelectedIndices.Count == 1)
                    {
                        listViewLogger.EnsureVisible(listViewLogger.SelectedIndices[0]);
                        listViewLogger.FocusedItem = listViewLogger.Items[listViewLogger.SelectedIndices[0]];
                    }

                    // The reference time falls back to the first visible row. RefTimeIndex is set
                    // to -1 rather than to a row index as setStartRefTime does.
                    refTime = listViewLogger.ToTime(0);
                    listViewLogger.RefTimeIndex = -1;
                    UpdateTextBoxInfo();
                }
                catch (NullReferenceException)
                {
                    // This recovery path reloads everything and leaves the view unchanged until
                    // UpdateListView runs again.
                    DoLoad();
                }
            }
            else
            {
                // With nothing pending, switching to the Viewer tab only moves focus to the list.
                listViewLogger.Focus();
            }
        }

        private static bool IsShiftPressed(DragEventArgs e)
        {
            // Bit 4 of DragEventArgs.KeyState is the Shift key.
            return (4 == (e.KeyState & 4));
        }

        /// <summary>
        /// Shift shows the Copy cursor, which CMainPanel_DragDrop treats as appending. Without
        /// Shift the Move cursor means replacing the current file list.
        /// </summary>
        private void CMainPanel_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // file drop is the only data that is accepted, else explicitly show the reject cursor in DragOver
                e.Effect = IsShiftPressed(e) ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void CMainPanel_DragDrop(object sender, DragEventArgs e)
        {
            // The cast is valid because DragOver accepts only FileDrop data.
            var inputFiles = (string[])e.Data.GetData(DataFormats.FileDrop);

            // Without Shift the dropped files replace the merge list. With Shift they are added to
            // it.
            if (!IsShiftPressed(e))
            {
                this.ClearMergeFiles();
            }

            AddMergeFiles(inputFiles);

            this.DoLoad();
            this.UpdateFileNameDisplay();
            this.UpdateListView();
        }

        /// <summary>
        /// Initial setup of the checked listbox.
        /// </summary>
        /// <param name="listBox">listBox to update</param>
        protected void SetCheckedState(CheckedListBox listBox)
        {
            // Item i is assumed to be label i of the table. DoLoad and ReloadLoggerListView fill
            // the box from the same table's Labels in order. A null Tag leaves the box untouched.
            var listBoxHandler = (ListBoxHandler)listBox.Tag;
            if (listBoxHandler != null)
            {
                List<string> columnNames = listBoxHandler.LabelsAsStrings;
                for (int i = 0; i < listBoxHandler.Count; i++)
                {
                    bool status = listBoxHandler.GetStatus(columnNames[i]);
                    listBox.SetItemChecked(i, status);
                }
            }
        }

        /// <summary>
        /// Set the checked state of all items of the passed list box
        /// </summary>
        /// <param name="listBox">passed list box to set all items to checked state</param>
        /// <param name="value">true for setting all flags to true, false for setting all flags to false</param>
        /// <returns>true if any flag was changed, false if value does not have to be changed for anything.</returns>
        protected bool SetCheckedStateValue(CheckedListBox listBox, bool value)
        {
            // SetItemChecked raises ItemCheck, not the SelectedIndexChanged event this form
            // listens to, so the table status is updated here directly. For example, five items
            // with two unchecked and value true give two changes and return true.
            bool flagChanged = false;
            var listBoxHandler = (ListBoxHandler)listBox.Tag;
            if (listBoxHandler != null)
            {
                List<string> columnNames = listBoxHandler.LabelsAsStrings;
                for (int i = 0; i < listBoxHandler.Count; i++)
                {
                    if (value != listBox.GetItemChecked(i))
                    {
                        // state changed, so update checkbox and internal box data
                        listBox.SetItemChecked(i, value);
                        listBoxHandler.SetStatus(columnNames[i], value);
                        flagChanged = true;
                    }
                }
            }

            return flagChanged;
        }

        /// <summary>
        /// Updates filters with the states from checked list boxes
        /// </summary>
        /// <param name="listBox">the list box which values are taken</param>
        protected void GetCheckedState(CheckedListBox listBox)
        {
            // Each item's checked state is stored in the table under the item's text. The items
            // must therefore be strings, as DoLoad adds them.
            var listBoxHandler = (ListBoxHandler)listBox.Tag;
            if (listBoxHandler != null)
            {
                for (int i = 0; i < listBox.Items.Count; i++)
                {
                    listBoxHandler.SetStatus((string)listBox.Items[i], listBox.GetItemChecked(i));
                }
            }
        }

        private void UpdateFileNameDisplay()
        {
            // The title shows the first file plus a count of the rest. For example, three files
            // give "first (+2 others) - LogViewer".
            if (m_Logger.InputFiles.Count == 0)
            {
                this.Text = "LogViewer";
            }
            else if (m_Logger.InputFiles.Count == 1)
            {
                this.Text = this.m_Logger.InputFiles[0] + " - LogViewer";
            }
            else
            {
                this.Text = m_Logger.InputFiles[0] + " (+" + (m_Logger.InputFiles.Count - 1) + " others) - LogViewer";
            }
        }

        /// <summary>
        /// Callback when the load button is pressed.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">sender object information</param>
        private void Load_Click(object sender, EventArgs e)
        {
            this.ReloadLoggerListView();
        }

        private void pnlHighlights_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // New highlight controls are hooked so that later edits also mark the view as stale.
            // Any collection action, including removal, marks it stale below.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var highlightControl in e.NewItems.Cast<HighlightControl>())
                {
                    highlightControl.HighlightPropertyChanged += this.LoggerOptionsChangedEvent;
                }
            }

            this.LoggerOptionsChangedEvent(sender, e);
        }

        /// <summary>
        /// Callback if any logger condition is changed
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">additional event information</param>
        private void LoggerOptionsChangedEvent(object sender, EventArgs e)
        {
            // This handler only records the change. The costly refilter and redraw wait for the
            // next UpdateListView.
            this.m_bChangedOptions = true;
        }

        /// <summary>
        /// Callback if category filter changed
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">additional event information</param>
        private void LoggerCategoriesChangedEvent(object sender, EventArgs e)
        {
            // The sender is one of the three checked list boxes. Their states are pushed into the
            // label table before the view is marked stale.
            GetCheckedState((CheckedListBox)sender);
            this.LoggerOptionsChangedEvent(sender, e);
        }

        /// <summary>
        /// Callback if new tab selected
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the Viewer tab, the first tab added. Entering it applies pending changes
            // and restarts auto reload. Any other tab stops the timer and disables the autoreload
            // and autoscroll check boxes.
            bool constraintsAccepted = this.tabControl.SelectedIndex == 0;
            if (constraintsAccepted)
            {
                this.UpdateListView();
                AutoReloadHandler();
                this.listViewLogger.Focus();
            }
            else
            {
                this.timerReload.Stop();
            }

            this.chkAutoreload.Enabled = constraintsAccepted;
            this.chkAutoscroll.Enabled = constraintsAccepted;
        }

        /// <summary>
        /// Callback when the form is closed
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">cancel event</param>
        private void CMainPanel_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Bounds are recorded only in the Normal state. A maximized or minimized window saves
            // just its state, and the constructor clamps whatever bounds come back.
            WinInfo win = new WinInfo();
            win.WindowState = (int)this.WindowState;
            if (this.WindowState == FormWindowState.Normal)
            {
                win.Left = this.Left;
                win.Top = this.Top;
                win.Width = this.Width;
                win.Height = this.Height;
            }

            m_Logger.GuiWinInfo = win;

            // viewsettings
            LogViewSettings info = m_Logger.LogViewSettings;

            info.error.Used = this.checkHighlightErrors.Checked;
            info.warning.Used = this.checkHighlightWarnings.Checked;

            // The highlight list is rebuilt from the panel. Rows with empty criteria and no colour
            // are dropped, so the blank padding rows added by the constructor are not saved.
            info.highlights.Clear();
            foreach (HighlightControl control in this.pnlHighlights.Highlights)
            {
                if (!string.IsNullOrEmpty(control.Criteria) || !HighlightColor.IsNullOrEmpty(control.Highlight))
                {
                    // A missing back colour is stored as int.MaxValue, the marker the constructor
                    // turns back into Color.Empty.
                    int color = !HighlightColor.IsNullOrEmpty(control.Highlight) && control.Highlight.BackColor != Color.Empty
                                                    ? control.Highlight.BackColor.ToArgb()
                                                    : int.MaxValue;
                    info.highlights.Add(
                        new Highlight
                        {
                            Used = control.Checked,
                            Text = control.Criteria,
                            Color = color,
                            Attribute = control.Attribute
                        });
                }
            }

            // Column widths are saved by header text, which the constructor matches when restoring
            // them.
            info.columns.Clear();
            foreach (ColumnHeader column in this.listViewLogger.Columns.Cast<ColumnHeader>())
            {
                info.columns.Add(new Column { Id = column.Text, Width = column.Width });
            }

            // The configuration is persisted with the current version and a backup path made of
            // the config path plus ".bak". The logger's settings are written back after that.
            m_Logger.Config.Persist(new LogViewerConfig.MigrateInfo
            {
                Version = LogViewerConfig.Version,
                BackupFile = m_Logger.Config.Path + ".bak"
            });

            m_Logger.WriteBackSettings();
        }

        private void chkDestMemory_CheckedChanged(object sender, EventArgs e)
        {
            // This and the following Registry tab handlers copy each change straight into
            // m_LoggingSettings. They do not touch the log view.
            m_LoggingSettings.Destinations.Memory = this.chkDestMemory.Checked;
        }

        private void chkDestDebug_CheckedChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.Destinations.DebugOutput = this.chkDestDebug.Checked;
        }

        private void chkDestFile_CheckedChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.Destinations.File = this.chkDestFile.Checked;
        }

        private void nUDFlushLevel_ValueChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.FlushLevel = (int)this.nUDFlushLevel.Value;
        }

        private void nUDMaxFileSize_ValueChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.MaxFileSize = (int)this.nUDMaxFileSize.Value;
        }

        private void nCategoryMask_ValueChanged(object sender, EventArgs e)
        {
            // This reverses the constructor's cast. For example, 0xFFFFFFFF becomes uint
            // 4294967295 and then int -1 under unchecked.
            m_LoggingSettings.CategoryMask = unchecked((int)(uint)this.nCategoryMask.Value);
        }

        private void nUDMaxBufferSize_ValueChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.BufferSize = (int)this.nUDMaxBufferSize.Value;
        }

        private void rBNone_CheckedChanged(object sender, EventArgs e)
        {
            // Switching radio buttons raises CheckedChanged on both the old and the new button.
            // That keeps each filter-type flag in step.
            m_LoggingSettings.FilterType.TypeNone = this.rBNone.Checked;
        }

        private void rBCategory_CheckedChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.FilterType.TypeCategory = this.rBCategory.Checked;
        }

        private void rBModule_CheckedChanged(object sender, EventArgs e)
        {
            m_LoggingSettings.FilterType.TypeModule = rBModule.Checked;
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // create string for clipboard
            var stringBuilder = new System.Text.StringBuilder();
            // Each selected row's text from listViewLogger.ToString(index) is added on its own
            // line. With no selection an empty string is placed on the clipboard.
            foreach (int item in listViewLogger.SelectedIndices)
            {
                stringBuilder.Append(listViewLogger.ToString(item)).Append(Environment.NewLine);
            }

            Clipboard.SetData(DataFormats.Text, stringBuilder.ToString());
        }

        private void reloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ReloadLoggerListView();
        }

        private void setStartRefTime(object sender, EventArgs e)
        {
            // With nothing selected the reference time stays unchanged. Otherwise the first
            // selected row becomes the reference row.
            if (listViewLogger.SelectedIndices.Count == 0)
            {
                return;
            }

            int selectedTimeIndex = listViewLogger.SelectedIndices[0];
            refTime = listViewLogger.ToTime(selectedTimeIndex);
            listViewLogger.RefTimeIndex = selectedTimeIndex;
            this.UpdateTextBoxInfo();
        }

        private void listViewLogger_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // This event fires for both selection and deselection. actTime follows whichever item
            // the event names.
            actTime = listViewLogger.ToTime(e.ItemIndex);

            this.UpdateTextBoxInfo();
        }

        private void UpdateTextBoxInfo()
        {
            // The difference is negative when the selected row precedes the reference. For
            // example, a reference of 10:00:00.5 and a selection of 10:00:01.75 show
            // "00:00:01.2500000" in the "c" format.
            TimeSpan diff = actTime - refTime;
            this.toolStripStatusLabelInfo.Text = string.Format(
                CultureInfo.InvariantCulture,
                "Reference: {0} Selected: {1} Difference: {2}",
                refTime.ToString("HH:mm:ss.ffffff"),
                actTime.ToString("HH:mm:ss.ffffff"),
                diff.ToString("c"));
            // This compares the rows currently in the view with the total line count of the loaded
            // data.
            this.toolStripStatusLabelNumberOfLines.Text = $"Visualizing {this.listViewLogger.Items.Count} of {this.m_Logger.LineData.Lines} entries.";

            listViewLogger.Update();
        }

        private void autoResizeContentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.listViewLogger.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        private void findToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.listViewLogger.FindNext(this.FindTexttoolStripTextBox.Text);
        }

        /// <summary>
        /// Select all items in of this category/item
        /// </summary>
        private void toolStripMenuItemSA_Click(object sender, EventArgs e)
        {
            contextMenuStripCat_SelectAllEventHandler(true, sender, e);
        }

        /// <summary>
        /// Clear all items in of this category/item
        /// </summary>
        private void toolStripMenuItemSN_Click(object sender, EventArgs e)
        {
            contextMenuStripCat_SelectAllEventHandler(false, sender, e);
        }

        private void contextMenuStripCat_SelectAllEventHandler(bool selected, object sender, EventArgs e)
        {
            // SourceControl is the list box the shared menu was opened on. The result is ORed in
            // so that earlier pending changes are not lost when nothing changes here.
            if (contextMenuStripCat.SourceControl is CheckedListBox clb)
            {
                this.m_bChangedOptions |= SetCheckedStateValue(clb, selected);
            }
        }

        private void toogleMarker_Click(object sender, EventArgs e)
        {
            listViewLogger.ToggleMarker();

            // Update forces a repaint so the marker appears at once.
            listViewLogger.Update();
        }

        private void gotoNextMarkerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.listViewLogger.GotoNextMarker();
        }

        private void chkAutoreload_CheckedChanged(object sender, EventArgs e)
        {
            this.AutoReloadHandler();
        }

        private void AutoReloadHandler()
        {
            // An empty period stops the timer. A period of n seconds sets a timer interval of 1000
            // times n, so "5" gives 5000 ms, and the "000" mask limits it to three digits.
            // Autoscroll is offered only while the timer is started here.
            if (this.chkAutoreload.Checked)
            {
                int period = -1;
                if (string.IsNullOrEmpty(this.maskedTextBoxAutoreloadPeriod.Text))
                {
                    period = 0;
                    this.timerReload.Stop();
                }
                else
                {
                    period = int.Parse(this.maskedTextBoxAutoreloadPeriod.Text);
                }

                if (period > 0)
                {
                    this.timerReload.Interval = 1000 * period;
                    this.timerReload.Start();
                    this.chkAutoscroll.Visible = true;
                }
            }
            else
            {
                this.timerReload.Stop();
                this.chkAutoscroll.Visible = false;
            }
        }

        private void timerReload_Tick(object sender, EventArgs e)
        {
            // suppress auto reload while program is minimized
            if (this.WindowState == FormWindowState.Minimized)
            {
                return;
            }

            // Ticks go through the same path as the Reload button.
            this.ReloadLoggerListView();
        }

        private void ReloadLoggerListView()
        {
            // Until a full load has succeeded, every reload retries DoLoad instead of an
            // incremental read.
            if (!this.loadSuccess)
            {
                this.loadSuccess = this.DoLoad();

                if (this.loadSuccess)
                {
                    this.UpdateListView();

                    this.actTime = this.refTime;
                    this.UpdateTextBoxInfo();
                }

                return;
            }

            // If the files cannot be opened the reload is skipped quietly. CloseInputFiles is not
            // reached on this path.
            if (!m_Logger.OpenInputFiles())
            {
                return;
            }

            this.cLBxAttributes.Tag = m_Logger.Attributes;

            // Only new data is read. When anything changed, the module list is rebuilt because new
            // modules can appear, and the module filter is re-applied. Category and attribute
            // boxes are left as they are.
            UpdateType updateType = m_Logger.ReadInputFilesUpdate();
            if (updateType != UpdateType.None)
            {
                this.cLBxModule.Tag = m_Logger.Modules;
                this.cLBxModule.Items.Clear();
                this.cLBxModule.Items.AddRange(this.m_Logger.Modules.Labels.ToArray());

                SetCheckedState(cLBxModule);

                m_Logger.LineData.SetAttribItemFilter("Module", m_Logger.Modules.UsedLabels);

                // The Select flag of the update result is passed on to the list view.
                listViewLogger.UpdateLines(false, updateType.HasFlag(UpdateType.Select));
            }

            if (chkAutoscroll.Checked)
            {
                // Autoscroll moves the last row to the top of the list.
                if (listViewLogger.Items.Count > 0)
                {
                    listViewLogger.TopItem = listViewLogger.Items[listViewLogger.Items.Count - 1];
                }
            }

            this.UpdateTextBoxInfo();

            m_Logger.CloseInputFiles();
        }

        private void MainPanel_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see keys before its child controls. F5 reloads only while
            // auto reload is off.
            if (e.KeyCode == Keys.F5 && !this.chkAutoreload.Checked)
            {
                this.btReLoad.PerformClick();
            }

            if (e.Control && e.KeyCode == Keys.F6)
            {
                // Ctrl+F6 moves to the next tab and Ctrl+Shift+F6 to the previous one, wrapping at
                // both ends. For example, with four tabs, next from index 3 goes to 0 and previous
                // from 0 goes to 3.
                int newIndex = 0;
                if (e.Shift)
                {
                    // shift + ctrl
                    newIndex = this.tabControl.SelectedIndex - 1;
                    if (newIndex < 0)
                    {
                        newIndex = this.tabControl.TabCount - 1;
                    }
                }
                else
                {
                    newIndex = this.tabControl.SelectedIndex + 1;
                    if (newIndex > this.tabControl.TabCount - 1)
                    {
                        newIndex = 0;
                    }
                }

                this.tabControl.SelectTab(newIndex);
            }

            // Ctrl+E toggles auto reload only while its check box is enabled, that is, on the
            // Viewer tab.
            if (e.Control && e.KeyCode == Keys.E)
            {
                if (this.chkAutoreload.Enabled)
                {
                    this.chkAutoreload.Checked = !this.chkAutoreload.Checked;
                }
            }

            // Ctrl+L toggles autoscroll only while auto reload is checked.
            if (e.Control && e.KeyCode == Keys.L)
            {
                if (this.chkAutoscroll.Enabled && this.chkAutoreload.Checked)
                {
                    this.chkAutoscroll.Checked = !this.chkAutoscroll.Checked;
                }
            }

            if (e.Control && (e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus))
            {
                // The font size is clamped to between 1 and 30 points. Ctrl+0 resets it to 8.25
                // points.
                listViewLogger.Font = new Font(listViewLogger.Font.FontFamily, Math.Max(1, listViewLogger.Font.Size - 1));
            }

            if (e.Control && (e.KeyCode == Keys.Add || e.KeyCode == Keys.Oemplus))
            {
                listViewLogger.Font = new Font(listViewLogger.Font.FontFamily, Math.Min(30, listViewLogger.Font.Size + 1));
            }

            if (e.Control && e.KeyCode == Keys.D0)
            {
                listViewLogger.Font = new Font(listViewLogger.Font.FontFamily, 8.25f);
            }
        }

        private void MainPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (ModifierKeys.HasFlag(Keys.Control))
            {
                // A negative wheel delta shrinks the font. Any other delta, including 0, enlarges
                // it, within the same 1 to 30 point limits as the keyboard.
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
            // Each edit of the period re-evaluates the timer, including clearing the field, which
            // stops it.
            this.AutoReloadHandler();
        }

        private void listViewLogger_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Sorting by the clicked column is left to the list view.
            listViewLogger.OrderBy(e.Column);
        }

        private void btOpenMerge_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == this.openMergeFileDialog.ShowDialog(this))
            {
                // Opening replaces the merge list, while Add appends to it. Neither handler
                // refreshes the view. DoLoad marks options changed, so the view is rebuilt when
                // the Viewer tab is selected again.
                this.ClearMergeFiles();
                this.AddMergeFiles(this.openMergeFileDialog.FileNames);

                this.DoLoad();
                this.UpdateFileNameDisplay();
            }
        }

        private void btAddMerge_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == this.openMergeFileDialog.ShowDialog(this))
            {
                this.AddMergeFiles(this.openMergeFileDialog.FileNames);

                this.DoLoad();
                this.UpdateFileNameDisplay();
            }
        }

        /// <summary>
        /// Add new files to the merge list
        /// </summary>
        /// <param name="mergeFileNames">files to merge</param>
        public void AddMergeFiles(string[] mergeFileNames)
        {
            // Each name goes through AddMergeFileListViewItem, which skips files that are already
            // listed or do not exist.
            foreach (string item in mergeFileNames)
            {
                this.AddMergeFileListViewItem(item);
            }
        }

        private void AddMergeFileListViewItem(string mergeFile)
        {
            // Rows are keyed by full path in Name, so adding the same path twice has no effect.
            if (!this.listViewFilesMerge.Items.ContainsKey(mergeFile))
            {
                var info = new FileInfo(mergeFile);
                if (!info.Exists)
                {
                    // no valid file name
                    return;
                }

                // The logger gets the file only after the existence check passes.
                this.m_Logger.AddInputFile(mergeFile);
                var item = new ListViewItem
                {
                    Name = mergeFile,
                    Text = info.Name
                };
                item.SubItems.Add(info.DirectoryName);
                item.SubItems.Add(info.LastWriteTime.ToString());
                this.listViewFilesMerge.Items.Add(item);

                foreach (ColumnHeader column in this.listViewFilesMerge.Columns)
                {
                    // A column width of -1 sizes each column to its longest content.
                    column.Width = -1;
                }
            }
        }

        private void btRemoveMerge_Click(object sender, EventArgs e)
        {
            // The selected files are removed from the logger first, and then the remaining files
            // are reloaded.
            this.ClearSelectedMergeFiles();

            this.DoLoad();
            this.UpdateFileNameDisplay();
        }

        /// <summary>
        /// Remove all merge files from the list.
        /// </summary>
        public void ClearMergeFiles()
        {
            // Settings are written back while the current input files are still registered. The
            // files are removed only after that.
            m_Logger.WriteBackSettings();
            this.listViewFilesMerge.Items.Clear();
            m_Logger.RemoveInputFiles();
        }

        /// <summary>
        /// Remove all selected merge files from the list.
        /// </summary>
        public void ClearSelectedMergeFiles()
        {
            m_Logger.WriteBackSettings();
            foreach (ListViewItem item in this.listViewFilesMerge.SelectedItems)
            {
                // The full path is rebuilt from the Path and Name columns, i.e. DirectoryName and
                // file name joined, to find the entry in the logger's input list.
                m_Logger.RemoveInputFile(Path.Combine(item.SubItems[1].Text, item.SubItems[0].Text));
            }

            // The list rows are removed after their logger entries, in a separate pass.
            foreach (ListViewItem item in this.listViewFilesMerge.SelectedItems)
            {
                this.listViewFilesMerge.Items.Remove(item);
            }
        }

        private void btSaveCSVMerge_Click(object sender, EventArgs e)
        {
            if (this.saveAsCSVDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Pending filter and highlight changes are applied before the dump. The chosen
                // separator index is saved so the dialog reopens with it.
                this.UpdateListView();
                this.m_Logger.CSVDelimiter = this.saveAsCSVDialog.FilterIndex;
                this.m_Logger.DumpToCSVFile(this.saveAsCSVDialog.FileName);
            }
        }

        private void gotoLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog's upper bound is the last line index. For example, 100 lines give 99.
            var dlg = new GoToLineDialog(m_Logger.LineData.Lines - 1);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                this.listViewLogger.EnsureLineIdVisible(dlg.Line);
            }
        }

        private IEnumerable<LogSpecHighlighter.HighlightSpecification> GetHighlightSpecifications()
        {
            // The specifications are produced lazily, and UpdateListView materializes them with
            // ToList. Custom rows count only when checked and with non-empty criteria.
            foreach (var control in this.pnlHighlights.Highlights)
            {
                if (control.Checked && !string.IsNullOrEmpty(control.Criteria))
                {
                    yield return new LogSpecHighlighter.HighlightSpecification
                    {
                        Attribute = control.Attribute,
                        Highlight = control.Highlight,
                        CriteriaMatcher = GetCriteriaMatcher(control)
                    };
                }
            }

            // Category labels "0" and "1" get the Exception and Error colours, both matched
            // exactly on the "cat" attribute.
            if (checkHighlightErrors.Checked)
            {
                yield return new LogSpecHighlighter.HighlightSpecification
                {
                    Attribute = "cat",
                    Highlight = Exception,
                    CriteriaMatcher = GetCriteriaMatcher("cat", Categories.GetLabel("0"))
                };
                yield return new LogSpecHighlighter.HighlightSpecification
                {
                    Attribute = "cat",
                    Highlight = Error,
                    CriteriaMatcher = GetCriteriaMatcher("cat", Categories.GetLabel("1"))
                };
            }

            if (checkHighlightWarnings.Checked)
            {
                yield return new LogSpecHighlighter.HighlightSpecification
                {
                    Attribute = "cat",
                    Highlight = Warning,
                    CriteriaMatcher = GetCriteriaMatcher("cat", Categories.GetLabel("2"))
                };
            }
        }

        private static Predicate<string> GetCriteriaMatcher(HighlightControl highlight)
        {
            // The control's own Attribute decides whether substring or exact matching is used.
            return GetCriteriaMatcher(highlight.Attribute, highlight.Criteria);
        }

        private static Predicate<string> GetCriteriaMatcher(string category, string criteria)
        {
            // for attributes of type cdata we consider the case in which the criteria is
            // contained in the value, in contrast to full match (as it is for cat, mod, ...)
            if (category == "cdata")
            {
                // For example, criteria "time" matches "Timeout occurred" here, ignoring case, but
                // on "mod" it matches only the exact value "time".
                return value => value.IndexOf(criteria, StringComparison.OrdinalIgnoreCase) >= 0;
            }

            // Outside cdata the comparison is exact and case-sensitive.
            return value => value == criteria;
        }
    }
}
