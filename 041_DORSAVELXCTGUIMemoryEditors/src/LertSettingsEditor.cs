/*
 * Hosts a WinForms editor that moves a project's calibration handles between LERT versions and
 * shows the sub-editor for the chosen one. A CalibrationHandleEditor serves the fixed-size
 * versions, a LertV3CalibrationHandle serves the reconfigurable one, and one LertCalibrationHandle
 * control is built per cluster or global flash-range handle. Menu clicks go through the enabler
 * and disabler dictionaries, which mark the menus and call ActivateLertVersion or
 * DeactivateLertVersion; these update the ICalibrationHandles model, raise
 * CalibrationVersionChanged and refresh. Model events (load, upload, modification, handle changes)
 * lead back to RefreshUi, which raises HandleDataChanged for the child controls. Menu Enabled
 * states are recomputed on every Application.Idle pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.MemoryEditors.Controls;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using static DORSAVEL.XCT.GUI.MemoryEditors.ServiceProxy;
using FlashRangeSpecificHandleType = DORSAVEL.XCT.BLC.Project.FlashRangeSpecificHandleType;
using Control = System.Windows.Forms.Control;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;

namespace DORSAVEL.XCT.GUI.MemoryEditors
{
    /// <summary>
    /// Editor for LERT specific settings
    /// </summary>
    public class LertSettingsEditor : UserControl
    {
        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public LertSettingsEditor()
        {
            // InitializeComponent has to run first because every later step reads the
            // designer-created menus, panels and grid. InitializeCustom creates
            // staticHandleEditor, and the fixed-size and flash-range menu wiring binds clicks to
            // it. InitializeLertVersionsEnablersDisablers fills the dictionaries that all
            // Activate, Show and toggle handlers index, so they are only usable after this
            // constructor returns.
            this.InitializeComponent();
            // At this point configuration is still null, so the UpdateLertVersionSelection call
            // inside InitializeCustom finds no MCU. The support fields still hold their default
            // false, so every version menu except measurement-only stays disabled until
            // Configuration is set.
            this.InitializeCustom();
            this.InitializeGridControl();
            this.InitializeLertVersionsEnablersDisablers();

            // Registers the editor with online help under OnlineHelpId.
            OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);

            // Application.Idle is a static event, so this subscription keeps a reference to the
            // editor until Dispose removes it. OnIdle calls into calibrationHandles without a null
            // check, so it expects Configuration to have supplied the handles before the first
            // idle pass.
            System.Windows.Forms.Application.Idle += OnIdle;
        }

        /// <summary>
        /// Called if thread becomes idle
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnIdle(object sender, EventArgs e)
        {
            // The Enabled states depend on selections inside the child editors
            // (CalibrationHandlesSelected, RangesSelected). This class polls those selections
            // instead of listening to events, so all three menus are recomputed on every idle
            // pass.
            UpdateFixedSizeMenuItems();
            UpdateReconfigurableSizeMenuItems();
            UpdateFlashRangeSpecificMenuItems();
        }

        /// <summary>
        /// Update the menu items in the fixed size menu
        /// </summary>
        private void UpdateFixedSizeMenuItems()
        {
            // handleAreaExists guards every later call on staticHandleEditor. fixedSizeActive
            // includes it, and && short-circuits, so CalibrationHandlesSelected and
            // HandleGroupAvailable are only read when the editor exists.
            Boolean handleAreaExists = (this.staticHandleEditor != null);

            // Only V01_Old is tested here. When V02_Fixed is the active fixed-size version,
            // fixedSizeActive, atLeastOneHandleSelected and shared are all false, so every
            // handle-editing item in this menu ends up disabled.
            Boolean fixedSizeActive =
                this.calibrationHandles.IsLertVersionActive(LertVersions.V01_Old)
                && handleAreaExists;

            //current mode is fixed size
            bool fixedSizeMenuSelected = (this._shownLertVersion == LertVersions.V01_Old);

            //at least one handle is selected
            Boolean atLeastOneHandleSelected =
                fixedSizeActive
                && this.staticHandleEditor.CalibrationHandlesSelected();

            // shared needs the version to be active in the model and also shown. For example, with
            // V01_Old active but _shownLertVersion at V02_Reconfig, shared is false and the reset,
            // assign and create-default items are greyed out even though handles exist.
            bool shared = fixedSizeActive
                && fixedSizeMenuSelected;

            #region Handles menu part

            // Adding a handle needs a handle group. Removing one also needs a selected handle,
            // which atLeastOneHandleSelected already combines with fixedSizeActive.
            this._menuAddCalibrationHandles.Enabled =
                fixedSizeActive
                && this.staticHandleEditor.HandleGroupAvailable
                && fixedSizeMenuSelected;

            this._menuRemoveCalibrationHandles.Enabled =
                atLeastOneHandleSelected
                && this.staticHandleEditor.HandleGroupAvailable
                && fixedSizeMenuSelected;

            this._menuResetSelectedHandles.Enabled = shared;

            this._menuResetAllHandles.Enabled = shared;

            this._menuAssignHandlesDynamic.Enabled = shared;

            this._menuAssignHandlesFixed.Enabled =
                shared
                && this.staticHandleEditor.FixedAssignmentAvailable;

            #endregion

            this._menuCreateDefaultHandlesFixed.Enabled = shared && handleAreaExists;

            // The Show item follows the Activate item's check mark, not the model. It becomes
            // usable once ActivateMenu has checked _menuActivateFixedSize.
            this._menuShowFixedSize.Enabled = this._menuActivateFixedSize.Checked;
        }

        /// <summary>
        /// Update the menu items in the reconfigurable size menu
        /// </summary>
        private void UpdateReconfigurableSizeMenuItems()
        {
            Boolean handleAreaExists = (this.lertv3Handle != null);
            Boolean reconfigurableSelected = this._shownLertVersion == LertVersions.V02_Reconfig;

            Boolean atLeastOneHandleSelected =
                    handleAreaExists
                    && this.lertv3Handle.RangesSelected();

            this._menuRemoveSelectedEmuRanges.Enabled = atLeastOneHandleSelected;

            // These editing items require the reconfigurable version to be the shown one. Unlike
            // the fixed-size menu, they do not check whether the version is active in the model.
            this._menuAddEmuRange.Enabled = handleAreaExists && reconfigurableSelected;
            this._menuRemoveSelectedEmuRanges.Enabled = handleAreaExists && reconfigurableSelected;
            this._menuConvertEmuRangesToFixedSizeReconfig.Enabled = handleAreaExists && reconfigurableSelected;
            this._menuCreateDefaultEmuRanges.Enabled = handleAreaExists && reconfigurableSelected;
            // The Show item follows the Activate item's check mark, the same way as in the
            // fixed-size menu.
            this._menuShowReconfigurableSize.Enabled = this._menuActivateReconfigurableSize.Checked;
        }

        /// <summary>
        /// Update the menu items in the flash specific menu
        /// </summary>
        private void UpdateFlashRangeSpecificMenuItems()
        {
            // This is true only when a flash-range control has been entered and reports selected
            // ranges. The null test comes first, so RangesSelected is never called on null.
            Boolean clusterControlAvailable =
                  ((this._activeClusterControl != null)
                && this._activeClusterControl.RangesSelected());

            // Only V03 is tested for the overlay items, so when the model reports V04 active but
            // not V03 these four items are disabled. The three per-overlay items and the remove
            // item also need a control that became active through OnClusterControlActivated.
            Boolean flashSpecificAvailable = this.calibrationHandles.IsLertVersionActive(LertVersions.V03_Flash_Range_Specific);

            this._menuRemoveOverlay.Enabled =
                flashSpecificAvailable
                && this._activeClusterControl != null;

            this._menuAddEmuRangeToOverlay.Enabled =
                flashSpecificAvailable
                && this._activeClusterControl != null;

            this._menuAddFlashRangeToOverlay.Enabled =
                flashSpecificAvailable
                && this._activeClusterControl != null;

            this._menuRemoveRangesFromOverlay.Enabled =
                (flashSpecificAvailable
                && clusterControlAvailable);

            // The check mark mirrors the model's V04 state on each idle pass.
            // OnActivateFlashRangeSpecific reads this mark to choose between V03 and V04, and a
            // swap made by OnEnableFlashRangeSpecificFixed appears here on the next idle pass.
            this._menuEnableFlashRangeSpecificFixed.Checked =
                calibrationHandles.IsLertVersionActive(LertVersions.V04_Flash_Range_Specific_Fixed);

            // The configure submenu follows the check mark just set, so it opens only while V04 is
            // active.
            this._menuConfigureFlashRangeSpecificFixed.Enabled = this._menuEnableFlashRangeSpecificFixed.Checked;

            Boolean flashSpecificFixedActive = this.calibrationHandles.IsLertVersionActive(LertVersions.V04_Flash_Range_Specific_Fixed);

            // While V04 is active, no new cluster or global overlay can be added from the menu.
            this._menuAddClusterOverlay.Enabled = !flashSpecificFixedActive;

            this._menuAddGlobalOverlay.Enabled = !flashSpecificFixedActive;
        }
        #endregion //constructor

        #region initialization
        /// <summary>
        /// Update the calibration version selection
        /// </summary>
        private void UpdateLertVersionSelection()
        {
            // These four locals start false, so without handles or an active MCU their menus are
            // disabled. The three fields flashRangeSpecificSupported,
            // fixedSizeNonMoveableSupported and reconfigurableSupported are only written inside
            // the branch, so in that case they keep their last values.
            Boolean fixedSizeSupportedByTool = false;
            Boolean handlesInitialized = false;
            Boolean singlePageSupportedByTool = false;
            Boolean ecuBufferedCalibrationSupportedByTool = false;

            if ((this.calibrationHandles != null)
                && (this.calibrationHandles.ActiveMcu != null))
            {
                IMcuMemoryConfig mcuMemoryConfig = this.calibrationHandles.ActiveMcu.McuMemoryConfig;

                fixedSizeSupportedByTool = mcuMemoryConfig.FixedSizeCalibrationSupported;

                this.flashRangeSpecificSupported = mcuMemoryConfig.OverlaySettings.FlashRangeSpecificSupported;

                // The fixed flash-range toggle is enabled once the model has a
                // FixedFlashRangeSpecificHandler, independent of the MCU's overlay flags.
                handlesInitialized = (this.calibrationHandles.FixedFlashRangeSpecificHandler != null);

                this.fixedSizeNonMoveableSupported = mcuMemoryConfig.OverlaySettings.FixedSizeNonMoveableSupported;

                singlePageSupportedByTool = mcuMemoryConfig.OverlaySettings.SinglePageSupported;

                ecuBufferedCalibrationSupportedByTool = mcuMemoryConfig.OverlaySettings.EcuBufferedCalibrationSupported;

                this.reconfigurableSupported = mcuMemoryConfig.ReconfigurableSizeCalibrationSuported;
            }

            this._menuFixedSize.Enabled = fixedSizeSupportedByTool;

            this._menuReconfigurableSize.Enabled = this.reconfigurableSupported;

            this._menuFlashRangeSpecific.Enabled = this.flashRangeSpecificSupported;

            this._menuEnableFlashRangeSpecificFixed.Enabled = handlesInitialized;

            this._menuSinglePage.Enabled = singlePageSupportedByTool;

            this._menuEcuBufferedCalibration.Enabled = ecuBufferedCalibrationSupportedByTool;

            // When the MCU supports non-moveable fixed size, the fixed-size menu is enabled even
            // if FixedSizeCalibrationSupported is false, and OnActivateFixedSize then picks
            // V02_Fixed. The handle-editing items disabled here are recomputed by
            // UpdateFixedSizeMenuItems on the next idle pass, where they stay off unless V01_Old
            // is active and shown.
            if (this.fixedSizeNonMoveableSupported)
            {
                this._menuFixedSize.Enabled = true;
                this._menuAddCalibrationHandles.Enabled = false;
                this._menuRemoveCalibrationHandles.Enabled = false;
                this._menuResetSelectedHandles.Enabled = false;
                this._menuResetAllHandles.Enabled = false;
                this._menuAssignHandlesDynamic.Enabled = false;
                this._menuAssignHandlesFixed.Enabled = false;
            }
        }

        /// <summary>
        /// Custom initialization
        /// </summary>
        private void InitializeCustom()
        {
            this.UpdateLertVersionSelection();

            // The label starts empty and hidden. RefreshUi later sets its visibility and text from
            // the model.
            this.emulationLable.Text = String.Empty;
            this.emulationLable.Visible = false;

            #region Fixed Size

            // staticHandleEditor is created here, not in InitializeComponent. It must exist before
            // InitializeFixedSizeMenu and InitializeFlashRangeSpecificMenu bind click handlers to
            // its methods. It starts hidden, and ActivateLertVersion shows it only for V01_Old,
            // V02_Fixed and V04.
            this.staticHandleEditor = new CalibrationHandleEditor(this);
            this.staticHandleEditor.AutoSize = true;
            this.staticHandleEditor.AutoSizeMode =
                System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.staticHandleEditor.Dock = DockStyle.Fill;
            this.staticHandleEditor.AutoScroll = false;
            this.staticHandleEditor.Hide();

            // It is added after the designer's gridControl, so in the top-down flow it sits below
            // the grid. lertv3Handle and the flash-range controls follow in the order they are
            // added.
            this.flowLayoutPanel1.Controls.Add(this.staticHandleEditor);

            #endregion

            // lertv3Handle already exists because its field initializer runs before the
            // constructor body.
            lertv3Handle.Hide();

            // This subscription lets lertv3Handle react to every version switch raised in
            // ActivateLertVersion. Flash-range controls subscribe the same way in
            // AddCalibrationHandleControl.
            this.CalibrationVersionChanged +=
                new Action<LertVersions>(this.lertv3Handle.CalibrationMethodChanged);

            this.flowLayoutPanel1.Controls.Add(this.lertv3Handle);

            // A mouse wheel on the editor moves focus to tableLayoutPanel1, the auto-scrolling
            // container that holds the sub-editors.
            this.MouseWheel += (s, e) => { this.tableLayoutPanel1.Focus(); };

            // Each resize asks staticHandleEditor to refresh, even while it is hidden.
            this.Resize += new EventHandler(this.OnResizeEvent);

            this.SetMenuText(this._menuMeasurementOnly, "Text.LertEditor.Versions.MeasurementOnly");
            this.SetMenuText(this._menuActivateMeasurementOnly, "Text.CalibrationHandleEditor.Menu.ActivateMeasurementOnly");

            // The menus are set up in the order fixed size, reconfigurable, flash range, single
            // page, ECU buffered. The first three also attach click handlers to child controls.
            // The last two only set text, because their Activate items are wired in
            // InitializeComponent.
            this.InitializeFixedSizeMenu();

            this.InitializeReconfigurableSizeMenu();

            this.InitializeFlashRangeSpecificMenu();
            this.InitializeSinglePageMenu();
            this.InitializeEcuBufferedCalibrationMenu();
        }

        /// <summary>
        /// Initialises the 'Fixed size' menu
        /// </summary>
        private void InitializeFixedSizeMenu()
        {
            this.SetMenuText(this._menuFixedSize, "Text.LertEditor.Versions.V2");
            this.SetMenuText(this._menuActivateFixedSize, "Text.CalibrationHandleEditor.Menu.ActivateFixedSize");
            this.SetMenuText(this._menuShowFixedSize, "Text.CalibrationHandleEditor.Menu.ShowFixedSize");

            this.SetMenuText(this._menuAddCalibrationHandles, "Text.CalibrationHandleEditor.Menu.AddHandle");
            this.SetMenuText(this._menuRemoveCalibrationHandles, "Text.CalibrationHandleEditor.Menu.RemoveHandle");
            this.SetMenuText(this._menuResetSelectedHandles, "Text.CalibrationHandleEditor.Menu.ResetHandles");
            this.SetMenuText(this._menuResetAllHandles, "Text.CalibrationHandleEditor.Menu.ResetAll");
            this.SetMenuText(this._menuAssignHandlesDynamic, "Text.CalibrationHandleEditor.Menu.AssignDynamically");
            this.SetMenuText(this._menuAssignHandlesFixed, "Text.CalibrationHandleEditor.Menu.AssignFixed");
            this.SetMenuText(this._menuCreateDefaultHandlesFixed, "Text.CalibrationHandleEditor.Menu.CreateDefault");

            // Fixed-size menu clicks go straight to staticHandleEditor handlers. This editor only
            // decides, on idle, whether the items are enabled.
            this._menuAddCalibrationHandles.Click +=
                new EventHandler(this.staticHandleEditor.OnAddNewHandle);

            this._menuRemoveCalibrationHandles.Click +=
                new EventHandler(this.staticHandleEditor.OnRemoveSelectedHandles);

            this._menuResetSelectedHandles.Click +=
                new EventHandler(this.staticHandleEditor.OnResetSelectedHandles);

            this._menuResetAllHandles.Click +=
                new EventHandler(this.staticHandleEditor.OnResetAllHandles);

            this._menuAssignHandlesDynamic.Click +=
                new EventHandler(this.staticHandleEditor.OnDynamicAssignAllHandles);

            this._menuAssignHandlesFixed.Click +=
                new EventHandler(this.staticHandleEditor.OnFixedAssignAllHandles);

            this._menuCreateDefaultHandlesFixed.Click +=
                new EventHandler(this.staticHandleEditor.OnCreateDefaultHandles);
        }

        /// <summary>
        /// Initialises the 'Reconfigurable size' menu
        /// </summary>
        private void InitializeReconfigurableSizeMenu()
        {
            this.SetMenuText(this._menuReconfigurableSize, "Text.LertEditor.Versions.V3");
            this.SetMenuText(this._menuActivateReconfigurableSize, "Text.CalibrationHandleEditor.Menu.ActivateReconfigurableSize");
            this.SetMenuText(this._menuShowReconfigurableSize, "Text.CalibrationHandleEditor.Menu.ShowReconfigurableSize");

            this.SetMenuText(this._menuAddEmuRange, "Text.LertCalibrationHandle.Menu.AddEmuRange");
            this.SetMenuText(this._menuRemoveSelectedEmuRanges, "Text.LertCalibrationHandle.Menu.RemoveEmuRanges");
            this.SetMenuText(this._menuConvertEmuRangesToFixedSizeReconfig, "Text.LertCalibrationHandle.Menu.ConvertEmuRangesToFixedSize");
            this.SetMenuText(this._menuCreateDefaultEmuRanges, "Text.LertCalibrationHandle.Menu.CreateDefaultEmuRanges");

            // The reconfigurable menu follows the same pattern and targets lertv3Handle, so the
            // actions run against whatever CalibrationHandle ActivateLertVersion last bound to it.
            this._menuAddEmuRange.Click +=
                new EventHandler(this.lertv3Handle.OnAddEmuRange);

            this._menuRemoveSelectedEmuRanges.Click +=
                new EventHandler(this.lertv3Handle.OnRemoveEmuRanges);

            this._menuConvertEmuRangesToFixedSizeReconfig.Click +=
                new EventHandler(this.lertv3Handle.OnConvertEmuRangesToFixedSize);

            this._menuCreateDefaultEmuRanges.Click +=
                new EventHandler(this.lertv3Handle.OnCreateDefaultEmuRanges);
        }

        /// <summary>
        /// Initialises the 'Flash range specific' menu
        /// </summary>
        private void InitializeFlashRangeSpecificMenu()
        {
            this.SetMenuText(this._menuFlashRangeSpecific, "Text.LertEditor.Versions.FlashRangeSpecificEmuRAM");
            this.SetMenuText(this._menuActivateFlashRangeSpecific, "Text.CalibrationHandleEditor.Menu.ActivateFlashRangeSpecific");
            this.SetMenuText(this._menuConvertEmuRangesToFixedSizeFlashRange, "Text.LertCalibrationHandle.Menu.ConvertEmuRangesToFixedSize");
            this.SetMenuText(this._menuEnableFlashRangeSpecificFixed, "Text.LertCalibrationHandle.Menu.EnableFlashRangeSpecificFixed");
            this.SetMenuText(this._menuConfigureFlashRangeSpecificFixed, "Text.LertCalibrationHandle.Menu.ConfigureFlashRangeSpecificFixed");
            this.SetMenuText(this._menuAssignFixedFlashRangeHandles, "Text.CalibrationHandleEditor.Menu.AssignFixed");
            this.SetMenuText(this._menuAddFixedFlashRangeHandles, "Text.CalibrationHandleEditor.Menu.AddHandle");
            this.SetMenuText(this._menuRemoveSelectedFixedFlashRangeHandles, "Text.CalibrationHandleEditor.Menu.RemoveHandle");
            this.SetMenuText(this._menuResetSelectedFixedFlashRangeHandles, "Text.CalibrationHandleEditor.Menu.ResetHandles");
            this.SetMenuText(this._menuResetAllFixedFlashRangeHandles, "Text.CalibrationHandleEditor.Menu.ResetAll");
            this.SetMenuText(this._menuAddClusterOverlay, "Text.CalibrationHandleEditor.Menu.AddClusterHandle");
            this.SetMenuText(this._menuAddGlobalOverlay, "Text.CalibrationHandleEditor.Menu.AddGlobalHandle");
            this.SetMenuText(this._menuRemoveOverlay, "Text.CalibrationHandleEditor.Menu.RemoveOverlay");
            this.SetMenuText(this._menuAddEmuRangeToOverlay, "Text.LertCalibrationHandle.Menu.AddEmuRangeToOverlay");
            this.SetMenuText(this._menuAddFlashRangeToOverlay, "Text.LertCalibrationHandle.Menu.AddFlashRangeToOverlay");
            this.SetMenuText(this._menuRemoveRangesFromOverlay, "Text.LertCalibrationHandle.Menu.RemoveEmuAndFlashRanges");
            this.SetMenuText(this._menuCreateDefaultHandlesFlashRange, "Text.CalibrationHandleEditor.Menu.CreateDefault");

            #region Fixed

            // The fixed flash-range submenu reuses the same staticHandleEditor handlers as the
            // fixed-size menu, so both menus act on the one editor instance. The per-overlay items
            // are not wired here; ConnectFlashRangeSpecificMenuToActiveControl attaches them to
            // whichever control is active.
            this._menuAssignFixedFlashRangeHandles.Click +=
                new EventHandler(this.staticHandleEditor.OnFixedAssignAllHandles);

            this._menuAddFixedFlashRangeHandles.Click +=
                new EventHandler(this.staticHandleEditor.OnAddNewHandle);

            this._menuRemoveSelectedFixedFlashRangeHandles.Click +=
                new EventHandler(this.staticHandleEditor.OnRemoveSelectedHandles);

            this._menuResetSelectedFixedFlashRangeHandles.Click +=
                new EventHandler(this.staticHandleEditor.OnResetSelectedHandles);

            this._menuResetAllFixedFlashRangeHandles.Click +=
                new EventHandler(this.staticHandleEditor.OnResetAllHandles);
            #endregion
        }

        /// <summary>
        /// Initialises the 'Single page' menu
        /// </summary>
        private void InitializeSinglePageMenu()
        {
            this.SetMenuText(this._menuSinglePage, "Text.LertEditor.Versions.SinglePage");
            this.SetMenuText(this._menuActivateSinglePage, "Text.CalibrationHandleEditor.Menu.ActivateSinglePage");
        }

        /// <summary>
        /// Initialises the 'ECU buffered calibration' menu
        /// </summary>
        private void InitializeEcuBufferedCalibrationMenu()
        {
            this.SetMenuText(this._menuEcuBufferedCalibration, "Text.LertEditor.Versions.EcuBufferedCalibration");
            this.SetMenuText(this._menuActivateEcuBufferedCalibration, "Text.CalibrationHandleEditor.Menu.ActivateEcuBufferedCalibration");
        }

        /// <summary>
        /// Set context menus dynamically
        /// </summary>
        /// <param name="control">Control</param>
        /// <param name="textID">existing resource string</param>
        private void SetMenuText(ToolStripItem control, string textID)
        {
            // The text is looked up by key in ResourceService at runtime, replacing the
            // placeholder texts set in InitializeComponent.
            control.Text = ResourceService.LoadString(textID);
        }

        /// <summary>
        /// Update UI on size change
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnResizeEvent(object sender, EventArgs e)
        {
            this.staticHandleEditor.RefreshUi();
        }

        /// <summary>
        /// Custom initialization
        /// </summary>
        private void InitializeGridControl()
        {
            // This replaces the designer's ColCount of 5 with 6. Row 0 is the header row, and
            // columns 1 to 5 get resource texts for status, minimum and maximum handle, and
            // minimum and maximum size. Column 2, the minimum handle, is the one
            // OnCurrentCellChanged commits edits for.
            this.gridControl.ColCount = 6;

            this.gridControl[0, 1].Text = ResourceService.LoadString("Text.MemoryLayoutEditor.Status");
            this.gridControl[0, 2].Text = ResourceService.LoadString("Text.LertEditor.MinHandle");
            this.gridControl[0, 3].Text = ResourceService.LoadString("Text.LertEditor.MaxHandle");
            this.gridControl[0, 4].Text = ResourceService.LoadString("Text.LertEditor.MinSize");
            this.gridControl[0, 5].Text = ResourceService.LoadString("Text.LertEditor.MaxSize");
        }

        /// <summary>
        /// Initializes enablers and disablers to sets the calibration versions of LERT
        /// </summary>
        private void InitializeLertVersionsEnablersDisablers()
        {
            // Each LERT version maps to one enabler and one disabler. V01_Old and V02_Fixed share
            // the fixed-size menu pair, and V03 and V04 share the flash-range pair, so both
            // members of a pair mark the same menu items. Each enabler first marks its menu
            // through ActivateMenu and then calls ActivateLertVersion, which changes the model,
            // switches the visible sub-editor and refreshes.
            this._lertVersionsEnablers = new Dictionary<LertVersions, Action>();

            this._lertVersionsEnablers.Add(LertVersions.None, () =>
            {
                this.ActivateMenu(this._menuMeasurementOnly, this._menuActivateMeasurementOnly);
                this.ActivateLertVersion(LertVersions.None);
            });

            this._lertVersionsEnablers.Add(LertVersions.V01_Old, () =>
            {
                this.ActivateMenu(this._menuFixedSize, this._menuActivateFixedSize);
                this.ActivateLertVersion(LertVersions.V01_Old);
            });

            this._lertVersionsEnablers.Add(LertVersions.V02_Reconfig, () =>
            {
                this.ActivateMenu(this._menuReconfigurableSize, this._menuActivateReconfigurableSize);
                this.ActivateLertVersion(LertVersions.V02_Reconfig);
            });

            this._lertVersionsEnablers.Add(LertVersions.V02_Fixed, () =>
            {
                this.ActivateMenu(this._menuFixedSize, this._menuActivateFixedSize);
                this.ActivateLertVersion(LertVersions.V02_Fixed);
            });

            this._lertVersionsEnablers.Add(LertVersions.V03_Flash_Range_Specific, () =>
            {
                this.ActivateMenu(this._menuFlashRangeSpecific, this._menuActivateFlashRangeSpecific);
                this.ActivateLertVersion(LertVersions.V03_Flash_Range_Specific);
            });

            this._lertVersionsEnablers.Add(LertVersions.V04_Flash_Range_Specific_Fixed, () =>
            {
                this.ActivateMenu(this._menuFlashRangeSpecific, this._menuActivateFlashRangeSpecific);
                this.ActivateLertVersion(LertVersions.V04_Flash_Range_Specific_Fixed);
            });

            this._lertVersionsEnablers.Add(LertVersions.V05_SinglePage, () =>
            {
                this.ActivateMenu(this._menuSinglePage, this._menuActivateSinglePage);
                this.ActivateLertVersion(LertVersions.V05_SinglePage);
            });

            this._lertVersionsEnablers.Add(LertVersions.LertV06_EcuBufferedCalibration, () =>
            {
                this.ActivateMenu(this._menuEcuBufferedCalibration, this._menuActivateEcuBufferedCalibration);
                this.ActivateLertVersion(LertVersions.LertV06_EcuBufferedCalibration);
            });

            // version disablers

            this._lertVersionsDisablers = new Dictionary<LertVersions, Action>();

            // Each disabler clears its menu's highlight and check mark, then calls
            // DeactivateLertVersion. That call re-runs an enabler, so the menus of whichever
            // version ends up shown are marked again.
            this._lertVersionsDisablers.Add(LertVersions.None, () =>
            {
                this.DeactivateMenu(this._menuMeasurementOnly, this._menuActivateMeasurementOnly);
                this.DeactivateLertVersion(LertVersions.None);
            });

            this._lertVersionsDisablers.Add(LertVersions.V01_Old, () =>
            {
                this.DeactivateMenu(this._menuFixedSize, this._menuActivateFixedSize);
                this.DeactivateLertVersion(LertVersions.V01_Old);
            });

            this._lertVersionsDisablers.Add(LertVersions.V02_Reconfig, () =>
            {
                this.DeactivateMenu(this._menuReconfigurableSize, this._menuActivateReconfigurableSize);
                this.DeactivateLertVersion(LertVersions.V02_Reconfig);
            });

            this._lertVersionsDisablers.Add(LertVersions.V02_Fixed, () =>
            {
                this.DeactivateMenu(this._menuFixedSize, this._menuActivateFixedSize);
                this.DeactivateLertVersion(LertVersions.V02_Fixed);
            });

            this._lertVersionsDisablers.Add(LertVersions.V03_Flash_Range_Specific, () =>
            {
                this.DeactivateMenu(this._menuFlashRangeSpecific, this._menuActivateFlashRangeSpecific);
                this.DeactivateLertVersion(LertVersions.V03_Flash_Range_Specific);
            });

            this._lertVersionsDisablers.Add(LertVersions.V04_Flash_Range_Specific_Fixed, () =>
            {
                this.DeactivateMenu(this._menuFlashRangeSpecific, this._menuActivateFlashRangeSpecific);
                this.DeactivateLertVersion(LertVersions.V04_Flash_Range_Specific_Fixed);
            });

            this._lertVersionsDisablers.Add(LertVersions.V05_SinglePage, () =>
            {
                this.DeactivateMenu(this._menuSinglePage, this._menuActivateSinglePage);
                this.DeactivateLertVersion(LertVersions.V05_SinglePage);
            });

            this._lertVersionsDisablers.Add(LertVersions.LertV06_EcuBufferedCalibration, () =>
            {
                this.DeactivateMenu(this._menuEcuBufferedCalibration, this._menuActivateEcuBufferedCalibration);
                this.DeactivateLertVersion(LertVersions.LertV06_EcuBufferedCalibration);
            });
        }
        #endregion

        #region properties
        /// <summary>
        /// Information about memory layout
        /// </summary>
        public IConfiguration Configuration
        {
            get
            {
                return this.configuration;
            }
            set
            {
                // Unregistering comes first, while this.configuration and the cached handle
                // objects still refer to the old configuration. That way the handlers are removed
                // from the same objects they were added to.
                this.UnregisterEvents();

                this.configuration = value;

                if ((this.configuration != null)
                  && (this.configuration.Project != null))
                {
                    // The cached objects are only replaced when the new value and its Project are
                    // non-null. Otherwise calibrationHandles, lertV3Settings and
                    // flashRangeSpecificSettings keep their previous references.
                    // staticHandleEditor receives the same configuration object.
                    this.calibrationHandles = this.configuration.Project.ProjectData.CalibrationHandles;
                    this.lertV3Settings = this.configuration.Project.ProjectData.CalibrationHandles.LertV3ConfigData;
                    this.staticHandleEditor.Configuration = value;
                    this.flashRangeSpecificSettings = this.configuration.Project.ProjectData.CalibrationHandles.LertV4ConfigData;

                    // This rebuilds the flash-range controls for the new project.
                    // PopulateFlashRangeSpecificHandles returns at once unless V03 or V04 is
                    // active.
                    this.PopulateFlashRangeSpecificHandles();
                }

                // RegisterEvents subscribes to the references just set.
                this.RegisterEvents();
            }
        }
        #endregion // properties

        #region event handlers
        /// <summary>
        /// Unregister to events
        /// </summary>
        private void UnregisterEvents()
        {
            if (this.configuration != null)
            {
                // Removing with a new delegate instance works because .NET delegate equality
                // compares target and method. It therefore matches the instance added in
                // RegisterEvents.
                this.configuration.OnUploadConfigEventHandler -=
                    new ConfigEventHandler(this.OnConfigUploaded);

                this.configuration.AfterLoadConfigEventHandler -=
                    new ConfigEventHandler(this.OnConfigLoaded);

                this.configuration.Project.AfterOpenProjectEventHandler -=
                    new ProjectEventHandler(this.ProjectEventHandler);

                this.configuration.Project.Configurations.NotificationController.OnNotifyEventHandler -=
                    new NotificationEventHandler(this.OnNotifyEventHandler);
            }

            if (this.lertV3Settings != null)
            {
                this.lertV3Settings.PlausibilityChecked -= new XCT.BLC.Project.VoidEventHandler(this.OnPlausibilityChecked);
            }

            if (this.calibrationHandles != null)
            {
                this.calibrationHandles.ModificationController.OnModifiedEventHandler -=
                    new ModificationEventHandler(this.OnDataModified);
                this.calibrationHandles.AfterCalibrationHandlesChanged -= new CalibrationHandlesEventHandler(this.AfterCalibrationHandlesChanged);

            }

            // Only the two fixed child editors are detached here. Flash-range controls are
            // detached one by one in ReleaseHandleControl.
            this.HandleDataChanged -= this.lertv3Handle.UpdateUI;
            this.HandleDataChanged -= this.staticHandleEditor.RefreshUi;
        }

        /// <summary>
        /// Register to events
        /// </summary>
        private void RegisterEvents()
        {
            if (this.configuration != null)
            {
                this.configuration.OnUploadConfigEventHandler +=
                    new ConfigEventHandler(this.OnConfigUploaded);

                this.configuration.AfterLoadConfigEventHandler +=
                    new ConfigEventHandler(this.OnConfigLoaded);

                this.configuration.Project.AfterOpenProjectEventHandler +=
                    new ProjectEventHandler(this.ProjectEventHandler);

                this.configuration.Project.Configurations.NotificationController.OnNotifyEventHandler +=
                    new NotificationEventHandler(this.OnNotifyEventHandler);
            }

            if (this.lertV3Settings != null)
            {
                this.lertV3Settings.PlausibilityChecked += new XCT.BLC.Project.VoidEventHandler(this.OnPlausibilityChecked);
            }

            if (this.calibrationHandles != null)
            {
                this.calibrationHandles.ModificationController.OnModifiedEventHandler +=
                    new ModificationEventHandler(this.OnDataModified);
                // A method group converts to the same delegate as an explicit new
                // CalibrationHandlesEventHandler, so the removal in UnregisterEvents matches it.
                this.calibrationHandles.AfterCalibrationHandlesChanged += AfterCalibrationHandlesChanged;
            }

            // Both the V3 data and the flash-range data raise PlausibilityChecked into
            // OnPlausibilityChecked, which refreshes the whole UI. HandlesInitialized rebuilds the
            // flash-range controls through OnHandleInitialization.
            if (this.flashRangeSpecificSettings != null)
            {
                this.flashRangeSpecificSettings.PlausibilityChecked +=
                    new XCT.BLC.Project.VoidEventHandler(this.OnPlausibilityChecked);

                this.flashRangeSpecificSettings.HandlesInitialized += OnHandleInitialization;
            }

            this.HandleDataChanged += this.lertv3Handle.UpdateUI;
            this.HandleDataChanged += this.staticHandleEditor.RefreshUi;
        }

        /// <summary>
        /// Is called if plausibility was checked
        /// </summary>
        private void OnPlausibilityChecked()
        {
            this.RefreshUi();
        }

        /// <summary>
        /// Is called if a notification is send
        /// </summary>
        /// <param name="sender">Sending object</param>
        /// <param name="e">Event arguments</param>
        private void OnNotifyEventHandler(INotifiable sender, INotificationEventArgs e)
        {
            // The handler only reacts when the deleted object is the configuration this editor
            // holds. Notifications about other configurations, or of other kinds, are ignored.
            // After unregistering, the fields still reference the deleted configuration until
            // Configuration is set again.
            if ((sender is IConfiguration)
              && (sender == this.configuration)
              && (e is IConfigNotifyEventArgs)
              && (((IConfigNotifyEventArgs)e).Notification == ConfigNotification.Deleted))
            {
                this.UnregisterEvents();
            }
        }

        /// <summary>
        /// Is called if data are modified
        /// </summary>
        /// <param name="sender">Sending object</param>
        /// <param name="e">Event arguments</param>
        void OnDataModified(IModifiable sender, IModificationEventArgs e)
        {
            this.RefreshUi();
        }

        /// <summary>
        /// Is called after config is uploaded
        /// </summary>
        /// <param name="sender">Sending object</param>
        /// <param name="e">Event arguments</param>
        private void OnConfigUploaded(IConfiguration sender, EventArgs e)
        {
            // Support flags are re-read first from the model's active MCU, so the version menus
            // match the uploaded data. The measurement-only enabler then runs only when None is
            // active, which also sets _shownLertVersion to None before the refresh.
            this.UpdateLertVersionSelection();

            // As after a load, measurement only is forced only if the uploaded data has it active.
            if (sender.Project.ProjectData.CalibrationHandles.IsLertVersionActive(LertVersions.None))
            {
                this._lertVersionsEnablers[LertVersions.None]();
            }

            this.RefreshUi();
            this.PopulateFlashRangeSpecificHandles();
        }

        /// <summary>
        /// Is called after config is loaded
        /// </summary>
        /// <param name="sender">Sending object</param>
        /// <param name="e">Event arguments</param>
        void OnConfigLoaded(IConfiguration sender, EventArgs e)
        {
            // Same sequence as OnConfigUploaded: support flags, optional measurement-only
            // activation, refresh, then rebuilding the flash-range controls.
            this.UpdateLertVersionSelection();

            if (sender.Project.ProjectData.CalibrationHandles.IsLertVersionActive(LertVersions.None))
            {
                this._lertVersionsEnablers[LertVersions.None]();
            }

            this.RefreshUi();
            this.PopulateFlashRangeSpecificHandles();
        }

        /// <summary>
        /// Is called if the project was opened
        /// </summary>
        /// <param name="sender">Sending object</param>
        /// <param name="e">Event arguments</param>
        private void ProjectEventHandler(IProject sender, EventArgs e)
        {
            this.RefreshUi();
        }

        /// <summary>
        /// Is called if calibration handles have changed
        /// </summary>
        /// <param name="handles">changed handles</param>
        private void AfterCalibrationHandlesChanged(ICalibrationHandles handles)
        {
            // Support flags are re-read before the data references change, so menu availability
            // follows the model's current MCU.
            this.UpdateLertVersionSelection();

            // The old subscription is removed before the reference is replaced. Otherwise the
            // previous V3 data would keep calling OnDataModified after the swap. A null on either
            // side is skipped, and the flash-range data below is handled the same way.
            if (this.lertV3Settings != null)
            {
                this.lertV3Settings.ModificationController.OnModifiedEventHandler -=
                    new ModificationEventHandler(this.OnDataModified);
            }

            this.lertV3Settings = handles.LertV3ConfigData;

            if (this.lertV3Settings != null)
            {
                this.lertV3Settings.ModificationController.OnModifiedEventHandler +=
                    new ModificationEventHandler(this.OnDataModified);
            }

            if (this.flashRangeSpecificSettings != null)
            {
                this.flashRangeSpecificSettings.ModificationController.OnModifiedEventHandler -=
                    new ModificationEventHandler(this.OnDataModified);
            }

            this.flashRangeSpecificSettings = handles.LertV4ConfigData;

            if (this.flashRangeSpecificSettings != null)
            {
                this.flashRangeSpecificSettings.ModificationController.OnModifiedEventHandler +=
                    new ModificationEventHandler(this.OnDataModified);
            }

            this.RefreshUi();
        }

        /// <summary>
        /// Refresh UI
        /// </summary>
        private void RefreshUi()
        {
            //emulationLable
            this.emulationLable.Visible = this.calibrationHandles.IsFixedConfiguration();

            // DataFlashCompletelyCovered picks between two resource keys: true gives the
            // full-emulation text and false the partial one. The label is shown only for a fixed
            // configuration, but its text is updated either way.
            var completelyCovered = this.calibrationHandles.DataFlashCompletelyCovered;

            var resKey = completelyCovered ? "Text.LertEditor.FullEmulationn" : "Text.LertEditor.PartialEmulationn";

            this.emulationLable.Text = ServiceProxy.ResourceService.LoadString(resKey);

            // When the model no longer reports the shown version as active, for example after a
            // load, the enabler of each active version runs in turn. Each one calls
            // ActivateLertVersion and sets _shownLertVersion, so the last entry of
            // ActiveLertVersions ends up shown. Each enabler calls back into RefreshUi; once the
            // shown version is reported active, this branch is skipped on that nested call.
            if (!this.calibrationHandles.IsLertVersionActive(_shownLertVersion))
                foreach (LertVersions lertVersion in this.calibrationHandles.ActiveLertVersions)
                    this._lertVersionsEnablers[lertVersion]();

            // This is raised on every refresh. Its subscribers are lertv3Handle.UpdateUI,
            // staticHandleEditor.RefreshUi and the UpdateUI of every control added by
            // AddCalibrationHandleControl.
            this.HandleDataChanged?.Invoke();
        }

        /// <summary>
        /// Is called if handles were initialized
        /// </summary>
        private void OnHandleInitialization()
        {
            this.PopulateFlashRangeSpecificHandles();
        }

        #region grid control

        /// <summary>
        /// Is called if current cell is changed
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            // Column 2 holds the minimum handle, as set in InitializeGridControl. Moving the
            // current cell into it commits any edit in progress.
            if (this.gridControl.CurrentCell.ColIndex == 2)
            {
                this.gridControl.EndEdit();
            }
        }

        /// <summary>
        /// Is called if mouse is pressed
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // When HitTest returns 0 for the click position, any pending edit is committed and the
            // row selection is cleared.
            if (this.gridControl.HitTest(e.Location) == 0)
            {
                this.gridControl.EndEdit();
                this.gridControl.Selections.Clear();
            }
        }
        #endregion
        #endregion // event handlers

        #region LERT version selection
        /// <summary>
        /// Activate the given LERT version
        /// </summary>
        /// <param name="lertVersion">LERT version to be set</param>
        private void ActivateLertVersion(LertVersions lertVersion)
        {
            // The version is stored before anything else, so the nested RefreshUi at the end sees
            // it as shown and the next idle pass enables menus for it.
            this._shownLertVersion = lertVersion;

            // Auto-scroll is switched off while children are hidden and shown, and restored after
            // the new set of children is in place.
            this.tableLayoutPanel1.AutoScroll = false;
            this.calibrationHandles.ActivateLertVersion(lertVersion);

            // The event is raised before the switch. lertv3Handle and the flash-range controls
            // therefore learn the new version before the visibility of the grid and
            // staticHandleEditor changes.
            this.CalibrationVersionChanged?.Invoke(lertVersion);

            // gridControl is hidden for every version. staticHandleEditor is visible only for
            // V01_Old, V02_Fixed and V04. The visibility of lertv3Handle and the flash-range
            // controls is not changed here.
            switch (lertVersion)
            {
                case LertVersions.None:
                case LertVersions.V05_SinglePage:
                case LertVersions.LertV06_EcuBufferedCalibration:
                    {
                        this.gridControl.Hide();
                        this.staticHandleEditor.Hide();

                        break;
                    }
                case LertVersions.V01_Old:
                case LertVersions.V02_Fixed:
                case LertVersions.V04_Flash_Range_Specific_Fixed:
                    {
                        this.gridControl.Hide();
                        this.staticHandleEditor.Show();
                        this.staticHandleEditor.RefreshUi();
                        break;
                    }
                case LertVersions.V02_Reconfig:
                    {
                        this.gridControl.Hide();
                        this.staticHandleEditor.Hide();
                        // The current V3 settings are bound to lertv3Handle each time V02_Reconfig
                        // is activated. This way it picks up data replaced by
                        // AfterCalibrationHandlesChanged.
                        this.lertv3Handle.CalibrationHandle = this.lertV3Settings;

                        break;
                    }
                case LertVersions.V03_Flash_Range_Specific:
                    {
                        this.gridControl.Hide();
                        this.staticHandleEditor.Hide();
                        break;
                    }
            }
            this.tableLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Refresh();
            // RefreshUi raises HandleDataChanged so every child redraws for the new version.
            this.RefreshUi();
        }

        /// <summary>
        /// Deactivate the given LERT version
        /// </summary>
        /// <param name="lertVersion">LERT version to be unset</param>
        private void DeactivateLertVersion(LertVersions lertVersion)
        {
            // The model is updated first, so ActiveLertVersions below no longer contains the
            // version. If that version was shown, the first remaining active version is enabled,
            // and First() needs at least one to remain. Otherwise the shown version's enabler
            // re-runs to restore its marks. Example: with V02_Reconfig shown and V01_Old
            // deactivated, the fixed-size marks are cleared, the model is updated, then the
            // V02_Reconfig enabler marks its own menu again.
            this.calibrationHandles.DeactivateLertVersion(lertVersion);
            if (this._shownLertVersion == lertVersion)
            {
                this._lertVersionsEnablers[this.calibrationHandles.ActiveLertVersions.First()]();
            }
            else
            {
                this._lertVersionsEnablers[this._shownLertVersion]();
            }
        }

        /// <summary>
        /// Add new cluster handles
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnAddNewClusterHandle(object sender, EventArgs e)
        {
            // Cluster and global overlays share AddNewFlashSpecificHandle; only the type passed
            // differs.
            this.AddNewFlashSpecificHandle(FlashRangeSpecificHandleType.Cluster);
        }

        /// <summary>
        /// Add new global handles
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnAddNewGlobalHandle(object sender, EventArgs e)
        {
            this.AddNewFlashSpecificHandle(FlashRangeSpecificHandleType.Global);
        }

        /// <summary>
        /// Add a new flash range specific handle
        /// </summary>
        /// <param name="type">Type of the handle to be added</param>
        private void AddNewFlashSpecificHandle(FlashRangeSpecificHandleType type)
        {
            // The model creates the handle first. A matching control is then appended at the end
            // of flowLayoutPanel1 and registered in flashSpecificHandles.
            ILertCalibrationHandle newHandle = this.flashRangeSpecificSettings.CreateCalibrationHandle(type);
            this.AddCalibrationHandleControl(type, newHandle);
        }

        /// <summary>
        /// Delete calibration handles
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="a">Event arguments</param>
        private void OnDeleteHandle(object sender, EventArgs a)
        {
            // Nothing happens when no control is active or when the user declines the
            // confirmation.
            if ((this._activeClusterControl != null)
                && CommonFunctions.RequestUserConfirmation("Text.CalibrationHandleEditor.Menu.RemoveOverlay", "Text.Configmation.OverlayHandle.Remove"))
            {
                this.tableLayoutPanel1.AutoScroll = false;

                // The control is copied to a local because ReleaseHandleControl sets
                // _activeClusterControl to null.
                LertCalibrationHandle controlToDelete = this._activeClusterControl;

                // The index is taken before removal, so the control that came before it can be
                // scrolled into view afterwards.
                int position = this.flowLayoutPanel1.Controls.IndexOf(controlToDelete);

                this.flowLayoutPanel1.Controls.Remove(controlToDelete);

                this.ReleaseHandleControl(controlToDelete);

                // Only handles that implement IFlashSpecificCalibrationHandle are deleted from the
                // model. The control is removed from the panel and the tracking list either way.
                if (controlToDelete.CalibrationHandle is IFlashSpecificCalibrationHandle)
                {
                    IFlashSpecificCalibrationHandle handle = (controlToDelete).CalibrationHandle as IFlashSpecificCalibrationHandle;
                    flashRangeSpecificSettings.DeleteCalibrationHandle(handle);
                }

                if (flashSpecificHandles.Contains(controlToDelete))
                {
                    flashSpecificHandles.Remove(controlToDelete);
                }

                controlToDelete.Dispose();
                this.tableLayoutPanel1.AutoScroll = true;

                // Example: deleting the control at index 3 scrolls to the control now at index 2.
                // Deleting the control at index 0 skips scrolling.
                if (position != 0)
                {
                    Control closestPositionControl = this.flowLayoutPanel1.Controls[position - 1];
                    this.tableLayoutPanel1.ScrollControlIntoView(closestPositionControl);
                }
            }
        }

        /// <summary>
        /// Detaches a handle control from the editor's events before it is disposed, so later
        /// refreshes do not reach a disposed control, and from the menu when it is the active one.
        /// </summary>
        private void ReleaseHandleControl(LertCalibrationHandle control)
        {
            this.HandleDataChanged -= control.UpdateUI;
            this.CalibrationVersionChanged -= control.CalibrationMethodChanged;
            // Disconnect runs while _activeClusterControl still points at this control, because it
            // builds the delegates to remove from that field. Clearing the field first would leave
            // the menu items wired to a disposed control.
            if (this._activeClusterControl == control)
            {
                this.DisconnectFlashRangeSpecificMenuToActiveControl();
                this._activeClusterControl = null;
            }
        }

        /// <summary>
        /// Populate the flash range specific handle controls
        /// </summary>
        private void PopulateFlashRangeSpecificHandles()
        {
            // The method returns early when neither flash-range version is active, and any
            // existing controls stay in place.
            if (!this.calibrationHandles.IsLertVersionActive(LertVersions.V03_Flash_Range_Specific)
            && !this.calibrationHandles.IsLertVersionActive(LertVersions.V04_Flash_Range_Specific_Fixed))
            {
                return;
            }

            // The loop walks backwards so RemoveAt never shifts an entry that has not been visited
            // yet. With 3 controls, indices 2, 1 and 0 are released, disposed and removed in that
            // order.
            for (int i = this.flashSpecificHandles.Count; i > 0; i--)
            {
                this.ReleaseHandleControl(this.flashSpecificHandles[i - 1]);
                this.flashSpecificHandles[i - 1].Dispose();

                this.flashSpecificHandles.RemoveAt(i - 1);
            }

            if (this.flashSpecificHandles.Count == 0)
            {
                // The handles are read from calibrationHandles.LertV4ConfigData rather than from
                // the cached flashRangeSpecificSettings. Entries that are neither cluster nor
                // global handles get no control.
                foreach (ILertCalibrationHandle item in this.calibrationHandles.LertV4ConfigData.CalibrationHandles)
                {
                    if (item is IClusterCalibrationHandle)
                    {
                        this.AddCalibrationHandleControl(FlashRangeSpecificHandleType.Cluster, item);
                    }
                    else if (item is IGlobalCalibrationHandle)
                    {
                        this.AddCalibrationHandleControl(FlashRangeSpecificHandleType.Global, item);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a user control to the flash specific calibration handle area
        /// </summary>
        /// <param name="type">Type of the new insertted calibration handle .cluster or global</param>
        /// <param name="handle">Calibration handle to be added</param>
        private void AddCalibrationHandleControl(FlashRangeSpecificHandleType type, ILertCalibrationHandle handle)
        {
            LertCalibrationHandle userControl = null;

            switch (type)
            {
                case FlashRangeSpecificHandleType.Cluster:
                    userControl = new ClusterLertCalibrationHandle();
                    break;
                case FlashRangeSpecificHandleType.Global:
                    userControl = new GlobalLertCalibrationHandle();
                    break;
            }

            // ReleaseHandleControl removes the CalibrationVersionChanged and HandleDataChanged
            // subscriptions made here. The Enter handler makes the control the target of the
            // per-overlay menu items once it gets focus.
            this.CalibrationVersionChanged += userControl.CalibrationMethodChanged;
            userControl.Enter += OnClusterControlActivated;
            userControl.CalibrationHandle = handle;
            this.HandleDataChanged += userControl.UpdateUI;
            // Each control is tracked both in flashSpecificHandles and in the panel.
            // PopulateFlashRangeSpecificHandles and OnDeleteHandle use the list to find the
            // controls to release.
            this.flashSpecificHandles.Add(userControl);
            this.flowLayoutPanel1.Controls.Add(userControl);
        }

        /// <summary>
        /// If one cluster handle is selected the context menu actions
        /// are assigned to the selcted control. Otherwise the are detached     
        /// </summary>
        /// <param name="sender">Sending object type LertClusterControl</param>
        /// <param name="e">Event arguments</param>
        private void OnClusterControlActivated(object sender, EventArgs e)
        {
            // The old wiring is removed before _activeClusterControl changes, since Disconnect
            // finds the handlers through that field. If the sender is not a LertCalibrationHandle,
            // the field becomes null and no per-overlay menu item stays wired.
            this.DisconnectFlashRangeSpecificMenuToActiveControl();

            this._activeClusterControl = sender as LertCalibrationHandle;

            this.ConnectFlashRangeSpecificMenuToActiveControl();
        }

        /// <summary>
        /// Disconnect actions of context menu to active control
        /// </summary>
        private void DisconnectFlashRangeSpecificMenuToActiveControl()
        {
            // Each delegate built here from the current control equals the one Connect added, so
            // the removal matches.
            if (this._activeClusterControl != null)
            {
                this._menuAddEmuRangeToOverlay.Click -=
                    new EventHandler(this._activeClusterControl.OnAddEmuRange);

                this._menuAddFlashRangeToOverlay.Click -=
                    new EventHandler(this._activeClusterControl.OnAddFlashRange);

                this._menuRemoveRangesFromOverlay.Click -=
                new EventHandler(this._activeClusterControl.OnRemoveEmuAndFlashRange);
            }
        }

        /// <summary>
        /// Connect actions of context menu to active control
        /// </summary>
        private void ConnectFlashRangeSpecificMenuToActiveControl()
        {
            // Only the three per-overlay items follow the active control. The remove-overlay item
            // always calls OnDeleteHandle, which reads the same field.
            if (this._activeClusterControl != null)
            {
                this._menuAddEmuRangeToOverlay.Click +=
                    new EventHandler(this._activeClusterControl.OnAddEmuRange);

                this._menuAddFlashRangeToOverlay.Click +=
                    new EventHandler(this._activeClusterControl.OnAddFlashRange);

                this._menuRemoveRangesFromOverlay.Click +=
                    new EventHandler(this._activeClusterControl.OnRemoveEmuAndFlashRange);
            }
        }

        /// <summary>
        /// Create default calibration handles
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnCreateDefaultHandles(object sender, EventArgs e)
        {
            // Confirmation is asked only when the model's handle count or the flash-range handle
            // list is non-zero. Only a No answer aborts.
            if (this.calibrationHandles.Count > 0 || this.flashRangeSpecificSettings.CalibrationHandles.Count > 0)
            {
                IMessageFormExtended messageForm = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");

                string caption = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandlesEditor.LoadDefaultCalibrationHandles");

                messageForm.Caption = caption;
                messageForm.Title = caption;

                messageForm.Message = ServiceProxy.ResourceService.LoadString("Text.CalibrationHandlesEditor.DiscardCurrentHandles");

                messageForm.Image = ResourceService.LoadBitmap("Image.Dialog.Warning");
                messageForm.Buttons = MessageBoxButtons.YesNo;

                if (messageForm.ShowDialog() == DialogResult.No)
                {
                    return;
                }
            }

            // With V04 active, the model is switched back to V03 before the defaults are loaded.
            if (this.calibrationHandles.IsLertVersionActive(LertVersions.V04_Flash_Range_Specific_Fixed))
            {
                this.calibrationHandles.ActivateLertVersion(LertVersions.V03_Flash_Range_Specific);
            }

            this.flashRangeSpecificSettings.LoadDefaultHandles();
        }

        /// <summary>
        /// Converts the FlashRange specific calibration scheme to a flashrange specific fixed size one
        /// </summary>
        /// <param name="sender">Sender object of convert method</param>
        /// <param name="e">Arguments of type <B>EventArgs</B></param>
        private void OnConvertFlashRangeToFixed(object sender, EventArgs e)
        {
            // The conversion is done entirely by the model; this handler makes no UI change.
            this.calibrationHandles.ConvertFlashRangeSpecificToFixedSize();
        }
        #endregion

        #region menu handlers

        /// <summary>
        /// Activate the given menu and deactivate any other
        /// </summary>
        /// <param name="menuItem">Menu item to be activated</param>
        /// <param name="acivateMenuItem">Activation menu item to be set</param>
        private void ActivateMenu(ToolStripMenuItem menuItem, ToolStripMenuItem acivateMenuItem)
        {
            // The previously active top-level menu loses its highlight colour.
            if (_currentActiveMenu != null)
            {
                _currentActiveMenu.BackColor = SystemColors.Window;
            }
            if (_currentActivationMenu != null)
            {
                // The previous activation item is unchecked, except when switching between the
                // fixed-size and reconfigurable Activate items in either direction, where both
                // stay checked. Example: with _menuActivateFixedSize current and
                // _menuActivateReconfigurableSize new, the first clause is false, so the whole
                // condition is false and the fixed-size item keeps its check.
                if ((_currentActivationMenu != this._menuActivateFixedSize || acivateMenuItem != this._menuActivateReconfigurableSize) &&
                    (_currentActivationMenu != this._menuActivateReconfigurableSize || acivateMenuItem != this._menuActivateFixedSize))
                {
                    _currentActivationMenu.Checked = false;
                }
            }
            _currentActiveMenu = menuItem;
            _currentActivationMenu = acivateMenuItem;

            if (_currentActiveMenu != null)
            {
                _currentActiveMenu.BackColor = SystemColors.GradientActiveCaption;
                // The new top-level menu gets both the highlight colour and a check mark.
                _currentActiveMenu.Checked = true;
            }
            if (_currentActivationMenu != null)
            {
                _currentActivationMenu.Checked = true;
            }
        }

        /// <summary>
        /// Deactivate the given menu
        /// </summary>
        /// <param name="menuItem">Menu item to be deactivated</param>
        /// <param name="acivateMenuItem">Activation menu item to be unset</param>
        private void DeactivateMenu(ToolStripMenuItem menuItem, ToolStripMenuItem acivateMenuItem)
        {
            if (menuItem != null)
            {
                menuItem.BackColor = SystemColors.Window;
            }
            // The tracking fields are cleared only when they point at the items being deactivated.
            // A later ActivateMenu then finds nothing to reset.
            if (menuItem == _currentActiveMenu)
            {
                _currentActiveMenu = null;
            }
            if (acivateMenuItem != null)
            {
                acivateMenuItem.Checked = false;
            }
            if (acivateMenuItem == _currentActivationMenu)
            {
                _currentActivationMenu = null;
            }
        }

        #region information

        /// <summary>
        /// Activates the measurement only version
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnActivateMeasurementOnly(object sender, EventArgs e)
        {
            this._lertVersionsEnablers[LertVersions.None]();
        }
        #endregion

        #region fixed size

        /// <summary>
        /// Activates the fixed size version
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnActivateFixedSize(object sender, EventArgs e)
        {
            // Non-moveable support picks V02_Fixed, otherwise V01_Old, the same choice
            // OnShowFixedSize makes. The item toggles: an active version is deactivated and an
            // inactive one is activated.
            LertVersions fixedsizeVersion =
                this.fixedSizeNonMoveableSupported
                ? LertVersions.V02_Fixed : LertVersions.V01_Old;

            if (this.calibrationHandles.IsLertVersionActive(fixedsizeVersion))
            {
                this._lertVersionsDisablers[fixedsizeVersion]();
            }
            else
            {
                this._lertVersionsEnablers[fixedsizeVersion]();
            }
        }
        #endregion

        #region reconfigurable size

        /// <summary>
        /// Activates the reconfigurable size version
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnActivateReconfigurableSize(object sender, EventArgs e)
        {
            // Same toggle as the fixed-size Activate item, for V02_Reconfig.
            if (this.calibrationHandles.IsLertVersionActive(LertVersions.V02_Reconfig))
            {
                this._lertVersionsDisablers[LertVersions.V02_Reconfig]();
            }
            else
            {
                this._lertVersionsEnablers[LertVersions.V02_Reconfig]();
            }
        }
        #endregion

        #region flash range specific

        /// <summary>
        /// Activates the flash range specific version
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnActivateFlashRangeSpecific(object sender, EventArgs e)
        {
            // This is not a toggle; it always runs an enabler. It picks V04 when the enable-fixed
            // item is checked, which UpdateFlashRangeSpecificMenuItems keeps equal to the model's
            // V04 state.
            LertVersions flashRangeSpecific =
                this._menuEnableFlashRangeSpecificFixed.Checked
                ? LertVersions.V04_Flash_Range_Specific_Fixed
                : LertVersions.V03_Flash_Range_Specific;

            this._lertVersionsEnablers[flashRangeSpecific]();
        }
        #endregion

        #region one page
        /// <summary>
        /// Activates the one page version
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnActivateSinglePage(object sender, EventArgs e)
        {
            // The single-page and ECU-buffered Activate items only ever run an enabler; no
            // disabler is reached from them.
            this._lertVersionsEnablers[LertVersions.V05_SinglePage]();
        }
        #endregion

        #region ecu buffered calibration
        /// <summary>
        /// Activates the ECU buffered calibration version
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnActivateEcuBufferedCalibration(object sender, EventArgs e)
        {
            this._lertVersionsEnablers[LertVersions.LertV06_EcuBufferedCalibration]();
        }
        #endregion

        /// <summary>
        /// Switches between the flash range specific calibration scheme and its fixed size variant
        /// </summary>
        /// <param name="sender">Sender object of convert method</param>
        /// <param name="e">Arguments of type <B>EventArgs</B></param>
        private void OnEnableFlashRangeSpecificFixed(object sender, EventArgs e)
        {
            // This swaps V03 and V04 directly in the model without going through the enablers.
            // _shownLertVersion and the menu highlight stay as they are, and the check mark
            // follows on the next idle pass. When neither version is active, nothing happens.
            if (this.calibrationHandles.IsLertVersionActive(LertVersions.V03_Flash_Range_Specific))
            {
                this.calibrationHandles.ActivateLertVersion(LertVersions.V04_Flash_Range_Specific_Fixed);
            }
            else if (this.calibrationHandles.IsLertVersionActive(LertVersions.V04_Flash_Range_Specific_Fixed))
            {
                this.calibrationHandles.ActivateLertVersion(LertVersions.V03_Flash_Range_Specific);
            }
        }

        #region show

        /// <summary>
        /// Shows the fixed size version
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnShowFixedSize(object sender, EventArgs e)
        {
            // Unlike OnActivateFixedSize, this always runs the enabler, which also activates the
            // version in the model through ActivateLertVersion.
            LertVersions fixedsizeVersion =
               this.fixedSizeNonMoveableSupported
               ? LertVersions.V02_Fixed : LertVersions.V01_Old;

            this._lertVersionsEnablers[fixedsizeVersion]();
        }

        /// <summary>
        /// Shows the reconfigurable size version
        /// </summary>
        /// <param name="sender">Sending control</param>
        /// <param name="e">Event arguments</param>
        private void OnShowReconfigurableSize(object sender, EventArgs e)
        {
            // Like OnShowFixedSize, this both shows V02_Reconfig and activates it in the model.
            this._lertVersionsEnablers[LertVersions.V02_Reconfig]();
        }
        #endregion

        #endregion

        #region component designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the static Application.Idle handler lets the editor be collected and
                // stops OnIdle from running against a disposed control.
                System.Windows.Forms.Application.Idle -= OnIdle;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            GridBaseStyle gridBaseStyle1 = new GridBaseStyle();
            GridBaseStyle gridBaseStyle2 = new GridBaseStyle();
            GridBaseStyle gridBaseStyle3 = new GridBaseStyle();
            GridBaseStyle gridBaseStyle4 = new GridBaseStyle();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.gridControl = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.emulationLable = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this._menuMeasurementOnly = new System.Windows.Forms.ToolStripMenuItem();
            this._menuActivateMeasurementOnly = new System.Windows.Forms.ToolStripMenuItem();
            this._menuFixedSize = new System.Windows.Forms.ToolStripMenuItem();
            this._menuActivateFixedSize = new System.Windows.Forms.ToolStripMenuItem();
            this._menuShowFixedSize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this._menuAddCalibrationHandles = new System.Windows.Forms.ToolStripMenuItem();
            this._menuRemoveCalibrationHandles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this._menuResetSelectedHandles = new System.Windows.Forms.ToolStripMenuItem();
            this._menuResetAllHandles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this._menuAssignHandlesDynamic = new System.Windows.Forms.ToolStripMenuItem();
            this._menuAssignHandlesFixed = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this._menuCreateDefaultHandlesFixed = new System.Windows.Forms.ToolStripMenuItem();
            this._menuReconfigurableSize = new System.Windows.Forms.ToolStripMenuItem();
            this._menuActivateReconfigurableSize = new System.Windows.Forms.ToolStripMenuItem();
            this._menuShowReconfigurableSize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this._menuAddEmuRange = new System.Windows.Forms.ToolStripMenuItem();
            this._menuRemoveSelectedEmuRanges = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this._menuConvertEmuRangesToFixedSizeReconfig = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this._menuCreateDefaultEmuRanges = new System.Windows.Forms.ToolStripMenuItem();
            this._menuFlashRangeSpecific = new System.Windows.Forms.ToolStripMenuItem();
            this._menuActivateFlashRangeSpecific = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this._menuConvertEmuRangesToFixedSizeFlashRange = new System.Windows.Forms.ToolStripMenuItem();
            this._menuEnableFlashRangeSpecificFixed = new System.Windows.Forms.ToolStripMenuItem();
            this._menuConfigureFlashRangeSpecificFixed = new System.Windows.Forms.ToolStripMenuItem();
            this._menuAssignFixedFlashRangeHandles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this._menuAddFixedFlashRangeHandles = new System.Windows.Forms.ToolStripMenuItem();
            this._menuRemoveSelectedFixedFlashRangeHandles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this._menuResetSelectedFixedFlashRangeHandles = new System.Windows.Forms.ToolStripMenuItem();
            this._menuResetAllFixedFlashRangeHandles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this._menuAddClusterOverlay = new System.Windows.Forms.ToolStripMenuItem();
            this._menuAddGlobalOverlay = new System.Windows.Forms.ToolStripMenuItem();
            this._menuRemoveOverlay = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this._menuAddEmuRangeToOverlay = new System.Windows.Forms.ToolStripMenuItem();
            this._menuAddFlashRangeToOverlay = new System.Windows.Forms.ToolStripMenuItem();
            this._menuRemoveRangesFromOverlay = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this._menuCreateDefaultHandlesFlashRange = new System.Windows.Forms.ToolStripMenuItem();
            this._menuSinglePage = new System.Windows.Forms.ToolStripMenuItem();
            this._menuActivateSinglePage = new System.Windows.Forms.ToolStripMenuItem();
            this._menuEcuBufferedCalibration = new System.Windows.Forms.ToolStripMenuItem();
            this._menuActivateEcuBufferedCalibration = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 24);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(862, 184);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.gridControl);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 35);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(738, 45);
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // gridControl
            // 
            this.gridControl.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row;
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
            gridBaseStyle2.StyleInfo.Font.Bold = false;
            gridBaseStyle2.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle2.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            gridBaseStyle3.Name = "Row Header";
            gridBaseStyle3.StyleInfo.BaseStyle = "Header";
            gridBaseStyle3.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle3.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle3.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle3.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle3.StyleInfo.Font.Bold = false;
            gridBaseStyle3.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle3.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle3.StyleInfo.WrapText = false;
            gridBaseStyle4.Name = "Column Header";
            gridBaseStyle4.StyleInfo.BaseStyle = "Header";
            gridBaseStyle4.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Font.Bold = false;
            gridBaseStyle4.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            gridBaseStyle4.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle4.StyleInfo.WrapText = false;
            this.gridControl.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
            this.gridControl.ColCount = 5;
            this.gridControl.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(1, 100),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(2, 150),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(3, 100),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(4, 100),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(5, 75),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(6, 100),
            new Syncfusion.Windows.Forms.Grid.GridColWidth(7, 150)});
            this.gridControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridControl.Location = new System.Drawing.Point(3, 3);
            this.gridControl.Name = "gridControl";
            this.gridControl.NumberedColHeaders = false;
            this.gridControl.NumberedRowHeaders = false;
            this.gridControl.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridControl.RowCount = 1;
            this.gridControl.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
            this.gridControl.SerializeCellsBehavior = Syncfusion.Windows.Forms.Grid.GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
            this.gridControl.Size = new System.Drawing.Size(732, 39);
            this.gridControl.SmartSizeBox = false;
            this.gridControl.TabIndex = 1;
            this.gridControl.Text = "gridControl1";
            this.gridControl.ThemesEnabled = true;
            this.gridControl.VScrollBehavior = ((Syncfusion.Windows.Forms.Grid.GridScrollbarMode)((Syncfusion.Windows.Forms.Grid.GridScrollbarMode.Automatic | Syncfusion.Windows.Forms.Grid.GridScrollbarMode.Disabled)));
            this.gridControl.CurrentCellChanged += new System.EventHandler(this.OnCurrentCellChanged);
            this.gridControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(856, 26);
            this.panel1.TabIndex = 4;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.emulationLable, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(856, 25);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // emulationLable
            // 
            this.emulationLable.AutoSize = true;
            this.emulationLable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.emulationLable.Location = new System.Drawing.Point(3, 0);
            this.emulationLable.Name = "emulationLable";
            this.emulationLable.Size = new System.Drawing.Size(850, 25);
            this.emulationLable.TabIndex = 3;
            this.emulationLable.Text = "label2";
            this.emulationLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuMeasurementOnly,
            this._menuFixedSize,
            this._menuReconfigurableSize,
            this._menuFlashRangeSpecific,
            this._menuSinglePage,
            this._menuEcuBufferedCalibration});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(862, 24);
            this.menuStrip1.TabIndex = 5;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // _menuMeasurementOnly
            // 
            this._menuMeasurementOnly.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuActivateMeasurementOnly});
            this._menuMeasurementOnly.Name = "_menuMeasurementOnly";
            this._menuMeasurementOnly.Size = new System.Drawing.Size(117, 20);
            this._menuMeasurementOnly.Text = "measurementOnly";
            // 
            // _menuActivateMeasurementOnly
            // 
            this._menuActivateMeasurementOnly.Name = "_menuActivateMeasurementOnly";
            this._menuActivateMeasurementOnly.Size = new System.Drawing.Size(117, 22);
            this._menuActivateMeasurementOnly.Text = "Activate";
            this._menuActivateMeasurementOnly.Click += new System.EventHandler(this.OnActivateMeasurementOnly);
            // 
            // _menuFixedSize
            // 
            this._menuFixedSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuActivateFixedSize,
            this._menuShowFixedSize,
            this.toolStripMenuItem4,
            this._menuAddCalibrationHandles,
            this._menuRemoveCalibrationHandles,
            this.toolStripMenuItem5,
            this._menuResetSelectedHandles,
            this._menuResetAllHandles,
            this.toolStripMenuItem6,
            this._menuAssignHandlesDynamic,
            this._menuAssignHandlesFixed,
            this.toolStripMenuItem11,
            this._menuCreateDefaultHandlesFixed});
            this._menuFixedSize.Name = "_menuFixedSize";
            this._menuFixedSize.Size = new System.Drawing.Size(64, 20);
            this._menuFixedSize.Text = "fixedSize";
            // 
            // _menuActivateFixedSize
            // 
            this._menuActivateFixedSize.Name = "_menuActivateFixedSize";
            this._menuActivateFixedSize.Size = new System.Drawing.Size(245, 22);
            this._menuActivateFixedSize.Text = "Activate";
            this._menuActivateFixedSize.Click += new System.EventHandler(this.OnActivateFixedSize);
            // 
            // _menuShowFixedSize
            // 
            this._menuShowFixedSize.Name = "_menuShowFixedSize";
            this._menuShowFixedSize.Size = new System.Drawing.Size(245, 22);
            this._menuShowFixedSize.Text = "show";
            this._menuShowFixedSize.Click += new System.EventHandler(this.OnShowFixedSize);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(242, 6);
            // 
            // _menuAddCalibrationHandles
            // 
            this._menuAddCalibrationHandles.Name = "_menuAddCalibrationHandles";
            this._menuAddCalibrationHandles.Size = new System.Drawing.Size(245, 22);
            this._menuAddCalibrationHandles.Text = "addCalibrationHandles";
            // 
            // _menuRemoveCalibrationHandles
            // 
            this._menuRemoveCalibrationHandles.Name = "_menuRemoveCalibrationHandles";
            this._menuRemoveCalibrationHandles.Size = new System.Drawing.Size(245, 22);
            this._menuRemoveCalibrationHandles.Text = "removeCalibrationHandles";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(242, 6);
            // 
            // _menuResetSelectedHandles
            // 
            this._menuResetSelectedHandles.Name = "_menuResetSelectedHandles";
            this._menuResetSelectedHandles.Size = new System.Drawing.Size(245, 22);
            this._menuResetSelectedHandles.Text = "resetSelectedHandles";
            // 
            // _menuResetAllHandles
            // 
            this._menuResetAllHandles.Name = "_menuResetAllHandles";
            this._menuResetAllHandles.Size = new System.Drawing.Size(245, 22);
            this._menuResetAllHandles.Text = "resetAllHandles";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(242, 6);
            // 
            // _menuAssignHandlesDynamic
            // 
            this._menuAssignHandlesDynamic.Name = "_menuAssignHandlesDynamic";
            this._menuAssignHandlesDynamic.Size = new System.Drawing.Size(245, 22);
            this._menuAssignHandlesDynamic.Text = "assignHandlesDynamic";
            // 
            // _menuAssignHandlesFixed
            // 
            this._menuAssignHandlesFixed.Name = "_menuAssignHandlesFixed";
            this._menuAssignHandlesFixed.Size = new System.Drawing.Size(245, 22);
            this._menuAssignHandlesFixed.Text = "assignHandlesFixed";
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(242, 6);
            // 
            // _menuCreateDefaultHandlesFixed
            // 
            this._menuCreateDefaultHandlesFixed.Name = "_menuCreateDefaultHandlesFixed";
            this._menuCreateDefaultHandlesFixed.Size = new System.Drawing.Size(245, 22);
            this._menuCreateDefaultHandlesFixed.Text = "createDefaultCalibrationHandles";
            // 
            // _menuReconfigurableSize
            // 
            this._menuReconfigurableSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuActivateReconfigurableSize,
            this._menuShowReconfigurableSize,
            this.toolStripMenuItem3,
            this._menuAddEmuRange,
            this._menuRemoveSelectedEmuRanges,
            this.toolStripMenuItem1,
            this._menuConvertEmuRangesToFixedSizeReconfig,
            this.toolStripMenuItem2,
            this._menuCreateDefaultEmuRanges});
            this._menuReconfigurableSize.Name = "_menuReconfigurableSize";
            this._menuReconfigurableSize.Size = new System.Drawing.Size(116, 20);
            this._menuReconfigurableSize.Text = "reconfigurableSize";
            // 
            // _menuActivateReconfigurableSize
            // 
            this._menuActivateReconfigurableSize.Name = "_menuActivateReconfigurableSize";
            this._menuActivateReconfigurableSize.Size = new System.Drawing.Size(236, 22);
            this._menuActivateReconfigurableSize.Text = "Activate";
            this._menuActivateReconfigurableSize.Click += new System.EventHandler(this.OnActivateReconfigurableSize);
            // 
            // _menuShowReconfigurableSize
            // 
            this._menuShowReconfigurableSize.Name = "_menuShowReconfigurableSize";
            this._menuShowReconfigurableSize.Size = new System.Drawing.Size(236, 22);
            this._menuShowReconfigurableSize.Text = "show";
            this._menuShowReconfigurableSize.Click += new System.EventHandler(this.OnShowReconfigurableSize);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(233, 6);
            // 
            // _menuAddEmuRange
            // 
            this._menuAddEmuRange.Name = "_menuAddEmuRange";
            this._menuAddEmuRange.Size = new System.Drawing.Size(236, 22);
            this._menuAddEmuRange.Text = "addEmuRange";
            // 
            // _menuRemoveSelectedEmuRanges
            // 
            this._menuRemoveSelectedEmuRanges.Name = "_menuRemoveSelectedEmuRanges";
            this._menuRemoveSelectedEmuRanges.Size = new System.Drawing.Size(236, 22);
            this._menuRemoveSelectedEmuRanges.Text = "removeSelectedEmuRanges";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(233, 6);
            // 
            // _menuConvertEmuRangesToFixedSizeReconfig
            // 
            this._menuConvertEmuRangesToFixedSizeReconfig.Name = "_menuConvertEmuRangesToFixedSizeReconfig";
            this._menuConvertEmuRangesToFixedSizeReconfig.Size = new System.Drawing.Size(236, 22);
            this._menuConvertEmuRangesToFixedSizeReconfig.Text = "convertEmuRangesToFixedSize";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(233, 6);
            // 
            // _menuCreateDefaultEmuRanges
            // 
            this._menuCreateDefaultEmuRanges.Name = "_menuCreateDefaultEmuRanges";
            this._menuCreateDefaultEmuRanges.Size = new System.Drawing.Size(236, 22);
            this._menuCreateDefaultEmuRanges.Text = "createDefaultEmuRanges";
            // 
            // _menuFlashRangeSpecific
            // 
            this._menuFlashRangeSpecific.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuActivateFlashRangeSpecific,
            this.toolStripMenuItem7,
            this._menuConvertEmuRangesToFixedSizeFlashRange,
            this._menuEnableFlashRangeSpecificFixed,
            this._menuConfigureFlashRangeSpecificFixed,
            this.toolStripMenuItem8,
            this._menuAddClusterOverlay,
            this._menuAddGlobalOverlay,
            this._menuRemoveOverlay,
            this.toolStripMenuItem9,
            this._menuAddEmuRangeToOverlay,
            this._menuAddFlashRangeToOverlay,
            this._menuRemoveRangesFromOverlay,
            this.toolStripMenuItem10,
            this._menuCreateDefaultHandlesFlashRange});
            this._menuFlashRangeSpecific.Name = "_menuFlashRangeSpecific";
            this._menuFlashRangeSpecific.Size = new System.Drawing.Size(118, 20);
            this._menuFlashRangeSpecific.Text = "flashRangeSpecific";
            // 
            // _menuActivateFlashRangeSpecific
            // 
            this._menuActivateFlashRangeSpecific.Name = "_menuActivateFlashRangeSpecific";
            this._menuActivateFlashRangeSpecific.Size = new System.Drawing.Size(253, 22);
            this._menuActivateFlashRangeSpecific.Text = "Activate";
            this._menuActivateFlashRangeSpecific.Click += new System.EventHandler(this.OnActivateFlashRangeSpecific);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(250, 6);
            // 
            // _menuConvertEmuRangesToFixedSizeFlashRange
            // 
            this._menuConvertEmuRangesToFixedSizeFlashRange.Name = "_menuConvertEmuRangesToFixedSizeFlashRange";
            this._menuConvertEmuRangesToFixedSizeFlashRange.Size = new System.Drawing.Size(253, 22);
            this._menuConvertEmuRangesToFixedSizeFlashRange.Text = "convertEmuRangesToFixedSize";
            this._menuConvertEmuRangesToFixedSizeFlashRange.Click += new System.EventHandler(this.OnConvertFlashRangeToFixed);
            // 
            // _menuEnableFlashRangeSpecificFixed
            // 
            this._menuEnableFlashRangeSpecificFixed.Name = "_menuEnableFlashRangeSpecificFixed";
            this._menuEnableFlashRangeSpecificFixed.Size = new System.Drawing.Size(253, 22);
            this._menuEnableFlashRangeSpecificFixed.Text = "enableFlashRangeSpecificFixed";
            this._menuEnableFlashRangeSpecificFixed.Click += new System.EventHandler(this.OnEnableFlashRangeSpecificFixed);
            // 
            // _menuConfigureFlashRangeSpecificFixed
            // 
            this._menuConfigureFlashRangeSpecificFixed.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuAssignFixedFlashRangeHandles,
            this.toolStripMenuItem12,
            this._menuAddFixedFlashRangeHandles,
            this._menuRemoveSelectedFixedFlashRangeHandles,
            this.toolStripMenuItem13,
            this._menuResetSelectedFixedFlashRangeHandles,
            this._menuResetAllFixedFlashRangeHandles});
            this._menuConfigureFlashRangeSpecificFixed.Name = "_menuConfigureFlashRangeSpecificFixed";
            this._menuConfigureFlashRangeSpecificFixed.Size = new System.Drawing.Size(253, 22);
            this._menuConfigureFlashRangeSpecificFixed.Text = "configureFlashRangeSpecificFixed";
            // 
            // _menuAssignFixedFlashRangeHandles
            // 
            this._menuAssignFixedFlashRangeHandles.Name = "_menuAssignFixedFlashRangeHandles";
            this._menuAssignFixedFlashRangeHandles.Size = new System.Drawing.Size(288, 22);
            this._menuAssignFixedFlashRangeHandles.Text = "assignFixedFlashRangeHandles";
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(285, 6);
            // 
            // _menuAddFixedFlashRangeHandles
            // 
            this._menuAddFixedFlashRangeHandles.Name = "_menuAddFixedFlashRangeHandles";
            this._menuAddFixedFlashRangeHandles.Size = new System.Drawing.Size(288, 22);
            this._menuAddFixedFlashRangeHandles.Text = "addFixedFlashRangeHandles";
            // 
            // _menuRemoveSelectedFixedFlashRangeHandles
            // 
            this._menuRemoveSelectedFixedFlashRangeHandles.Name = "_menuRemoveSelectedFixedFlashRangeHandles";
            this._menuRemoveSelectedFixedFlashRangeHandles.Size = new System.Drawing.Size(288, 22);
            this._menuRemoveSelectedFixedFlashRangeHandles.Text = "removeSelectedFixedFlashRangeHandles";
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(285, 6);
            // 
            // _menuResetSelectedFixedFlashRangeHandles
            // 
            this._menuResetSelectedFixedFlashRangeHandles.Name = "_menuResetSelectedFixedFlashRangeHandles";
            this._menuResetSelectedFixedFlashRangeHandles.Size = new System.Drawing.Size(288, 22);
            this._menuResetSelectedFixedFlashRangeHandles.Text = "resetSelectedFixedFlashRangeHandles";
            // 
            // _menuResetAllFixedFlashRangeHandles
            // 
            this._menuResetAllFixedFlashRangeHandles.Name = "_menuResetAllFixedFlashRangeHandles";
            this._menuResetAllFixedFlashRangeHandles.Size = new System.Drawing.Size(288, 22);
            this._menuResetAllFixedFlashRangeHandles.Text = "resetAllFixedFlashRangeHandles";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(250, 6);
            // 
            // _menuAddClusterOverlay
            // 
            this._menuAddClusterOverlay.Name = "_menuAddClusterOverlay";
            this._menuAddClusterOverlay.Size = new System.Drawing.Size(253, 22);
            this._menuAddClusterOverlay.Text = "addClusterOverlay";
            this._menuAddClusterOverlay.Click += new System.EventHandler(this.OnAddNewClusterHandle);
            // 
            // _menuAddGlobalOverlay
            // 
            this._menuAddGlobalOverlay.Name = "_menuAddGlobalOverlay";
            this._menuAddGlobalOverlay.Size = new System.Drawing.Size(253, 22);
            this._menuAddGlobalOverlay.Text = "addGlobalOverlay";
            this._menuAddGlobalOverlay.Click += new System.EventHandler(this.OnAddNewGlobalHandle);
            // 
            // _menuRemoveOverlay
            // 
            this._menuRemoveOverlay.Name = "_menuRemoveOverlay";
            this._menuRemoveOverlay.Size = new System.Drawing.Size(253, 22);
            this._menuRemoveOverlay.Text = "removeOverlay";
            this._menuRemoveOverlay.Click += new System.EventHandler(this.OnDeleteHandle);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(250, 6);
            // 
            // _menuAddEmuRangeToOverlay
            // 
            this._menuAddEmuRangeToOverlay.Name = "_menuAddEmuRangeToOverlay";
            this._menuAddEmuRangeToOverlay.Size = new System.Drawing.Size(253, 22);
            this._menuAddEmuRangeToOverlay.Text = "addEmuRangeToOverlay";
            // 
            // _menuAddFlashRangeToOverlay
            // 
            this._menuAddFlashRangeToOverlay.Name = "_menuAddFlashRangeToOverlay";
            this._menuAddFlashRangeToOverlay.Size = new System.Drawing.Size(253, 22);
            this._menuAddFlashRangeToOverlay.Text = "addFlashRangeToOverlay";
            // 
            // _menuRemoveRangesFromOverlay
            // 
            this._menuRemoveRangesFromOverlay.Name = "_menuRemoveRangesFromOverlay";
            this._menuRemoveRangesFromOverlay.Size = new System.Drawing.Size(253, 22);
            this._menuRemoveRangesFromOverlay.Text = "removeRanges";
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(250, 6);
            // 
            // _menuCreateDefaultHandlesFlashRange
            // 
            this._menuCreateDefaultHandlesFlashRange.Name = "_menuCreateDefaultHandlesFlashRange";
            this._menuCreateDefaultHandlesFlashRange.Size = new System.Drawing.Size(253, 22);
            this._menuCreateDefaultHandlesFlashRange.Text = "createDefaultCalibrationHandles";
            this._menuCreateDefaultHandlesFlashRange.Click += new System.EventHandler(this.OnCreateDefaultHandles);
            // 
            // _menuSinglePage
            // 
            this._menuSinglePage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuActivateSinglePage});
            this._menuSinglePage.Name = "_menuSinglePage";
            this._menuSinglePage.Size = new System.Drawing.Size(76, 20);
            this._menuSinglePage.Text = "singlePage";
            // 
            // _menuActivateSinglePage
            // 
            this._menuActivateSinglePage.Name = "_menuActivateSinglePage";
            this._menuActivateSinglePage.Size = new System.Drawing.Size(180, 22);
            this._menuActivateSinglePage.Text = "activateSinglePage";
            this._menuActivateSinglePage.Click += new System.EventHandler(this.OnActivateSinglePage);
            // 
            // _menuEcuBufferedCalibration
            // 
            this._menuEcuBufferedCalibration.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuActivateEcuBufferedCalibration});
            this._menuEcuBufferedCalibration.Name = "_menuEcuBufferedCalibration";
            this._menuEcuBufferedCalibration.Size = new System.Drawing.Size(141, 20);
            this._menuEcuBufferedCalibration.Text = "ecuBufferedCalibration";
            // 
            // _menuActivateEcuBufferedCalibration
            // 
            this._menuActivateEcuBufferedCalibration.Name = "_menuActivateEcuBufferedCalibration";
            this._menuActivateEcuBufferedCalibration.Size = new System.Drawing.Size(237, 22);
            this._menuActivateEcuBufferedCalibration.Text = "activateEcuBufferedCalibration";
            this._menuActivateEcuBufferedCalibration.Click += new System.EventHandler(this.OnActivateEcuBufferedCalibration);
            // 
            // LertSettingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "LertSettingsEditor";
            this.Size = new System.Drawing.Size(862, 208);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        #region members
        /// <summary>
        /// Online help id
        /// </summary>
        private const string OnlineHelpId = "MemoryLayoutEditor";

        /// <summary>
        /// The source of every model reference below; it is only changed through the Configuration
        /// property.
        /// </summary>
        private IConfiguration configuration;
        private ICalibrationHandles calibrationHandles;
        private ILertV3ConfigData lertV3Settings;
        /// <summary>
        /// Created by the field initializer, before the constructor body runs, so InitializeCustom
        /// and InitializeReconfigurableSizeMenu can wire it. It lives as long as the editor, unlike
        /// the flash-range controls.
        /// </summary>
        private LertCalibrationHandle lertv3Handle = new LertV3CalibrationHandle();
        private IFlashRangeSpecificEmuConfigData flashRangeSpecificSettings;
        /// <summary>
        /// Flash-range controls currently in flowLayoutPanel1, in the order they were added. They
        /// are kept apart from the panel's Controls, which also holds the grid, staticHandleEditor
        /// and lertv3Handle.
        /// </summary>
        private List<LertCalibrationHandle> flashSpecificHandles = new List<LertCalibrationHandle>();
        private Boolean flashRangeSpecificSupported;
        /// <summary>
        /// Set by UpdateLertVersionSelection from the MCU overlay settings. It decides between
        /// V02_Fixed and V01_Old in the fixed-size Activate and Show handlers.
        /// </summary>
        private Boolean fixedSizeNonMoveableSupported;
        private Boolean reconfigurableSupported;
        /// <summary>
        /// The version currently displayed, set by ActivateLertVersion. It can differ from the
        /// model's active versions until RefreshUi reconciles them, and it starts as None.
        /// </summary>
        private LertVersions _shownLertVersion = LertVersions.None;

        /// <summary>
        /// Stores the selected action menu of version
        /// </summary>
        private ToolStripMenuItem _currentActiveMenu = null;

        /// <summary>
        /// Stores the selected activation menu of version
        /// </summary>
        private ToolStripMenuItem _currentActivationMenu = null;

        /// <summary>
        /// lert version enabler actions
        /// </summary>
        private Dictionary<LertVersions, Action> _lertVersionsEnablers;

        /// <summary>
        /// lert version disabler actions
        /// </summary>
        private Dictionary<LertVersions, Action> _lertVersionsDisablers;

        /// <summary>
        /// Stores the selection cluster control in flash specific edit mode
        /// </summary>
        private LertCalibrationHandle _activeClusterControl = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Declared with the designer fields but created in InitializeCustom.
        /// </summary>
        private CalibrationHandleEditor staticHandleEditor;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Syncfusion.Windows.Forms.Grid.GridControl gridControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem _menuMeasurementOnly;
        private System.Windows.Forms.ToolStripMenuItem _menuActivateMeasurementOnly;
        private System.Windows.Forms.ToolStripMenuItem _menuFixedSize;
        private System.Windows.Forms.ToolStripMenuItem _menuActivateFixedSize;
        private System.Windows.Forms.ToolStripMenuItem _menuReconfigurableSize;
        private System.Windows.Forms.ToolStripMenuItem _menuActivateReconfigurableSize;
        private System.Windows.Forms.ToolStripMenuItem _menuFlashRangeSpecific;
        private System.Windows.Forms.ToolStripMenuItem _menuActivateFlashRangeSpecific;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem _menuAddCalibrationHandles;
        private System.Windows.Forms.ToolStripMenuItem _menuRemoveCalibrationHandles;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem _menuResetSelectedHandles;
        private System.Windows.Forms.ToolStripMenuItem _menuResetAllHandles;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem _menuAssignHandlesDynamic;
        private System.Windows.Forms.ToolStripMenuItem _menuAssignHandlesFixed;
        private System.Windows.Forms.ToolStripMenuItem _menuCreateDefaultHandlesFixed;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem _menuAddEmuRange;
        private System.Windows.Forms.ToolStripMenuItem _menuRemoveSelectedEmuRanges;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem _menuConvertEmuRangesToFixedSizeReconfig;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem _menuCreateDefaultEmuRanges;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem _menuConvertEmuRangesToFixedSizeFlashRange;
        private System.Windows.Forms.ToolStripMenuItem _menuEnableFlashRangeSpecificFixed;
        private System.Windows.Forms.ToolStripMenuItem _menuConfigureFlashRangeSpecificFixed;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem _menuAddClusterOverlay;
        private System.Windows.Forms.ToolStripMenuItem _menuAddGlobalOverlay;
        private System.Windows.Forms.ToolStripMenuItem _menuRemoveOverlay;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem _menuAddEmuRangeToOverlay;
        private System.Windows.Forms.ToolStripMenuItem _menuAddFlashRangeToOverlay;
        private System.Windows.Forms.ToolStripMenuItem _menuRemoveRangesFromOverlay;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem _menuCreateDefaultHandlesFlashRange;
        private System.Windows.Forms.ToolStripMenuItem _menuSinglePage;
        private System.Windows.Forms.ToolStripMenuItem _menuActivateSinglePage;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem _menuAssignFixedFlashRangeHandles;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem _menuAddFixedFlashRangeHandles;
        private System.Windows.Forms.ToolStripMenuItem _menuRemoveSelectedFixedFlashRangeHandles;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem _menuResetSelectedFixedFlashRangeHandles;
        private System.Windows.Forms.ToolStripMenuItem _menuResetAllFixedFlashRangeHandles;
        private System.Windows.Forms.Label emulationLable;
        private System.Windows.Forms.ToolStripMenuItem _menuShowFixedSize;
        private System.Windows.Forms.ToolStripMenuItem _menuShowReconfigurableSize;
        private System.Windows.Forms.ToolStripMenuItem _menuEcuBufferedCalibration;
        private System.Windows.Forms.ToolStripMenuItem _menuActivateEcuBufferedCalibration;
        #endregion

        #region events

        /// <summary>
        /// Event definition CalibrationVersionChanged
        /// </summary>
        public event Action<LertVersions> CalibrationVersionChanged;

        /// <summary>
        /// Event definition HandleDataChanged
        /// </summary>
        public event Action HandleDataChanged;
        #endregion
    }
}
