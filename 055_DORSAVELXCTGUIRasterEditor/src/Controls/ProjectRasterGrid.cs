/*
 * Shows a list of raster objects in a virtual Syncfusion grid, one raster per row below the column
 * header row, and lets the user edit them in place. The row count comes from the backing list.
 * OnQueryCellInfo takes each cell's text, choice list, icon and colour from that row's
 * RasterGridObject. OnSaveCellInfo writes edited text back, turning combobox text into enum values
 * or trigger objects through maps filled from the configuration. SetConfiguration has to run
 * before those choice lists hold anything; it reads capability flags and subscribes to changes
 * that refill them. Selection changes, cursor moves and the Delete key update the current raster
 * array and raise events, and the owner then calls the Append and Delete methods, which restore a
 * selection.
 */
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using IHardwareTrigger = DORSAVEL.XCT.BLC.Project.IHardwareTrigger;
using ITimerTrigger = DORSAVEL.XCT.BLC.Project.ITimerTrigger;
using ITraceTrigger = DORSAVEL.XCT.BLC.Project.ITraceTrigger;
using IStimEvent = DORSAVEL.XCT.BLC.Project.IStimEvent;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace DORSAVEL.XCT.GUI.RasterEditor.Controls
{
    /// <summary>
    /// Grid rows map to list items with a one-row offset: grid row r shows List[r - 1], because row
    /// 0 is the column header row.
    /// </summary>
    internal sealed class ProjectRasterGrid : GridControl
    {
        #region delegates

        /// <summary>
        /// Signature for a request to add a raster; it carries no data.
        /// </summary>
        internal delegate void AddProjectRasterDelegate();

        /// <summary>
        /// Signature for a delete request; the array holds the rasters to remove, taken from
        /// CurrentRasterGridObjects.
        /// </summary>
        internal delegate void DeleteProjectRastersDelegate(RasterGridObject[] projectRaster);

        /// <summary>
        /// Signature for a selection report; the array can be empty when no row is current.
        /// </summary>
        internal delegate void ProjectRastersSelectedDelegate(RasterGridObject[] projectRaster);

        #endregion

        #region events

        internal event AddProjectRasterDelegate AddProjectRaster;

        /// <summary>
        /// Raised from the Delete key after a confirmation dialog, and from
        /// DeleteCurrentRasterGridObject without one. The grid does not drop rows itself; rows
        /// leave it only through DeleteGridObject, DeleteGridObjects or DeleteAllGridObjects.
        /// </summary>
        internal event DeleteProjectRastersDelegate DeleteProjectRaster;

        /// <summary>
        /// Raised by OnSelectionChanged with every selected row, and by SetCurrentRasterGridObjects
        /// with at most the current cell's row.
        /// </summary>
        internal event ProjectRastersSelectedDelegate ProjectRasterSelected;

        #endregion

        #region constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ProjectRasterGrid()
        {
            // Designer layout comes first, then the runtime image list; both constructors share
            // this path.
            InternalConstruction();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">A component container</param>
        public ProjectRasterGrid(IContainer container)
        {
            // Registering with the container ties this grid's disposal to the container's.
            container.Add(this);
            InternalConstruction();
        }

        #endregion

        #region private fields

        /// <summary>
        /// Backing list for the virtual grid. Its order is the row order, so index i is shown in
        /// grid row i + 1.
        /// </summary>
        private readonly IList<RasterGridObject> m_list = new List<RasterGridObject>();
        /// <summary>
        /// Raster to reselect after a deletion. KeepSelection chooses it and UpdateSelections uses
        /// it; null means there is no preferred row.
        /// </summary>
        private RasterGridObject m_selectedRasterGridObjects;
        /// <summary>
        /// Rasters that the delete and selection events act on. The setter turns null into an empty
        /// array, so readers always get an array.
        /// </summary>
        private RasterGridObject[] m_currentProjectRasters = new RasterGridObject[0];

        /// <summary>
        /// Maps display text to trigger object, so a chosen TriggerSource text can be turned back
        /// into a trigger. m_triggerSourceValues holds the same texts in display order and serves
        /// as the cell's choice list.
        /// </summary>
        private readonly IDictionary<string, ITrigger> m_triggerSourceMap = new Dictionary<string, ITrigger>();
        private readonly StringCollection m_triggerSourceValues = new StringCollection();

        /// <summary>
        /// Maps enum to display text for the acquisition-control column; OnSaveCellInfo searches
        /// its values to turn edited text back into the enum.
        /// </summary>
        private readonly IDictionary<EAcquisitionControl, string> m_acquisitionControlMap = new Dictionary<EAcquisitionControl, string>();
        private readonly StringCollection m_acquisitionControlValues = new StringCollection();

        /// <summary>
        /// Maps enum to display text for the raster-type column; it is searched by value when
        /// saving, like the acquisition-control map.
        /// </summary>
        private readonly IDictionary<ERasterType, string> m_rasterTypeMap = new Dictionary<ERasterType, string>();
        private readonly StringCollection m_rasterTypeValues = new StringCollection();

        /// <summary>
        /// Maps scope enum to display text. It is rebuilt whenever the DISTAB version changes, so
        /// it can lack ids that a raster still holds.
        /// </summary>
        private Dictionary<EDistabMemId, string> m_distabMemIdMap = new Dictionary<EDistabMemId, string>();
        private readonly StringCollection m_distabMemIdValues = new StringCollection();
        /// <summary>
        /// Null until SetConfiguration runs. Methods that reach the configuration either check it
        /// first or depend on SetConfiguration having been called.
        /// </summary>
        private IConfiguration m_configuration;
        private IDistabConfiguration distabConfig;
        private ImageList imageList;
        /// <summary>
        /// Capability flags copied from the model's visual parameters in SetConfiguration; they
        /// decide which entries the comboboxes offer.
        /// </summary>
        private bool stimEventSupported;
        private bool etkBypassSupported;
        private bool startMeasurementEventSupported;
        private bool distabSupported;
        private bool enableMulitpleRastersPerPrio;
        private IContainer components;

        #endregion

        #region internal functions

        /// <summary>
        /// Deletes the rasters represented by the current raster grid objects
        /// </summary>
        public void DeleteCurrentRasterGridObject()
        {
            // Does nothing unless a handler is attached. Unlike the Delete key path, no
            // confirmation dialog is shown here.
            if ((DeleteProjectRaster != null) && HasCurrentRasterGridObject())
            {
                // The handler receives the stored array; SetCurrentRasterGridObjects then rebuilds
                // the current raster from the current cell.
                DeleteProjectRaster(CurrentRasterGridObjects);
                // deleting raster grid objects from grid does not trigger the selection change event
                SetCurrentRasterGridObjects();
            }
        }

        #endregion

        private void InternalConstruction()
        {
            // InitializeComponent also attaches the SelectionChanged handler, so selection
            // tracking starts with construction.
            InitializeComponent();
            InitializeCustom();
        }

        private void InitializeCustom()
        {
            // In the designer the resource service is not used, so no images are loaded.
            if (ServiceProxy.IsDesigner) return;
            imageList = new ImageList();
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            // The order of the Add calls sets the image indexes used in OnQueryCellInfo: 0 invalid
            // settings, 1 settings warning, 2 download forbidden.
            imageList.Images.Add(ServiceProxy.ResourceService.LoadBitmap("Image.RasterEditor.Raster.InvalidSettings"));
            imageList.Images.Add(ServiceProxy.ResourceService.LoadBitmap("Image.RasterEditor.Raster.SettingsWarning"));
            imageList.Images.Add(ServiceProxy.ResourceService.LoadBitmap("Icon.Distab.DownloadForbidden")); ;
        }

        #region private functions

        internal void AppendGridObject(RasterGridObject projectRaster)
        {
            // Refresh makes the grid query the row count again, so the new row appears.
            List.Add(projectRaster);
            Refresh();
        }

        /// <summary>
        /// m_list is created as a List&lt;RasterGridObject&gt;, so the cast yields it; all objects
        /// are added in one call, followed by a single Refresh.
        /// </summary>
        internal void AppendGridObjects(IList<RasterGridObject> rasterGridObjects)
        {
            (List as List<RasterGridObject>)?.AddRange(rasterGridObjects);
            Refresh();
        }

        internal void DeleteGridObject(RasterGridObject rasterGridObject)
        {
            // The row to reselect has to be picked before removal, while the selection still
            // matches the old row indexes.
            KeepSelection(rasterGridObject);

            List.Remove(rasterGridObject);
            Refresh();

            // Reselects the remembered raster at its new position, or the last row, or clears the
            // selection if the list is now empty.
            UpdateSelections();
        }

        internal void DeleteGridObjects(IList<RasterGridObject> rasterGridObjects)
        {
            // As with a single deletion, the row to reselect is chosen before any row index
            // shifts.
            KeepSelection(rasterGridObjects);

            foreach (RasterGridObject rasterGridObject in rasterGridObjects)
            {
                List.Remove(rasterGridObject);
            }
            // One Refresh after all removals, so the row count is queried once.
            Refresh();

            UpdateSelections();
        }

        internal void DeleteAllGridObjects()
        {
            // Selections are cleared first, so no selected range points at rows that no longer
            // exist.
            Selections.Clear();

            List.Clear();
            Refresh();

            // With an empty list, this only clears the selections again.
            UpdateSelections();
        }

        internal void SetConfiguration(IConfiguration configuration)
        {
            // A null configuration is ignored; the previous configuration and all choice lists
            // stay as they were.
            if (configuration is null) return;

            // setup the configuration to be used
            m_configuration = configuration;
            distabConfig = configuration.Project.ProjectData.DistabConfiguration;
            // These subscriptions refill the comboboxes when the DISTAB version or the set of
            // active triggers changes.
            distabConfig.AfterDistabVersionChanged += AfterDistabVersionChanged;
            m_configuration.ConfigData.AfterActiveTriggersChanged += AfterActiveTriggersChanged;
            IModelData modelData = m_configuration.ModelData;
            // The flags are read before the comboboxes are filled, because the Fill methods filter
            // their entries by them.
            stimEventSupported = modelData.VisualParameters.TriggerLayout.StimEvent.IsAvailable;
            etkBypassSupported = modelData.VisualParameters.RasterLayout.EtkBypassSupport;
            enableMulitpleRastersPerPrio = modelData.VisualParameters.RasterLayout.EnableMulitpleRastersPerPrio;
            startMeasurementEventSupported = modelData.VisualParameters.OneShotMeasurementSupported;
            // DISTAB counts as supported if any of the three versions is; that makes the ecu and
            // collectEcu acquisition modes available.
            distabSupported = modelData.VisualParameters.Distab.Distab13Support
                              || modelData.VisualParameters.Distab.Distab16Support
                              || modelData.VisualParameters.Distab.Distab17Support;

            // update the GUI
            BeginUpdate();
            // Painting and layout are held back while all four choice lists are rebuilt.
            SuspendLayout();

            // setup the comboboxes
            InitializeComboboxes(configuration.Project);

            ResumeLayout(false);
            EndUpdate();
        }

        private void AfterActiveTriggersChanged()
        {
            // Active triggers decide which hardware triggers are offered, so only the trigger list
            // is rebuilt.
            FillTriggerSourceCombobox(m_configuration.Project);
        }

        private void AfterDistabVersionChanged(IDistabConfiguration sender)
        {
            // The dynamic trace trigger depends on DISTAB version 17, and the scope list depends
            // on the version and on multi-DISTAB support, so both lists are rebuilt.
            FillTriggerSourceCombobox(m_configuration.Project);

            FillDistabScopeCombobox();
        }

        internal void UpdateTriggerSource()
        {
            // Without a configuration there is nothing to read, so the call is ignored.
            if (m_configuration is not null)
            {
                BeginUpdate();
                SuspendLayout();

                // update the comboboxes
                FillTriggerSourceCombobox(m_configuration.Project);

                ResumeLayout(false);
                EndUpdate();
                // Refresh the control so the cells get updated
                Refresh();
            }
        }

        /// <summary>
        /// Exposes the backing list. Adding or removing through it directly skips Refresh and
        /// selection handling.
        /// </summary>
        internal IList<RasterGridObject> List => m_list;

        internal bool HasCurrentRasterGridObject()
        {
            return (CurrentRasterGridObjects != null);
        }

        internal RasterGridObject[] CurrentRasterGridObjects
        {
            get => m_currentProjectRasters;
            // Assigning null stores an empty array, so readers see Length 0 instead of null.
            set => m_currentProjectRasters = (value ?? new RasterGridObject[0]);
        }

        #endregion

        #region protected functions

        /// <summary>
        /// Called before the KeyDown event occurs (without key presses while editing a cell).
        /// </summary>
        /// <param name="e">
        /// A <see cref="KeyEventArgs"/> that contains the event data.
        /// </param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // delete selected rasters, if last pressed key is "Delete"
            if ((e.KeyCode == Keys.Delete) && !this.CurrentCell.IsEditing && this.HasCurrentRasterGridObject() && this.DeleteProjectRaster != null)
            {
                // Delete acts on rasters only when no cell is being edited, so inside an editor
                // the key still deletes text. The dialog asks for confirmation first.
                this.DeleteSelectedRasters();
            }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                // Up and Down reach the base grid only under this condition; otherwise the key is
                // consumed and the cell does not move.
                if (this.HasCurrentRasterGridObject() && this.DeleteProjectRaster != null)
                {
                    // The base grid moves the current cell, and the current raster is then taken
                    // from the new row.
                    base.OnKeyDown(e);
                    //deleting project tasks from grid does not trigger the selection change event
                    this.SetCurrentRasterGridObjects();
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        internal void DeleteSelectedRasters()
        {
            // Any '&' characters are removed from the loaded texts before they are shown.
            string message = (ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Dialog.Confirmation.DeleteRasters").Replace("&", ""));
            string title = (ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Edit.DeleteRasters").Replace("&", ""));
            // The same text is passed as both title arguments. Only a Yes answer raises the delete
            // event.
            if (SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm").ShowDialog(title, title, message,
                ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning"), System.Windows.Forms.MessageBoxButtons.YesNo) ==
                System.Windows.Forms.DialogResult.Yes)
            {
                // The event is invoked without a null check, so callers must make sure a handler
                // is attached; OnKeyDown checks this before calling.
                this.DeleteProjectRaster(this.CurrentRasterGridObjects);
                // deleting project tasks from grid does not trigger the selection change event
                this.SetCurrentRasterGridObjects();
            }
        }

        /// <summary>
        /// Called when the <see cref="P:Syncfusion.Windows.Forms.Grid.GridControlBase.CurrentCell"/> is initiating editing.
        /// </summary>
        /// <param name="e">
        ///   <see cref="T:System.ComponentModel.CancelEventArgs"></see> with the event data.
        /// </param>
        protected override void OnCurrentCellStartEditing(CancelEventArgs e)
        {
            // The raster under the edited cell is made current before the editor opens, so
            // handlers see the row being edited.
            SetCurrentRasterGridObjects();
            base.OnCurrentCellStartEditing(e);
        }

        /// <summary>
        /// Called when the <see cref="P:Syncfusion.Windows.Forms.Grid.GridControlBase.CurrentCell"/> requests data validation.
        /// </summary>
        /// <param name="e">
        ///   <see cref="T:Syncfusion.Windows.Forms.Grid.GridCurrentCellValidateStringEventArgs"></see> object that contains event data.
        ///   </param>
        public override void OnCurrentCellValidateString(GridCurrentCellValidateStringEventArgs e)
        {
            // Backspace characters (U+0008) are removed before validation. An empty result is
            // accepted and returns without calling the base method.
            string text = e.Text.Replace('\x0008'.ToString(), "");
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // Only the two numeric columns are checked. For example, "250" passes, while "-5",
            // "2.5" or "4294967296" cancel the edit because they are not a uint.
            switch (CurrentCell.ColIndex)
            {
                case (int)RasterGridColumnIndex.MinTime:
                    {
                        ValidateCellTextUint(text, e);
                        break;
                    }
                case (int)RasterGridColumnIndex.Priority:
                    {
                        ValidateCellTextUint(text, e);
                        break;
                    }
            }

            base.OnCurrentCellValidateString(e);
        }

        /// <summary>
        /// Updates the trigger assignments. If a hardware trigger does not exist anymore 
        /// the trigger gets removed. The ConfigData gets also update accordingly .
        /// </summary>
        public void UpdateTriggerAssignments()
        {
            if (m_configuration == null)
            {
                return;
            }

            IProject project = m_configuration.Project;

            // Hardware triggers are looked up by ID in the current trigger set. A raster whose
            // trigger has gone loses its trigger; other trigger kinds are left alone.
            foreach (IConfigRaster configRaster in m_configuration.ConfigData.ConfigRasters.ConfigRaster)
            {
                IHardwareTrigger trigger = configRaster.Trigger as IHardwareTrigger;

                if ((trigger != null)
                    && (m_configuration.ConfigData.Triggers.GetHardwareTrigger(trigger.ID) == null))
                {
                    configRaster.Trigger = null;
                }
            }

            // Runs once after the loop, so the whole raster set is checked against the final
            // trigger assignments.
            m_configuration.ConfigData.ConfigRasters.PlausibilityCheck();
        }

        /// <summary>
        /// Called when the current cell has moved.
        /// This method raises the <see cref="E:Syncfusion.Windows.Forms.Grid.GridControlBase.CurrentCellMoved"></see> event.
        /// </summary>
        /// <param name="e">
        ///   <see cref="T:Syncfusion.Windows.Forms.Grid.GridCurrentCellMovedEventArgs"></see> that contains the event data.
        ///   </param>
        protected override void OnCurrentCellMoved(GridCurrentCellMovedEventArgs e)
        {
            // Column 0 is the row header. Moving onto it updates the current raster; other moves
            // leave that to selection events.
            if (FirstColumn(this.CurrentCell.ColIndex))
            {
                SetCurrentRasterGridObjects();
            }

            base.OnCurrentCellMoved(e);
        }

        /// <summary>
        /// Called when the grid is being preprant to draw a cell.
        /// This method raises the <see cref="E:Syncfusion.Windows.Forms.Grid.GridControlBase.QueryCellInfo"></see> event.
        /// </summary>
        /// <param name="e">
        ///   <see cref="T:Syncfusion.Windows.Forms.Grid.GridQueryCellInfoEventArgs"></see> that contains the event data.
        ///   </param>
        protected override void OnQueryCellInfo(GridQueryCellInfoEventArgs e)
        {
            // Row 0 is the column header, and data rows start at 1, served from List[RowIndex -
            // 1]. The Count check keeps a row index beyond the list from being read.
            if (e.RowIndex > 0 && e.ColIndex >= 0)
            {
                if(List.Count >= e.RowIndex)
                {
                    RasterGridObject rasterGridObject = List[e.RowIndex - 1];
                    // A disabled raster gets a grey, read-only row; the column cases below can
                    // still set BackColor on the same style.
                    if (!rasterGridObject.Enabled)
                    {
                        e.Style.BackColor = System.Drawing.SystemColors.ControlLight;
                        e.Style.ReadOnly = true;
                    }

                    // Shared by the trigger columns, which combine several field checks into one
                    // colour.
                    bool validity = true;
                    switch (e.ColIndex)
                    {
                        // The header cell shows one icon, chosen by priority: an error message
                        // first, then a download message, then a warning. For example, a raster
                        // with only a warning gets image 1, with the warning as its tooltip.
                        case (int)RasterGridColumnIndex.Header:
                            {
                                string tooltipText = rasterGridObject.ConfigRaster.ErrorMessage;
                                e.Style.CellTipText = tooltipText;
                                if (!String.IsNullOrEmpty(tooltipText))
                                {
                                    // error image
                                    e.Style.CellType = "Image";
                                    e.Style.ImageList = this.imageList;
                                    e.Style.ImageIndex = 0;
                                }
                                else
                                {
                                    string downloadIconTooltipText = rasterGridObject.ConfigRaster.DownloadMessage;
                                    e.Style.CellTipText = downloadIconTooltipText;
                                    if (!String.IsNullOrEmpty(downloadIconTooltipText))
                                    {
                                        // download forbidden image
                                        e.Style.CellType = "Image";
                                        e.Style.ImageList = this.imageList;
                                        e.Style.ImageIndex = 2;
                                    }
                                    else
                                    {
                                        tooltipText = rasterGridObject.ConfigRaster.WarningMessage;
                                        e.Style.CellTipText = tooltipText;
                                        if (!String.IsNullOrEmpty(tooltipText))
                                        {
                                            // warning image
                                            e.Style.CellType = "Image";
                                            e.Style.ImageList = this.imageList;
                                            e.Style.ImageIndex = 1;
                                        }
                                        else
                                        {
                                            // With no message at all, the header cell is plain
                                            // text and its tooltip is the empty warning text.
                                            e.Style.CellType = "Text";
                                        }
                                    }

                                }
                                break;
                            }
                        case (int)RasterGridColumnIndex.Name:
                            {
                                e.Style.CellValue = rasterGridObject.Name;
                                break;
                            }
                        case (int)RasterGridColumnIndex.MinTime:
                            {
                                e.Style.CellValue = rasterGridObject.RasterMinTime;
                                // A valid value keeps the colour already set, so a disabled row
                                // stays grey; an invalid value turns the cell to the invalid
                                // colour.
                                e.Style.BackColor = rasterGridObject.GetConfigRasterValidity("RasterMinTime") ? e.Style.BackColor : Constants.s_invalidRasterColor;
                                break;
                            }
                        case (int)RasterGridColumnIndex.Priority:
                            {
                                e.Style.CellValue = rasterGridObject.Priority;
                                // With a stimulus event trigger, the priority cell is disabled and
                                // greyed out. Otherwise EnableDisableGridCell sets a white
                                // background before the validity colouring, so this column's
                                // background comes from here rather than from the Enabled check
                                // above.
                                if (rasterGridObject.ConfigRaster.Trigger is IStimEvent)
                                {
                                    EnableDisableGridCell(e.Style, false);
                                }
                                else
                                {
                                    EnableDisableGridCell(e.Style, true);
                                    // An invalid minimum time also marks the priority cell
                                    // invalid, whatever the priority check says.
                                    if (rasterGridObject.GetConfigRasterValidity("RasterMinTime"))
                                    {
                                        e.Style.BackColor = rasterGridObject.GetConfigRasterValidity("Priority") ? e.Style.BackColor : Constants.s_invalidRasterColor;
                                    }
                                    else
                                    {
                                        e.Style.BackColor = Constants.s_invalidRasterColor;

                                    }
                                }
                                break;
                            }
                        case (int)RasterGridColumnIndex.HardwarePriority:
                            {
                                // Read from the config raster. OnSaveCellInfo has no case for this
                                // column, so edits to it are not written back.
                                e.Style.CellValue = rasterGridObject.ConfigRaster.HWPriority;
                                break;
                            }
                        case (int)RasterGridColumnIndex.AcquisitionControl:
                            {
                                // The choice list is the shared collection filled by
                                // FillAcquisitionControlCombobox. The cell value is the enum
                                // itself, whose name matches the entries, since those are enum
                                // names too.
                                e.Style.ChoiceList = m_acquisitionControlValues;
                                e.Style.CellValue = rasterGridObject.AcquisitionControl;
                                e.Style.BackColor = rasterGridObject.GetConfigRasterValidity("AcquisitionControlType") ? e.Style.BackColor : Constants.s_invalidRasterColor;
                                break;
                            }
                        case (int)RasterGridColumnIndex.TriggerSource:
                            {
                                e.Style.ChoiceList = m_triggerSourceValues;
                                e.Style.CellValue = rasterGridObject.TriggerSource;
                                // Both the trigger and its type must be valid for the cell to keep
                                // its normal background.
                                validity = rasterGridObject.GetConfigRasterValidity("Trigger") && rasterGridObject.GetConfigRasterValidity("TriggerType");
                                e.Style.BackColor = validity ? e.Style.BackColor : Constants.s_invalidRasterColor;
                                break;
                            }
                        case (int)RasterGridColumnIndex.TriggerProperty:
                            {
                                e.Style.CellValue = rasterGridObject.TriggerProperty;
                                // Three checks feed this cell: trigger flag, trigger type and
                                // event number. Any failure marks it invalid.
                                validity = rasterGridObject.GetConfigRasterValidity("TriggerFlag") && rasterGridObject.GetConfigRasterValidity("TriggerType") && rasterGridObject.GetConfigRasterValidity("EventNumber");
                                e.Style.BackColor = validity ? e.Style.BackColor : Constants.s_invalidRasterColor;
                                break;
                            }
                        case (int)RasterGridColumnIndex.Type:
                            {
                                e.Style.ChoiceList = m_rasterTypeValues;
                                // The shown text is loaded with the same prefix as in
                                // FillRasterTypeCombobox, so it matches an entry unless the
                                // resource is empty; in that case the list falls back to the enum
                                // name.
                                e.Style.CellValue = ServiceProxy.ResourceService.LoadString(Constants.s_textRasterTypePrefix + rasterGridObject.RasterType);
                                e.Style.BackColor = rasterGridObject.GetConfigRasterValidity("RasterType") ? e.Style.BackColor : Constants.s_invalidRasterColor;
                                break;
                            }
                        case (int)RasterGridColumnIndex.DistabScope:
                            {
                                // A memory scope can be chosen only when acquisition control is
                                // ecu. If the raster's DistabMemId is not in the current map, for
                                // example a core id when DISTAB 17 multi-support is off, the enum
                                // name is shown instead.
                                if (rasterGridObject.AcquisitionControl == EAcquisitionControl.ecu)
                                {
                                    string memIdText;
                                    e.Style.CellValue = m_distabMemIdMap.TryGetValue(rasterGridObject.DistabMemId, out memIdText) ? memIdText : rasterGridObject.DistabMemId.ToString();
                                    e.Style.ChoiceList = m_distabMemIdValues;
                                }
                                else
                                {
                                    // Outside ecu, a fixed text is shown and the choice list is
                                    // removed, so no scope can be picked.
                                    e.Style.CellValue = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.DISTAB.NoEcuAreaId");
                                    e.Style.ChoiceList = null;
                                }

                                // The scope validity check applies in both branches, so a non-ecu
                                // row can still be coloured invalid.
                                e.Style.BackColor = rasterGridObject.GetConfigRasterValidity("DistabMemId") ? e.Style.BackColor : Constants.s_invalidRasterColor;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    // Handled tells the grid that the style was supplied here, so stored cell data
                    // is not used for data rows.
                    e.Handled = true;
                }
            }

            // The base call runs for every cell, including headers and rows past the list, so
            // QueryCellInfo event handlers see them as well.
            base.OnQueryCellInfo(e);
        }

        /// <summary>
        /// A disabled cell gets light grey text on a light grey background, which hides its value;
        /// enabling resets it to black on white.
        /// </summary>
        private void EnableDisableGridCell(GridStyleInfo style, bool enable)
        {
            if (enable)
            {
                style.Enabled = true;
                style.BackColor = System.Drawing.Color.White;
                style.TextColor = System.Drawing.Color.Black;
            }
            else
            {
                style.Enabled = false;
                style.BackColor = System.Drawing.Color.LightGray;
                style.TextColor = System.Drawing.Color.LightGray;
            }
        }

        private void OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // Only whole-row selections update the current rasters; plain cell selections are
            // ignored here.
            if (e.Range.IsRows)
            {
                List<RasterGridObject> rasterGridObjects = new List<RasterGridObject>();

                // Every selected range is walked row by row, with row i mapping to List[i - 1].
                // For example, ranges 1 to 2 and 5 give List[0], List[1] and List[4].
                foreach (GridRangeInfo range in Model.SelectedRanges)
                {
                    for (int i = range.Top; i <= range.Bottom; i++)
                    {
                        rasterGridObjects.Add(List[i - 1]);
                    }
                }

                CurrentRasterGridObjects = rasterGridObjects.ToArray();

                // Listeners receive the same array that is now stored as current.
                ProjectRasterSelected?.Invoke(CurrentRasterGridObjects);
            }
        }

        /// <summary>
        /// Called when the grid is being prepared to save a cell's value.
        /// This method raises the <see cref="E:Syncfusion.Windows.Forms.Grid.GridControlBase.SaveCellInfo"></see> event.
        /// </summary>
        /// <param name="e">
        ///   <see cref="T:Syncfusion.Windows.Forms.Grid.GridSaveCellInfoEventArgs"></see> that contains the event data.
        ///   </param>
        protected override void OnSaveCellInfo(GridSaveCellInfoEventArgs e)
        {
            // Column 0 and the header row are skipped, and nothing is saved while the list is
            // empty.
            if (e.RowIndex > 0 && e.ColIndex > 0 && (List.Count > 0))
            {
                Object value = e.Style.CellValue;
                RasterGridObject rasterGridObject = List[e.RowIndex - 1];

                RasterGridColumnIndex colIndex = (RasterGridColumnIndex)e.ColIndex;
                switch (colIndex)
                {
                    case RasterGridColumnIndex.Name:
                        {
                            // A null value is stored as an empty string. MinTime and Priority are
                            // also stored as text, after their uint format was checked during
                            // editing.
                            rasterGridObject.Name = (value != null) ? value.ToString() : "";
                            break;
                        }
                    case RasterGridColumnIndex.MinTime:
                        {
                            rasterGridObject.RasterMinTime = (value != null) ? value.ToString() : "";
                            break;
                        }
                    case RasterGridColumnIndex.Priority:
                        {
                            rasterGridObject.Priority = (value != null) ? value.ToString() : "";
                            break;
                        }
                    case RasterGridColumnIndex.AcquisitionControl:
                        {
                            // Combobox text is mapped back by searching the map's values; text
                            // with no match leaves the raster unchanged.
                            foreach (KeyValuePair<EAcquisitionControl, string> item in m_acquisitionControlMap)
                            {
                                if (item.Value.Equals(value))
                                {
                                    rasterGridObject.AcquisitionControl = item.Key;
                                    break;
                                }
                            }
                            break;
                        }
                    case RasterGridColumnIndex.TriggerSource:
                        {
                            // Keys are the display texts. The "new timer", "new trace" and similar
                            // entries map to objects in Constants, which SetTriggerSource receives
                            // like any other trigger.
                            foreach (KeyValuePair<string, ITrigger> item in m_triggerSourceMap)
                            {
                                if (item.Key.Equals(value))
                                {
                                    rasterGridObject.SetTriggerSource(item.Value);
                                    break;
                                }
                            }

                            break;
                        }
                    case RasterGridColumnIndex.Type:
                        {
                            foreach (KeyValuePair<ERasterType, string> item in m_rasterTypeMap)
                            {
                                if (item.Value.Equals(value))
                                {
                                    rasterGridObject.RasterType = item.Key;
                                    break;
                                }
                            }
                            break;
                        }
                    case RasterGridColumnIndex.DistabScope:
                        {
                            // Only texts in the current scope map are recognised; a scope shown as
                            // its enum name matches nothing and leaves DistabMemId as it was.
                            foreach (KeyValuePair<EDistabMemId, string> item in m_distabMemIdMap)
                            {
                                if (item.Value.Equals(value))
                                {
                                    rasterGridObject.DistabMemId = item.Key;
                                    break;
                                }
                            }
                            break;
                        }

                }
                // Marking the save as handled keeps the grid from storing the value in its own
                // cell data.
                e.Handled = true;
            }
            base.OnSaveCellInfo(e);
        }

        /// <summary>
        /// It is called when the viewmodel of the control is created.
        /// The style viewmodel can be modified here.
        /// This event is called from the OnQueryCellInfo event(rather than during the drawing) the first time when a new row or column range is loaded into the GridModel. This caching improves performance when redrawing the grid control.
        /// This method raises the <see cref="E:Syncfusion.Windows.Forms.Grid.GridControlBase.PrepareViewStyleInfo"></see> event.
        /// </summary>
        /// <param name="e">
        ///   <see cref="T:Syncfusion.Windows.Forms.Grid.GridPrepareViewStyleInfoEventArgs"></see> that contains the event data.
        ///   </param>
        protected override void OnPrepareViewStyleInfo(GridPrepareViewStyleInfoEventArgs e)
        {
            // Every cell is drawn on one line, cut off with an ellipsis, and not bold.
            e.Style.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            e.Style.WrapText = false;
            e.Style.Font.Bold = false;
            base.OnPrepareViewStyleInfo(e);
        }

        /// <summary>
        /// Called when the grid is counting the total rows.
        /// This method raises the <see cref="E:Syncfusion.Windows.Forms.Grid.GridControlBase.QueryRowCount"></see> event.
        /// </summary>
        /// <param name="e">
        ///   <see cref="T:Syncfusion.Windows.Forms.Grid.GridRowColCountEventArgs"></see> that contains the event data.
        ///   </param>
        protected override void OnQueryRowCount(GridRowColCountEventArgs e)
        {
            // The grid is virtual: its row count is the list size, and cell contents come from
            // OnQueryCellInfo.
            e.Count = this.InternalRowCount;
            e.Handled = true;
            base.OnQueryRowCount(e);
        }

        /// <summary>
        /// Called when the grid is activating the <see cref="P:Syncfusion.Windows.Forms.Grid.GridControlBase.CurrentCell"/>.
        /// This method raises the <see cref="E:Syncfusion.Windows.Forms.Grid.GridControlBase.CurrentCellActivating"></see> event.
        /// </summary>
        /// <param name="e">
        ///   <see cref="T:Syncfusion.Windows.Forms.Grid.GridCurrentCellActivatingEventArgs"></see> that contains the event data.
        ///   </param>
        protected override void OnCurrentCellActivating(GridCurrentCellActivatingEventArgs e)
        {
            // Row 0 holds the column titles and never becomes the current cell.
            if (HeaderRow(e.RowIndex))
            {
                //raster grid shall not allow header row cell activation
                e.Cancel = true;
            }
            base.OnCurrentCellActivating(e);
        }

        private static bool FirstColumn(int colIndex)
        {
            return (colIndex == 0);
        }

        private static bool HeaderRow(int rowIndex)
        {
            return (rowIndex == 0);
        }

        private bool HasRasterGridObjects()
        {
            return (List.Count != 0);
        }

        private bool HasSelections()
        {
            return (Selections.Count > 0);
        }

        /// <summary>
        /// Takes the current cell's raster and reports it through ProjectRasterSelected.
        /// </summary>
        private void SetCurrentRasterGridObjects()
        {
            List<RasterGridObject> rasterGridObjects = new List<RasterGridObject>();

            if (HasCurrentCellInfo)
            {
                // With rows present, the current row's raster is picked; row index r maps to
                // List[r - 1].
                if (this.InternalRowCount != 0)
                {
                    rasterGridObjects.Add(List[CurrentCell.RowIndex - 1]);
                }

                // The stored array is replaced only when HasCurrentRasterGridObject reports false
                // or no row was found. Otherwise the stored selection stays, while the event
                // reports just the current row.
                if (!HasCurrentRasterGridObject() || (rasterGridObjects.Count == 0))
                {
                    CurrentRasterGridObjects = rasterGridObjects.ToArray();
                }
            }

            // Raised even when there is no current cell, in that case with an empty array.
            ProjectRasterSelected?.Invoke(rasterGridObjects.ToArray());
        }

        /// <summary>
        /// All four lists have to be filled before cells are drawn, because OnQueryCellInfo hands
        /// them out as choice lists.
        /// </summary>
        private void InitializeComboboxes(IProject project)
        {
            // massdata sources
            FillTriggerSourceCombobox(project);
            FillAcquisitionControlCombobox();
            FillRasterTypeCombobox();
            FillDistabScopeCombobox();
        }

        private void FillDistabScopeCombobox()
        {
            // The map and the list are cleared together so they never disagree. Cells that refer
            // to m_distabMemIdValues see the new content on their next query.
            m_distabMemIdMap.Clear();
            m_distabMemIdValues.Clear();

            ArrayList comboboxEntries = new ArrayList();
            string globalTextMemId = ServiceProxy.ResourceService.LoadString("Text.DistabEditor.Global");
            // Global (on_demand) is always the first entry.
            m_distabMemIdMap.Add(EDistabMemId.on_demand, globalTextMemId);
            comboboxEntries.Add(globalTextMemId);
            if (distabConfig.Version == 17u &&
                distabConfig.MultipleDistabSupported)
            {
                // The core ids are taken to be the enum values below on_demand (Global), with that name
                // (on_demand) left out. Each core is labelled through the resource key
                // "Text.DistabEditor.Core" plus the id.
                int countEntries = (int)EDistabMemId.on_demand;
                // With N = (int)EDistabMemId.on_demand, ids 0 to N - 1 are added as cores, each
                // labelled by the resource key with the id appended; id 0, for example, uses
                // "Text.DistabEditor.Core0".
                for (uint id = 0; id < countEntries; id++)
                {
                    string textMemId = ServiceProxy.ResourceService.LoadString("Text.DistabEditor.Core" + id.ToString());
                    m_distabMemIdMap.Add((EDistabMemId)id, textMemId);
                    comboboxEntries.Add(textMemId);
                }
            }

            // The ArrayList is copied into a string array, because StringCollection.AddRange takes
            // string[].
            if (comboboxEntries.Count > 0)
            {
                string[] rasterTypeList = new string[comboboxEntries.Count];
                comboboxEntries.CopyTo(rasterTypeList);
                m_distabMemIdValues.AddRange(rasterTypeList);
            }
        }

        private void FillRasterTypeCombobox()
        {
            m_rasterTypeMap.Clear();
            m_rasterTypeValues.Clear();

            ArrayList comboboxEntries = new ArrayList();
            // Enum.GetValues lists an aliased value once for each name. Distinct keeps each value
            // once, so Dictionary.Add does not throw on a duplicate key.
            foreach (ERasterType rasterType in Enum.GetValues(typeof(ERasterType)).Cast<ERasterType>().Distinct())
            {
                // StimEvent needs stimulus support and Etk needs ETK bypass support; every other
                // type is always offered.
                if (((rasterType != ERasterType.StimEvent) || stimEventSupported)
                    && ((rasterType != ERasterType.Etk) || etkBypassSupported))
                {
                    string text = ServiceProxy.ResourceService.LoadString(Constants.s_textRasterTypePrefix + rasterType);
                    // An empty resource text falls back to the enum name.
                    if(String.IsNullOrEmpty(text))
                    {
                        text = rasterType.ToString();
                    }
                    m_rasterTypeMap.Add(rasterType, text);
                    comboboxEntries.Add(text);
                }
            }

            if (comboboxEntries.Count > 0)
            {
                string[] rasterTypeList = new string[comboboxEntries.Count];
                comboboxEntries.CopyTo(rasterTypeList);
                m_rasterTypeValues.AddRange(rasterTypeList);
            }
        }

        private void FillAcquisitionControlCombobox()
        {
            m_acquisitionControlMap.Clear();
            m_acquisitionControlValues.Clear();

            ArrayList comboboxEntries = new ArrayList();
            foreach (EAcquisitionControl acquisitionControl in Enum.GetValues(typeof(EAcquisitionControl)).Cast<EAcquisitionControl>().Distinct())
            {
                // Without DISTAB support, the ecu and collectEcu modes are left out. Entries use
                // the enum names as their text.
                if (distabSupported
                    || ((acquisitionControl != EAcquisitionControl.ecu)
                    && (acquisitionControl != EAcquisitionControl.collectEcu)))
                {
                    m_acquisitionControlMap.Add(acquisitionControl, acquisitionControl.ToString());
                    comboboxEntries.Add(acquisitionControl.ToString());
                }
            }

            if (comboboxEntries.Count > 0)
            {
                string[] acquisitionControlList = new string[comboboxEntries.Count];
                comboboxEntries.CopyTo(acquisitionControlList);
                m_acquisitionControlValues.AddRange(acquisitionControlList);
            }
        }

        private void FillTriggerSourceCombobox(IProject project)
        {
            // Both collections are rebuilt from scratch; with no project or no project data they
            // stay empty.
            m_triggerSourceMap.Clear();
            m_triggerSourceValues.Clear();

            if ((project == null) || (project.ProjectData == null))
            {
                return;
            }

            // fill hardware triggers
            if (m_configuration.ConfigData.ActiveTriggers is null)
            {
                foreach (IHardwareTrigger hardwareTrigger in m_configuration.ConfigData.Triggers.HardwareTrigger)
                {
                    m_triggerSourceMap.Add(hardwareTrigger.Name, hardwareTrigger);
                    m_triggerSourceValues.Add(hardwareTrigger.Name);
                }
            }
            else
            {
                // With active triggers, the dynamic hardware trigger comes first, then each valid
                // active trigger looked up by its number. Numbers with no trigger and names
                // already listed are skipped.
                IHardwareTrigger hardwareTrigger = m_configuration.ConfigData.Triggers.GetDynamicHardwareTrigger();
                m_triggerSourceMap.Add(hardwareTrigger.Name, hardwareTrigger);
                m_triggerSourceValues.Add(hardwareTrigger.Name);
                foreach (IActiveHardwareTrigger activeHardwareTrigger in m_configuration.ConfigData.ActiveTriggers.HardwareTriggers)
                {
                    if (activeHardwareTrigger.Valid)
                    {
                        hardwareTrigger = m_configuration.ConfigData.Triggers.GetHardwareTrigger(activeHardwareTrigger.Number);
                        if (hardwareTrigger != null && !m_triggerSourceMap.ContainsKey(hardwareTrigger.Name))
                        {
                            m_triggerSourceMap.Add(hardwareTrigger.Name, hardwareTrigger);
                            m_triggerSourceValues.Add(hardwareTrigger.Name);
                        }
                    }
                }
            }

            // fill software triggers
            if (m_configuration is not null
                && m_configuration.ConfigData is not null
                && m_configuration.ConfigData.ConfigRasters is not null)
            {
                // Timer triggers follow, then the entry that creates a new timer. Names must be
                // unique across all entries, since Dictionary.Add throws on a repeated key.
                foreach (ITimerTrigger timerTrigger in m_configuration.ConfigData.Triggers.TimerTrigger)
                {
                    m_triggerSourceMap.Add(timerTrigger.Name, timerTrigger);
                    m_triggerSourceValues.Add(timerTrigger.Name);
                }

                string newTimerText = ServiceProxy.ResourceService.LoadString(Constants.s_textNewTimer);
                m_triggerSourceMap.Add(newTimerText, Constants.s_newTimerTrigger);
                m_triggerSourceValues.Add(newTimerText);

                // Trace triggers appear only when the memory layout supports trace windows. The
                // dynamic trace trigger is added first for DISTAB 17 with trace triggering by
                // value.
                if (m_configuration.ModelData.VisualParameters.MemoryLayout.TraceWindows.Supported)
                {
                    if (distabConfig.Version == 17u && m_configuration.ConfigData.Triggers.TraceTriggerByValue)
                    {
                        ITraceTrigger dynamicTraceTrigger = m_configuration.ConfigData.Triggers.GetDynamicTraceTrigger();
                        m_triggerSourceMap.Add(dynamicTraceTrigger.Name, dynamicTraceTrigger);
                        m_triggerSourceValues.Add(dynamicTraceTrigger.Name);
                    }

                    foreach (ITraceTrigger traceTrigger in m_configuration.ConfigData.Triggers.TraceTrigger)
                    {
                        m_triggerSourceMap.Add(traceTrigger.Name, traceTrigger);
                        m_triggerSourceValues.Add(traceTrigger.Name);
                    }

                    string newTraceText = ServiceProxy.ResourceService.LoadString(Constants.s_textNewTrace);
                    m_triggerSourceMap.Add(newTraceText, Constants.s_newTraceTrigger);
                    m_triggerSourceValues.Add(newTraceText);
                }

                // The entries that create a stimulus event or a start-measurement event come last,
                // each only if it is supported.
                if (stimEventSupported)
                {
                    string newStimText = ServiceProxy.ResourceService.LoadString(Constants.s_textNewStim);
                    m_triggerSourceMap.Add(newStimText, Constants.s_newStimEvent);
                    m_triggerSourceValues.Add(newStimText);
                }
                
                if (startMeasurementEventSupported)
                {
                    string newStartMeasurementText = ServiceProxy.ResourceService.LoadString(Constants.s_textNewStartMeasurement);
                    m_triggerSourceMap.Add(newStartMeasurementText, Constants.s_newStartMeasurementEvent);
                    m_triggerSourceValues.Add(newStartMeasurementText);
                }
            }
        }

        private static void ValidateCellTextUint(String text, CancelEventArgs e)
        {
            uint tempValue;
            // Cancel is set when the text is not a uint. TryParse uses the current culture and
            // accepts 0 to 4294967295.
            e.Cancel = !uint.TryParse(text, out tempValue);
        }

        /// <summary>
        /// Set the selection to the raster that will remain after deletion,
        /// using the bottom row of the active selection range
        /// </summary>
        private void KeepSelection(RasterGridObject rasterGridObject)
        {
            // Wraps the single raster so both overloads share one selection rule.
            List<RasterGridObject> rasterGridObjects = new List<RasterGridObject>();
            rasterGridObjects.Add(rasterGridObject);

            KeepSelection(rasterGridObjects);
        }

        /// <summary>
        /// Set the selection to the raster that will remain after deletion,
        /// using the bottom row of the active selection range
        /// </summary>
        private void KeepSelection(IEnumerable<RasterGridObject> rasterGridObjects)
        {
            // Cleared first, so a call with no selection leaves no stale row behind.
            m_selectedRasterGridObjects = null;

            if (!HasSelections())
            {
                return;
            }

            // Bottom is a grid row index, and grid row r shows List[r - 1], so List[Bottom] is the
            // raster one row below the selection; with rows 2 to 4 selected it gives List[4], the
            // raster in row 5. When the selection reaches the last row, nothing lies below it and
            // no row is remembered.
            int activeRange = Selections.Ranges.ActiveRange.Bottom;
            if (activeRange < List.Count)
            {
                m_selectedRasterGridObjects = List[activeRange];
            }
        }

        private void UpdateSelections()
        {
            // An empty list leaves nothing to select.
            if (!HasRasterGridObjects())
            {
                Selections.Clear();
            }
            else if (HasSelections() && m_selectedRasterGridObjects == null)
            {
                // if no preferred selection was set but the raster grid has rows, set the last row as active selection
                Selections.Clear();
                // Row List.Count is the last data row, because rows are numbered from 1.
                Selections.SelectRange(GridRangeInfo.Row(List.Count), true);
                CurrentCell.MoveTo(List.Count, CurrentCell.ColIndex,
                    GridSetCurrentCellOptions.ScrollInView);
            }
            else if (m_selectedRasterGridObjects != null)
            {
                // if the raster grid has a preferred selection set, activate it
                Selections.Clear();
                // IndexOf gives the remembered raster's position after removal, and adding 1 turns
                // it into a grid row.
                int rowIndex = List.IndexOf(m_selectedRasterGridObjects) + 1;
                Selections.SelectRange(GridRangeInfo.Row(rowIndex), true);
                CurrentCell.MoveTo(rowIndex, CurrentCell.ColIndex,
                    GridSetCurrentCellOptions.ScrollInView);
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Equals List.Count; OnQueryRowCount and SetCurrentRasterGridObjects read it.
        /// </summary>
        private int InternalRowCount => List.Count;

        #endregion

        #region dispose

        /// <summary> 
        /// Releases all resources used by this class.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise
        /// false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container if one exists; the base grid is disposed in every
            // case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region designer code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Designer generated Code")]
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ProjectRasterGrid
            // 
            this.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)((((((Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell) 
            | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Multiple)
            | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Shift)
            | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Keyboard)
            | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend)));
            this.ColCount = 7;
            this.DefaultRowHeight = 18;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HorizontalThumbTrack = true;
            this.HScrollPixel = true;
            this.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.NumberedColHeaders = false;
            this.NumberedRowHeaders = false;
            this.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeIntoResource;
            this.ThemesEnabled = true;
            this.VerticalThumbTrack = true;
            this.VScrollPixel = true;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.SelectionChanged += this.OnSelectionChanged;
        }

        #endregion

        #region enum
        /// <summary>
        /// Column positions as used by a cell's ColIndex. Header 0 is the row-header column that
        /// carries the status icon.
        /// </summary>
        public enum RasterGridColumnIndex : int
        {
            Header = 0,
            Name = 1,
            MinTime = 2,
            Priority = 3,
            HardwarePriority = 4,
            AcquisitionControl = 5,
            TriggerSource = 6,
            TriggerProperty = 7,
            Type = 8,
            DistabScope = 9
        }
        #endregion
    }
}
