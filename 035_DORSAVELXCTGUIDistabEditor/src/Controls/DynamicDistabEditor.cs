using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.CommonFiles;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.GUI.DistabEditor.Controls
{
  /// <summary>
  /// The DynamicDistabEditor allows the user to configure event list and tables.
  /// </summary>
  public class DynamicDistabEditor : UserControl, IConfigAssignment
  {
    #region private Attributes

    // Id to configure online help for this user control.
    private const string OnlineHelpId = "DistabEditor";

    // grid rows for general settings
    private const int GENERAL_GRID_ROW_COUNT = 3;

    // grid line index for general caption
    private const int INDEX_GENERAL_CAPTION = 1;

    // grid line index for event list
    private const int INDEX_EVENT_LIST = 2;

    // grid line index for table alignment
    private const int INDEX_TABLE_ALIGNMENT = 3;

    // grid index for header row
    private const int INDEX_HEADER_ROW = 1;

    // grid index for column header row with column names
    private const int INDEX_COLS_HEADER_ROW = 2;

    // grid column index for mem id
    private const int INDEX_MEM_ID = 2;

    // grid column index for config start
    private const int INDEX_CONFIG_START = 3;

    // grid column index for config size
    private const int INDEX_CONFIG_SIZE = 4;

    // grid column index for output start
    private const int INDEX_OUTPUT_START = 5;

    // grid column index for output size
    private const int INDEX_OUTPUT_SIZE = 6;

    // count of some empty lines in ecu grid
    private const int BASE_LINE_COUNT = 2;

    // configuration from Editor
    private IConfiguration configuration;

    // project from Editor
    private IProject project;

    // distab configuration from project
    private IDistabConfiguration distabConfig;

    // image to show the user that the selected value is invalid
    private Image invalidFeatureImage;

    // image to indicate that selected value have been changed
    private Image warningImage;

    // image to show the user that the download is forbidden because of invalid values
    private Image downloadForbiddenImage;

    // necessary for disposing the graphical components
    private System.ComponentModel.IContainer components;

    // grid component that holds events
    private GridControl ecuGrid;

    // panel for general settings
    private System.Windows.Forms.Panel panel1;

    // grid component that holds priority ranges
    private GridControl acqGrid;

    // panel that holds the grid ecuGrid
    private System.Windows.Forms.Panel generalPanel;

    // panel that holds the data acquisition grid
    private System.Windows.Forms.Panel panel2;

    // unused panel
    private System.Windows.Forms.Panel panel3;

    // panel that holds the trigger grids
    private System.Windows.Forms.Panel panel5;

    // unused panel
    private System.Windows.Forms.Panel panel6;

    // splitter between left and right part of the screen
    private System.Windows.Forms.Splitter splitter3;

    // panel that holds the core performance grid
    private System.Windows.Forms.Panel panel4;

    // splitter between left and right part of the screen
    private System.Windows.Forms.Splitter splitter2;

    // grid component that holds all active hardware triggers
    private GridControl triggerGrid;

    // unused panel
    private System.Windows.Forms.Panel panel7;

    // grid component that holds all active hardware triggers header
    private GridControl trgHeaderGrid;

    // splitter between the event list and performance limitations control
    private System.Windows.Forms.Splitter splitter4;

    // unused panel
    private System.Windows.Forms.Panel panel8;

    // grid that holds all performance limitations
    private GridControl coreGrid;

    // the header grid of ecu configurations
    private GridControl ecuHeaderGrid;

    // panel that is placed at the top of the screen
    private System.Windows.Forms.Panel topPanel;

    // label to draw notes
    private System.Windows.Forms.Label label1;

    // top menu strip
    private System.Windows.Forms.MenuStrip menuStrip1;

    // menu that holds all menu items related to performance limitations
    private System.Windows.Forms.ToolStripMenuItem _menuPerformanceLimitations;

    // menu item that adds a core performance
    private System.Windows.Forms.ToolStripMenuItem _menuAddPerformanceLimitation;

    // menu item that enabled the overall performance
    private ToolStripMenuItem _menuAddOverallPerformance;

    // menu item that removes the selected rows
    private System.Windows.Forms.ToolStripMenuItem _menuRemovePerformance;

    // panel that holds all menu items related to triggers
    private ToolStripMenuItem _menuTriggers;

    // menu item that add a new trigger
    private System.Windows.Forms.ToolStripMenuItem _menuAddTrigger;

    // menu item that removes the selected trigger
    private System.Windows.Forms.ToolStripMenuItem _menuRemoveTrigger;

    // separator between triggers
    private ToolStripSeparator toolStripSeparator1;

    // menu item that add all triggers
    private System.Windows.Forms.ToolStripMenuItem _menuAddAllTrigger;

    // panel that holds all menu items related to acq channels
    private System.Windows.Forms.ToolStripMenuItem _menuAcqChannels;

    // menu item that adds a new priority range
    private System.Windows.Forms.ToolStripMenuItem _menuAddAcqChannelRannge;

    // menu item that removes the selected priority range
    private System.Windows.Forms.ToolStripMenuItem _menuRemoveAcqChannelRange;

    // the general grid (distab and event list address)
    private GridControl generalGrid;

    // map between table alignments and cell styles
    private Dictionary<ETableAlignment, String> tableAlignmentMap = new Dictionary<ETableAlignment, String>();

    // map between trigger types and cell styles
    private Dictionary<ETriggerType, String> triggerTypeMap = new Dictionary<ETriggerType, String>();

    // map between distab mem ids and cell styles
    private Dictionary<EDistabMemId, String> distabMemIdMap = new Dictionary<EDistabMemId, String>();
    
    // menu that holds all menu items related to ecu areas
    private ToolStripMenuItem _menuEcuAreas;

    // menu item that removes the selected ecu area
    private ToolStripMenuItem _menuRemoveEcuArea;

    // menu item that adds a further ecu area
    private ToolStripMenuItem _menuAddEcuArea;

    #endregion

    #region Constructors

    /// <summary>
    /// Create a new instance of the dynamic distab editor.
    /// </summary>
    public DynamicDistabEditor()
    {
      // The designer controls must exist before InitializeCustom sets menu texts and grid headers
      // on them.
      InitializeComponent();

      // custom init
      this.InitializeCustom();

      // enable online help for this control
      OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);

      // register idle event to add custom menu entries into the context menu
      Application.Idle += new EventHandler(this.OnIdle);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the count of ecu area configurations.
    /// </summary>
    public Int32 EcuAreasCount
    {
      get
      {
        // Returns 0 when the configuration, the definitions or the area list is missing.
        if ((null != this.distabConfig) && (null != this.distabConfig.EcuAreasDefinitions) &&
            (null != this.distabConfig.EcuAreasDefinitions.EcuAreas))
        {
          return this.distabConfig.EcuAreasDefinitions.EcuAreas.Count;
        }

        return 0;
      }
    }

    #endregion

    #region Public Event Handler

    /// <summary>
    /// Handle idle events to refresh the user interface.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnIdle(object sender, EventArgs e)
    {
      // refresh visibilities of context menu entries

      // only the overall performance is only available if it is disabled
      this._menuAddOverallPerformance.Enabled = (null != this.distabConfig) &&
                                                (null != this.distabConfig.OverallEcuPerformance) &&
                                                (false == this.distabConfig.OverallEcuPerformance.Enabled);

      // This runs on every Application.Idle and recomputes which menu items are enabled from the
      // current selection and model state; each remove item needs at least one selected row in its
      // grid.
      Boolean itemSelected = (0 < this.coreGrid.Selections.Count);
      this._menuRemovePerformance.Enabled = itemSelected;
      // Without multiple distab support, adding is allowed only while no area exists, so such a
      // configuration gets at most one area from this menu.
      this._menuAddEcuArea.Enabled = (null != this.distabConfig) &&
                                     ((this.distabConfig.MultipleDistabSupported) || (0 == this.EcuAreasCount));
      // Removing areas is offered only with multiple distab support, so a single-distab area
      // cannot be removed through the menu.
      itemSelected = (0 < this.ecuGrid.Selections.Count) && (null != this.distabConfig) &&
                     (this.distabConfig.MultipleDistabSupported);
      this._menuRemoveEcuArea.Enabled = itemSelected;
      itemSelected = (0 < acqGrid.Selections.Count);
      this._menuRemoveAcqChannelRange.Enabled = itemSelected;
      itemSelected = (0 < triggerGrid.Selections.Count);
      this._menuRemoveTrigger.Enabled = itemSelected;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Get a string from the ResourceService for a given string key.
    /// </summary>
    /// <param name="key">String - string key without namespace.</param>
    /// <returns>string</returns>
    private String LoadString(String key)
    {
      // Keys are relative to Text.DistabEditor, e.g. "Note" loads Text.DistabEditor.Note.
      return ServiceProxy.ResourceService.LoadString(string.Format("Text.DistabEditor.{0}",key));
    }

    /// <summary>
    /// Initialize the user control with custom settings.
    /// </summary>
    private void InitializeCustom()
    {
      // load images
      this.invalidFeatureImage = XCTGridConstants.GetInvalidFeatureImage(ServiceProxy.ResourceService);
      this.warningImage = XCTGridConstants.GetDifferentValueImage(ServiceProxy.ResourceService);
      this.downloadForbiddenImage = XCTGridConstants.GetDownloadForbiddenImage(ServiceProxy.ResourceService);

      // initialize table alignment map
      this.tableAlignmentMap.Add(ETableAlignment.AlignTo2Bytes, this.LoadString("TableAlignment2"));
      this.tableAlignmentMap.Add(ETableAlignment.AlignTo4Bytes, this.LoadString("TableAlignment4"));
      this.tableAlignmentMap.Add(ETableAlignment.AlignTo8Bytes, this.LoadString("TableAlignment8"));
      this.tableAlignmentMap.Add(ETableAlignment.AlignTo16Bytes, this.LoadString("TableAlignment16"));

      // initialize trigger map
      this.triggerTypeMap.Add(ETriggerType.Direct, ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Trigger.Type.Direct"));
      this.triggerTypeMap.Add(ETriggerType.Indirect, ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Trigger.Type.Indirect"));

      // initialize mem id map
      this.distabMemIdMap.Add(EDistabMemId.Global, this.LoadString("Global"));
      this.distabMemIdMap.Add(EDistabMemId.Core_0, this.LoadString("Core0"));
      this.distabMemIdMap.Add(EDistabMemId.Core_1, this.LoadString("Core1"));
      this.distabMemIdMap.Add(EDistabMemId.Core_2, this.LoadString("Core2"));
      this.distabMemIdMap.Add(EDistabMemId.Core_3, this.LoadString("Core3"));
      this.distabMemIdMap.Add(EDistabMemId.Core_4, this.LoadString("Core4"));
      this.distabMemIdMap.Add(EDistabMemId.Core_5, this.LoadString("Core5"));
      this.distabMemIdMap.Add(EDistabMemId.Core_6, this.LoadString("Core6"));
      this.distabMemIdMap.Add(EDistabMemId.Core_7, this.LoadString("Core7"));
      this.distabMemIdMap.Add(EDistabMemId.Core_8, this.LoadString("Core8"));
      this.distabMemIdMap.Add(EDistabMemId.Core_9, this.LoadString("Core9"));
      this.distabMemIdMap.Add(EDistabMemId.Core_10, this.LoadString("Core10"));
      this.distabMemIdMap.Add(EDistabMemId.Core_11, this.LoadString("Core11"));
      this.distabMemIdMap.Add(EDistabMemId.Core_12, this.LoadString("Core12"));
      this.distabMemIdMap.Add(EDistabMemId.Core_13, this.LoadString("Core13"));
      this.distabMemIdMap.Add(EDistabMemId.Core_14, this.LoadString("Core14"));
      this.distabMemIdMap.Add(EDistabMemId.Core_15, this.LoadString("Core15"));

      // load menu texts
      this._menuTriggers.Text = this.LoadString("TriggerMenu");
      this._menuAcqChannels.Text = this.LoadString("DataAcqChannelsMenu");
      this._menuPerformanceLimitations.Text = this.LoadString("PerformanceLimitationsMenu");
      this._menuEcuAreas.Text = this.LoadString("EcuAreas");
      this._menuAddAcqChannelRannge.Text = this.LoadString("AddPriority");
      this._menuRemoveAcqChannelRange.Text = this.LoadString("RemovePriority");
      this._menuAddTrigger.Text = this.LoadString("AddHwTrigger");
      this._menuAddAllTrigger.Text = this.LoadString("AddAllTriggers");
      this._menuRemoveTrigger.Text = this.LoadString("RemoveTrigger");
      this._menuAddPerformanceLimitation.Text = this.LoadString("AddPerformance");
      this._menuAddOverallPerformance.Text = this.LoadString("AddOverallPerformance");
      this._menuRemovePerformance.Text = this.LoadString("RemovePerformance");
      this._menuAddEcuArea.Text = this.LoadString("AddEcuArea");
      this._menuRemoveEcuArea.Text = this.LoadString("RemoveEcuArea");

      // init the individual grids
      this.InitializeGeneralGrid();
      this.InitializeEcuGrid();
      this.InitializeDataAcquisitionGrid();
      this.InitializeTriggerGrid();
      this.InitializeCoreGrid();
    }

    /// <summary>
    /// Initialize the key value grid for general settings.
    /// </summary>
    private void InitializeGeneralGrid()
    {
      // prepare table alignment cell styles
      List<String> tableAlignmentList = new List<String>();
      // tableAlignmentMap is filled in InitializeCustom before this method runs. Entries whose
      // localized text is empty are left out of the drop-down list.
      foreach (KeyValuePair<ETableAlignment, String> entry in this.tableAlignmentMap)
      {
        if (false == String.IsNullOrEmpty(entry.Value))
        {
          tableAlignmentList.Add(entry.Value);
        }
      }

      // prepare grid columns and header
      this.generalGrid.RowCount = GENERAL_GRID_ROW_COUNT;
      GridFunctions.SetupGrid(this.generalGrid);
      GridFunctions.SetHeaderRow(this.generalGrid, INDEX_HEADER_ROW, this.LoadString("GeneralSettings"));
      GridFunctions.PrepareGridLine(this.generalGrid, INDEX_EVENT_LIST, this.LoadString("EventListAddress"));
      GridFunctions.PrepareGridLine(this.generalGrid, INDEX_TABLE_ALIGNMENT, this.LoadString("TableAlignment"),
                                    tableAlignmentList.ToArray());

      // prevent users from changing general grid captions
      for (Int32 index = INDEX_GENERAL_CAPTION; index <= this.generalGrid.RowCount; index++)
      {
        // INDEX_HEADER_ROW and INDEX_COLS_HEADER_ROW serve as column numbers 1 and 2 here, so only
        // column 3 of each line stays editable.
        this.generalGrid[index, INDEX_HEADER_ROW].Enabled = false;
        this.generalGrid[index, INDEX_COLS_HEADER_ROW].Enabled = false;
      }
    }

    /// <summary>
    /// Initialize the ecu area header grid.
    /// </summary>
    private void InitializeEcuGrid()
    {
      // setup grid
      GridFunctions.SetupGrid(this.ecuHeaderGrid);

      // draw header row
      GridFunctions.SetHeaderRow(this.ecuHeaderGrid, 1, LoadString("EcuAreas"));

      // draw column header row
      GridFunctions.SetHeaderCell(this.ecuHeaderGrid, 2, INDEX_MEM_ID, this.LoadString("DistabMemId"));
      // The header columns use the same indexes as ecuGrid so they line up with its data columns.
      GridFunctions.SetHeaderCell(this.ecuHeaderGrid, 2, INDEX_CONFIG_START, this.LoadString("ConfigStartAdress"));
      GridFunctions.SetHeaderCell(this.ecuHeaderGrid, 2, INDEX_CONFIG_SIZE, this.LoadString("ConfigSize"));
      GridFunctions.SetHeaderCell(this.ecuHeaderGrid, 2, INDEX_OUTPUT_START, this.LoadString("OutputStartAdress"));
      GridFunctions.SetHeaderCell(this.ecuHeaderGrid, 2, INDEX_OUTPUT_SIZE, this.LoadString("OutputSize"));

      // set alternating row colors
      GridFunctions.SetAlternatingRowColors(this.ecuHeaderGrid);
    }

    /// <summary>
    /// Initialize the grid for data acquisition parameters.
    /// </summary>
    private void InitializeDataAcquisitionGrid()
    {
      // initialize grid with two empty lines
      this.acqGrid.RowCount = 2;

      // prepare basic grid settings
      GridFunctions.SetupGrid(this.acqGrid);

      // prepare the name of the key value grid
      GridFunctions.SetHeaderRow(this.acqGrid, 1, LoadString("DataAcquisition"));

      // prepare key value grid columns
      GridFunctions.SetHeaderCell(this.acqGrid, 2, 2, this.LoadString("FirstPriority"));
      // acqGrid carries its own title and column header rows 1 and 2; BASE_LINE_COUNT counts these
      // two rows.
      GridFunctions.SetHeaderCell(this.acqGrid, 2, 3, this.LoadString("LastPriority"));
    }

    /// <summary>
    /// Initialize the grid of active triggers.
    /// </summary>
    private void InitializeTriggerGrid()
    {
      // setup grid
      GridFunctions.SetupGrid(this.trgHeaderGrid);

      // draw header row
      GridFunctions.SetHeaderRow(this.trgHeaderGrid, 1, LoadString("HardwareTriggers"));

      // draw column header row
      GridFunctions.SetHeaderCell(this.trgHeaderGrid, 2, 2, this.LoadString("TriggerNumber"));
      // Columns 2 to 4 must match the columns ApplyTriggerValue reads through INDEX_MEM_ID,
      // INDEX_CONFIG_START and INDEX_CONFIG_SIZE.
      GridFunctions.SetHeaderCell(this.trgHeaderGrid, 2, 3, this.LoadString("TriggerType"));
      GridFunctions.SetHeaderCell(this.trgHeaderGrid, 2, 4, this.LoadString("EcuId"));

      // set alternating row colors
      GridFunctions.SetAlternatingRowColors(this.trgHeaderGrid);
    }

    /// <summary>
    /// Initialize the grid that holds all performance limitations.
    /// </summary>
    private void InitializeCoreGrid()
    {
      // setup grid
      GridFunctions.SetupGrid(this.coreGrid);

      // draw header row
      GridFunctions.SetHeaderRow(this.coreGrid, 1, this.LoadString("PerformanceLimitations"));

      // draw column header row
      GridFunctions.SetHeaderCell(this.coreGrid, 2, 2, this.LoadString("CoreNumber"));
      // Columns 2 to 4 match ApplyCoreValue: core number, variables per second and bytes per
      // second.
      GridFunctions.SetHeaderCell(this.coreGrid, 2, 3, this.LoadString("VariablesPerSec"));
      GridFunctions.SetHeaderCell(this.coreGrid, 2, 4, this.LoadString("BytesPerSec"));
    }

    #endregion

    #region Overrides

    #region Implementation of IConfigAssignment

    /// <summary>
    /// Gets or sets a IConfiguration instance.
    /// </summary>
    public IConfiguration Configuration
    {
      get
      {
        return this.configuration;
      }
      set
      {
        // Assigning the same configuration again does nothing, so this setter never attaches the
        // handlers twice.
        if (this.configuration != value)
        {
          // UnregisterConfiguration must run before the fields are replaced. It detaches the
          // distab handlers from the distabConfig field, not from its parameter, so after the swap
          // it would remove them from the new object and leave them attached to the old one.
          this.UnregisterConfiguration(this.configuration);
          this.configuration = value;
          // When value is null, project and distabConfig are cleared as well.
          this.project = null;
          this.distabConfig = null;
          if (value != null)
          {
            this.project = value.Project;
            this.distabConfig = this.project.ProjectData.DistabConfiguration;
          }

          // RegisterConfiguration also attaches the distab handlers to the distabConfig field, so
          // it has to follow the assignment above.
          this.RegisterConfiguration(this.configuration);
          if (value != null)
          {
            this.UpdateUI();
          }
        }
      }
    }

    #endregion

    /// <summary>
    /// Unregister from configuration events to avoid memory leaks.
    /// </summary>
    /// <param name="configuration">IConfiguration from Editor.</param>
    private void UnregisterConfiguration(IConfiguration configuration)
    {
      // unregister configuration
      if (configuration != null)
      {
        configuration.AfterCreateConfigEventHandler -= this.AfterCreateConfig;
        configuration.AfterLoadConfigEventHandler -= this.AfterLoadConfig;
        configuration.AfterDownloadConfigEventHandler -= this.AfterDownloadConfig;
        configuration.AfterUploadConfigEventHandler -= this.AfterUploadConfig;
        configuration.OnActivatedEventHandler -= this.OnActivateConfig;
        configuration.AfterModelIdentifierChanged -= this.AfterModelIdentifierChanged;

        if (this.distabConfig != null)
        {
          this.distabConfig.ModificationController.OnModifiedEventHandler -= this.OnDistabConfigModified;
          this.distabConfig.AfterPlausibilityChecked -= this.AfterPlausibilityChecked;
        }
      }
    }

    /// <summary>
    /// Register to configuration events to refresh gui when events are fired.
    /// </summary>
    /// <param name="configuration">IConfiguration from Editor.</param>
    private void RegisterConfiguration(IConfiguration configuration)
    {
      if (configuration != null)
      {
        configuration.AfterCreateConfigEventHandler += this.AfterCreateConfig;
        configuration.AfterLoadConfigEventHandler += this.AfterLoadConfig;
        configuration.AfterDownloadConfigEventHandler += this.AfterDownloadConfig;
        configuration.AfterUploadConfigEventHandler += this.AfterUploadConfig;
        configuration.OnActivatedEventHandler += this.OnActivateConfig;
        configuration.AfterModelIdentifierChanged += this.AfterModelIdentifierChanged;

        if (this.distabConfig != null)
        {
          this.distabConfig.ModificationController.OnModifiedEventHandler += this.OnDistabConfigModified;
          this.distabConfig.AfterPlausibilityChecked += this.AfterPlausibilityChecked;
        }
      }
    }

    /// <summary>
    /// Event handler for the AfterCreateConfig event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">EventArgs.Empty.</param>
    private void AfterCreateConfig(IConfiguration sender, EventArgs e)
    {
      this.UpdateUI();
    }

    /// <summary>
    /// Event handler for the AfterPlausibilityChecked event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    private void AfterPlausibilityChecked(IDistabConfiguration sender)
    {
      // Rows and Tags are rebuilt from the model first. UpdatePlausibilityState then finds each
      // row's model object through the Tag in column 2, so the reverse order would put icons on
      // stale rows.
      this.UpdateUI();
      this.UpdatePlausibilityState();
    }

    /// <summary>
    /// Update the user interface: images invalid settings and such.
    /// </summary>
    private void UpdatePlausibilityState()
    {
      if (null != this.distabConfig)
      {
        // coreRow is used as the column index here. Column 1 of every grid holds the state icon as
        // background image and the message as tip text.
        Int32 coreRow = 1;

        // prevent user modifications during plausibility check
        this.generalGrid[INDEX_GENERAL_CAPTION, coreRow].Enabled = false;
        this.acqGrid[INDEX_GENERAL_CAPTION, coreRow].Enabled = false;
        this.trgHeaderGrid[INDEX_GENERAL_CAPTION, coreRow].Enabled = false;

        // prepare all invisible images and reset all cell tip texts
        for (Int32 row = 0; row <= this.ecuGrid.RowCount; row++)
        {
          // Column 1 is cleared in every row from 0 through RowCount, so icons and tips from a
          // previous check do not survive on rows that are now valid or reused.
          this.ecuGrid[row, coreRow].BackgroundImage = null;
          this.ecuGrid[row, coreRow].CellTipText = null;
        }
        for (Int32 row = 0; row <= this.acqGrid.RowCount; row++)
        {
          this.acqGrid[row, coreRow].BackgroundImage = null;
          this.acqGrid[row, coreRow].CellTipText = null;
        }
        for (Int32 row = 0; row <= this.triggerGrid.RowCount; row++)
        {
          this.triggerGrid[row, coreRow].BackgroundImage = null;
          this.triggerGrid[row, coreRow].CellTipText = null;
        }
        for (Int32 row = 0; row <= this.coreGrid.RowCount; row++)
        {
          this.coreGrid[row, coreRow].BackgroundImage = null;
          this.coreGrid[row, coreRow].CellTipText = null;
        }

        // reset invalid images
        this.ecuGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = null;
        this.ecuGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = null;
        this.ecuHeaderGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = null;
        this.ecuHeaderGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = null;
        this.generalGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = null;
        this.generalGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = null;
        this.acqGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = null;
        this.acqGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = null;
        this.trgHeaderGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = null;
        this.trgHeaderGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = null;

        // update error images of non-overlapping areas
        if ((null != this.distabConfig.EcuAreasDefinitions) && 
            (false == String.IsNullOrEmpty(this.distabConfig.EcuAreasDefinitions.ErrorMessage)))
        {
          // Per-row marks for ecu areas are set only when the definitions as a whole carry an
          // error message.
          this.ecuHeaderGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = this.invalidFeatureImage;
          this.ecuHeaderGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = 
            this.distabConfig.EcuAreasDefinitions.ErrorMessage;

          for (Int32 row = 1; row <= this.ecuGrid.RowCount; row++)
          {
            // Only rows whose column 2 Tag holds a model object are data rows; header and empty
            // rows have no such Tag and are skipped.
            IEcuAreaDefinitions areaDef = this.ecuGrid[row, INDEX_MEM_ID].Tag as IEcuAreaDefinitions;
            if (null != areaDef)
            {
              this.ecuGrid[row, coreRow].CellType = "None";
              this.ecuGrid[row, coreRow].Enabled = true;
              this.ecuGrid[row, coreRow].CellTipText = areaDef.ErrorMessage;

              if (false == areaDef.Valid)
              {
                GridFunctions.SetInvalidRow(this.ecuGrid, row);
                this.ecuGrid[row, coreRow].BackgroundImage = this.invalidFeatureImage;
              }
              else
              {
                // explicitly hide invalid icon because we re-use grid cells.
                this.ecuGrid[row, coreRow].BackgroundImage = null;
              }
            }
          }
        }

        // update error images of non-overlapping data acquisition ranges
        if ((null != this.configuration.ConfigData.DataAcquisition) &&
            (false == String.IsNullOrEmpty(this.configuration.ConfigData.DataAcquisition.ErrorMessage)))
        {
          this.acqGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = this.invalidFeatureImage;
          this.acqGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = 
            this.configuration.ConfigData.DataAcquisition.ErrorMessage;

          for(Int32 row = 1; row <= this.acqGrid.RowCount; row++)
          {
            IPriorityRange priorityRange = this.acqGrid[row, INDEX_MEM_ID].Tag as IPriorityRange;
            if (null != priorityRange)
            {
              this.acqGrid[row, coreRow].CellType = "None";
              this.acqGrid[row, coreRow].Enabled = true;
              this.acqGrid[row, coreRow].CellTipText = priorityRange.ErrorMessage;

              if (false == priorityRange.Valid)
              {
                GridFunctions.SetInvalidRow(this.acqGrid, row);
                this.acqGrid[row, coreRow].BackgroundImage = this.invalidFeatureImage;
              }
              else
              {
                // explicitly hide invalid icon because we re-use grid cells.
                this.acqGrid[row, coreRow].BackgroundImage = null;
              }
            }
          }
        }

        // update error images of trigger settings
        if ((null != this.configuration.ConfigData.ActiveTriggers) &&
            (false == String.IsNullOrEmpty(this.configuration.ConfigData.ActiveTriggers.ErrorMessage)))
        {
          this.trgHeaderGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = this.invalidFeatureImage;
          this.trgHeaderGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = 
            this.configuration.ConfigData.ActiveTriggers.ErrorMessage;

          for (Int32 row = 1; row <= this.triggerGrid.RowCount; row++)
          {
            IActiveHardwareTrigger hwTrigger = this.triggerGrid[row, INDEX_MEM_ID].Tag as IActiveHardwareTrigger;
            if (null != hwTrigger)
            {
              this.triggerGrid[row, coreRow].CellType = "None";
              this.triggerGrid[row, coreRow].Enabled = true;
              this.triggerGrid[row, coreRow].CellTipText = hwTrigger.ErrorMessage;

              if (false == hwTrigger.Valid)
              {
                GridFunctions.SetInvalidRow(this.triggerGrid, row);
                this.triggerGrid[row, coreRow].BackgroundImage = this.invalidFeatureImage;
              }
            }
          }
        }

        // update error images of the core performance limitations
        if (null != this.distabConfig.CorePerformances)
        {
          if (false == String.IsNullOrEmpty(this.distabConfig.CorePerformances.ErrorMessage))
          {
            this.coreGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = this.invalidFeatureImage;
            this.coreGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = 
              this.distabConfig.CorePerformances.ErrorMessage;

            for (Int32 row = 1; row <= this.coreGrid.RowCount; row++)
            {
              ICorePerformance corePerformance = this.coreGrid[row, INDEX_MEM_ID].Tag as ICorePerformance;
              if (null != corePerformance)
              {
                this.coreGrid[row, coreRow].CellType = "None";
                this.coreGrid[row, coreRow].Enabled = true;
                this.coreGrid[row, coreRow].CellTipText = corePerformance.ErrorMessage;

                if (false == corePerformance.Valid)
                {
                  GridFunctions.SetInvalidRow(this.coreGrid, row);
                  this.coreGrid[row, coreRow].BackgroundImage = this.invalidFeatureImage;
                }
              }
            }
          }
          else
          {
            // Warning icons for single cores appear only when the collection has no error message.
            // Once an error exists, the branch above marks only the invalid rows and no warnings
            // are shown.
            for (Int32 row = 1; row <= this.coreGrid.RowCount; row++)
            {
              ICorePerformance corePerformance = this.coreGrid[row, INDEX_MEM_ID].Tag as ICorePerformance;
              if ((null != corePerformance) && (false == String.IsNullOrEmpty(corePerformance.WarningMessage)))
              {
                this.coreGrid[row, coreRow].CellType = "None";
                this.coreGrid[row, coreRow].Enabled = true;
                this.coreGrid[row, coreRow].CellTipText = corePerformance.WarningMessage;

                GridFunctions.SetInvalidRow(this.coreGrid, row);
                this.coreGrid[row, coreRow].BackgroundImage = this.warningImage;
              }
            }
          }
        }
        // update error images of the ecu area configurations
        if ((null != this.distabConfig.EcuAreasDefinitions) && 
            (this.distabConfig.EcuAreasDefinitions.EcuAreas.Count > 0))
        {
          IList<IEcuAreaDefinitions> ecuAreas = this.distabConfig.EcuAreasDefinitions.EcuAreas;
          for (Int32 index = 0; index < ecuAreas.Count; index++)
          {
            IEcuAreaDefinitions area = ecuAreas[index];
            // This pass runs after the error passes above. For an area with a bad size or address,
            // the download-forbidden icon and DownloadMessage replace any invalid icon and error
            // tip on the same row.
            if (false == String.IsNullOrEmpty(area.DownloadMessage))
            {
              // check if the reason for the download forbidden relates to the ecu area values
              if ((false == area.ConfigAreaSizeValid) || (false == area.OutputAreaSizeValid) || 
                  (false == area.ConfigAreaAddressValid) || (false == area.OutputAreaAddressValid))
              {
                GridFunctions.SetInvalidRow(this.generalGrid, 4);
                // Area index 0 sits in ecuGrid row 1, matching the row = index + 1 layout of
                // UpdateEcuGrid; e.g. the third area is row 3.
                this.ecuGrid[index + 1, coreRow].BackgroundImage = this.downloadForbiddenImage;
                this.ecuGrid[index + 1, coreRow].CellTipText = area.DownloadMessage;
              }
            }
          }
        }

        // update image for data acquisition fields
        if ((null != this.configuration.ConfigData.DataAcquisition) && 
            (false == String.IsNullOrEmpty(this.configuration.ConfigData.DataAcquisition.DownloadMessage)) &&
            (this.configuration.ConfigData.DataAcquisition.DownloadMessage ==
             ServiceProxy.ResourceService.LoadString("Text.DataAcquisition.AcquisitionRangeToSmall")))
        {
          // problem with data acquisition range start and end (range too small)
          this.acqGrid[INDEX_GENERAL_CAPTION, coreRow].BackgroundImage = this.downloadForbiddenImage;
          // The caption is marked only when DownloadMessage equals the localized
          // AcquisitionRangeToSmall text exactly; any other download message leaves the caption
          // unmarked here.
          this.acqGrid[INDEX_GENERAL_CAPTION, coreRow].CellTipText = 
            this.configuration.ConfigData.DataAcquisition.DownloadMessage;
        }

        // update visibility of warning icons in the core grid if the overall performance measurement is enabled
        if ((null != this.distabConfig.OverallEcuPerformance) && 
            (false == String.IsNullOrEmpty(this.distabConfig.OverallEcuPerformance.WarningMessage)))
        {
          for (Int32 row = 1; row <= this.coreGrid.RowCount; row++)
          {
            // find the row that holds the overall performance measurement
            IOverallEcuPerformance overallPerformance = this.coreGrid[row, INDEX_MEM_ID].Tag as IOverallEcuPerformance;
            if (null != overallPerformance)
            {
              // The overall row gets the tip text whenever a warning exists, but it is marked and
              // given the warning icon only if the bytes or variables per second value is not
              // valid.
              this.coreGrid[row, coreRow].CellType = GridCellTypeName.Image;
              this.coreGrid[row, coreRow].Enabled = true;
              this.coreGrid[row, coreRow].CellTipText = overallPerformance.WarningMessage;

              if ((false == this.distabConfig.OverallEcuPerformance.DistabBytesPerSecondValid) ||
                  (false == this.distabConfig.OverallEcuPerformance.DistabVariablesPerSecondValid))
              {
                GridFunctions.SetInvalidRow(this.coreGrid, row);
                this.coreGrid[row, coreRow].BackgroundImage = this.warningImage;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Event handler for the AfterLoadConfig event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">EventArgs.Empty.</param>
    private void AfterLoadConfig(IConfiguration sender, EventArgs e)
    {
      this.UpdateUI();
    }

    /// <summary>
    /// Event handler for the AfterDownloadConfig event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">EventArgs.Empty.</param>
    private void AfterDownloadConfig(IConfiguration sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the AfterUploadConfig event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">EventArgs.Empty.</param>
    private void AfterUploadConfig(IConfiguration sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the OnActivateConfig event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">EventArgs.Empty.</param>
    private void OnActivateConfig(IConfiguration sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the AfterModelIdentifierChanged event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">EventArgs.Empty.</param>
    private void AfterModelIdentifierChanged(IConfiguration sender, EventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the OnModified event.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">Modification event arguments.</param>
    private void OnDistabConfigModified(IModifiable sender, IModificationEventArgs e)
    {
    }

    /// <summary>
    /// Update the whole user interface.
    /// </summary>
    private void UpdateUI()
    {
      // update grids
      this.UpdateGeneralGrid();
      // UpdateGeneralGrid and UpdateEcuGrid read distabConfig, and the acq and trigger updates
      // read configuration, without a null check, so both are expected to be set here.
      this.UpdateEcuGrid();
      this.UpdateAcqGrid();
      this.UpdateTriggerGrid();
      this.UpdateCoreGrid();
    }

    /// <summary>
    /// Update content of key value grid for general settings.
    /// </summary>
    private void UpdateGeneralGrid()
    {
      // show a warning message about ETK if ETK was used in project configuration
      if (this.distabConfig.IsETKUsed)
      {
        this.label1.Text = this.LoadString("Note");
      }
      else
      {
        this.label1.Text = "";
      }

      // update lines
      Int32 row = INDEX_COLS_HEADER_ROW + 1;

      // update event list address
      if (null != this.distabConfig.EcuEventList)
      {
        IEcuEventList ecuEventList = this.distabConfig.EcuEventList;
        // This writes generalGrid[2, 3]: row 2 is the event list line and column 3 the value
        // column. The variable row holds 3 and is used as the column index.
        this.generalGrid[INDEX_COLS_HEADER_ROW, row].Text = ServiceProxy.GetHexString(ecuEventList.StartAddress);
      }

      // update table alignment
      if ((null != this.distabConfig.EcuAreasDefinitions) && (null != this.distabConfig.EcuAreasDefinitions.EcuAreas) &&
          (this.distabConfig.EcuAreasDefinitions.EcuAreas.Count != 0))
      {
        // Only the first area's alignment is shown. ApplyGeneralValue writes a chosen alignment to
        // every area, so all areas share one value. The lookup throws if the alignment is not one
        // of the four mapped values.
        IEcuAreaDefinitions area = this.distabConfig.EcuAreasDefinitions.EcuAreas[0];
        this.generalGrid[INDEX_TABLE_ALIGNMENT, row].Text = this.tableAlignmentMap[area.TableAlignment];
      }

      // set alternating row colors
      GridFunctions.SetAlternatingRowColors(this.generalGrid);
    }

    /// <summary>
    /// Update the table of events with data from distab configuration.
    /// </summary>
    private void UpdateEcuGrid()
    {
      // break if no ecu areas are available
      if (null == this.distabConfig.EcuAreasDefinitions)
      {
        return;
      }

      // create a cell style containing all possible mem ids
      List<String> memIdStyleContent = new List<String>();
      // Without multiple distab support the drop-down offers only Global; otherwise it lists every
      // mapped mem id with a non-empty name.
      if (false == this.distabConfig.MultipleDistabSupported)
      {
        // multiple distab not supported
        memIdStyleContent.Add(this.distabMemIdMap[EDistabMemId.Global]);
      }
      else
      {
        // multiple distab supported
        foreach (KeyValuePair<EDistabMemId, String> entry in this.distabMemIdMap)
        {
          if (false == String.IsNullOrEmpty(entry.Value))
          {
            memIdStyleContent.Add(entry.Value);
          }
        }
      }
      
      // prepare grid size and content
      IList<IEcuAreaDefinitions> ecuAreas = this.distabConfig.EcuAreasDefinitions.EcuAreas;
      // ecuGrid has no header rows of its own; its headers live in ecuHeaderGrid. Area index i
      // goes to row i + 1, and with no areas the grid is left with zero rows.
      this.ecuGrid.RowCount = ecuAreas.Count;
      for (Int32 index = 0; index < ecuAreas.Count; index++)
      {
        IEcuAreaDefinitions area = ecuAreas[index];
        Int32 row = index + 1;
        
        this.ecuGrid[row, INDEX_GENERAL_CAPTION].CellType = "None";

        // The map lookup throws KeyNotFoundException unless DistabMemId is Global or one of Core_0
        // to Core_15.
        GridFunctions.SetCellStyle(this.ecuGrid, row, INDEX_MEM_ID, this.distabMemIdMap[area.DistabMemId], memIdStyleContent.ToArray());
        GridFunctions.SetCellStyle(this.ecuGrid, row, INDEX_CONFIG_START,
                                   ServiceProxy.GetHexString(area.ConfigAreaStartAddress), null);
        GridFunctions.SetCellStyle(this.ecuGrid, row, INDEX_CONFIG_SIZE,
                                   ServiceProxy.GetHexString(area.ConfigAreaSize), null);
        GridFunctions.SetCellStyle(this.ecuGrid, row, INDEX_OUTPUT_START,
                                   ServiceProxy.GetHexString(area.OutputAreaStartAddress), null);
        GridFunctions.SetCellStyle(this.ecuGrid, row, INDEX_OUTPUT_SIZE,
                                   ServiceProxy.GetHexString(area.OutputAreaSize), null);
        
        this.ecuGrid[row, INDEX_MEM_ID].Tag = area;
      }

      // The header column widths depend on whether ecuGrid shows a vertical scrollbar, which
      // depends on the row count set above, so the header is synced afterwards.
      this.UpdateEcuHeaderGrid();
      
      // set alternating row colors
      GridFunctions.SetAlternatingRowColors(this.ecuGrid);
    }

    /// <summary>
    /// Update the table of priority ranges with data from configuration.
    /// </summary>
    private void UpdateAcqGrid()
    {
      // break if table configuration is not available
      if ((null == this.configuration.ConfigData) || (null == this.configuration.ConfigData.DataAcquisition))
      {
        return;
      }

      // prepare grid size and content
      IPriorityRange[] priorityRanges = this.configuration.ConfigData.DataAcquisition.PriorityRanges;
      // Rows 1 and 2 are the title and column headers, so ranges start at row 3; e.g. 2 ranges
      // give RowCount 4 with the ranges in rows 3 and 4.
      this.acqGrid.RowCount = BASE_LINE_COUNT + priorityRanges.Length;
      for (Int32 index = 0; index < priorityRanges.Length; index++)
      {
        Int32 row = BASE_LINE_COUNT + index + 1;
        IPriorityRange priorityRange = priorityRanges[index];

        this.acqGrid[row, 1].CellType = "None";
        this.acqGrid[row, 2].Text = priorityRange.FirstPriority.ToString();
        this.acqGrid[row, 3].Text = priorityRange.LastPriority.ToString();

        // OnKeyUp applies a value on Enter only for TextBox cells, so both priority columns need
        // this cell type.
        this.acqGrid[row, 2].CellType = GridCellTypeName.TextBox;
        this.acqGrid[row, 3].CellType = GridCellTypeName.TextBox;
        
        // The model object is kept in the Tag of column 2 (INDEX_MEM_ID); ApplyAcqValue,
        // UpdatePlausibilityState and OnRemovePrio find the range through it.
        this.acqGrid[row, INDEX_MEM_ID].Tag = priorityRange;
      }

      // set alternating row colors
      GridFunctions.SetAlternatingRowColors(this.acqGrid);
    }

    /// <summary>
    /// Update the table of hardware triggers with data from configuration.
    /// </summary>
    private void UpdateTriggerGrid()
    {
      // break if table configuration is not available
      if ((null == this.configuration.ConfigData) || (null == this.configuration.ConfigData.ActiveTriggers))
      {
        return;
      }

      // batch grid updates to improve performance
      this.triggerGrid.BeginUpdate();

      // prepare grid size and content
      IActiveHardwareTrigger[] hardwareTriggers = this.configuration.ConfigData.ActiveTriggers.HardwareTriggers;

      // prepare trigger values
      String[] triggertypes = new String[this.triggerTypeMap.Count];
      // The drop-down values are the localized trigger type names in map order.
      Int32 typeIndex = 0;
      foreach (KeyValuePair<ETriggerType, String> entry in this.triggerTypeMap)
      {
        triggertypes[typeIndex++] = entry.Value;
      }

      // triggerGrid has no header rows; trigger i goes to row i + 1 and its headers are in
      // trgHeaderGrid.
      this.triggerGrid.RowCount = hardwareTriggers.Length;
      for (Int32 index = 0; index < hardwareTriggers.Length; index++)
      {
        Int32 row = index + 1;
        IActiveHardwareTrigger hardwareTrigger = hardwareTriggers[index];

        // show image in first row only
        this.triggerGrid[row, 1].CellType = "None";

        GridFunctions.SetCellStyle(this.triggerGrid, row, 2, hardwareTrigger.Number.ToString(), null);
        GridFunctions.SetCellStyle(this.triggerGrid, row, 3, hardwareTrigger.TriggerType.ToString(), triggertypes);
        // EcuId -1 means none is set and is shown as an empty cell; ApplyTriggerValue maps empty
        // input back to -1.
        String eventIdString = (hardwareTrigger.EcuId == -1) ? "" : hardwareTrigger.EcuId.ToString();
        GridFunctions.SetCellStyle(this.triggerGrid, row, 4, eventIdString, null);

        // set tag
        this.triggerGrid[row, 2].Tag = hardwareTrigger;
      }

      // update header grid
      this.UpdateTriggerHeaderGrid();

      // set alternating row colors
      GridFunctions.SetAlternatingRowColors(this.triggerGrid);

      // enable grid redrawing
      this.triggerGrid.EndUpdate();
    }

    /// <summary>
    /// Update the table of core performance limitations with data from distab configuration.
    /// </summary>
    private void UpdateCoreGrid()
    {
      if ((null == this.distabConfig) || (null == this.distabConfig.CorePerformances))
      {
        return;
      }
      
      // prepare grid size and content
      ICorePerformance[] performances = this.distabConfig.CorePerformances.Performances;
      IOverallEcuPerformance overallPerformance = this.distabConfig.OverallEcuPerformance;
      // Row layout is two title rows, one optional overall row, then one row per core. E.g. 2
      // cores with overall enabled give RowCount 5: overall in row 3, cores in rows 4 and 5.
      // OverallEcuPerformance is read without a null check, so it is expected to be set whenever
      // CorePerformances is.
      this.coreGrid.RowCount = BASE_LINE_COUNT + performances.Length + (overallPerformance.Enabled ? 1 : 0);

      // calculate the offset for the core numbers
      Int32 rowOffset = INDEX_HEADER_ROW;
      if (overallPerformance.Enabled)
      {
        rowOffset++;

        // update the overall performance row
        Int32 row = 3;
        this.coreGrid[row, 1].CellType = "None";

        GridFunctions.SetDisplayCell(this.coreGrid, row, 2, this.LoadString("Overall"));
        GridFunctions.SetCellStyle(this.coreGrid, row, 3, overallPerformance.VariablesPerSecond.ToString(), null);
        GridFunctions.SetCellStyle(this.coreGrid, row, 4, overallPerformance.BytesPerSecond.ToString(), null);

        this.coreGrid[row, INDEX_MEM_ID].Tag = overallPerformance;
      }

      for (Int32 index = 0; index < performances.Length; index++)
      {
        // rowOffset is 1 without the overall row and 2 with it, so the first core lands in row 3
        // or row 4.
        Int32 row = BASE_LINE_COUNT + index + rowOffset;
        ICorePerformance performance = performances[index];

        // show image in first row only
        this.coreGrid[row, 1].CellType = "None";

        GridFunctions.SetCellStyle(this.coreGrid, row, INDEX_MEM_ID, performance.CoreNumber.ToString(), null);
        GridFunctions.SetCellStyle(this.coreGrid, row, 3, performance.VariablesPerSecond.ToString(), null);
        GridFunctions.SetCellStyle(this.coreGrid, row, 4, performance.BytesPerSecond.ToString(), null);

        this.coreGrid[row, INDEX_MEM_ID].Tag = performance;
      }

      // set alternating row colors
      GridFunctions.SetAlternatingRowColors(this.coreGrid);
    }

    /// <summary>
    /// Writes the value of the current cell to the corresponding attribute.
    /// </summary>
    /// <param name="grid">event list grid control.</param>
    private void ApplyValue(GridControl grid)
    {
      // select interpretation based on grid control
      ApplyValueDelegate interpretValue = null;
      // This test stands apart from the else-if chain below. The grids are distinct objects, so at
      // most one branch assigns a handler.
      if (grid == generalGrid)
      {
        interpretValue = ApplyGeneralValue;
      }
      if (grid == ecuGrid)
      {
        interpretValue = ApplyEcuValue;
      }
      else if (grid == acqGrid)
      {
        interpretValue = ApplyAcqValue;
      }
      else if (grid == triggerGrid)
      {
        interpretValue = ApplyTriggerValue;
      }
      else if (grid == coreGrid)
      {
        interpretValue = ApplyCoreValue;
      }

      // interpret contents only if handler is avaialable
      if (interpretValue != null)
      {
        // get selected cell with its content
        Int32 rowIndex = grid.CurrentCell.RowIndex;
        Int32 colIndex = grid.CurrentCell.ColIndex;
        String content = grid[rowIndex, colIndex].Text;

        // interpret cell content
        String result = interpretValue(rowIndex, colIndex, content);
        // Handlers return null when the value was accepted. Otherwise they return the text to put
        // back into the cell, which is the model's current value.
        if (null != result)
        {
          // restore modified content
          grid[rowIndex, colIndex].Text = result;
        }
      }
    }

    /// <summary>
    /// Applies the general grid value to the corresponding members.
    /// </summary>
    /// <param name="index">row index.</param>
    /// <param name="col">column index (not used here).</param>
    /// <param name="value">cell content.</param>
    /// <returns>string</returns>
    private string ApplyGeneralValue(int index, int col, string value)
    {
      // index is the grid row, 2 for the event list and 3 for table alignment. The column is not
      // needed because only column 3 is editable.
      IEcuAreasDefinitions areasDef = this.distabConfig.EcuAreasDefinitions;
      IEcuEventList eventList = this.distabConfig.EcuEventList;

      // get rid of hex prefix for input parsing
      string modifiedValue = value.Replace("0x", "");

      if (index == INDEX_EVENT_LIST)
      {
        // update event list address
        ulong address;
        // Hex parse after the prefix is dropped; e.g. "0x1A00" becomes "1A00" and parses to 6656.
        // Only a lowercase "0x" is removed and signs are rejected. More than 16 hex digits
        // overflow ulong, so such input restores the current address.
        if (ulong.TryParse(modifiedValue, NumberStyles.HexNumber, null, out address))
        {
          eventList.StartAddress = address;
        }
        else
        {
          return ServiceProxy.GetHexString(eventList.StartAddress);
        }
      }
      else if (index == INDEX_TABLE_ALIGNMENT)
      {
        // update table alignment
        bool validSelection = false;
        // There is no break, so every entry is checked; if two alignments had the same text, the
        // last matching one would be applied.
        foreach (KeyValuePair<ETableAlignment, String> entry in this.tableAlignmentMap)
        {
          if (entry.Value.Equals(value))
          {
            // apply table alignment for all inidividual modules
            foreach (IEcuAreaDefinitions areaDef in areasDef.EcuAreas)
            {
              areaDef.TableAlignment = entry.Key;
              validSelection = true;
            }
          }
        }

        // The restored text is the first area's alignment, the same value the grid displays.
        if (false == validSelection)
        {
          // restore input values
          return this.tableAlignmentMap[areasDef.EcuAreas[0].TableAlignment];
        }
      }

      return null;
    }

    /// <summary>
    /// Applies the acq grid value to the corresponding members.
    /// </summary>
    /// <param name="row">row index.</param>
    /// <param name="col">column index.</param>
    /// <param name="value">cell content.</param>
    /// <returns>string</returns>
    private string ApplyAcqValue(int row, int col, string value)
    {
      IPriorityRange priorityRange = this.acqGrid[row, INDEX_MEM_ID].Tag as IPriorityRange;
      if (null != priorityRange)
      {
        ulong enteredValue;
        // Priorities are parsed as decimal ulong. Negative numbers, hex text or values above
        // ulong.MaxValue fail and restore the old value. Column 2 sets FirstPriority; any other
        // column sets LastPriority.
        if (UInt64.TryParse(value, out enteredValue))
        {
          // apply priority to model
          if (2 == col)
          {
            priorityRange.FirstPriority = enteredValue;
          }
          else
          {
            priorityRange.LastPriority = enteredValue;
          }
        }
        else
        {
          // restore displayed value
          return (2 == col) ? priorityRange.FirstPriority.ToString() : priorityRange.LastPriority.ToString();
        }
      }

      return null;
    }

    /// <summary>
    /// Applies the distab grid value to the corresponding members.
    /// </summary>
    /// <param name="row">row index.</param>
    /// <param name="col">column index.</param>
    /// <param name="value">cell content.</param>
    /// <returns>string</returns>
    private string ApplyEcuValue(int row, int col, string value)
    {
      IEcuAreaDefinitions areaDef = this.ecuGrid[row, INDEX_MEM_ID].Tag as IEcuAreaDefinitions;
      if (null == areaDef)
        return null;
      
      // get rid of hex prefix for input parsing
      string modifiedValue = value.Replace("0x", "");

      // The cell text is compared with the localized names. The first match wins, and unknown text
      // restores the current name.
      if (col == INDEX_MEM_ID)
      {
        // update distab mem id
        bool validSelection = false;
        foreach (KeyValuePair<EDistabMemId, String> entry in this.distabMemIdMap)
        {
          if (entry.Value.Equals(value))
          {
            areaDef.DistabMemId = entry.Key;
            validSelection = true;
            break;
          }
        }

        if (false == validSelection)
        {
          // restore input values
          return this.distabMemIdMap[areaDef.DistabMemId];
        }
      }
      else if (col == INDEX_CONFIG_START)
      {
        // update config area start address
        ulong startAddress;
        // The same hex rules apply as for the event list address: the lowercase 0x prefix is
        // dropped before parsing, e.g. "0x100" is 256.
        if (ulong.TryParse(modifiedValue, NumberStyles.HexNumber, null, out startAddress))
        {
          areaDef.ConfigAreaStartAddress = startAddress;
        }
        else
        {
          return ServiceProxy.GetHexString(areaDef.ConfigAreaStartAddress);
        }
      }
      else if (col == INDEX_CONFIG_SIZE)
      {
        // update config area size
        ulong areaSize;
        if (ulong.TryParse(modifiedValue, NumberStyles.HexNumber, null, out areaSize))
        {
          areaDef.ConfigAreaSize = areaSize;
        }
        else
        {
          return ServiceProxy.GetHexString(areaDef.ConfigAreaSize);
        }
      }
      else if (col == INDEX_OUTPUT_START)
      {
        // update output area start address
        ulong startAddress;
        if (ulong.TryParse(modifiedValue, NumberStyles.HexNumber, null, out startAddress))
        {
          areaDef.OutputAreaStartAddress = startAddress;
        }
        else
        {
          return ServiceProxy.GetHexString(areaDef.OutputAreaStartAddress);
        }
      }
      else if (col == INDEX_OUTPUT_SIZE)
      {
        // update output area size
        ulong areaSize;
        if (ulong.TryParse(modifiedValue, NumberStyles.HexNumber, null, out areaSize))
        {
          areaDef.OutputAreaSize = areaSize;
        }
        else
        {
          return ServiceProxy.GetHexString(areaDef.OutputAreaSize);
        }
      }

      return null;
    }

    /// <summary>
    /// Applies the trigger grid value to the corresponding members.
    /// </summary>
    /// <param name="row">row index.</param>
    /// <param name="col">column index.</param>
    /// <param name="value">cell content.</param>
    /// <returns>string</returns>
    private string ApplyTriggerValue(int row, int col, string value)
    {
      // The ecu column constants are reused as plain column numbers: 2 is the trigger number, 3
      // the trigger type and 4 the ecu id, matching the trigger header grid.
      IActiveHardwareTrigger hardwareTrigger = this.triggerGrid[row, INDEX_MEM_ID].Tag as IActiveHardwareTrigger;
      if (null != hardwareTrigger)
      {
        if (col == INDEX_MEM_ID)
        {
          // update trigger id
          ulong triggerId;
          if (ulong.TryParse(value, out triggerId))
          {
            hardwareTrigger.Number = triggerId;
          }
          else
          {
            return hardwareTrigger.Number.ToString();
          }
        }
        else if (col == INDEX_CONFIG_START)
        {
          // update trigger type
          bool validSelection = false;
          foreach(KeyValuePair<ETriggerType, String> entry in this.triggerTypeMap)
          {
            if (entry.Value.Equals(value))
            {
              hardwareTrigger.TriggerType = entry.Key;
              validSelection = true;
              break;
            }
          }

          // restore input values
          if (false == validSelection)
          {
            return this.triggerTypeMap[hardwareTrigger.TriggerType];
          }
        }
        else if (col == INDEX_CONFIG_SIZE)
        {
          // update trigger event id
          ulong eventId;
          // -1 stands for no ecu id and is displayed as an empty cell. Empty input stores -1;
          // negative or other non-numeric text restores the displayed value.
          if (ulong.TryParse(value, out eventId))
          {
            hardwareTrigger.EcuId = (Int64) eventId;
          }
          else if (value == "")
          {
            // no trigger event selected
            hardwareTrigger.EcuId = -1;
          }
          else
          {
            return (hardwareTrigger.EcuId == -1) ? "" : hardwareTrigger.EcuId.ToString();
          }
        }
      }
      
      return null;
    }

    /// <summary>
    /// Applies the core grid value to the corresponding members.
    /// </summary>
    /// <param name="row">row index.</param>
    /// <param name="col">column index.</param>
    /// <param name="value">cell content.</param>
    /// <returns>string</returns>
    private string ApplyCoreValue(int row, int col, string value)
    {
      // A core row's Tag is an ICorePerformance and the overall row's is an
      // IOverallEcuPerformance; both share the rate columns 3 and 4.
      IDistabPerformance performance = null;
      ICorePerformance corePerformance = this.coreGrid[row, INDEX_MEM_ID].Tag as ICorePerformance;
      if (null != corePerformance)
      {
        performance = corePerformance;
      }
      else
      {
        IOverallEcuPerformance overallPerformance = this.coreGrid[row, INDEX_MEM_ID].Tag as IOverallEcuPerformance;
        if (null != overallPerformance)
        {
          performance = overallPerformance;
        }
      }

      if (null != performance)
      {
        if (col == INDEX_MEM_ID)
        {
          // update core id
          Int32 coreId;
          // The core number is parsed as Int32. On the overall row it is neither applied nor
          // restored, so null is returned there.
          if (Int32.TryParse(value, out coreId))
          {
            if (null != corePerformance)
            {
              // only changes on the core number of concrete instances are possible (not on the overall ecu)
              corePerformance.CoreNumber = coreId;
            }
          }
          else if (null != corePerformance)
          {
            // restore previous value
            return corePerformance.CoreNumber.ToString();
          }
        }
        else if (col == INDEX_CONFIG_START)
        {
          // update variables per second
          ulong enteredValue;
          // Rates are decimal ulong values; text that fails to parse restores the current rate.
          if (ulong.TryParse(value, out enteredValue))
          {
            performance.VariablesPerSecond = enteredValue;
          }
          else
          {
            return performance.VariablesPerSecond.ToString();
          }
        }
        else if (col == INDEX_CONFIG_SIZE)
        {
          // update bytes per second
          ulong enteredValue;
          if (ulong.TryParse(value, out enteredValue))
          {
            performance.BytesPerSecond = enteredValue;
          }
          else
          {
            return performance.BytesPerSecond.ToString();
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Triggered when the panel is resized.
    /// </summary>
    /// <param name="sender">grid control.</param>
    /// <param name="e">event args.</param>
    private void OnResizeLeft(object sender, EventArgs e)
    {
      // update the columns widths of the general grid
      GridFunctions.ResizeKeyValueGrid(this.generalGrid);

      // update columns widths of the event table
      GridFunctions.ResizeKeyValueGrid(this.ecuGrid);
      // ecuGrid's width may have changed, so the separate header grid copies or recomputes its
      // column widths.
      this.UpdateEcuHeaderGrid();

      // update columns widths of the core table
      GridFunctions.ResizeKeyValueGrid(this.coreGrid);
    }

    /// <summary>
    /// Triggered when the panel is resized.
    /// </summary>
    /// <param name="sender">grid control.</param>
    /// <param name="e">event args.</param>
    private void OnResizeRight(object sender, EventArgs e)
    {
      GridControl grid = sender as GridControl;
      if (grid != null)
      {
        // update columns widths of the priority range and trigger table
        GridFunctions.ResizeKeyValueGrid(grid);

        // Only triggerGrid has a separate header grid; acqGrid's headers sit in its own rows and
        // resize with it.
        if (grid == this.triggerGrid)
        {
          this.UpdateTriggerHeaderGrid();
        }
      }
    }

    /// <summary>
    /// Update the column widths of the trigger header grid.
    /// </summary>
    private void UpdateTriggerHeaderGrid()
    {
      // The column size which is displayed beside the triggerGrid is different because a header row is located
      // above the headers of the triggerGrid. So we must manually adapt the column sizes.
      if (this.triggerGrid.VScroll)
      {
        // copy the col width of the triggerGrid to the triggerHeaderGrid
        // to avoid the artefact of the partial width of the header columns when the triggerGrid has a vertical scrollbar
        for (int index = 1; index <= this.triggerGrid.ColCount; index++)
        {
          this.trgHeaderGrid.ColWidths[index] = this.triggerGrid.ColWidths[index];
        }
      }
      else
      {
        // calculate col width of the triggerGrid
        GridFunctions.ResizeKeyValueGrid(this.trgHeaderGrid);
      }
    }

    /// <summary>
    /// Update the column widths of the ecu header grid.
    /// </summary>
    private void UpdateEcuHeaderGrid()
    {
      // The column size which is displayed beside the ecuGrid is different because a header row is located
      // above the headers of the ecuGrid. So we must manually adapt the column sizes.
      if (this.ecuGrid.VScroll)
      {
        // copy the col width of the ecuGrid to the ecuHeaderGrid
        // to avoid the artefact of the partial width of the header columns when the ecuGrid has a vertical scrollbar
        for (int index = 1; index <= this.ecuGrid.ColCount; index++)
        {
          this.ecuHeaderGrid.ColWidths[index] = this.ecuGrid.ColWidths[index];
        }
      }
      else
      {
        // calculate col width of the ecuGrid
        GridFunctions.ResizeKeyValueGrid(this.ecuHeaderGrid);
      }
    }

    /// <summary>
    /// Triggered when the user has selected a value from the drop down list.
    /// </summary>
    /// <param name="sender">grid control.</param>
    /// <param name="e">event args.</param>
    private void OnCurrentCellCloseDropDown(object sender, PopupClosedEventArgs e)
    {
      GridControl grid = sender as GridControl;
      // EndEdit commits the drop-down choice to the cell so ApplyValue reads the selected text.
      grid.EndEdit();
      this.ApplyValue(grid);
    }

    /// <summary>
    /// Triggered when the user has edited a table cell.
    /// </summary>
    /// <param name="sender">grid control.</param>
    /// <param name="e">event args.</param>
    private void OnCurrentCellEditingComplete(object sender, EventArgs e)
    {
      GridControl grid = sender as GridControl;
      this.ApplyValue(grid);
    }

    /// <summary>
    /// Called when the user pressed a key inside the raster grid.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
      // process with non-table content
      GridControl grid = sender as GridControl;
      Int32 colIndex = grid.CurrentCell.ColIndex;
      Int32 rowIndex = grid.CurrentCell.RowIndex;

      // process enter key when editing a textbox
      if ((e.KeyCode == Keys.Return) && (grid[rowIndex, colIndex].CellType == GridCellTypeName.TextBox))
      {
        // Enter applies only TextBox cells; drop-down cells are applied when their list closes.
        this.ApplyValue(grid);
      }
      else if (e.KeyCode == Keys.Delete)
      {
        // this is here hack to avoid Syncfusion's deleting key behavior for managed cells
        if (sender == this.triggerGrid)
        {
          // delete the selected event
          this.OnRemoveTrigger(sender, e);
        }
        else if (sender == this.coreGrid)
        {
          // delete the selected core performance
          this.OnRemoveCorePerformance(sender, e);
        }
        else if (sender == this.acqGrid)
        {
          // remove priority range
          this.OnRemovePrio(sender, e);
        }
      }
    }

    /// <summary>
    /// triggered the user clicked the button to add a Priority range.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnAddPrioRange(object sender, EventArgs e)
    {
      // extend the priority range list and update the display
      if (null == this.distabConfig)
      {
        return;
      }

      this.configuration.ConfigData.DataAcquisition.AddNewPriorityRange();
    }

    /// <summary>
    /// Triggered the user clicked the button to add a Hardware Trigger.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnAddTrigger(object sender, EventArgs e)
    {
      if (null != this.configuration.ConfigData)
      {
        this.configuration.ConfigData.ActiveTriggers.AddHardwareTrigger();
      }
    }

    /// <summary>
    /// Triggered the user clicked the button to remove the selected Priority range.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnRemovePrio(object sender, EventArgs e)
    {
      // update the display 
      this.UpdateAcqGrid();

      // get selected rows
      Int32[] selectedRows = GridFunctions.GetSelectedRows(this.acqGrid);

      // remove selected ranges if available
      if ((null != this.distabConfig) && (0 != selectedRows.Length) &&
          (this.showRemoveDialog("Text.DistabEditor.RemovePriority", "Text.DistabEditor.Dialog.Confirmation.RemovePriority"))
          )
      {
        // The grid was rebuilt above so row Tags reflect the current ranges before the selection
        // is used. The removals are batched between BeginModification and EndModification.
        this.configuration.ConfigData.DataAcquisition.ModificationController.BeginModification();

        // Rows 1 and 2 are the in-grid title and column headers, hence the row > BASE_LINE_COUNT
        // test.
        foreach (Int32 row in selectedRows)
        {
          // check if this is not the priority column
          if (row > BASE_LINE_COUNT)
          {
            IPriorityRange priorityRange = this.acqGrid[row, INDEX_MEM_ID].Tag as 
              IPriorityRange;
            if (null != priorityRange)
            {
              this.configuration.ConfigData.DataAcquisition.RemovePriorityRange(priorityRange);
            }
          }
        }

        // clear selection
        this.acqGrid.Selections.Clear();

        this.configuration.ConfigData.DataAcquisition.ModificationController.EndModification();

        // refresh table
        this.UpdateAcqGrid();
      }
    }

    /// <summary>
    /// Triggered the user clicked the button to remove the selected Hardware Trigger.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnRemoveTrigger(object sender, EventArgs e)
    {
      // The grid is rebuilt first so each row's Tag matches the current model before the selected
      // rows are mapped to triggers.
      try
      {
        // update the display 
        this.UpdateTriggerGrid();

        // get selected rows
        Int32[] selectedRows = GridFunctions.GetSelectedRows(this.triggerGrid);

        // remove selected ranges if available
        if ((null != this.configuration.ConfigData) && (0 != selectedRows.Length) &&
            this.showRemoveDialog("Text.DistabEditor.RemoveTrigger", "Text.DistabEditor.Dialog.Confirmation.RemoveTrigger")
            )
        {
          this.configuration.ConfigData.ActiveTriggers.ModificationController.BeginModification();

          // INDEX_HEADER_ROW - 1 is 0, so every row qualifies. triggerGrid has no header rows of
          // its own, since its headers are in trgHeaderGrid; rows without a Tag are skipped below.
          foreach (Int32 row in selectedRows)
          {
            // check if this is not the header row
            if (row > INDEX_HEADER_ROW - 1)
            {
              IActiveHardwareTrigger hardwareTrigger = this.triggerGrid[row, INDEX_MEM_ID].Tag as
                IActiveHardwareTrigger;
              if (null != hardwareTrigger)
              {
                this.configuration.ConfigData.ActiveTriggers.RemoveHardwareTrigger(hardwareTrigger);
              }
            }
          }

          // clear selection
          this.triggerGrid.Selections.Clear();

          // The removals between BeginModification and this call form one batch. The selection was
          // cleared first because its row numbers no longer match the model.
          this.configuration.ConfigData.ActiveTriggers.ModificationController.EndModification();

          // refresh grid
          this.UpdateTriggerGrid();
        }
      }
      catch (Exception ex)
      {
        // A failure is logged and shown in an error dialog; the refresh at the end of the try
        // block is then skipped.
        IMessageFormExtended message = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
        message.Title = this.LoadString("RemoveTrigger");
        message.Caption = this.LoadString("RemoveActiveTriggerFailed");
        message.Message = ex.Message;
        message.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
        message.Buttons = MessageBoxButtons.OK;
        ServiceProxy.Logging.AddEntry(ex);
        message.ShowDialog();
      }
    }

    /// <summary>
    /// Triggered when the dynamic distab editor becomes visible.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnVisibleChanged(object sender, EventArgs e)
    {
      // base panel size on client size
      Int32 size = this.ClientSize.Width / 2;

      // assign panel sizes
      this.panel1.Width = size - this.splitter2.Width;
    }

    /// <summary>
    /// Triggered the user clicked the button to add a performance limitation.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnAddCorePerformance(object sender, EventArgs e)
    {
      // update config to add a core performance and update the display
      if (null != this.distabConfig)
      {
        this.distabConfig.CorePerformances.AddCorePerformance();
      }
    }

    /// <summary>
    /// Triggered the user clicked the button to remove the selected rows.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnRemoveCorePerformance(object sender, EventArgs e)
    {
      // update the display 
      this.UpdateCoreGrid();

      // get selected rows
      Int32[] selectedRows = GridFunctions.GetSelectedRows(this.coreGrid);

      // remove selected ranges if available
      if ((null != this.distabConfig) && (0 != selectedRows.Length) && 
          (this.showRemoveDialog("Text.DistabEditor.RemovePerformance", "Text.DistabEditor.Dialog.Confirmation.RemovePerformance")))
      {
        // batch model changes
        this.distabConfig.CorePerformances.ModificationController.BeginModification();
        // Both controllers are opened because a selected row may be a core or the overall row;
        // they are closed in reverse order below. As in the other remove handlers, the grid was
        // rebuilt first so row Tags match the model.
        this.distabConfig.OverallEcuPerformance.ModificationController.BeginModification();
        
        foreach (Int32 row in selectedRows)
        {
          // check if this is not the core column
          if (row > BASE_LINE_COUNT)
          {
            ICorePerformance corePerformance = this.coreGrid[row, INDEX_MEM_ID].Tag as ICorePerformance;
            if(null != corePerformance)
            {
              this.distabConfig.CorePerformances.RemoveCorePerformance(corePerformance);
            }
            else
            {
              // undefined due to the performance limitation for the overall ecu
              IOverallEcuPerformance overallEcuPerformance = this.coreGrid[row, INDEX_MEM_ID].Tag as
                IOverallEcuPerformance;
              // The overall row is not removed from the model. It is disabled instead, which drops
              // the row when UpdateCoreGrid runs below.
              if (null != overallEcuPerformance)
              {
                overallEcuPerformance.Enabled = false;
              }
            }
          }
        }

        // clear selection
        this.coreGrid.Selections.Clear();

        // end batched model modification
        this.distabConfig.OverallEcuPerformance.ModificationController.EndModification();
        this.distabConfig.CorePerformances.ModificationController.EndModification();

        // refresh grid
        this.UpdateCoreGrid();
      }
    }

    /// <summary>
    /// Triggered the user clicked the button to add all triggers.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnAddAllTriggers(object sender, EventArgs e)
    {
      try
      {
        if (null != this.distabConfig)
        {
          this.configuration.ConfigData.ActiveTriggers.AddRemainingHardwareTriggers();
        }
      }
      catch (Exception ex)
      {
        IMessageFormExtended message = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
        message.Title = this.LoadString("AddAllTriggers");
        message.Caption = this.LoadString("AddAllTriggersFailed");
        message.Message = ex.Message;
        message.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
        message.Buttons = MessageBoxButtons.OK;
        ServiceProxy.Logging.AddEntry(ex);
        message.ShowDialog();
      }
    }

    /// <summary>
    /// Called when the user clicked the menu item for enabling the overall performance.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnAddOverallPerformance(object sender, EventArgs e)
    {
      // Enabling inserts the overall row at row 3 and moves every core row down by one, so the
      // grid is rebuilt at once.
      this.distabConfig.OverallEcuPerformance.Enabled = true;
      this.UpdateCoreGrid();
    }

    /// <summary>
    /// Help method to display confirmation dialog.
    /// </summary>
    /// <param name="captionResource">dialog title resource</param>
    /// <param name="messageResource">dialog message resource</param>
    /// <returns>true if yes clicked, false otherwise</returns>
    private Boolean showRemoveDialog(string captionResource, string messageResource)
    {
      // prepare removal confirmation
      String title = ServiceProxy.ResourceService.LoadString(captionResource).Replace("&", string.Empty);
      // Caption keys are also used for menu texts, e.g. Text.DistabEditor.RemovePriority. In menu
      // texts & marks the access key, so the title line above strips it.
      String caption = ServiceProxy.ResourceService.LoadString(messageResource);
      IMessageFormExtended dialog = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
      // Only Yes confirms; closing the dialog any other way counts as No.
      return (DialogResult.Yes == dialog.ShowDialog(title, title, caption,
          ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning"), MessageBoxButtons.YesNo));
    }

    /// <summary>
    /// Called when a mouse button was clicked inside a grid.
    /// </summary>
    /// <param name="sender">grid</param>
    /// <param name="e">mouse event args</param>
    private void OnMouseDown(object sender, MouseEventArgs e)
    {
      // handle mouse action on the cell grid
      GridControl grid = sender as GridControl;
      if (null == grid)
        return;

      // clear selection when mouse was clicked outside the grid
      if (0 == grid.HitTest(e.Location))
      {
        // clear selection
        grid.EndEdit();
        grid.Selections.Clear();
        return;
      }

      // select row when user clicked on it
      Int32 rowIndex, colIndex;
      grid.PointToRowCol(e.Location, out rowIndex, out colIndex);
      if ((rowIndex > 0))
      {
        // A click selects the whole row so GridFunctions.GetSelectedRows reports it. Row 0 is the
        // hidden column header row and is never selected here.
        grid.Selections.SelectRange(GridRangeInfo.Row(rowIndex), true);
      }
    }

    /// <summary>
    /// Called when the user clicked the menu item to add a further ecu area.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnAddEcuArea(object sender, EventArgs e)
    {
      if (null != this.distabConfig)
      {
        this.distabConfig.EcuAreasDefinitions.AddEcuArea();
      }
    }

    /// <summary>
    /// Called when the user clicked the menu item to remove the selected ecu areas.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event args</param>
    private void OnRemoveEcuArea(object sender, EventArgs e)
    {
      try
      {
        // get selected rows
        Int32[] selectedRows = GridFunctions.GetSelectedRows(this.ecuGrid);

        // remove selected ecu if available
        if ((null != this.distabConfig.EcuAreasDefinitions) && (0 != selectedRows.Length) && 
          (this.showRemoveDialog("Text.DistabEditor.RemoveEcuArea", "Text.DistabEditor.Dialog.Confirmation.RemoveEcuArea")))
        {
          // batch model changes
          this.distabConfig.EcuAreasDefinitions.ModificationController.BeginModification();

          foreach (Int32 row in selectedRows)
          {
            // check if this is not the header row
            if (row >= 0)
            {
              // Rows without an area Tag are skipped; ecuGrid rows start at 1 and hold no headers.
              IEcuAreaDefinitions definitions = this.ecuGrid[row, INDEX_MEM_ID].Tag as IEcuAreaDefinitions;
              if (null != definitions)
              {
                this.distabConfig.EcuAreasDefinitions.RemoveEcuArea(definitions);
              }
            }
          }

          // clear selection
          this.ecuGrid.Selections.Clear();

          // end model changes
          this.distabConfig.EcuAreasDefinitions.ModificationController.EndModification();
        }
      }
      catch (Exception ex)
      {
        IMessageFormExtended message = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
        message.Title = this.LoadString("RemoveEcuArea");
        message.Caption = this.LoadString("RemoveActiveTriggerFailed");
        message.Message = ex.Message;
        message.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
        message.Buttons = MessageBoxButtons.OK;
        ServiceProxy.Logging.AddEntry(ex);
        message.ShowDialog();
      }
    }

    #endregion

    #region Windows Forms Designer generated code

    /// <summary>
    /// Designer generated code. Do not modify.
    /// </summary>
    ///<exclude/>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        Application.Idle -= new EventHandler(this.OnIdle);
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer generated code. Do not modify.
    /// </summary>
    ///<exclude/>
    private void InitializeComponent()
    {
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle1 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle2 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle3 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle4 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle5 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle6 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle7 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle8 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle9 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle10 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle11 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle12 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle13 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle14 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle15 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle16 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle17 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle18 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle19 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle20 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle21 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle22 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle23 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle24 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle25 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle26 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle27 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle28 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			this.ecuGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.generalPanel = new System.Windows.Forms.Panel();
			this.ecuHeaderGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.generalGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.panel7 = new System.Windows.Forms.Panel();
			this.splitter4 = new System.Windows.Forms.Splitter();
			this.panel4 = new System.Windows.Forms.Panel();
			this.coreGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.panel8 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.acqGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.panel3 = new System.Windows.Forms.Panel();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.panel5 = new System.Windows.Forms.Panel();
			this.triggerGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.trgHeaderGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.panel6 = new System.Windows.Forms.Panel();
			this.topPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this._menuEcuAreas = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAddEcuArea = new System.Windows.Forms.ToolStripMenuItem();
			this._menuRemoveEcuArea = new System.Windows.Forms.ToolStripMenuItem();
			this._menuPerformanceLimitations = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAddPerformanceLimitation = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAddOverallPerformance = new System.Windows.Forms.ToolStripMenuItem();
			this._menuRemovePerformance = new System.Windows.Forms.ToolStripMenuItem();
			this._menuTriggers = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAddTrigger = new System.Windows.Forms.ToolStripMenuItem();
			this._menuRemoveTrigger = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._menuAddAllTrigger = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAcqChannels = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAddAcqChannelRannge = new System.Windows.Forms.ToolStripMenuItem();
			this._menuRemoveAcqChannelRange = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.ecuGrid)).BeginInit();
			this.panel1.SuspendLayout();
			this.generalPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ecuHeaderGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.generalGrid)).BeginInit();
			this.panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.coreGrid)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.acqGrid)).BeginInit();
			this.panel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.triggerGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trgHeaderGrid)).BeginInit();
			this.topPanel.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ecuGrid
			// 
			gridBaseStyle1.Name = "Standard";
			gridBaseStyle1.StyleInfo.Font.Facename = "Tahoma";
			gridBaseStyle1.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
			gridBaseStyle1.StyleInfo.WrapText = false;
			gridBaseStyle2.Name = "Header";
			gridBaseStyle2.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle2.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle2.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle2.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle2.StyleInfo.CellType = "Header";
			gridBaseStyle2.StyleInfo.Font.Bold = true;
			gridBaseStyle2.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle2.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			gridBaseStyle3.Name = "Row Header";
			gridBaseStyle3.StyleInfo.BaseStyle = "Header";
			gridBaseStyle3.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
			gridBaseStyle3.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle4.Name = "Column Header";
			gridBaseStyle4.StyleInfo.BaseStyle = "Header";
			gridBaseStyle4.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			this.ecuGrid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
			this.ecuGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ecuGrid.ColCount = 6;
			this.ecuGrid.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)});
			this.ecuGrid.DefaultRowHeight = 18;
			this.ecuGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ecuGrid.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.ecuGrid.Location = new System.Drawing.Point(0, 146);
			this.ecuGrid.Name = "ecuGrid";
			this.ecuGrid.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.ecuGrid.Properties.ColHeaders = false;
			this.ecuGrid.Properties.RowHeaders = false;
			this.ecuGrid.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
			this.ecuGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
			this.ecuGrid.ShowColumnHeaders = false;
			this.ecuGrid.ShowRowHeaders = false;
			this.ecuGrid.Size = new System.Drawing.Size(340, 304);
			this.ecuGrid.SmartSizeBox = false;
			this.ecuGrid.TabIndex = 3;
			this.ecuGrid.Text = "gridControl1";
			this.ecuGrid.ThemesEnabled = true;
			this.ecuGrid.CurrentCellCloseDropDown += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.OnCurrentCellCloseDropDown);
			this.ecuGrid.CurrentCellEditingComplete += new System.EventHandler(this.OnCurrentCellEditingComplete);
			this.ecuGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
			this.ecuGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.ecuGrid.Resize += new System.EventHandler(this.OnResizeLeft);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.generalPanel);
			this.panel1.Controls.Add(this.splitter4);
			this.panel1.Controls.Add(this.panel4);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(0, 54);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(340, 625);
			this.panel1.TabIndex = 4;
			// 
			// generalPanel
			// 
			this.generalPanel.Controls.Add(this.ecuGrid);
			this.generalPanel.Controls.Add(this.ecuHeaderGrid);
			this.generalPanel.Controls.Add(this.generalGrid);
			this.generalPanel.Controls.Add(this.panel7);
			this.generalPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalPanel.Location = new System.Drawing.Point(0, 0);
			this.generalPanel.Name = "generalPanel";
			this.generalPanel.Size = new System.Drawing.Size(340, 450);
			this.generalPanel.TabIndex = 6;
			// 
			// ecuHeaderGrid
			// 
			gridBaseStyle5.Name = "Standard";
			gridBaseStyle5.StyleInfo.Font.Facename = "Tahoma";
			gridBaseStyle5.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
			gridBaseStyle5.StyleInfo.WrapText = false;
			gridBaseStyle6.Name = "Header";
			gridBaseStyle6.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle6.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle6.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle6.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle6.StyleInfo.CellType = "Header";
			gridBaseStyle6.StyleInfo.Font.Bold = true;
			gridBaseStyle6.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle6.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			gridBaseStyle7.Name = "Row Header";
			gridBaseStyle7.StyleInfo.BaseStyle = "Header";
			gridBaseStyle7.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
			gridBaseStyle7.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle8.Name = "Column Header";
			gridBaseStyle8.StyleInfo.BaseStyle = "Header";
			gridBaseStyle8.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			this.ecuHeaderGrid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle5,
            gridBaseStyle6,
            gridBaseStyle7,
            gridBaseStyle8});
			this.ecuHeaderGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ecuHeaderGrid.ColCount = 6;
			this.ecuHeaderGrid.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)});
			this.ecuHeaderGrid.DefaultRowHeight = 18;
			this.ecuHeaderGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.ecuHeaderGrid.Location = new System.Drawing.Point(0, 107);
			this.ecuHeaderGrid.Name = "ecuHeaderGrid";
			this.ecuHeaderGrid.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.ecuHeaderGrid.Properties.ColHeaders = false;
			this.ecuHeaderGrid.Properties.RowHeaders = false;
			this.ecuHeaderGrid.RowCount = 2;
			this.ecuHeaderGrid.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
			this.ecuHeaderGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
			this.ecuHeaderGrid.ShowColumnHeaders = false;
			this.ecuHeaderGrid.ShowRowHeaders = false;
			this.ecuHeaderGrid.Size = new System.Drawing.Size(340, 39);
			this.ecuHeaderGrid.SmartSizeBox = false;
			this.ecuHeaderGrid.TabIndex = 7;
			this.ecuHeaderGrid.Text = "gridControl1";
			this.ecuHeaderGrid.ThemesEnabled = true;
			// 
			// generalGrid
			// 
			gridBaseStyle9.Name = "Standard";
			gridBaseStyle9.StyleInfo.Font.Facename = "Tahoma";
			gridBaseStyle9.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
			gridBaseStyle9.StyleInfo.WrapText = false;
			gridBaseStyle10.Name = "Header";
			gridBaseStyle10.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle10.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle10.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle10.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle10.StyleInfo.CellType = "Header";
			gridBaseStyle10.StyleInfo.Font.Bold = true;
			gridBaseStyle10.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle10.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			gridBaseStyle11.Name = "Row Header";
			gridBaseStyle11.StyleInfo.BaseStyle = "Header";
			gridBaseStyle11.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
			gridBaseStyle11.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle12.Name = "Column Header";
			gridBaseStyle12.StyleInfo.BaseStyle = "Header";
			gridBaseStyle12.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			this.generalGrid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle9,
            gridBaseStyle10,
            gridBaseStyle11,
            gridBaseStyle12});
			this.generalGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.generalGrid.ColCount = 3;
			this.generalGrid.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)});
			this.generalGrid.DefaultRowHeight = 18;
			this.generalGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.generalGrid.Location = new System.Drawing.Point(0, 31);
			this.generalGrid.Name = "generalGrid";
			this.generalGrid.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.generalGrid.Properties.ColHeaders = false;
			this.generalGrid.Properties.RowHeaders = false;
			this.generalGrid.RowCount = 3;
			this.generalGrid.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
			this.generalGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
			this.generalGrid.ShowColumnHeaders = false;
			this.generalGrid.ShowRowHeaders = false;
			this.generalGrid.Size = new System.Drawing.Size(340, 76);
			this.generalGrid.SmartSizeBox = false;
			this.generalGrid.TabIndex = 3;
			this.generalGrid.Text = "gridControl1";
			this.generalGrid.ThemesEnabled = true;
			this.generalGrid.CurrentCellCloseDropDown += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.OnCurrentCellCloseDropDown);
			this.generalGrid.CurrentCellEditingComplete += new System.EventHandler(this.OnCurrentCellEditingComplete);
			this.generalGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
			this.generalGrid.Resize += new System.EventHandler(this.OnResizeLeft);
			// 
			// panel7
			// 
			this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel7.Location = new System.Drawing.Point(0, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(340, 31);
			this.panel7.TabIndex = 6;
			this.panel7.Visible = false;
			// 
			// splitter4
			// 
			this.splitter4.BackColor = System.Drawing.SystemColors.Control;
			this.splitter4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter4.Location = new System.Drawing.Point(0, 450);
			this.splitter4.Name = "splitter4";
			this.splitter4.Size = new System.Drawing.Size(340, 4);
			this.splitter4.TabIndex = 7;
			this.splitter4.TabStop = false;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.coreGrid);
			this.panel4.Controls.Add(this.panel8);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel4.Location = new System.Drawing.Point(0, 454);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(340, 171);
			this.panel4.TabIndex = 6;
			// 
			// coreGrid
			// 
			this.coreGrid.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Multiple | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Shift | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Keyboard | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend;
			gridBaseStyle13.Name = "Standard";
			gridBaseStyle13.StyleInfo.Font.Facename = "Tahoma";
			gridBaseStyle13.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
			gridBaseStyle13.StyleInfo.WrapText = false;
			gridBaseStyle14.Name = "Header";
			gridBaseStyle14.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle14.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle14.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle14.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle14.StyleInfo.CellType = "Header";
			gridBaseStyle14.StyleInfo.Font.Bold = true;
			gridBaseStyle14.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle14.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			gridBaseStyle15.Name = "Row Header";
			gridBaseStyle15.StyleInfo.BaseStyle = "Header";
			gridBaseStyle15.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
			gridBaseStyle15.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle16.Name = "Column Header";
			gridBaseStyle16.StyleInfo.BaseStyle = "Header";
			gridBaseStyle16.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			this.coreGrid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle13,
            gridBaseStyle14,
            gridBaseStyle15,
            gridBaseStyle16});
			this.coreGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.coreGrid.ColCount = 4;
			this.coreGrid.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)});
			this.coreGrid.DefaultRowHeight = 18;
			this.coreGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.coreGrid.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.coreGrid.Location = new System.Drawing.Point(0, 37);
			this.coreGrid.Name = "coreGrid";
			this.coreGrid.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.coreGrid.Properties.ColHeaders = false;
			this.coreGrid.Properties.RowHeaders = false;
			this.coreGrid.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
			this.coreGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
			this.coreGrid.ShowColumnHeaders = false;
			this.coreGrid.ShowRowHeaders = false;
			this.coreGrid.Size = new System.Drawing.Size(340, 134);
			this.coreGrid.SmartSizeBox = false;
			this.coreGrid.TabIndex = 7;
			this.coreGrid.Text = "gridControl1";
			this.coreGrid.ThemesEnabled = true;
			this.coreGrid.CurrentCellCloseDropDown += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.OnCurrentCellCloseDropDown);
			this.coreGrid.CurrentCellEditingComplete += new System.EventHandler(this.OnCurrentCellEditingComplete);
			this.coreGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
			this.coreGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.coreGrid.Resize += new System.EventHandler(this.OnResizeLeft);
			// 
			// panel8
			// 
			this.panel8.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel8.Location = new System.Drawing.Point(0, 0);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(340, 37);
			this.panel8.TabIndex = 6;
			this.panel8.Visible = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.acqGrid);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(350, 508);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(378, 171);
			this.panel2.TabIndex = 7;
			// 
			// acqGrid
			// 
			this.acqGrid.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Multiple | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Shift | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Keyboard | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend;
			gridBaseStyle17.Name = "Standard";
			gridBaseStyle17.StyleInfo.Font.Facename = "Tahoma";
			gridBaseStyle17.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
			gridBaseStyle17.StyleInfo.WrapText = false;
			gridBaseStyle18.Name = "Header";
			gridBaseStyle18.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle18.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle18.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle18.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle18.StyleInfo.CellType = "Header";
			gridBaseStyle18.StyleInfo.Font.Bold = true;
			gridBaseStyle18.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle18.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			gridBaseStyle19.Name = "Row Header";
			gridBaseStyle19.StyleInfo.BaseStyle = "Header";
			gridBaseStyle19.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
			gridBaseStyle19.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle20.Name = "Column Header";
			gridBaseStyle20.StyleInfo.BaseStyle = "Header";
			gridBaseStyle20.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			this.acqGrid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle17,
            gridBaseStyle18,
            gridBaseStyle19,
            gridBaseStyle20});
			this.acqGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.acqGrid.ColCount = 3;
			this.acqGrid.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)});
			this.acqGrid.DefaultRowHeight = 18;
			this.acqGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.acqGrid.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.acqGrid.Location = new System.Drawing.Point(0, 37);
			this.acqGrid.Name = "acqGrid";
			this.acqGrid.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.acqGrid.Properties.ColHeaders = false;
			this.acqGrid.Properties.RowHeaders = false;
			this.acqGrid.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
			this.acqGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
			this.acqGrid.ShowColumnHeaders = false;
			this.acqGrid.ShowRowHeaders = false;
			this.acqGrid.Size = new System.Drawing.Size(378, 134);
			this.acqGrid.SmartSizeBox = false;
			this.acqGrid.TabIndex = 4;
			this.acqGrid.Text = "gridControl1";
			this.acqGrid.ThemesEnabled = true;
			this.acqGrid.CurrentCellCloseDropDown += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.OnCurrentCellCloseDropDown);
			this.acqGrid.CurrentCellEditingComplete += new System.EventHandler(this.OnCurrentCellEditingComplete);
			this.acqGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
			this.acqGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.acqGrid.Resize += new System.EventHandler(this.OnResizeRight);
			// 
			// panel3
			// 
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(378, 37);
			this.panel3.TabIndex = 5;
			this.panel3.Visible = false;
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(340, 54);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(10, 625);
			this.splitter2.TabIndex = 5;
			this.splitter2.TabStop = false;
			// 
			// splitter3
			// 
			this.splitter3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter3.Location = new System.Drawing.Point(350, 504);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(378, 4);
			this.splitter3.TabIndex = 7;
			this.splitter3.TabStop = false;
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.triggerGrid);
			this.panel5.Controls.Add(this.trgHeaderGrid);
			this.panel5.Controls.Add(this.panel6);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel5.Location = new System.Drawing.Point(350, 54);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(378, 454);
			this.panel5.TabIndex = 8;
			// 
			// triggerGrid
			// 
			this.triggerGrid.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Multiple | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Shift | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Keyboard | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend;
			gridBaseStyle21.Name = "Standard";
			gridBaseStyle21.StyleInfo.Font.Facename = "Tahoma";
			gridBaseStyle21.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
			gridBaseStyle21.StyleInfo.WrapText = false;
			gridBaseStyle22.Name = "Header";
			gridBaseStyle22.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle22.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle22.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle22.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle22.StyleInfo.CellType = "Header";
			gridBaseStyle22.StyleInfo.Font.Bold = true;
			gridBaseStyle22.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle22.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			gridBaseStyle23.Name = "Row Header";
			gridBaseStyle23.StyleInfo.BaseStyle = "Header";
			gridBaseStyle23.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
			gridBaseStyle23.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle24.Name = "Column Header";
			gridBaseStyle24.StyleInfo.BaseStyle = "Header";
			gridBaseStyle24.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			this.triggerGrid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle21,
            gridBaseStyle22,
            gridBaseStyle23,
            gridBaseStyle24});
			this.triggerGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.triggerGrid.ColCount = 4;
			this.triggerGrid.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)});
			this.triggerGrid.DefaultRowHeight = 18;
			this.triggerGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.triggerGrid.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.triggerGrid.Location = new System.Drawing.Point(0, 70);
			this.triggerGrid.Name = "triggerGrid";
			this.triggerGrid.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.triggerGrid.Properties.ColHeaders = false;
			this.triggerGrid.Properties.RowHeaders = false;
			this.triggerGrid.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
			this.triggerGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
			this.triggerGrid.ShowColumnHeaders = false;
			this.triggerGrid.ShowRowHeaders = false;
			this.triggerGrid.Size = new System.Drawing.Size(378, 384);
			this.triggerGrid.SmartSizeBox = false;
			this.triggerGrid.TabIndex = 7;
			this.triggerGrid.Text = "gridControl1";
			this.triggerGrid.ThemesEnabled = true;
			this.triggerGrid.CurrentCellCloseDropDown += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.OnCurrentCellCloseDropDown);
			this.triggerGrid.CurrentCellEditingComplete += new System.EventHandler(this.OnCurrentCellEditingComplete);
			this.triggerGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
			this.triggerGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.triggerGrid.Resize += new System.EventHandler(this.OnResizeRight);
			// 
			// trgHeaderGrid
			// 
			gridBaseStyle25.Name = "Standard";
			gridBaseStyle25.StyleInfo.Font.Facename = "Tahoma";
			gridBaseStyle25.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
			gridBaseStyle25.StyleInfo.WrapText = false;
			gridBaseStyle26.Name = "Header";
			gridBaseStyle26.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle26.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle26.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle26.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
			gridBaseStyle26.StyleInfo.CellType = "Header";
			gridBaseStyle26.StyleInfo.Font.Bold = true;
			gridBaseStyle26.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle26.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			gridBaseStyle27.Name = "Row Header";
			gridBaseStyle27.StyleInfo.BaseStyle = "Header";
			gridBaseStyle27.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
			gridBaseStyle27.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle28.Name = "Column Header";
			gridBaseStyle28.StyleInfo.BaseStyle = "Header";
			gridBaseStyle28.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			this.trgHeaderGrid.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle25,
            gridBaseStyle26,
            gridBaseStyle27,
            gridBaseStyle28});
			this.trgHeaderGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.trgHeaderGrid.ColCount = 4;
			this.trgHeaderGrid.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)});
			this.trgHeaderGrid.DefaultRowHeight = 18;
			this.trgHeaderGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.trgHeaderGrid.Location = new System.Drawing.Point(0, 31);
			this.trgHeaderGrid.Name = "trgHeaderGrid";
			this.trgHeaderGrid.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.trgHeaderGrid.Properties.ColHeaders = false;
			this.trgHeaderGrid.Properties.RowHeaders = false;
			this.trgHeaderGrid.RowCount = 2;
			this.trgHeaderGrid.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
			this.trgHeaderGrid.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
			this.trgHeaderGrid.ShowColumnHeaders = false;
			this.trgHeaderGrid.ShowRowHeaders = false;
			this.trgHeaderGrid.Size = new System.Drawing.Size(378, 39);
			this.trgHeaderGrid.SmartSizeBox = false;
			this.trgHeaderGrid.TabIndex = 8;
			this.trgHeaderGrid.Text = "gridControl1";
			this.trgHeaderGrid.ThemesEnabled = true;
			// 
			// panel6
			// 
			this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel6.Location = new System.Drawing.Point(0, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(378, 31);
			this.panel6.TabIndex = 6;
			this.panel6.Visible = false;
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.label1);
			this.topPanel.Controls.Add(this.menuStrip1);
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(728, 54);
			this.topPanel.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(0, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(728, 27);
			this.label1.TabIndex = 0;
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuEcuAreas,
            this._menuPerformanceLimitations,
            this._menuTriggers,
            this._menuAcqChannels});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(728, 24);
			this.menuStrip1.TabIndex = 1;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// _menuEcuAreas
			// 
			this._menuEcuAreas.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuAddEcuArea,
            this._menuRemoveEcuArea});
			this._menuEcuAreas.Name = "_menuEcuAreas";
			this._menuEcuAreas.Size = new System.Drawing.Size(70, 20);
			this._menuEcuAreas.Text = "Event Config/Output Areas";
			// 
			// _menuAddEcuArea
			// 
			this._menuAddEcuArea.Name = "_menuAddEcuArea";
			this._menuAddEcuArea.Size = new System.Drawing.Size(166, 22);
			this._menuAddEcuArea.Text = "Add Event Config/Output Area";
			this._menuAddEcuArea.Click += new System.EventHandler(this.OnAddEcuArea);
			// 
			// _menuRemoveEcuArea
			// 
			this._menuRemoveEcuArea.Name = "_menuRemoveEcuArea";
			this._menuRemoveEcuArea.Size = new System.Drawing.Size(166, 22);
			this._menuRemoveEcuArea.Text = "Remove Event Config/Output Area";
			this._menuRemoveEcuArea.Click += new System.EventHandler(this.OnRemoveEcuArea);
			// 
			// _menuPerformanceLimitations
			// 
			this._menuPerformanceLimitations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuAddPerformanceLimitation,
            this._menuAddOverallPerformance,
            this._menuRemovePerformance});
			this._menuPerformanceLimitations.Name = "_menuPerformanceLimitations";
			this._menuPerformanceLimitations.Size = new System.Drawing.Size(99, 20);
			this._menuPerformanceLimitations.Text = "PerfLimitations";
			// 
			// _menuAddPerformanceLimitation
			// 
			this._menuAddPerformanceLimitation.Name = "_menuAddPerformanceLimitation";
			this._menuAddPerformanceLimitation.Size = new System.Drawing.Size(216, 22);
			this._menuAddPerformanceLimitation.Text = "Add Core Performance";
			this._menuAddPerformanceLimitation.Click += new System.EventHandler(this.OnAddCorePerformance);
			// 
			// _menuAddOverallPerformance
			// 
			this._menuAddOverallPerformance.Name = "_menuAddOverallPerformance";
			this._menuAddOverallPerformance.Size = new System.Drawing.Size(216, 22);
			this._menuAddOverallPerformance.Text = "Add overall Performmance";
			this._menuAddOverallPerformance.Click += new System.EventHandler(this.OnAddOverallPerformance);
			// 
			// _menuRemovePerformance
			// 
			this._menuRemovePerformance.Name = "_menuRemovePerformance";
			this._menuRemovePerformance.Size = new System.Drawing.Size(216, 22);
			this._menuRemovePerformance.Text = "Remove performance";
			this._menuRemovePerformance.Click += new System.EventHandler(this.OnRemoveCorePerformance);
			// 
			// _menuTriggers
			// 
			this._menuTriggers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuAddTrigger,
            this._menuRemoveTrigger,
            this.toolStripSeparator1,
            this._menuAddAllTrigger});
			this._menuTriggers.Name = "_menuTriggers";
			this._menuTriggers.Size = new System.Drawing.Size(83, 20);
			this._menuTriggers.Text = "HW Triggers";
			// 
			// _menuAddTrigger
			// 
			this._menuAddTrigger.Name = "_menuAddTrigger";
			this._menuAddTrigger.Size = new System.Drawing.Size(157, 22);
			this._menuAddTrigger.Text = "Add Trigger";
			this._menuAddTrigger.Click += new System.EventHandler(this.OnAddTrigger);
			// 
			// _menuRemoveTrigger
			// 
			this._menuRemoveTrigger.Name = "_menuRemoveTrigger";
			this._menuRemoveTrigger.Size = new System.Drawing.Size(157, 22);
			this._menuRemoveTrigger.Text = "Remove Trigger";
			this._menuRemoveTrigger.Click += new System.EventHandler(this.OnRemoveTrigger);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(154, 6);
			// 
			// _menuAddAllTrigger
			// 
			this._menuAddAllTrigger.Name = "_menuAddAllTrigger";
			this._menuAddAllTrigger.Size = new System.Drawing.Size(157, 22);
			this._menuAddAllTrigger.Text = "Add All Triggers";
			this._menuAddAllTrigger.Click += new System.EventHandler(this.OnAddAllTriggers);
			// 
			// _menuAcqChannels
			// 
			this._menuAcqChannels.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuAddAcqChannelRannge,
            this._menuRemoveAcqChannelRange});
			this._menuAcqChannels.Name = "_menuAcqChannels";
			this._menuAcqChannels.Size = new System.Drawing.Size(119, 20);
			this._menuAcqChannels.Text = "Data Acq Channels";
			// 
			// _menuAddAcqChannelRannge
			// 
			this._menuAddAcqChannelRannge.Name = "_menuAddAcqChannelRannge";
			this._menuAddAcqChannelRannge.Size = new System.Drawing.Size(194, 22);
			this._menuAddAcqChannelRannge.Text = "Add Channel range";
			this._menuAddAcqChannelRannge.Click += new System.EventHandler(this.OnAddPrioRange);
			// 
			// _menuRemoveAcqChannelRange
			// 
			this._menuRemoveAcqChannelRange.Name = "_menuRemoveAcqChannelRange";
			this._menuRemoveAcqChannelRange.Size = new System.Drawing.Size(194, 22);
			this._menuRemoveAcqChannelRange.Text = "remove Channel range";
			this._menuRemoveAcqChannelRange.Click += new System.EventHandler(this.OnRemovePrio);
			// 
			// DynamicDistabEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitter3);
			this.Controls.Add(this.panel5);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.topPanel);
			this.Name = "DynamicDistabEditor";
			this.Size = new System.Drawing.Size(728, 679);
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.Resize += new System.EventHandler(this.OnResizeLeft);
			((System.ComponentModel.ISupportInitialize)(this.ecuGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.generalPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ecuHeaderGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.generalGrid)).EndInit();
			this.panel4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.coreGrid)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.acqGrid)).EndInit();
			this.panel5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.triggerGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trgHeaderGrid)).EndInit();
			this.topPanel.ResumeLayout(false);
			this.topPanel.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
  }
}
