/*
 * Shows the memory segments of the assigned configuration in a grid, one row per segment, and
 * writes cell edits back to the segment objects. The Configuration setter is the entry point: it
 * moves every event subscription from the old configuration to the new one, hands the
 * configuration to the hosted trace-window and LERT settings editors, and shows or collapses their
 * split panels according to the model. Full refreshes run RefreshUi, then RefreshUiInternal, then
 * RefreshUi(int) per segment, which first sets up cell styles once per row and then writes values.
 * Grid row numbers are always segment index plus one, because row 0 holds the headers. Three
 * display tables map enum values to localized strings; they are read forward for display and
 * scanned in reverse when an edit is committed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DORSAVEL.XCT.CommonFiles;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.GUI.Tabbing;

using FunctionLibrary;
using FunctionLibrary.SAFWrapping;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLC.Model;
using Type = System.Type;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.Enums;

namespace DORSAVEL.XCT.GUI.MemoryEditors
{
    /// <summary>
    /// The memory layout editor.
    /// </summary>
    public partial class MemoryLayoutEditor : UserControl, ITabPage, IConfigAssignment
    {
        #region constants

        /// <summary>
        /// The column index of the grid column with the icon displaying a warning, if any.
        /// </summary>
        private const int c_iColIcon = 0;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's status.
        /// </summary>
        private const int c_iColStatus = 1;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's name.
        /// </summary>
        private const int c_iColName = 2;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's type.
        /// </summary>
        private const int c_iColType = 3;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's location.
        /// </summary>
        private const int c_iColLocation = 4;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's access.
        /// </summary>
        private const int c_iColAccess = 5;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's physical address.
        /// </summary>
        private const int c_iColPhysical = 6;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's virtual address.
        /// </summary>
        private const int c_iColVirtual = 7;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's end address.
        /// </summary>
        private const int c_iColEnd = 8;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's size.
        /// </summary>
        private const int c_iColSize = 9;
        /// <summary>
        /// The column index of the grid column displaying the memory segment's description.
        /// </summary>
        private const int c_iColDescription = 10;
		/// <summary>
		/// The index of the grid column displaying the memory segment's software revision address
		/// </summary>
		private const int c_iColSwRevisionAddress = 11;
        /// <summary>
		/// The index of the grid column displaying the memory segment's software revision pattern
		/// </summary>
		private const int c_iColSwRevisionPattern = 12;
        /// <summary>
		/// The width of a visible splitter.
		/// </summary>
		private const int SPLITTER_WIDTH = 20;

		/// <summary>
		/// Help identifier that the constructor registers this control under with OnlineHelpLaunch.
		/// </summary>
		private const string OnlineHelpId = "MemoryLayoutEditor";
		/// <summary>
		/// Resource key templates whose {0} receives an enum value's name, e.g. access Serial gives
		/// the key "Text.MemoryLayout.Access.Serial"; the status template receives the string from
		/// GetSegmentStatusString instead.
		/// </summary>
		private const string MEMORY_SEGMENT_STATUS_TEMPLATE = "Text.MemoryLayout.Status.{0}";
		private const string MEMORY_SEGMENT_ACCESS_TEMPLATE = "Text.MemoryLayout.Access.{0}";
		private const string MEMORY_SEGMENT_TYPE_TEMPLATE = "Text.MemoryLayout.Type.{0}";
		private const string MEMORY_SEGMENT_LOCATION_TEMPLATE = "Text.MemoryLayout.Location.{0}";


		#endregion

		#region fields

		/// <summary>
		/// Holds three images at indexes 0, 1 and 2 in the order InitializeCustom adds them;
		/// SetCellValues uses index 1 for rows that carry a warning.
		/// </summary>
		private ImageList imageList;
		/// <summary>
		/// Null until set through Configuration; several edit and menu handlers dereference it
		/// without a null check, so they rely on a configuration being assigned first.
		/// </summary>
		protected IConfiguration m_pConfiguration;
		protected LertSettingsEditor lertSettingsEditor;
		protected TraceWindowEditor traceWindowEditor;
		protected IConfigMemorySegment _contextMenuSelection;
		/// <summary>
		/// These splitter captions start unset and are loaded on the first paint that needs them,
		/// then reused.
		/// </summary>
		private string calibrationHandleSplitterText;
		private string lertV3SettingsSplitterText;
		/// <summary>
		/// Set only by UpdateCalibrationHandleDisplay; DrawSplitterTexts draws the outer splitter's
		/// caption only while it is true.
		/// </summary>
		private bool supportsCalibrationHandles;
		private string traceWindowSplitterText;
		/// <summary>
		/// Supplies the comparer for a clicked column; a null comparer means that column is not
		/// sorted.
		/// </summary>
		private IMemorySegmentComparerProvider _memorySegmentComparerProvider;
		private GridSortingHandler _gridSortingHandler;
		/// <summary>
		/// Starts true but is overwritten by UpdateTraceWindowDisplay whenever the displays are
		/// updated, so the inner splitter caption follows the model.
		/// </summary>
		private bool hasTraceWindows = true;
		/// <summary>
		/// Every defined enum value gets an entry in InitializeCustom, so lookups by a defined
		/// value succeed; the string side is what the combo-box cells show and compare against.
		/// </summary>
		private Dictionary<MemorySegmentAccess, string> accessDisplayTable = new Dictionary<MemorySegmentAccess, string>();
		private Dictionary<MemorySegmentType, string> typeDisplayTable = new Dictionary<MemorySegmentType, string>();
		private Dictionary<MemorySegmentLocation, string> locationDisplayTable = new Dictionary<MemorySegmentLocation, string>();
		/// <summary>
		/// Keyed by panel objects with their collapsed flag; OnSplitterClicked reads and toggles
		/// only the Panel2 entries.
		/// </summary>
		private Dictionary<object, bool> collapsingMap = new Dictionary<object, bool>();

		#endregion

		#region events

		/// <summary>
		/// This event is raised, when the ui reaches a visibility change event
		/// </summary>
		public event TabPageVisibilityHandler VisibilityChanged;

		#endregion

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryLayoutEditor"/> class.
		/// </summary>
		public MemoryLayoutEditor()
		{
			// Starts with no configuration; the setter later attaches one and subscribes to its
			// events.
			m_pConfiguration = null;

			// The designer must run first: InitializeCustom adds child editors to its panels and
			// binds the sorting handler to gridControl.
			InitializeComponent();

			InitializeCustom();

			// Header texts are set before InitializeGridControl measures them to widen the
			// columns.
			InitializeGridControl();
			// Records the panels' collapsed states as the designer left them, so the first
			// splitter click toggles from those values.
			InitializeCollapsingMap();
			OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);

			// Re-evaluates the Remove menu item on every idle pass of the application message
			// loop.
			Application.Idle += OnIdle;
		}

		private void OnIdle(object sender, EventArgs e)
		{
			// Remove is enabled as soon as the grid holds any selection range, even one that
			// covers no segment rows.
			bool enable = gridControl.Selections.Count > 0;
			_menuRemoveSegments.Enabled = enable;
		}

		/// <summary>
		/// Fills a Dictionary&lt;TEnumType, string&gt; passed as object by calling its Clear and
		/// Add through reflection, adding one localized string per enum value; clearing first keeps
		/// a repeated call from failing on duplicate keys. Example: for
		/// MemorySegmentLocation.Extern it stores LoadString("Text.MemoryLayout.Location.Extern").
		/// </summary>
		private void AddValuesToDisplayTable<TEnumType>(object table, string resourceStringTemplate)
		{
			Type type = typeof(Dictionary<TEnumType, string>);
			MethodInfo clearMethod = type.GetMethod("Clear");
			clearMethod.Invoke(table, null);
			MethodInfo addMethod = type.GetMethod("Add");
			// Enum.GetValues returns all defined values, so each value of the enum gets its own
			// entry.
			TEnumType[] enumValues = (TEnumType[])Enum.GetValues(typeof(TEnumType));
			foreach (TEnumType value in enumValues)
			{
				addMethod.Invoke(table, new object[]{value, ServiceProxy.ResourceService.LoadString(string.Format(resourceStringTemplate, value.ToString()))});
			}
		}

		private void InitializeCustom()
		{
			AddValuesToDisplayTable<MemorySegmentAccess>(accessDisplayTable, MEMORY_SEGMENT_ACCESS_TEMPLATE);
			AddValuesToDisplayTable<MemorySegmentType>(typeDisplayTable, MEMORY_SEGMENT_TYPE_TEMPLATE);
			AddValuesToDisplayTable<MemorySegmentLocation>(locationDisplayTable, MEMORY_SEGMENT_LOCATION_TEMPLATE);
			
			// The designer stored a resource key as the label text; it is replaced here by the
			// loaded string.
			memorySegmentsTitle.Text = ServiceProxy.ResourceService.LoadString(memorySegmentsTitle.Text);

			_menuEdit.Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Menu.Edit");
			_menuAddNewSegment.Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Menu.AddSegment");
			_menuRemoveSegments.Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Menu.RemoveSegments");
			_menuCreateDefaultMemoryLayout.Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Menu.CreateDefaults");

			// Both child editors fill their host panels and later receive the same configuration
			// through the Configuration setter.
			lertSettingsEditor = new LertSettingsEditor();
			LertV3Panel.Controls.Add(lertSettingsEditor);
			lertSettingsEditor.Dock = DockStyle.Fill;

			traceWindowEditor = new TraceWindowEditor();
			TraceWindowPanel.Controls.Add(traceWindowEditor);
			traceWindowEditor.Dock = DockStyle.Fill;

			// Images are scaled to 16 by 16 pixels for the icon column.
			imageList = new ImageList();
			imageList.ImageSize = new Size(16, 16);
			imageList.Images.Add(ServiceProxy.ResourceService.LoadBitmap("Image.RasterEditor.Raster.InvalidSettings"));
			imageList.Images.Add(ServiceProxy.ResourceService.LoadBitmap("Image.RasterEditor.Raster.SettingsWarning"));
			imageList.Images.Add(ServiceProxy.ResourceService.LoadBitmap("Icon.Distab.DownloadForbidden"));

			// The comparer provider is created by its registered name through SAFWrapperProvider.
			_memorySegmentComparerProvider = SAFWrapperProvider.New<IMemorySegmentComparerProvider>("XCT.BLC.MemorySegmentComparerProvider");
			_gridSortingHandler = new GridSortingHandler(gridControl);
			// Column-header sorting is routed to OnGridSorting, which decides whether a column can
			// be sorted.
			_gridSortingHandler.GridSorting += OnGridSorting;
		}

		/// <summary>
		/// Sorts the list returned by MemorySegments and then rewrites every row from it, so grid
		/// rows and list order stay aligned; returning false tells the handler that no comparer
		/// exists for the column and nothing was sorted.
		/// </summary>
		private bool OnGridSorting(int columnIndex, bool ascending)
		{
			IComparer<IConfigMemorySegment> sorter = _memorySegmentComparerProvider.ProvideComparer(columnIndex, ascending);
			if (sorter != null)
			{
				MemorySegments.Sort(sorter);
				RefreshUi();
				gridControl.Invalidate();
			}
			return sorter != null;
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets the interior of this tab page.<br/>
		/// It is e.g. inserted into a tab page when the tab page activates.
		/// </summary>
		/// <value></value>
		public object Interior
		{
			get
			{
				// The control itself is the content that the tab page hosts.
				return this;
			}
		}

		/// <summary>
		/// Gets the icon, which is displayed within the tab page.<br/>
		/// </summary>
		/// <value>The tab icon.</value>
		public object TabIcon
		{
			get
			{
				return null;
			}
		}


		/// <summary>
		/// Gets the text, which is displayed within the tab page.<br/>
		/// </summary>
		/// <value>The tab text.</value>
		public string TabText
		{
			get
			{
				// A missing or empty resource string falls back to the English literal below.
				string tabText = ServiceProxy.ResourceService.LoadString( "Text.MemoryLayoutEditor.TabText" );
				if ( String.IsNullOrEmpty(tabText) )
				{
					return "Memory Layout Editor";
				}
				else
				{
					return tabText;
				}
			}
		}


		/// <summary>
		/// Gets the position, where the tab page should be placed within the tab page client area.<br/>
		/// Position 0 is before position 1. 
		/// </summary>
		/// <value>The position for inserting the tab page.</value>
		public int TabPosition
		{
			get
			{
			  // Fixed slot 1 among tab pages, where position 0 comes before position 1.
			  return 1;
			}
		}


		/// <summary>
		/// Gets the tooltip, which is displayed when the mouse hovers the tab.
		/// </summary>
		/// <value>The tooltip</value>
		public string Tooltip
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the current assignment
		/// </summary>
		/// <value></value>
		public IConfiguration Configuration
		{
			get
			{
				return m_pConfiguration;
			}
			set
			{
				// Assigning the same configuration again does nothing, so subscriptions are never
				// added twice.
				if (value != m_pConfiguration)
				{
					// Detaches exactly the handlers attached below, so an old configuration no
					// longer triggers refreshes; project-level handlers are only touched when a
					// project exists.
					if (m_pConfiguration != null) // first we unregister from the old project
					{
						m_pConfiguration.AfterMemoryLayoutRecalculatedEventHandler -= RefreshUiEventHandler;
						m_pConfiguration.OnUploadConfigEventHandler -= RefreshUiEventHandler;
						m_pConfiguration.AfterLoadConfigEventHandler -= ConfigLoaded;

						m_pConfiguration.ConfigData.PlausibilityCheckPerformed -= ConfigLoaded;
						m_pConfiguration.AfterModelIdentifierChanged -= AfterModelIdentifierChanged;

						m_pConfiguration.ConfigData.ConfigMemorySegments.AfterPlausibilityChecked -= RefreshUi;

						if (m_pConfiguration.Project != null)
						{
							m_pConfiguration.Project.ProjectData.CalibrationHandles.AfterCalibrationHandlesChanged -=
								this.OnCalibrationHandlesChanged;
							m_pConfiguration.Project.Configurations.NotificationController.OnNotifyEventHandler -= OnNotifyEventHandler;
						}
					}
					m_pConfiguration = value;
					if (m_pConfiguration != null) // now we register to the newly set project
					{
						// Recalculation and upload both lead to a full grid refresh; load and
						// plausibility checks also update the panel layout first.
						m_pConfiguration.AfterMemoryLayoutRecalculatedEventHandler += RefreshUiEventHandler;
						m_pConfiguration.OnUploadConfigEventHandler += RefreshUiEventHandler;
						m_pConfiguration.AfterLoadConfigEventHandler += ConfigLoaded;

						m_pConfiguration.ConfigData.PlausibilityCheckPerformed += ConfigLoaded;
						m_pConfiguration.AfterModelIdentifierChanged += AfterModelIdentifierChanged;

						m_pConfiguration.ConfigData.ConfigMemorySegments.AfterPlausibilityChecked += RefreshUi;

						if (m_pConfiguration.Project != null)
						{
							m_pConfiguration.Project.ProjectData.CalibrationHandles.AfterCalibrationHandlesChanged +=
								this.OnCalibrationHandlesChanged;
							m_pConfiguration.Project.Configurations.NotificationController.OnNotifyEventHandler
								+= this.OnNotifyEventHandler;
						}
					}
					// The child editors receive the same value, including null when the
					// configuration is cleared.
					traceWindowEditor.Configuration = m_pConfiguration;
					lertSettingsEditor.Configuration = m_pConfiguration;
					// Only the panel layout is updated here; grid rows are refilled when one of
					// the subscribed events fires.
					UpdateDisplays();
				}
			}
		}

		private void OnCalibrationHandlesChanged(ICalibrationHandles handles)
		{
			RefreshUi();
		}

		private void UpdateDisplays()
		{
			UpdateTraceWindowDisplay();
			UpdateCalibrationHandleDisplay();
		}

		private void AfterModelIdentifierChanged(IConfiguration sender, EventArgs e)
		{
			UpdateCalibrationHandleDisplay();
		}

		/// <summary>
		/// Shows the lower LERT settings panel with a draggable splitter when the model offers an
		/// overlay layout, and collapses it behind a fixed one-pixel splitter otherwise; with no
		/// model it returns and leaves the current layout untouched.
		/// </summary>
		private void UpdateCalibrationHandleDisplay()
		{
			IModelData model = m_pConfiguration != null ? m_pConfiguration.ModelData : null;
			if (model == null)
			{
				return;
			}

			if (model.VisualParameters.OverlayLayout.IsAvailable)
			{
				supportsCalibrationHandles = true;
				outerSplitContainer.Panel2Collapsed = false;
				outerSplitContainer.IsSplitterFixed = false;
				// The minimum height is both panel minimums plus the visible splitter, e.g.
				// minimums of 25 and 25 give 25 + 25 + 20 = 70.
				outerSplitContainer.MinimumSize = new Size(0, outerSplitContainer.Panel1MinSize + outerSplitContainer.Panel2MinSize + SPLITTER_WIDTH);
				outerSplitContainer.SplitterWidth = SPLITTER_WIDTH;
				outerSplitContainer.Style = Style.Metro;
			}
			else
			{
				supportsCalibrationHandles = false;
				outerSplitContainer.Panel2Collapsed = true;
				outerSplitContainer.IsSplitterFixed = true;
				outerSplitContainer.SplitterWidth = 1;
				outerSplitContainer.Style = Style.None;
				outerSplitContainer.m_splitterRect = new RectangleF(0, 0, 0, 0);
			}
		}

		private void UpdateTraceWindowDisplay()
		{
			// Without a configuration or model the trace window panel is treated as unsupported
			// and collapsed.
			if (m_pConfiguration != null && m_pConfiguration.ModelData != null)
			{
				hasTraceWindows = m_pConfiguration.ModelData.VisualParameters.MemoryLayout.TraceWindows.Supported;
			}
			else
			{
				hasTraceWindows = false;
			}

			if (hasTraceWindows)
			{
				TraceWindowPanel.Visible = true;
				innerUpperSplitContainer.Panel2Collapsed = false;
				innerUpperSplitContainer.IsSplitterFixed = false;
				innerUpperSplitContainer.MinimumSize = new Size(0, innerUpperSplitContainer.Panel1MinSize + innerUpperSplitContainer.Panel2MinSize + SPLITTER_WIDTH);
				innerUpperSplitContainer.SplitterWidth = SPLITTER_WIDTH;
				innerUpperSplitContainer.Style = Style.Metro;
			}
			else
			{
				TraceWindowPanel.Visible = false;
				innerUpperSplitContainer.Panel2Collapsed = true;
				innerUpperSplitContainer.IsSplitterFixed = true;
				innerUpperSplitContainer.SplitterWidth = 1;
				innerUpperSplitContainer.Style = Style.None;
				innerUpperSplitContainer.m_splitterRect = new RectangleF(0, 0, 0, 0);
			}
		}

		/// <summary>
		/// Called from the Paint handler of both split containers; draws a caption on each splitter
		/// that is currently in use.
		/// </summary>
		private void DrawSplitterTexts(Graphics g)
		{
			if (supportsCalibrationHandles)
			{
				if (String.IsNullOrEmpty(calibrationHandleSplitterText))
				{
					calibrationHandleSplitterText = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Splitter.CalibrationHandles");
					lertV3SettingsSplitterText = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Splitter.CalibrationHandles");
				}

				// The caption drawn comes from lertV3SettingsSplitterText, loaded together with
				// calibrationHandleSplitterText above.
				DrawSplitterText(lertV3SettingsSplitterText, outerSplitContainer, g);
			}

			if (hasTraceWindows)
			{
				if (String.IsNullOrEmpty(traceWindowSplitterText))
				{
					traceWindowSplitterText = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Splitter.TraceWindows");
				}

				DrawSplitterText(traceWindowSplitterText, innerUpperSplitContainer, g);
			}
		}

		/// <summary>
		/// Finds the splitter's vertical centre: the bottom of Panel1 when Panel2 is collapsed,
		/// SplitterDistance when both panels show, and 0 when only Panel1 is collapsed; half the
		/// splitter width is then added. Example: distance 185 and width 20 give y = 195.
		/// </summary>
		private void DrawSplitterText(string text, SplitContainerAdv splitContainer, Graphics g)
		{
			float y = 0;
			if (splitContainer.Panel2Collapsed)
			{
				y = splitContainer.Panel1.Height;
			}
			else if (!splitContainer.Panel1Collapsed)
			{
				y = splitContainer.SplitterDistance;
			}

			y += splitContainer.SplitterWidth / 2.0f;
			DrawText(text, y, splitContainer.Font, g);
		}

		private void DrawSplitterText(string text, Panel panel, Graphics g)
		{
			// Centres on a panel: a panel at Top 0 with Height 25 gives y = 12, since the division
			// is integer before conversion.
			float y = panel.Top + (panel.Height / 2);
			DrawText(text, y, panel.Font, g);
		}

		/// <summary>
		/// Subtracts half the measured text height so the text is centred on y, and draws it 10
		/// pixels from the left edge in black.
		/// </summary>
		private void DrawText(string text, float y, Font font, Graphics g)
		{
			y -= g.MeasureString(text, font).Height / 2.0f;
			float x = 10;
			g.DrawString(text, font, new SolidBrush(Color.Black), x, y);
		}

		/// <summary>
		/// Returns null when any link from configuration to segment list is missing; exceptions
		/// while reading are logged and also yield null. Each read walks the chain again, so it
		/// reflects the current configuration.
		/// </summary>
		private List<IConfigMemorySegment> MemorySegments
		{
			get
			{
				List<IConfigMemorySegment> memorySegments = null;
				try
				{
					if ((m_pConfiguration != null) &&
						(m_pConfiguration.ConfigData != null) &&
						(m_pConfiguration.ConfigData.ConfigMemorySegments != null))
					{
						memorySegments = m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment;
					}
				}
				catch (Exception e)
				{
					ServiceProxy.Logging.AddEntry(e);
				}
				return memorySegments;
			}
		}

		/// <summary>
		/// Null when the configuration, model data or visual parameters are missing; exceptions are
		/// logged and give null.
		/// </summary>
		private IMemoryLayout ModelMemoryLayout
		{
			get
			{
				IMemoryLayout memoryLayout = null;
				try
				{
					if ((m_pConfiguration != null) &&
						(m_pConfiguration.ModelData != null) &&
						(m_pConfiguration.ModelData.VisualParameters != null))
					{
						memoryLayout = m_pConfiguration.ModelData.VisualParameters.MemoryLayout;
					}
				}
				catch (Exception e)
				{
					ServiceProxy.Logging.AddEntry(e);
				}
				return memoryLayout;
			}
		}

		/// <summary>
		/// Null without a configuration or model; the try block logs any exception and returns
		/// null.
		/// </summary>
		private IModelData ModelData
		{
			get
			{
				IModelData modelData = null;
				try
				{
					if ((m_pConfiguration != null) &&
						(m_pConfiguration.ModelData != null))
					{
						modelData = m_pConfiguration.ModelData;
					}
				}
				catch (Exception e)
				{
					ServiceProxy.Logging.AddEntry(e);
				}
				return modelData;
			}
		}

		/// <summary>
		/// Null unless the whole chain down to the memory layout exists; callers treat null as "no
		/// access choices".
		/// </summary>
		private IMemoryLayoutAccess ModelMemoryLayoutAccess
		{
			get
			{
				IMemoryLayoutAccess memoryLayoutAccess = null;
				try
				{
					if ((m_pConfiguration != null) &&
						(m_pConfiguration.ModelData != null) &&
						(m_pConfiguration.ModelData.VisualParameters != null) &&
						(m_pConfiguration.ModelData.VisualParameters.MemoryLayout != null))
					{
						memoryLayoutAccess = m_pConfiguration.ModelData.VisualParameters.MemoryLayout.Access;
					}
				}
				catch (Exception e)
				{
					ServiceProxy.Logging.AddEntry(e);
				}
				return memoryLayoutAccess;
			}
		}

		#endregion

		#region private members

		/// <summary>
		/// Sets localized column headers, then widens each column to fit its header text plus 10
		/// pixels of padding; columns are widened but never narrowed. Example: a header measuring
		/// 90 pixels in a 75-pixel column becomes 100 pixels wide.
		/// </summary>
		private void InitializeGridControl()
		{
			// set the columns headers
			gridControl[0, c_iColStatus].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Status");
			gridControl[0, c_iColName].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Name");
			gridControl[0, c_iColType].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Type");
			gridControl[0, c_iColAccess].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Access");
			gridControl[0, c_iColLocation].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Location");
			gridControl[0, c_iColPhysical].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Physical");
			gridControl[0, c_iColVirtual].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Start");
			gridControl[0, c_iColEnd].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.End");
			gridControl[0, c_iColSize].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Size");
			gridControl[0, c_iColDescription].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Description");
			gridControl[0, c_iColSwRevisionAddress].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.SWRevision.Address");
			gridControl[0, c_iColSwRevisionPattern].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.SWRevision.Pattern");

			gridControl.Model.Options.WrapCellBehavior = GridWrapCellBehavior.WrapGrid;

			// A Graphics of this control is needed to measure text in the grid's font; the using
			// block disposes it.
			using (Graphics graphics = CreateGraphics())
			{
				for (int columnIndex = 0; columnIndex < gridControl.ColCount; ++columnIndex)
				{
					// Preliminary column heading width
					string text = gridControl[0, columnIndex].Text;
					float fWidth = graphics.MeasureString(text, gridControl.Font).Width + 10;

					// Adjust if bigger than current
					if (gridControl.Cols.Size[columnIndex] < fWidth)
					{
						gridControl.Cols.Size[columnIndex] = (int)(fWidth);
					}
				}
			}
		}

		/// <summary>
		/// Stores all four panels' current collapsed flags; Add throws on a duplicate key, so this
		/// must run only once, as the constructor does.
		/// </summary>
		private void InitializeCollapsingMap()
		{
			collapsingMap.Add(outerSplitContainer.Panel1, outerSplitContainer.Panel1Collapsed);
			collapsingMap.Add(outerSplitContainer.Panel2, outerSplitContainer.Panel2Collapsed);
			collapsingMap.Add(innerUpperSplitContainer.Panel1, innerUpperSplitContainer.Panel1Collapsed);
			collapsingMap.Add(innerUpperSplitContainer.Panel2, innerUpperSplitContainer.Panel2Collapsed);
		}


		private void OnResizeGridControl(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// A double-click on a column border fits that column to its contents; cancelling stops the
		/// grid from applying its own resize afterwards.
		/// </summary>
		private void OnResizeGridControlColumns(object sender, GridResizingColumnsEventArgs e)
		{
			if (e.Reason == GridResizeCellsReason.DoubleClick)
			{
				int rowIndex, colIndex;
				gridControl.PointToRowCol(e.Point, out rowIndex, out colIndex);
				gridControl.AdaptWidthToContents(colIndex);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Gives the description column whatever client width the other columns leave, but at least
		/// 100 pixels; e.g. client width 1000 with 950 used by other columns gives 100, not 50.
		/// </summary>
		private void ResizeToFitGridControl()
		{
			int width = 0;

			for (int i = 1; i < gridControl.ColCount; i++)
			{
				width += gridControl.ColWidths[i];
			}

			width = gridControl.ClientSize.Width - width;

			if (width < 100)
			{
				width = 100;
			}

			gridControl.ColWidths[c_iColDescription] = width;
		}

		private void OnVisibleChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// BeginUpdate and EndUpdate bracket the many cell writes, and column widths are adapted
		/// once all contents are written.
		/// </summary>
		private void RefreshUi()
		{
			// Synchronize the user interface with the current assignment
			gridControl.BeginUpdate();
			RefreshUiInternal();
			gridControl.EndUpdate();
			gridControl.AdaptWidthToContents();
		}
		
		/// <summary>
		/// Does nothing unless both the segment list and the model's memory layout exist. Otherwise
		/// RowCount becomes the segment count, e.g. 3 segments give rows 1 to 3, and rows left from
		/// a longer list are removed.
		/// </summary>
		private void RefreshUiInternal()
		{
			if (MemorySegments != null && ModelMemoryLayout != null)
			{
				// initialize rows
				gridControl.RowCount = MemorySegments.Count;
				for (int i = 0; i < MemorySegments.Count; ++i)
				{
					RefreshUi(i);
				}
			}
		}

		/// <summary>
		/// Maps segment index to grid row by adding one for the header row, e.g. segment 0 is row
		/// 1.
		/// </summary>
		private void RefreshUi(int iSegment)
		{
			// grid start at 1
			SetupCellStyles(iSegment + 1);
			SetCellValues(MemorySegments[iSegment], iSegment + 1);
		}

		private void RefreshStatus()
		{
			RefreshStatusInternal();
		}

		/// <summary>
		/// Rewrites only the status text and colour of every row; other cells keep their contents.
		/// </summary>
		private void RefreshStatusInternal()
		{
			if (MemorySegments != null && ModelMemoryLayout != null)
			{
				// Refresh memory status
				int i = 0;
				for (i = 0; i < MemorySegments.Count; i++)
				{
					if (i < MemorySegments.Count)
					{
						IConfigMemorySegment segment = MemorySegments[i];
						string status = GetSegmentStatusString(segment);

						// grid row start at 1
						gridControl[i + 1, c_iColStatus].Text = ServiceProxy.ResourceService.LoadString(string.Format(MEMORY_SEGMENT_STATUS_TEMPLATE, status));

						UpdateStatusCellAppearance(i + 1, segment);
					}
				}
			}
		}

		/// <summary>
		/// Gets the string representing the segment's current status
		/// </summary>
		/// <param name="segment"></param>
		/// <returns></returns>
		private string GetSegmentStatusString(IConfigMemorySegment segment)
		{
			// VirtualAddressWarning and Eclipsed both display as Warning, so they share the key
			// "Text.MemoryLayout.Status.Warning"; every other status uses its own name.
			string str;
			if (segment.Status == MemorySegmentStatus.VirtualAddressWarning ||
				segment.Status == MemorySegmentStatus.Eclipsed)
			{
				str = MemorySegmentStatus.Warning.ToString();
			}
			else
			{
				str = segment.Status.ToString();
			}

			return str;
		}

		private void SetupCellStyles(int iRow)
		{
			// Styles are set once per row, so later calls keep the choice lists built from the
			// model at first setup.
			if (CellStylesAlreadySetForRow(iRow))
			{
				return;
			}

			SetupSegmentTypeCell(iRow);
			SetupSegmentAccessCell(iRow);
			SetupSegmentLocationCell(iRow);

			gridControl[iRow, c_iColPhysical].HorizontalAlignment = GridHorizontalAlignment.Right;
			gridControl[iRow, c_iColVirtual].HorizontalAlignment = GridHorizontalAlignment.Right;
			gridControl[iRow, c_iColEnd].HorizontalAlignment = GridHorizontalAlignment.Right;
			gridControl[iRow, c_iColSize].HorizontalAlignment = GridHorizontalAlignment.Right;
			gridControl[iRow, c_iColSwRevisionAddress].HorizontalAlignment = GridHorizontalAlignment.Right;

			// The marker is a fresh object in the icon cell's Tag; CellStylesAlreadySetForRow
			// tests only that Tag for null.
			SetCellStylesForRow(iRow);
		}

		private bool CellStylesAlreadySetForRow(int iRow)
		{
			return gridControl[iRow, c_iColIcon].Tag != null;
		}

		private void SetCellStylesForRow(int iRow)
		{
			gridControl[iRow, c_iColIcon].Tag = new object();
		}

		/// <summary>
		/// Makes the type cell an exclusive combo box whose choices depend on the model's type
		/// flags; SwRevisionAddress and TracePoints are always offered when a model exists, and
		/// without a model the list stays empty.
		/// </summary>
		private void SetupSegmentTypeCell(int iRow)
		{
			gridControl[iRow, c_iColType].CellType = "ComboBox";
			gridControl[iRow, c_iColType].DropDownStyle = GridDropDownStyle.Exclusive;
			gridControl[iRow, c_iColType].ChoiceList = new StringCollection();

			IModelData model = ModelData;

			if (model != null)
			{
				IMemoryLayoutType modelType = model.VisualParameters.MemoryLayout.Type;

				if (modelType.IsCodeAvailable)
				{
					gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.Code]);
				}

				if (modelType.IsDataAvailable)
				{
					gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.Calibration]);
					gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.ApplData]);
					gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.BootData]);
					gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.StartData]);
				}

				if (modelType.IsIgnoreAvailable)
				{
					gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.Ignore]);
					// Data-freeze types are offered only when Ignore is available and the model
					// has data-freeze settings.
					AddDataFreezeTypes(iRow, model);
				}

				if (modelType.IsVarAvailable)
				{
					gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.Var]);
					gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.CodeTraceable]);
					gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.SwRevisionPattern]);
				}

				gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.SwRevisionAddress]);
				gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.TracePoints]);
			}
		}

		/// <summary>
		/// Adds the three data-freeze types when the model's DataFreeze is non-null, after the
		/// Ignore choice.
		/// </summary>
		private void AddDataFreezeTypes(int iRow, IModelData model)
		{
			if (model.DataFreeze != null)
			{
				gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.DataFreezeCalibration]);
				gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.DataFreezeMemory]);
				gridControl[iRow, c_iColType].ChoiceList.Add(typeDisplayTable[MemorySegmentType.DataFreezePointer]);
			}
		}

		/// <summary>
		/// The access combo offers Ignore and Serial only when the model allows them; without a
		/// memory layout the list is empty.
		/// </summary>
		private void SetupSegmentAccessCell(int iRow)
		{
			gridControl[iRow, c_iColAccess].CellType = "ComboBox";
			gridControl[iRow, c_iColAccess].DropDownStyle = GridDropDownStyle.Exclusive;
			gridControl[iRow, c_iColAccess].ChoiceList = new StringCollection();

			IMemoryLayoutAccess modelAccess = ModelMemoryLayoutAccess;

			if (modelAccess != null)
			{
				if (modelAccess.IsIgnoreAvailable)
				{
					gridControl[iRow, c_iColAccess].ChoiceList.Add(accessDisplayTable[MemorySegmentAccess.Ignore]);
				}

				if (modelAccess.IsSerialAvailable)
				{
					gridControl[iRow, c_iColAccess].ChoiceList.Add(accessDisplayTable[MemorySegmentAccess.Serial]);
				}
			}
		}


		/// <summary>
		/// Location always offers Extern and Intern once a model exists; with no model the combo
		/// box has no choices.
		/// </summary>
		private void SetupSegmentLocationCell(int iRow)
		{
			gridControl[iRow, c_iColLocation].CellType = "ComboBox";
			gridControl[iRow, c_iColLocation].DropDownStyle = GridDropDownStyle.Exclusive;
			gridControl[iRow, c_iColLocation].ChoiceList = new StringCollection();

			IModelData model = ModelData;

			if (model != null)
			{
				IMemoryLayoutType modelType = model.VisualParameters.MemoryLayout.Type;

				gridControl[iRow, c_iColLocation].ChoiceList.Add(locationDisplayTable[MemorySegmentLocation.Extern]);
				gridControl[iRow, c_iColLocation].ChoiceList.Add(locationDisplayTable[MemorySegmentLocation.Intern]);
			}
		}

		/// <summary>
		/// Writes one segment's values into a row and colours it. The status cell's Tag keeps the
		/// segment object, which is how GetSelectedItems maps selected rows back to segments. Type,
		/// access and location are looked up in the display tables, which hold every defined enum
		/// value.
		/// </summary>
		private void SetCellValues(IConfigMemorySegment configSegment, int iRow)
		{
			IProjectMemorySegment projectSegment = configSegment.ProjectMemorySegment;

			string status = GetSegmentStatusString(configSegment);

			gridControl[iRow, c_iColStatus].Tag = configSegment;
			gridControl[iRow, c_iColStatus].Text = ServiceProxy.ResourceService.LoadString(string.Format(MEMORY_SEGMENT_STATUS_TEMPLATE, status));

			gridControl[iRow, c_iColName].Text = projectSegment.Name;
			gridControl[iRow, c_iColType].Text = typeDisplayTable[projectSegment.Type];
			gridControl[iRow, c_iColAccess].Text = accessDisplayTable[configSegment.Access];
			gridControl[iRow, c_iColLocation].Text = locationDisplayTable[projectSegment.Location];
			// Addresses and size are shown as unpadded upper-case hex with a 0x prefix.
			gridControl[iRow, c_iColPhysical].Text = GetHexString(configSegment.PhysicalAddress);
			gridControl[iRow, c_iColVirtual].Text = GetHexString(projectSegment.VirtualAddress);
			gridControl[iRow, c_iColEnd].Text = GetHexString(projectSegment.EndAddress);
			gridControl[iRow, c_iColSize].Text = GetHexString(projectSegment.Size);
			gridControl[iRow, c_iColDescription].Text = projectSegment.Description;
			gridControl[iRow, c_iColDescription].CellTipText = projectSegment.Description;
			ISoftwareRevision swRevision = projectSegment.SoftwareRevision;
			// Without a software revision both revision cells are emptied, so text from an earlier
			// segment in this row does not remain.
			if (swRevision != null)
			{
				gridControl[iRow, c_iColSwRevisionAddress].Text = GetHexString(swRevision.Address);
                gridControl[iRow, c_iColSwRevisionPattern].Text = swRevision.Pattern;
			}
			else
			{
				gridControl[iRow, c_iColSwRevisionAddress].Text = "";
                gridControl[iRow, c_iColSwRevisionPattern].Text = "";
			}

			// Warning
			if (!String.IsNullOrEmpty(projectSegment.WarningMessage))
			{
				gridControl[iRow, c_iColIcon].CellType = "Image";
				gridControl[iRow, c_iColIcon].ImageList = imageList;
				gridControl[iRow, c_iColIcon].ImageIndex = 1;
				gridControl[iRow, c_iColIcon].CellTipText = projectSegment.WarningMessage;
			}
			else
			{
				gridControl[iRow, c_iColIcon].CellType = "Text";
				gridControl[iRow, c_iColIcon].ImageList = null;
				gridControl[iRow, c_iColIcon].ImageIndex = 0;
				gridControl[iRow, c_iColIcon].CellTipText = string.Empty;
			}

			// Editability is set first, then the status cell colour, both from the same segment.
			UpdateCellAppearances(iRow, configSegment);
			UpdateStatusCellAppearance(iRow, configSegment);
		}

		private string GetHexString(UInt64 ulDecNumber)
		{
			// Example: 4096 gives "X" format "1000", so the result is "0x1000".
			string strDec = ulDecNumber.ToString("X");
			return "0x" + strDec;
		}

		/// <summary>
		/// Parses hex text with or without a lowercase 0x prefix; empty text counts as zero.
		/// Example: "1A" becomes "0x1A" and parses to 26. "0x" leaves an empty string and throws
		/// FormatException, and more than 16 hex digits throw OverflowException; callers catch
		/// both.
		/// </summary>
		private UInt64 GetUlong(string strHexString)
		{
			if (String.IsNullOrEmpty(strHexString))
			{
				strHexString = "0x0";
			}
			else if (!strHexString.StartsWith("0x"))
			{
				strHexString = "0x" + strHexString;
			}
			return UInt64.Parse(strHexString.Substring(2), System.Globalization.NumberStyles.HexNumber);
		}

		private void CurrentCellValidateString(object sender, GridCurrentCellValidateStringEventArgs e)
		{
			// Only the physical, virtual, end and size columns are restricted to hex input; other
			// columns accept any text.
			switch (gridControl.CurrentCell.ColIndex)
			{
				// validate Physical address
				case c_iColPhysical:
				// validate Virtual address
				case c_iColVirtual:
				// validate End address
				case c_iColEnd:
				// validate size
				case c_iColSize:
					CancelIfNotHexNumber(e);
					break;
			}
		}

		/// <summary>
		/// Backspace characters are removed before matching. The pattern allows an optional
		/// lowercase 0x and any number of hex digits, including none, so "" and "0x" pass here;
		/// cancelling rejects the text as typed.
		/// </summary>
		private void CancelIfNotHexNumber(GridCurrentCellValidateStringEventArgs e)
		{
			// ignore backspace characters before validating
			string str = e.Text.Replace("\u0008", "");
			Regex regex = new Regex("^(0x)?[0-9a-fA-F]*$");
			if (!regex.IsMatch(str))
			{
				e.Cancel = true;
			}
		}

		private void GridKeyUp(object sender, KeyEventArgs e)
		{
			// Delete removes segments only without Ctrl or Alt, so those key combinations do not
			// trigger removal.
			if (e.KeyCode == Keys.Delete && !e.Control && !e.Alt)
			{
				RemoveSelectedItems();
			}
		}

		/// <summary>
		/// Refreshes first so every status Tag points at the segment now at its row, then reads the
		/// selected segments from those Tags. After confirmation the removal runs between
		/// BeginModification and EndModification, and the selection is cleared since its rows no
		/// longer map to the same segments.
		/// </summary>
		private void RemoveSelectedItems()
		{
			// first let's refresh the ui to ensure that it is all up to date
			RefreshUi();

			// now let's take a look at the selection
			IConfigMemorySegment[] selection = gridControl.GetSelectedItems<IConfigMemorySegment>(c_iColStatus, false);
			if (selection.Length > 0)
			{
				string title = "Text.MemoryLayoutEditor.Menu.RemoveSegments";
				string message = "Text.Confirmation.MemorySegments.Remove";
				if (CommonFunctions.RequestUserConfirmation(title, message))
				{
					m_pConfiguration.ModificationController.BeginModification();
					m_pConfiguration.RemoveMemorySegments(selection);
					m_pConfiguration.ModificationController.EndModification();
					gridControl.Selections.Clear();
				}
			}
		}

		private void UpdateCellAppearances(int iRow, IConfigMemorySegment segment)
		{
			// With Ignore access the physical address cell is disabled, and the other listed cells
			// are enabled.
			bool isVirtualMemoryAllocationForced = segment.Access == MemorySegmentAccess.Ignore;

			EnableCell(iRow, c_iColName, true);
			EnableCell(iRow, c_iColLocation, true);
			EnableCell(iRow, c_iColAccess, true);
			EnableCell(iRow, c_iColPhysical, !isVirtualMemoryAllocationForced);
			EnableCell(iRow, c_iColDescription, true);
			// The software revision pattern is always read-only but not grayed out, as the last
			// argument is false.
			EnableCell(iRow, c_iColSwRevisionPattern, false, false);
		}

		/// <summary>
		/// Grays out disabled cells unless the caller passes false.
		/// </summary>
		private void EnableCell(int iRow, int iCol, bool enabled, bool grayOutCell = true)
		{
			gridControl.EnableCell(iRow, iCol, enabled, grayOutCell);
		}

		private void UpdateStatusCellAppearance(int row, IConfigMemorySegment segment)
		{
			MemorySegmentStatus status = segment.Status;

			// The colour uses the full status, so VirtualAddressWarning and Eclipsed can differ in
			// colour though both read Warning.
			gridControl[row, c_iColStatus].BackColor = GridFunctions.GetCellBackgroundColor(status);
		}

		/// <summary>
		/// Commits the edited cell to segment iRow, the grid row minus the header row, using the
		/// renderer's text. Combo columns reverse-look up the display string: unmatched text falls
		/// back to Ignore for access and type and Intern for location. Hex columns swallow parse
		/// errors and leave the segment unchanged; the row refresh then shows the stored value
		/// again, e.g. "0x" typed as end address reverts to the old address.
		/// </summary>
		private void OnCurrentCellEditingComplete(object sender, EventArgs e)
		{
			// EditingComplete is called even when the current cell loses the focus but the string wasn't changed
			// Therefore we check if the string in the renderer is still the same as in the grid
			int iRow = gridControl.CurrentCell.RowIndex - 1;
			string strGrid = gridControl.CurrentCell.Renderer.ControlText;

			// grid start at 1, minus the table title
			switch (gridControl.CurrentCell.ColIndex)
			{
				case c_iColAccess:
					MemorySegmentAccess access = MemorySegmentAccess.Ignore;
					foreach (KeyValuePair<MemorySegmentAccess, string> kvp in accessDisplayTable)
					{
						if (kvp.Value.Equals(strGrid))
						{
							access = kvp.Key;
							break;
						}
					}

					// Access is stored on the configuration segment, while the other properties
					// below go to its project segment.
					m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].Access = access;
					break;

				case c_iColLocation:
					// Text that is not found falls back to Intern.
					MemorySegmentLocation location = MemorySegmentLocation.Intern;
					foreach (KeyValuePair<MemorySegmentLocation, string> kvp in locationDisplayTable)
					{
						if (kvp.Value.Equals(strGrid))
						{
							location = kvp.Key;
							break;
						}
					}

					m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].ProjectMemorySegment.Location = location;
					break;

				case c_iColDescription:
					m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].ProjectMemorySegment.Description = strGrid;
					// Keeps the description tooltip in step with the new text.
					gridControl[iRow + 1, c_iColDescription].CellTipText = strGrid;
					break;

				case c_iColEnd:
					try
					{
						UInt64 uEndAddress = GetUlong(strGrid);
						m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].ProjectMemorySegment.EndAddress = uEndAddress;
					}
					catch { /** Nothing to be done about this. It means the value is out of range. */ }
					break;

				case c_iColName:
					m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].ProjectMemorySegment.Name = strGrid;
					break;

				case c_iColPhysical:
					try
					{
						UInt64 uPhysicalAddress = GetUlong(strGrid);
						m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].PhysicalAddress = uPhysicalAddress;
					}
					catch (Exception) { /** Nothing to be done about this. It means the value is out of range. */ }
					break;

				case c_iColSize:
					try
					{
						UInt64 uSize = GetUlong(strGrid);
						m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].ProjectMemorySegment.Size = uSize;
					}
					catch (Exception) { /** Nothing to be done about this. It means the value is out of range. */ }
					break;

				case c_iColType:
					MemorySegmentType type = MemorySegmentType.Ignore;
					foreach (KeyValuePair<MemorySegmentType, string> kvp in typeDisplayTable)
					{
						if (kvp.Value.Equals(strGrid))
						{
							type = kvp.Key;
							break;
						}
					}

					m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].ProjectMemorySegment.Type = type;
					break;

				case c_iColVirtual:
					try
					{
						UInt64 uVirtualAddress = GetUlong(strGrid);
						m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].ProjectMemorySegment.VirtualAddress = uVirtualAddress;
					}
					catch (Exception) { /** Nothing to be done about this. It means the value is out of range. */ }
					break;

			    case c_iColSwRevisionAddress:
			        // The raw text is passed on, as this column is not checked by
			        // CurrentCellValidateString.
			        m_pConfiguration.ConfigData.ConfigMemorySegments.MemorySegment[iRow].ProjectMemorySegment.ApplySoftwareRevisionAddress(strGrid);
			        break;
			}

			// The edited row is rewritten from the model, then every row's status is re-read from
			// its segment.
			RefreshUi(iRow);

            RefreshStatus();
		}

		/// <summary>
		/// Handles memory-layout recalculation and configuration upload with a full grid refresh.
		/// </summary>
		private void RefreshUiEventHandler(object sender, EventArgs eventargs)
		{
			RefreshUi();
		}

		/// <summary>
		/// Used for both configuration load and plausibility checks: the panel layout is updated
		/// first, then all rows are rewritten.
		/// </summary>
		private void ConfigLoaded(object sender, System.EventArgs eventargs)
		{
			UpdateDisplays();
			RefreshUi();
		}

		private void MemoryLayoutChanged(IConfiguration sender, System.EventArgs e)
		{
			RefreshUi();
		}

		private void MemoryLayoutEditor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A click on the control outside the grid commits any pending cell edit.
			gridControl.EndEdit();
		}

		/// <summary>
		/// A click on no grid element commits the edit and clears the selection; otherwise the
		/// clicked row is selected as a whole. The header row 0 is never selected, and the
		/// selection drives the Remove menu and RemoveSelectedItems.
		/// </summary>
		private void m_MemoryLayoutGridControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Occurs when the user clicks 'below' the grid control: the selection needs to be cleared
			if (this.gridControl.HitTest(e.Location) == GridHitTestContext.None)
			{
				this.gridControl.EndEdit();
				this.gridControl.Selections.Clear();
				return;
			}

			// Always go to the row and select it
			int iRow, iCol;
			this.gridControl.PointToRowCol(e.Location, out iRow, out iCol);
			if (iRow > 0)
			{
				this.gridControl.Selections.SelectRange(GridRangeInfo.Row(iRow), true);
			}
		}

		/// <summary>
		/// When this configuration reports CcpConfigEnabled, calibration-handle changes stop
		/// refreshing the grid; only the Configuration setter adds that subscription again, and
		/// only for a different configuration.
		/// </summary>
		private void OnNotifyEventHandler(INotifiable sender, INotificationEventArgs e)
		{
			if (sender is IConfiguration && sender == m_pConfiguration && e is IConfigNotifyEventArgs &&
				((IConfigNotifyEventArgs)e).Notification == ConfigNotification.CcpConfigEnabled)
			{
				m_pConfiguration.Project.ProjectData.CalibrationHandles.AfterCalibrationHandlesChanged -=
								this.OnCalibrationHandlesChanged;
			}
		}

		#endregion

		private void OnCurrentCellChanged(object sender, EventArgs e)
		{
			// Entering a type, access or location combo cell ends the current edit before the
			// combo box opens.
			int colIndex = gridControl.CurrentCell.ColIndex;
			if (colIndex == c_iColLocation ||
				colIndex == c_iColAccess || 
				colIndex == c_iColType)
			{
				gridControl.EndEdit();

			}
		}

		private void OnAddNewMemorySegment(object sender, EventArgs e)
		{
			// Only the last segment's row is refreshed here, then all statuses are re-read.
			m_pConfiguration.CreateMemorySegment();
			RefreshUi(MemorySegments.Count - 1);
            RefreshStatus();
		}

		private void OnDeleteMemorySegments(object sender, EventArgs e)
		{
			RemoveSelectedItems();
		}

		private void splitContainer_Paint(object sender, PaintEventArgs e)
		{
			// Both split containers share this handler, so both splitter captions are drawn on
			// each paint.
			DrawSplitterTexts(e.Graphics);
		}

		private void OnCurrentCellActivating(object sender, GridCurrentCellActivatingEventArgs e)
		{
			// The header row can never become the current cell, so header texts cannot be edited.
			if (e.RowIndex == 0)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// A click on a split container toggles its Panel2 from the value stored in collapsingMap
		/// rather than from the container. Clicks from the title panel also reach this handler but
		/// match neither branch and change nothing.
		/// </summary>
		private void OnSplitterClicked(object sender, MouseEventArgs e)
		{
			if (sender == outerSplitContainer)
			{
				collapsingMap[outerSplitContainer.Panel2] = !collapsingMap[outerSplitContainer.Panel2];
				outerSplitContainer.Panel2Collapsed = collapsingMap[outerSplitContainer.Panel2];
			}
			else if (sender == innerUpperSplitContainer)
			{
				collapsingMap[innerUpperSplitContainer.Panel2] = !collapsingMap[innerUpperSplitContainer.Panel2];
				innerUpperSplitContainer.Panel2Collapsed = collapsingMap[innerUpperSplitContainer.Panel2];
			}
		}

		/// <summary>
		/// Existing segments are only discarded after the user answers Yes; No returns with the
		/// layout unchanged. Loading the defaults runs inside the project's modification bracket.
		/// </summary>
		private void OnCreateDefaultLayout(object sender, EventArgs e)
		{
			if (this.MemorySegments.Count > 0)
			{
				IMessageFormExtended form = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
				string title = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.LoadDefaultMemoryLayout");
				DialogResult result = form.ShowDialog(title, title, ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.DiscardCurrentLayout"), ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning"), MessageBoxButtons.YesNo);
				if (result == DialogResult.No)
				{
					return; // we do not discard the current memory layout
				}
			}

			m_pConfiguration.Project.ModificationController.BeginModification();
			m_pConfiguration.ConfigData.ConfigMemorySegments.LoadDefaultMemoryLayout();
			m_pConfiguration.Project.ModificationController.EndModification();
		}
	}
}
