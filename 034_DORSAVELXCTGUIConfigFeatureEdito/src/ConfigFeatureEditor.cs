/*
 * A WinForms user control that lists the features of one configuration in a three-column
 * Syncfusion grid (state icon, name, value) and lets the user edit values in combo box or text
 * cells. Setting Configuration subscribes to its lifecycle and feature events and builds the view,
 * and most of those events end in UpdateUi, which refills the comparison combo box and then
 * rebuilds the grid. When another exchangeable configuration or device hardware configuration is
 * picked for comparison, each feature whose displayed value differs gets an extra read-only row
 * beneath it. Edits are written back with SetFeatureValue and followed by a plausibility check and
 * a refresh of the state icons. The shared map from grid row to feature must be rebuilt by
 * UpdateGrid before any cell edit can be resolved to a feature.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.interfaces;
using FunctionLibrary;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using IConfigFeature = DORSAVEL.XCT.BLC.Model.IConfigFeature;
using Control = System.Windows.Forms.Control;

namespace DORSAVEL.XCT.GUI.ConfigFeatureEditor
{
    /// <summary>
    /// Implements IConfigFeatureEditor; GetControl hands the host this control itself, so the host
    /// embeds the same instance it configures.
    /// </summary>
    public class ConfigFeatureEditor : UserControl, IConfigFeatureEditor
    {
        /// <summary>
        /// Raised from OnComparisonSelectedValueChanged after the compared configuration has been
        /// switched and the grid rebuilt, except while blockEvents is set during the drop-down
        /// refresh of the combo box.
        /// </summary>
        public event EventHandler OnComparedConfigurationChanged;

        public event EventHandler OnConfigurationChanged;

        private const string OnlineHelpId = "XETKHardwareConfigurationParameters";
        /// <summary>
        /// Name text colours: logical features are drawn blue only when the grid mixes logical and
        /// physical features; otherwise every name stays black.
        /// </summary>
        private static readonly Color FeatureTextColor = Color.Black;
        private static readonly Color LogicalFeatureTextColor = Color.Blue;
        /// <summary>
        /// Grid column indices used for every cell access: column 1 holds the state icon, column 2
        /// the feature name and column 3 the editable value; they match ColCount = 3 set in
        /// InitializeComponent.
        /// </summary>
        private const int c_iErrorCol = 1;
        private const int c_iFeatureNameCol = 2;
        private const int c_iFeatureValueCol = 3;
        /// <summary>
        /// Fixed pixel width of the icon column; gridControl1_Resize subtracts it before splitting
        /// the remaining width between name and value.
        /// </summary>
        private const int c_iErrorColWidth = 21;

        /// <summary>
        /// Starts true and is only set to false, in UpdateEnableFeatureDisplay, when some feature
        /// reports Enabled = false; nothing in this class sets it back to true. While it is true,
        /// UpdateSingleFeatureStateDisplay skips the enable check entirely.
        /// </summary>
        private bool all_cfg_feat_enabled = true;
        /// <summary>
        /// State icons loaded once in InitializeCustom and shared by all rows; they stay null if
        /// loading throws, in which case icons are simply not drawn.
        /// </summary>
        private Image m_pInconsistentFeatureImage = null;
        private Image m_pA2lInvalidFeatureImage = null;
        private Image m_featureErrorImage = null;
        private Image m_exclamationImage = null;
        /// <summary>
        /// Feature passed to the last UpdateConfigFeaturePlausibility call (null after a full
        /// check); an invalid feature equal to it is shown with a pink icon cell and no tooltip
        /// instead of the valid-value message.
        /// </summary>
        private IConfigFeature m_lastEditedConfigFeature = null;
        private Image m_pInfinityImage = null;
        /// <summary>
        /// Maps each adjustable grid row index to its model feature; compared-value rows are not
        /// entered, so lookups by the current row only succeed on rows that show an editable value.
        /// Cleared and refilled on every UpdateGrid.
        /// </summary>
        private Dictionary<int, IConfigFeature> m_pRowsConfigFeatures = null;
        private IConfiguration m_pConfiguration = null;
        private IConfigFeatures m_pConfigFeatures = null;
        private IConfiguration m_pComparedConfiguration = null;
        /// <summary>
        /// Kept so the same handler can be detached from the previous compared configuration when
        /// the comparison selection changes.
        /// </summary>
        private ModificationEventHandler OnModifyComparedConfigEventHandler = null;
        /// <summary>
        /// Set only while comboBox1_DropDown refreshes the list, so selection changes caused by
        /// that refresh do not raise OnComparedConfigurationChanged.
        /// </summary>
        private bool blockEvents = false;

        private System.ComponentModel.IContainer components;
        private GridControl gridControl1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox _cbComparison;
        private System.Windows.Forms.Label labelShowDifferences;
        private System.Windows.Forms.Button defaultButton;
        private System.Windows.Forms.ToolTip toolTipManager;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label _lConfigFeatureHint;

        /// <summary>
        /// InitializeComponent must run first because InitializeCustom sets texts and sizes on the
        /// designer-created controls.
        /// </summary>
        public ConfigFeatureEditor()
        {
            InitializeComponent();
            InitializeCustom();

            OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);
        }

        /// <summary>
        /// Localises the header label and button, widens the button to fit its text, subscribes to
        /// workspace events and loads the state images; any exception here is logged and the
        /// control stays usable with whatever was loaded.
        /// </summary>
        private void InitializeCustom()
        {
            labelShowDifferences.Text = LoadString("Text.ConfigFeatureEditor.ShowDifferences");

            defaultButton.Text = LoadString("Text.ConfigFeatureEditor.SetToDefault");
            toolTipManager.SetToolTip(defaultButton, defaultButton.Text);

            // The button grows leftwards so its right edge stays put: with Width 84 and a measured
            // text width of 90 plus 10 padding, Width becomes 100 and Left moves 16 pixels to the
            // left.
            using (Graphics graphicsObject = CreateGraphics())
            {
                float resizedButtonWidth = graphicsObject.MeasureString(defaultButton.Text, defaultButton.Font).Width + 10.0f;
                if (defaultButton.Width < resizedButtonWidth)
                {
                    int buttonLeftPositionMovedByRizedToEnabledSuffix = defaultButton.Left - (int)(resizedButtonWidth - defaultButton.Width);
                    defaultButton.Width = (int)resizedButtonWidth;
                    defaultButton.Left = buttonLeftPositionMovedByRizedToEnabledSuffix;
                }
            }

            try
            {
                WorkspaceProxy.Workspace.OnChangeConfigListEventHandler += ConfigListChanged;
                WorkspaceProxy.Workspace.UserModeChanged += UserModeChanged;

                // The error icon is loaded as an Icon and converted to a 16x16 bitmap so it can be
                // used as a cell background image like the other bitmaps.
                m_pInconsistentFeatureImage = new Icon(ServiceProxy.ResourceService.LoadIcon("Icon.ConfigFeature.FeatureError"), 16, 16).ToBitmap();
                m_pA2lInvalidFeatureImage = ServiceProxy.ResourceService.LoadBitmap("Image.ConfigFeature.A2LInvalid");
                m_featureErrorImage = ServiceProxy.ResourceService.LoadBitmap("Image.ConfigFeature.Error");
                m_pInfinityImage = ServiceProxy.ResourceService.LoadBitmap("Image.ConfigFeature.Infinity");
                m_exclamationImage = ServiceProxy.ResourceService.LoadBitmap("Image.ConfigFeature.Inactive");
                m_pRowsConfigFeatures = new Dictionary<int, IConfigFeature>();
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        public Control GetControl()
        {
            return this;
        }

        /// <summary>
        /// Setting a non-null configuration subscribes to its create, load, download, upload and
        /// activation events and to its feature collection, then rebuilds the combo box and grid;
        /// setting null only clears the field and leaves the grid as it was.
        /// </summary>
        public IConfiguration Configuration
        {
            get
            {
                return m_pConfiguration;
            }

            set
            {
                m_pConfiguration = value;

                if (m_pConfiguration != null)
                {
                    m_pConfiguration.AfterCreateConfigEventHandler += AfterCreateConfig;
                    m_pConfiguration.AfterLoadConfigEventHandler += AfterLoadConfig;
                    m_pConfiguration.AfterDownloadConfigEventHandler += AfterDownloadConfig;
                    m_pConfiguration.AfterUploadConfigEventHandler += AfterUploadConfig;
                    m_pConfiguration.OnActivatedEventHandler += AfterConfigActivated;
                    // The feature collection is cached here and used by UpdateGrid for
                    // logical/physical detection and per-key lookups.
                    m_pConfigFeatures = m_pConfiguration.ConfigData.ConfigFeatures;

                    if (m_pConfigFeatures != null)
                    {
                        m_pConfigFeatures.AfterPopulated += AfterConfigPopulated;
                        m_pConfigFeatures.AfterValueChanged += onConfigFeaturesChanged;
                    }

                    UpdateUi();
                }
            }
        }

        /// <summary>
        /// Read-only; it is changed only through the comparison combo box.
        /// </summary>
        public IConfiguration ComparedConfiguration
        {
            get
            {
                return m_pComparedConfiguration;
            }
        }

        /// <summary>
        /// Any value change in the feature collection rebuilds the whole view, not just the
        /// affected row.
        /// </summary>
        private void onConfigFeaturesChanged(IConfigFeatures sender)
        {
            UpdateUi();
        }

        /// <summary>
        /// The combo box is refreshed first because it may change the compared configuration, which
        /// decides whether the grid gets comparison rows.
        /// </summary>
        private void UpdateUi()
        {
            UpdateComboBox();
            UpdateGrid();
        }

        /// <summary>
        /// Rebuilds all rows between BeginUpdate and EndUpdate; exceptions are logged and EndUpdate
        /// still runs, so a failed rebuild leaves a partly filled grid rather than a frozen one.
        /// </summary>
        private void UpdateGrid()
        {
            gridControl1.BeginUpdate();

            try
            {
                // If the compared configuration has extended features and the workspace is in
                // standard mode, the workspace is switched to expert mode so those features become
                // visible in the comparison.
                if (m_pComparedConfiguration != null && m_pConfiguration.ConfigData.ConfigFeatures.GetDifferenceType(m_pComparedConfiguration.ConfigData.ConfigFeatures) == ConfigFeatureDifferenceType.Extended && WorkspaceProxy.Workspace.Mode == UserMode.Standard)
                {
                    WorkspaceProxy.Workspace.Mode = UserMode.EXPERT;
                }

                // The row map is cleared even when no configuration is available, so edit handlers
                // find no feature on stale rows.
                m_pRowsConfigFeatures.Clear();
                if (m_pConfiguration != null && m_pConfiguration.Available)
                {
                    IModelData pModelData = m_pConfiguration.ModelData;
                    if (pModelData != null && pModelData.ConfigFeatureHandling.ConfigFeatures != null)
                    {
                        // Data rows start at 1; row 0 is the first grid row with its own fixed
                        // height from InitializeComponent.
                        int iRow = 1;

                        // Sized generously first (twice the feature count when comparing) and
                        // trimmed to the rows actually used after the loop.
                        gridControl1.RowCount = GetMaxGridRowCount(pModelData);

                        // clear error images
                        for (int iClearRow = 0; iClearRow < gridControl1.RowCount; iClearRow++)
                        {
                            gridControl1[iClearRow, c_iErrorCol].BackgroundImage = null;
                        }

                        // Counts only visible features, so the alternating background stays in
                        // step per feature even when a compared row is inserted below it.
                        int featureCounter = 0;
                        IConfigFeatures configFeatures = m_pConfigFeatures;

                        // The hint appears only when logical and physical features are mixed.
                        bool anyLogical = configFeatures.ConfigFeature.Any(c => c.Logical);
                        bool atLeastOnePhysical = configFeatures.ConfigFeature.Any(c => !c.Logical);
                        // The hint label is filled only when both logical and physical features
                        // exist; otherwise its text is emptied, and the same flag decides whether
                        // names are coloured blue.
                        bool showLogicalPhysicalDialog = anyLogical && atLeastOnePhysical;
                        _lConfigFeatureHint.Text = showLogicalPhysicalDialog ? LoadString("Text.ConfigFeatureEditor.ConfigFeatureHint") : string.Empty;

                        foreach (IConfigFeature pModelConfigFeature in pModelData.ConfigFeatureHandling.ConfigFeatures)
                        {
                            // Extended features are shown only in expert mode; hidden features are
                            // never shown.
                            bool expertModeMatch = !pModelConfigFeature.IsExtended || WorkspaceProxy.Workspace.Mode == UserMode.EXPERT;

                            if (!pModelConfigFeature.IsHidden && expertModeMatch)
                            {
                                // Display value of the edited configuration, used both for the
                                // value cell and for the comparison.
                                string strAdjustableValue = m_pConfiguration.GetFeatureDisplayValue(pModelConfigFeature.Key);

                                DORSAVEL.XCT.BLC.Project.IConfigFeature configFeature = configFeatures.GetConfigFeature(pModelConfigFeature.Key);

                                featureCounter++;
                                // The row is set up before it is mapped, and iRow then points at
                                // the row after it, which is where a compared-value row is placed
                                // if needed.
                                SetupRowAdjustableValue(iRow, pModelConfigFeature, configFeature, m_pConfiguration.IsValid(pModelConfigFeature.Key), GetBackColor(featureCounter), showLogicalPhysicalDialog);
                                m_pRowsConfigFeatures[iRow] = pModelConfigFeature;
                                iRow++;

                                if (m_pComparedConfiguration != null)
                                {
                                    string strComparedValue = m_pComparedConfiguration.GetFeatureDisplayValue(pModelConfigFeature.Key);

                                    // Values are compared ignoring case under the current culture;
                                    // only differing features get a second row, so with 5 visible
                                    // features of which 2 differ the grid ends with 7 rows.
                                    if (!strComparedValue.Equals(strAdjustableValue, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        SetupRowComparedValue(iRow, strComparedValue, GetBackColor(featureCounter));
                                        UpdateComparedValueTextColor(iRow, strAdjustableValue, strComparedValue);
                                        // The mismatch icon goes on the adjustable row above (iRow
                                        // - 1), since iRow now indexes the compared row.
                                        UpdateComparedValueImage(iRow - 1, strAdjustableValue, strComparedValue, GetBackColor(featureCounter));
                                        iRow++;
                                    }
                                }
                                else
                                {
                                    // Without a comparison, the state icon of the row just written
                                    // is computed from enable, validity, A2L and infinity state.
                                    UpdateSingleFeatureStateDisplay(iRow - 1, GetBackColor(featureCounter), pModelConfigFeature);
                                }
                            }
                        }

                        // Reapplies state icons to all mapped rows after the loop, which can
                        // override the comparison icons set above.
                        UpdateConfigFeaturePlausibilityDisplay();
                        // iRow is one past the last used row, so RowCount equals the last data row
                        // index.
                        gridControl1.RowCount = iRow - 1;
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }

            gridControl1.EndUpdate();
        }

        /// <summary>
        /// Shows at most one icon per row, checked in order: disabled, invalid, invalid A2L state,
        /// infinite value. Each step returns true when it showed an icon, which ends the chain; the
        /// infinity step runs only for numeric features that define an infinite value.
        /// </summary>
        private void UpdateSingleFeatureStateDisplay(int iRow, Color backColor, IConfigFeature configFeature)
        {
            if (m_pConfiguration == null)
            {
                return;
            }

            // The disable check runs only once some feature has been found disabled, so a fully
            // enabled configuration skips it.
            if (!all_cfg_feat_enabled && UpdateConfigFeatureEnableDisplay(configFeature, iRow, backColor))
            {
                return;
            }

            if (UpdateConfigFeatureValidityDisplay(configFeature, iRow, backColor))
            {
                return;
            }

            // Raw stored value, not the display value, is used for the A2L and infinity checks;
            // infinity is detected by exact string equality with the numeric info's infinite
            // value.
            string value = m_pConfiguration.GetFeatureValue(configFeature.Key);
            if (UpdateA2LValidityDisplay(iRow, configFeature.IsValidA2LState(value), backColor))
            {
                return;
            }

            if (configFeature.NumericInfo != null && configFeature.NumericInfo.HasInfiniteValue)
            {
                var infiniteValue = configFeature.NumericInfo.InfiniteValue.ToString();
                UpdateInfinityDisplay(iRow, value.Equals(infiniteValue), backColor);
                return;
            }
        }

        /// <summary>
        /// Walks every non-hidden model feature and refreshes enable display for each; returns true
        /// only when a configuration with model data exists.
        /// </summary>
        private bool UpdateConfigFeatureEnableDisplay()
        {
            if (m_pConfiguration != null && m_pConfiguration.ModelData != null)
            {
                foreach (IConfigFeature cfg_desc in m_pConfiguration.ModelData.ConfigFeatureHandling.ConfigFeatures)
                {
                    if (!cfg_desc.IsHidden)
                    {
                        UpdateEnableFeatureDisplay(cfg_desc);
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Greys out the name and value cells of a disabled feature, locks its value cell and shows
        /// the inactive icon; an enabled feature has any earlier grey colouring and lock removed.
        /// Returns true only when the inactive icon was shown.
        /// </summary>
        private bool UpdateConfigFeatureEnableDisplay(IConfigFeature configFeature, int row, Color backColor)
        {
            DORSAVEL.XCT.BLC.Project.IConfigFeature cfg_feat = Configuration.ConfigData.ConfigFeatures.GetConfigFeature(configFeature.Key);

            if (cfg_feat == null)
            {
                return false;
            }

            bool showIcon = false;

            // When another feature caused the disabling, the message names both features (names
            // are passed through LoadString as resource ids) and is also logged as a warning.
            if (!cfg_feat.Enabled)
            {
                gridControl1[row, c_iFeatureValueCol].BackColor = Color.LightGray;
                gridControl1[row, c_iFeatureNameCol].BackColor = Color.LightGray;
                gridControl1[row, c_iFeatureValueCol].Enabled = false;
                string message;
                if (cfg_feat.DisablingConfigFeature != null)
                {
                    string featureName = m_pConfiguration.ModelData.ConfigFeatureHandling.GetConfigFeature(cfg_feat.Key).Name;
                    string disablerName = m_pConfiguration.ModelData.ConfigFeatureHandling.GetConfigFeature(cfg_feat.DisablingConfigFeature.Key).Name;
                    message = string.Format(LoadString("ETK.ConfigFeature.Value.InactiveDueToFeature"), LoadString(featureName), LoadString(disablerName));
                    ServiceProxy.Logging.AddEntry(message, LoggingLevel.Warning);
                }
                else
                {
                    message = string.Format(LoadString("ETK.ConfigFeature.Value.Inactive"));
                }
                gridControl1[row, c_iErrorCol].CellTipText = string.Empty;
                // The tooltip is attached only when the valid value differs from the current
                // value; otherwise the icon shows without a tooltip.
                UpdateCellStateIcon(row, true, backColor, m_exclamationImage, cfg_feat.ValidValue != cfg_feat.Value ? message : null);
                showIcon = true;
            }
            else
            {
                // Grey is reset only if it is still present, so background colours set by other
                // steps are not overwritten.
                if (gridControl1[row, c_iFeatureValueCol].BackColor == Color.LightGray)
                {
                    gridControl1[row, c_iFeatureValueCol].BackColor = backColor;
                }

                if (gridControl1[row, c_iFeatureNameCol].BackColor == Color.LightGray)
                {
                    gridControl1[row, c_iFeatureNameCol].BackColor = backColor;
                }

                if (!gridControl1[row, c_iFeatureValueCol].Enabled)
                {
                    gridControl1[row, c_iFeatureValueCol].Enabled = true;
                }

                showIcon = false;
            }

            return showIcon;
        }

        /// <summary>
        /// Resolves a resource id to text and falls back to the id itself when the lookup returns
        /// null or whitespace, so callers always get non-empty text for a non-empty id.
        /// </summary>
        private static string LoadString(string resourceId)
        {
            string loadedString = ServiceProxy.ResourceService.LoadString(resourceId);
            if (string.IsNullOrWhiteSpace(loadedString))
            {
                return resourceId;
            }
            return loadedString;
        }

        /// <summary>
        /// Runs the plausibility check over all features and clears the last-edited feature.
        /// </summary>
        private void UpdateConfigFeaturePlausibility()
        {
            UpdateConfigFeaturePlausibility(null);
        }

        /// <summary>
        /// Scans all features and, once any is disabled, clears all_cfg_feat_enabled and recomputes
        /// the state icons of every mapped row before repainting; the feature passed in does not
        /// narrow the scan.
        /// </summary>
        private void UpdateEnableFeatureDisplay(IConfigFeature modifiedConfigFeature)
        {
            foreach (DORSAVEL.XCT.BLC.Project.IConfigFeature feat in Configuration.ConfigData.ConfigFeatures.ConfigFeature)
            {
                if (!feat.Enabled)
                {
                    all_cfg_feat_enabled = false;
                    break;
                }
            }

            if (!all_cfg_feat_enabled)
            {
                foreach (var configFeaturePair in m_pRowsConfigFeatures)
                {
                    UpdateSingleFeatureStateDisplay(configFeaturePair.Key, GetBackColor(configFeaturePair.Key), configFeaturePair.Value);
                }

                gridControl1.Refresh();
            }
        }

        /// <summary>
        /// Records the feature for the validity display, runs the plausibility check on one key or
        /// on all when null, and then redraws the state icons of all mapped rows even when no
        /// configuration is set.
        /// </summary>
        private void UpdateConfigFeaturePlausibility(IConfigFeature configFeature)
        {
            m_lastEditedConfigFeature = configFeature;

            if (Configuration != null)
            {
                if (configFeature == null)
                {
                    Configuration.ConfigData.ConfigFeatures.PlausibilityCheck();
                }
                else
                {
                    Configuration.ConfigData.ConfigFeatures.PlausibilityCheck(configFeature.Key);
                }
            }
            UpdateConfigFeaturePlausibilityDisplay();
        }

        /// <summary>
        /// Each mapped row gets its background from its row index rather than from the feature
        /// counter used in UpdateGrid.
        /// </summary>
        private void UpdateConfigFeaturePlausibilityDisplay()
        {
            foreach (var configFeaturePair in m_pRowsConfigFeatures)
            {
                UpdateSingleFeatureStateDisplay(configFeaturePair.Key, GetBackColor(configFeaturePair.Key), configFeaturePair.Value);
            }
            gridControl1.Refresh();
        }

        /// <summary>
        /// Sets the value cell background by validity and shows the error icon for invalid
        /// features. Returns true for invalid features and, when comparing, after drawing the
        /// mismatch icon, so the remaining checks are skipped; for a valid feature without
        /// comparison the icon is cleared and false lets the A2L and infinity checks run.
        /// </summary>
        private bool UpdateConfigFeatureValidityDisplay(IConfigFeature configFeature, int row, Color backColor)
        {
            DORSAVEL.XCT.BLC.Project.IConfigFeature cfg_feat = Configuration.ConfigData.ConfigFeatures.GetConfigFeature(configFeature.Key);

            if (cfg_feat == null)
            {
                return false;
            }

            gridControl1[row, c_iErrorCol].CellTipText = string.Empty;

            if (!cfg_feat.Valid)
            {
                gridControl1[row, c_iFeatureValueCol].BackColor = Color.LightPink;
                // The feature just edited gets a pink icon cell without tooltip; other invalid
                // features keep the row colour and get a tooltip naming the valid value.
                if (m_lastEditedConfigFeature != null && m_lastEditedConfigFeature.Equals(configFeature))
                {
                    return UpdateCellStateIcon(row, true, Color.LightPink, m_featureErrorImage, null);
                }
                else
                {
                    string message = string.Format(LoadString("XETK.ConfigFeature.InvalidValue"), LoadString(configFeature.Name), configFeature.GetDisplayValue(cfg_feat.ValidValue));
                    return UpdateCellStateIcon(row, true, backColor, m_featureErrorImage, cfg_feat.ValidValue != cfg_feat.Value ? message : null);
                }
            }
            else if (m_pComparedConfiguration != null)
            {
                gridControl1[row, c_iFeatureValueCol].BackColor = backColor;

                UpdateComparedValueImage(row, m_pConfiguration.GetFeatureDisplayValue(configFeature.Key),
                    m_pComparedConfiguration.GetFeatureDisplayValue(configFeature.Key), GetBackColor(row));

                return true;
            }
            else
            {
                gridControl1[row, c_iFeatureValueCol].BackColor = backColor;

                return UpdateCellStateIcon(row, false, backColor, null, null);
            }
        }

        /// <summary>
        /// Fills the three cells of an editable row: an icon cell (with the inconsistency image
        /// when bValid is false), a read-only name cell with the localised name as text and
        /// tooltip, and an enabled value cell holding the current display value.
        /// </summary>
        private void SetupRowAdjustableValue(int iRow, IConfigFeature pModelFeature, DORSAVEL.XCT.BLC.Project.IConfigFeature configFeature, bool bValid, Color pBackColor, bool logicalPhysicalDisplay)
        {
            if (pModelFeature != null)
            {
                string strValue = m_pConfiguration.GetFeatureDisplayValue(pModelFeature.Key);

                gridControl1[iRow, c_iErrorCol].Enabled = false;
                gridControl1[iRow, c_iErrorCol].BackColor = pBackColor;

                if (!bValid) { gridControl1[iRow, c_iErrorCol].BackgroundImage = m_pInconsistentFeatureImage; }

                gridControl1[iRow, c_iErrorCol].VerticalAlignment = GridVerticalAlignment.Middle;

                gridControl1[iRow, c_iFeatureNameCol].Text = LoadString(pModelFeature.Name);
                gridControl1[iRow, c_iFeatureNameCol].CellTipText = LoadString(pModelFeature.Name);
                gridControl1[iRow, c_iFeatureNameCol].Enabled = false;
                gridControl1[iRow, c_iFeatureNameCol].BackColor = pBackColor;
                gridControl1[iRow, c_iFeatureNameCol].VerticalAlignment = GridVerticalAlignment.Middle;
                // Blue only when the logical/physical hint is active and a matching project
                // feature exists and is logical; black in every other case.
                gridControl1[iRow, c_iFeatureNameCol].TextColor = logicalPhysicalDisplay && configFeature != null ?
                    configFeature.Logical ? LogicalFeatureTextColor : FeatureTextColor : FeatureTextColor;

                gridControl1[iRow, c_iFeatureValueCol].Enabled = true;
                gridControl1[iRow, c_iFeatureValueCol].TextColor = Color.FromName("WindowText");
                gridControl1[iRow, c_iFeatureValueCol].BackColor = pBackColor;
                gridControl1[iRow, c_iFeatureValueCol].VerticalAlignment = GridVerticalAlignment.Middle;

                // Features with states get an exclusive drop-down limited to the listed choices;
                // features without states get a free-text cell, which is where numeric values are
                // typed.
                if (pModelFeature.States != null && pModelFeature.States.Length > 0)
                {
                    gridControl1[iRow, c_iFeatureValueCol].CellType = "ComboBox";
                    gridControl1[iRow, c_iFeatureValueCol].DropDownStyle = GridDropDownStyle.Exclusive;
                    gridControl1[iRow, c_iFeatureValueCol].ChoiceList = new System.Collections.Specialized.StringCollection();

                    foreach (IState state in pModelFeature.States)
                    {
                        // States tied to a hidden feature and states without a name are left out
                        // of the choice list.
                        if (state.Feature == null || !state.Feature.IsHidden)
                        {
                            switch (state.Name)
                            {
                                case null:
                                    break;
                                default:
                                    var resourceString = LoadString(state.Name);
                                    if (string.IsNullOrEmpty(resourceString))
                                    {
                                        resourceString = state.Name;
                                    }

                                    gridControl1[iRow, c_iFeatureValueCol].ChoiceList.Add(resourceString);
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    gridControl1[iRow, c_iFeatureValueCol].CellType = "TextBox";
                }

                // The text is set after the cell type so it is shown by the chosen renderer.
                gridControl1[iRow, c_iFeatureValueCol].Text = strValue;
            }
        }

        /// <summary>
        /// Fills the read-only row below a differing feature: blank name, no icon, and the compared
        /// value, or a localised not-available text when the compared value is null or empty.
        /// </summary>
        private void SetupRowComparedValue(int iRow, string strComparedValue, Color pBackColor)
        {
            gridControl1[iRow, c_iErrorCol].Enabled = false;
            gridControl1[iRow, c_iErrorCol].BackColor = pBackColor;
            gridControl1[iRow, c_iErrorCol].BackgroundImage = null;
            gridControl1[iRow, c_iErrorCol].VerticalAlignment = GridVerticalAlignment.Middle;

            gridControl1[iRow, c_iFeatureNameCol].Text = "";
            gridControl1[iRow, c_iFeatureNameCol].CellTipText = "";
            gridControl1[iRow, c_iFeatureNameCol].Enabled = false;
            gridControl1[iRow, c_iFeatureNameCol].BackColor = pBackColor;
            gridControl1[iRow, c_iFeatureNameCol].VerticalAlignment = GridVerticalAlignment.Middle;

            gridControl1[iRow, c_iFeatureValueCol].CellType = "TextBox";
            gridControl1[iRow, c_iFeatureValueCol].Enabled = false;
            gridControl1[iRow, c_iFeatureValueCol].Text = !string.IsNullOrEmpty(strComparedValue) ? strComparedValue : LoadString("Text.ConfigFeatureEditor.FeatureNotAvailable");
            gridControl1[iRow, c_iFeatureValueCol].BackColor = pBackColor;
            gridControl1[iRow, c_iFeatureValueCol].VerticalAlignment = GridVerticalAlignment.Middle;
        }

        /// <summary>
        /// Alternates row colours by parity: even numbers give white, odd numbers a light grey, so
        /// feature 1 is grey and feature 2 white.
        /// </summary>
        private Color GetBackColor(int iFeature)
        {
            Color pBackColor;

            if (iFeature % 2 == 0)
            {
                pBackColor = Color.White;
            }
            else
            {
                pBackColor = Color.FromArgb(244, 244, 244);
            }

            return pBackColor;
        }

        /// <summary>
        /// Uses exact string equality; from UpdateGrid the values already differ ignoring case, so
        /// the red branch applies there.
        /// </summary>
        public void UpdateComparedValueTextColor(int iRow, string strAdjustableValue, string strComparedValue)
        {
            if (strAdjustableValue == strComparedValue)
            {
                gridControl1[iRow, c_iFeatureValueCol].TextColor = Color.FromName("WindowText");
            }
            else
            {
                gridControl1[iRow, c_iFeatureValueCol].TextColor = Color.Red;
            }
        }

        /// <summary>
        /// Shows the inconsistency icon when the two display values differ ignoring case and clears
        /// it otherwise.
        /// </summary>
        public void UpdateComparedValueImage(int iRow, string strAdjustableValue, string strComparedValue, Color pBackColor)
        {
            UpdateCellStateIcon(iRow, !strAdjustableValue.Equals(strComparedValue, System.StringComparison.CurrentCultureIgnoreCase), pBackColor, m_pInconsistentFeatureImage, null);
        }

        /// <summary>
        /// Shows the A2L icon with its tooltip only when the state is not valid; returns true when
        /// the icon is shown.
        /// </summary>
        private bool UpdateA2LValidityDisplay(int iRow, bool valid, Color backColor)
        {
            return UpdateCellStateIcon(iRow, !valid, backColor, m_pA2lInvalidFeatureImage, LoadString("Text.ConfigFeatureEditor.Tooltip.InvalidA2l"));
        }

        private bool UpdateInfinityDisplay(int iRow, bool infinite, Color backColor)
        {
            return UpdateCellStateIcon(iRow, infinite, backColor, m_pInfinityImage, LoadString("Text.ConfigFeatureEditor.Tooltip.Infinity"));
        }

        /// <summary>
        /// Common helper for all state icons: styles the icon cell, then either sets image and
        /// (when non-empty) tooltip, or clears both. An existing tooltip is kept when showing an
        /// icon with an empty tooltip. Returns showIcon so callers can stop their check chain.
        /// </summary>
        private bool UpdateCellStateIcon(int iRow, bool showIcon, Color backColor, Image icon, string tooltip)
        {
            gridControl1[iRow, c_iErrorCol].Enabled = false;
            gridControl1[iRow, c_iErrorCol].BackColor = backColor;
            gridControl1[iRow, c_iErrorCol].VerticalAlignment = GridVerticalAlignment.Middle;
            gridControl1[iRow, c_iErrorCol].HorizontalAlignment = GridHorizontalAlignment.Center;

            if (showIcon)
            {
                gridControl1[iRow, c_iErrorCol].BackgroundImage = icon;
                if (!string.IsNullOrEmpty(tooltip))
                {
                    gridControl1[iRow, c_iErrorCol].CellTipText = tooltip;
                }
            }
            else
            {
                gridControl1[iRow, c_iErrorCol].BackgroundImage = null;
                gridControl1[iRow, c_iErrorCol].CellTipText = "";
            }

            return showIcon;
        }

        /// <summary>
        /// Upper bound for the grid: one row per model feature, doubled when comparing because each
        /// feature may need a compared row; 0 when there is no model data or an exception is
        /// logged.
        /// </summary>
        private int GetMaxGridRowCount(IModelData pModelData)
        {
            int i_rowcount = 0;

            try
            {
                if (pModelData != null && pModelData.ConfigFeatureHandling.ConfigFeatures != null)
                {
                    i_rowcount = pModelData.ConfigFeatureHandling.ConfigFeatures.Length;
                    if (m_pComparedConfiguration != null)
                    {
                        i_rowcount *= 2;
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }

            return i_rowcount;
        }

        /// <summary>
        /// Rebuilds the comparison list and tries to keep the previous selection; wrapped in
        /// BeginUpdate/EndUpdate, with exceptions logged.
        /// </summary>
        private void UpdateComboBox()
        {
            _cbComparison.BeginUpdate();
            try
            {
                // The previous selection is captured before clearing, because clearing the items
                // drops the selection.
                IConfiguration previousSelectedConfig = _cbComparison.SelectedItem != null ? (_cbComparison.SelectedItem as ComparisonWrapper).Configuration : null;
                _cbComparison.Items.Clear();

                // Add the NONE option
                _cbComparison.Items.Add(new ComparisonWrapper());

                if (m_pConfiguration != null && m_pConfiguration.Available && m_pConfiguration.ModelData != null)
                {
                    // Candidates exclude the edited configuration itself and any configuration
                    // whose exchangeability with it is NotExchangeable.
                    Func<IConfiguration, bool> match = c => c != m_pConfiguration && c.CheckExchangeability(m_pConfiguration) != ExchangeabilityState.NotExchangeable;

                    // Add other configurations
                    foreach (IConfiguration config in from p in WorkspaceProxy.Workspace.Projects
                             from c in p.Configurations
                             where match(c)
                             select c)
                    {
                        _cbComparison.Items.Add(new ComparisonWrapper(config));
                    }

                    // Add hardware config from devices as well
                    foreach (IDevice device in from d in WorkspaceProxy.Workspace.Devices
                                               where match(d.HardwareConfiguration)
                                               select d)
                    {
                        _cbComparison.Items.Add(new ComparisonWrapper(device));
                    }
                }

                // Selecting "none" first raises SelectedValueChanged, which runs
                // OnComparisonSelectedValueChanged and clears the comparison; the loop then
                // reselects the previous configuration if it is still listed, matched by
                // reference.
                bool elementFoundInListItems = false;
                //select "none"
                _cbComparison.SelectedIndex = 0;
                // A previous selection of null matches the "none" item, so "none" stays selected
                // and counts as found.
                foreach (ComparisonWrapper item in _cbComparison.Items)
                {
                    if (previousSelectedConfig == item.Configuration)
                    {
                        _cbComparison.SelectedItem = item;
                        elementFoundInListItems = true;
                    }
                }

                // When the previous configuration is gone, the grid is rebuilt explicitly for the
                // cleared comparison.
                if (!elementFoundInListItems)
                {
                    UpdateGrid();
                }
            }
            catch (Exception exp)
            {
                ServiceProxy.Logging.AddEntry(exp);
            }
            _cbComparison.EndUpdate();
        }

        /// <summary>
        /// Keeps the icon column fixed and splits the rest; with a client width of 474, 453
        /// remains, giving 226 pixels to the name column and 227 to the value column so the odd
        /// pixel is not lost.
        /// </summary>
        private void gridControl1_Resize(object sender, EventArgs e)
        {
            gridControl1.ColWidths[1] = c_iErrorColWidth;

            int pixelWidth = gridControl1.ClientSize.Width - c_iErrorColWidth;

            gridControl1.ColWidths[2] = pixelWidth / 2;
            gridControl1.ColWidths[3] = pixelWidth / 2 + pixelWidth % 2;
        }

        private void gridControl1_CurrentCellDeleting(object sender, CancelEventArgs e)
        {
            // do not delete combobox cell default content on button 'del'
            if (gridControl1.CurrentCell.Renderer.StyleInfo.CellType == "ComboBox")
            {
                e.Cancel = true;
            }
        }

        private void gridControl1_CurrentCellValidateString(object sender, GridCurrentCellValidateStringEventArgs e)
        {
        }

        private void AfterCreateConfig(IConfiguration sender, EventArgs e)
        {
            UpdateUi();
        }

        /// <summary>
        /// Rebuild first, then the full plausibility check, then the enable display, so validity
        /// and grey-out are drawn on the fresh rows.
        /// </summary>
        private void AfterLoadConfig(IConfiguration sender, EventArgs e)
        {
            UpdateUi();
            // For plausibility check with updated state enabled
            UpdateConfigFeaturePlausibility();
            // To gray out features with "Enable Parameter = false
            UpdateConfigFeatureEnableDisplay();
        }

        private void ConfigListChanged(object sender, EventArgs pEventArgs)
        {
            UpdateUi();
        }

        private void UserModeChanged(object sender, EventArgs e)
        {
            UpdateGrid();
        }

        /// <summary>
        /// A download only refreshes the comparison list; the grid is rebuilt only if the previous
        /// comparison is no longer listed.
        /// </summary>
        private void AfterDownloadConfig(IConfiguration sender, EventArgs e)
        {
            UpdateComboBox();
        }

        private void AfterUploadConfig(IConfiguration sender, EventArgs e)
        {
            UpdateUi();
        }

        /// <summary>
        /// Re-runs the comparison selection logic so handlers are re-attached, the grid rebuilt and
        /// listeners notified.
        /// </summary>
        private void AfterConfigActivated(IConfiguration sender, EventArgs e)
        {
            OnComparisonSelectedValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// After the feature collection is populated, enable states are refreshed for all visible
        /// features.
        /// </summary>
        private void AfterConfigPopulated(IConfigFeatures sender)
        {
            UpdateConfigFeatureEnableDisplay();
        }

        private void ComparedConfigurationModified(IModifiable sender, IModificationEventArgs e)
        {
            UpdateGrid();
        }

        /// <summary>
        /// Moves the modification handler from the old compared configuration to the newly selected
        /// one, so edits made to the compared configuration elsewhere rebuild this grid; then
        /// rebuilds and notifies unless blocked.
        /// </summary>
        private void OnComparisonSelectedValueChanged(object sender, EventArgs e)
        {
            if (m_pComparedConfiguration != null)
            {
                m_pComparedConfiguration.ModificationController.OnModifiedEventHandler -= OnModifyComparedConfigEventHandler;
            }

            // The "none" item carries a null Configuration, which turns comparison off.
            m_pComparedConfiguration = (_cbComparison.SelectedItem as ComparisonWrapper).Configuration;
            if (m_pComparedConfiguration != null)
            {
                OnModifyComparedConfigEventHandler = new ModificationEventHandler(ComparedConfigurationModified);
                m_pComparedConfiguration.ModificationController.OnModifiedEventHandler += OnModifyComparedConfigEventHandler;
            }

            UpdateGrid();

            if (!blockEvents)
            {
                RaiseComparedConfigurationChangedEvent();
            }
        }

        private void ConfigFeatureEditor_MouseDown(object sender, MouseEventArgs e)
        {
            // Close dropdown window on mouse-click anywhere on this UserControl
            gridControl1.CurrentCell.CloseDropDown(PopupCloseType.Deactivated);
        }

        private void gridControl1_MouseDown(object sender, MouseEventArgs e)
        {
            // Close dropdown window on mouse-click anywhere on this UserControl
            gridControl1.CurrentCell.CloseDropDown(PopupCloseType.Deactivated);

            // Any click that maps to a row and column moves the current cell to the value column
            // of that row, so clicking a name or icon starts editing the value instead.
            int targetRow, targetColumn;
            gridControl1.PointToRowCol(e.Location, out targetRow, out targetColumn, -1);

            if (targetColumn != -1 && targetRow != -1)
            {
                // Select cell at the right of click point for editing only
                gridControl1.CurrentCell.MoveTo(targetRow, c_iFeatureValueCol);
            }
        }

        /// <summary>
        /// Reads the chosen drop-down text, converts it with the feature's GetDataValue and stores
        /// it; only on success are enable states, this feature's plausibility and the row display
        /// refreshed.
        /// </summary>
        private void gridControl1_CurrentCellCloseDropDown(object sender, PopupClosedEventArgs e)
        {
            string strValue = (string)gridControl1.CurrentCell.Renderer.ControlValue;
            // Throws if the current row is not in the map, such as a compared-value row.
            IConfigFeature cfg_desc = m_pRowsConfigFeatures[gridControl1.CurrentCell.RowIndex];
            string strKey = cfg_desc.Key;

            if (m_pConfiguration.SetFeatureValue(strKey, cfg_desc.GetDataValue(strValue)))
            {
                UpdateEnableFeatureDisplay(cfg_desc);
                UpdateConfigFeaturePlausibility(cfg_desc);
                UpdateGridAfterValueChanged(strKey);
            }
        }

        /// <summary>
        /// In comparison mode the whole grid is rebuilt because compared rows may appear or
        /// disappear; otherwise only the current row's state icon is redrawn, reusing its existing
        /// background colour.
        /// </summary>
        private void UpdateGridAfterValueChanged(string key)
        {
            if (m_pComparedConfiguration != null)
            {
                UpdateGrid();
            }
            else
            {
                int iRow = gridControl1.CurrentCell.RowIndex;
                Color pBackColor = gridControl1[iRow, c_iErrorCol].BackColor;
                IConfigFeature pModelFeature = m_pConfiguration.ModelData.ConfigFeatureHandling.GetConfigFeature(key);

                UpdateSingleFeatureStateDisplay(iRow, pBackColor, pModelFeature);
            }
        }

        /// <summary>
        /// Resets all features to defaults, then runs the full plausibility check and enable
        /// display before rebuilding the grid.
        /// </summary>
        private void defaultButton_Click(object sender, System.EventArgs e)
        {
            if (m_pConfiguration != null)
            {
                m_pConfiguration.SetFeaturesToDefault();
                UpdateConfigFeaturePlausibility();
                UpdateConfigFeatureEnableDisplay();
                UpdateGrid();
            }
        }

        /// <summary>
        /// The list is refreshed on every drop-down so newly added projects or devices appear.
        /// </summary>
        private void comboBox1_DropDown(object sender, System.EventArgs e)
        {
            // To avoid that event 'OnComparisonSelectedValueChanged' will be raised on every drop down opened
            blockEvents = true;
            UpdateComboBox();
            blockEvents = false;
        }

        /// <summary>
        /// Return in a text cell ends editing and refreshes the row display; drop-down cells are
        /// handled by the close-drop-down handler.
        /// </summary>
        private void gridControl1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            int iCol = gridControl1.CurrentCell.ColIndex;
            int iRow = gridControl1.CurrentCell.RowIndex;

            if (e.KeyCode == Keys.Return && gridControl1[iRow, iCol].CellType == "TextBox" && gridControl1.CurrentCell.Renderer != null)
            {
                gridControl1.EndEdit();

                string strKey = m_pRowsConfigFeatures[gridControl1.CurrentCell.RowIndex].Key;
                UpdateGridAfterValueChanged(strKey);
            }
        }

        // event will be raised if comboBox1 selected value changed also
        private void RaiseComparedConfigurationChangedEvent()
        {

            if (OnComparedConfigurationChanged != null)
            {
                OnComparedConfigurationChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Commits typed values for numeric features only; state features are committed when their
        /// drop-down closes.
        /// </summary>
        private void gridControl1_CurrentCellEditingComplete(object sender, System.EventArgs e)
        {
            if (m_pRowsConfigFeatures.Count == 0)
            {
                // Requires that the grid has already been populated.
                return;
            }

            IConfigFeature cfg_desc = m_pRowsConfigFeatures[gridControl1.CurrentCell.RowIndex];

            // Do nothing if it is not a numeric param!
            if (cfg_desc.NumericInfo == null)
            {
                return;
            }

            string strValue = (string)gridControl1.CurrentCell.Renderer.ControlValue;
            string strKey = cfg_desc.Key;

            try
            {
                // A rejected value is only logged; the stored value is read back afterwards, so
                // the cell shows whatever the configuration actually holds.
                m_pConfiguration.SetFeatureValue(strKey, strValue);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }

            strValue = m_pConfiguration.GetFeatureValue(strKey);

            int iRow = gridControl1.CurrentCell.RowIndex;
            int iCol = gridControl1.CurrentCell.ColIndex;

            // Writes the stored value back into the edited cell so the grid reflects how the
            // configuration accepted the input.
            gridControl1[iRow, iCol].CellValue = strValue;

            UpdateConfigFeaturePlausibility(cfg_desc);
            UpdateGridAfterValueChanged(strKey);
        }

        /// <summary>
        /// Enlarges the drop-down list of combo box cells to show up to 80 rows.
        /// </summary>
        private void OnCurrentCellShowingDropDown(object sender, GridCurrentCellShowingDropDownEventArgs e)
        {
            GridControlBase gridControl = sender as GridControlBase;
            if (gridControl != null)
            {
                GridCurrentCell currentCell = gridControl.CurrentCell;
                var comboBoxCell = currentCell.Renderer as GridComboBoxCellRenderer;
                if (currentCell != null)
                {
                    comboBoxCell.ListBoxPart.DropDownRows = 80;
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container, which owns the tooltip manager.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the designer layout: a three-column grid without headers, a top panel with the
        /// comparison label and combo box, a bottom-right default button and a bottom-left hint
        /// label, and wires the grid, combo box, button and control events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            GridBaseStyle gridBaseStyle1 = new GridBaseStyle();
            GridBaseStyle gridBaseStyle2 = new GridBaseStyle();
            GridBaseStyle gridBaseStyle3 = new GridBaseStyle();
            GridBaseStyle gridBaseStyle4 = new GridBaseStyle();
            this.gridControl1 = new GridControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._cbComparison = new System.Windows.Forms.ComboBox();
            this.labelShowDifferences = new System.Windows.Forms.Label();
            this.defaultButton = new System.Windows.Forms.Button();
            this.toolTipManager = new System.Windows.Forms.ToolTip(this.components);
            this._lConfigFeatureHint = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            gridBaseStyle1.Name = "Standard";
            gridBaseStyle1.StyleInfo.Font.Facename = "Tahoma";
            gridBaseStyle1.StyleInfo.Interior = new BrushInfo(System.Drawing.SystemColors.Window);
            gridBaseStyle1.StyleInfo.WrapText = false;
            gridBaseStyle2.Name = "Header";
            gridBaseStyle2.StyleInfo.Borders.Bottom = new GridBorder(GridBorderStyle.Solid);
            gridBaseStyle2.StyleInfo.Borders.Left = new GridBorder(GridBorderStyle.Solid);
            gridBaseStyle2.StyleInfo.Borders.Right = new GridBorder(GridBorderStyle.Solid);
            gridBaseStyle2.StyleInfo.Borders.Top = new GridBorder(GridBorderStyle.Solid);
            gridBaseStyle2.StyleInfo.CellType = "Header";
            gridBaseStyle2.StyleInfo.Font.Bold = true;
            gridBaseStyle2.StyleInfo.Interior = new BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle2.StyleInfo.VerticalAlignment = GridVerticalAlignment.Middle;
            gridBaseStyle3.Name = "Row Header";
            gridBaseStyle3.StyleInfo.BaseStyle = "Header";
            gridBaseStyle3.StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Left;
            gridBaseStyle3.StyleInfo.Interior = new BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle4.Name = "Column Header";
            gridBaseStyle4.StyleInfo.BaseStyle = "Header";
            gridBaseStyle4.StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Center;
            this.gridControl1.BaseStylesMap.AddRange(new GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
            this.gridControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridControl1.ColCount = 3;
            this.gridControl1.DefaultRowHeight = 18;
            this.gridControl1.Location = new System.Drawing.Point(0, 34);
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridControl1.Properties.ColHeaders = false;
            this.gridControl1.Properties.RowHeaders = false;
            this.gridControl1.RowHeightEntries.AddRange(new GridRowHeight[] {
            new GridRowHeight(0, 21)});
            this.gridControl1.SerializeCellsBehavior = GridSerializeCellsBehavior.SerializeIntoCode;
            this.gridControl1.ShowColumnHeaders = false;
            this.gridControl1.ShowRowHeaders = false;
            this.gridControl1.Size = new System.Drawing.Size(474, 227);
            this.gridControl1.SmartSizeBox = false;
            this.gridControl1.TabIndex = 0;
            this.gridControl1.Text = "gridControl1";
            this.gridControl1.ThemesEnabled = true;
            this.gridControl1.CurrentCellDeleting += new System.ComponentModel.CancelEventHandler(this.gridControl1_CurrentCellDeleting);
            this.gridControl1.CurrentCellCloseDropDown += new PopupClosedEventHandler(this.gridControl1_CurrentCellCloseDropDown);
            this.gridControl1.CurrentCellShowingDropDown += new GridCurrentCellShowingDropDownEventHandler(this.OnCurrentCellShowingDropDown);
            this.gridControl1.CurrentCellEditingComplete += new System.EventHandler(this.gridControl1_CurrentCellEditingComplete);
            this.gridControl1.CurrentCellValidateString += new GridCurrentCellValidateStringEventHandler(this.gridControl1_CurrentCellValidateString);
            this.gridControl1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gridControl1_KeyUp);
            this.gridControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridControl1_MouseDown);
            this.gridControl1.Resize += new System.EventHandler(this.gridControl1_Resize);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(474, 28);
            this.panel1.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._cbComparison, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelShowDifferences, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(474, 28);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // _cbComparison
            // 
            this._cbComparison.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbComparison.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbComparison.FormattingEnabled = true;
            this._cbComparison.Location = new System.Drawing.Point(98, 3);
            this._cbComparison.Name = "_cbComparison";
            this._cbComparison.Size = new System.Drawing.Size(373, 21);
            this._cbComparison.TabIndex = 1;
            this._cbComparison.DropDown += new System.EventHandler(this.comboBox1_DropDown);
            this._cbComparison.SelectedValueChanged += new System.EventHandler(this.OnComparisonSelectedValueChanged);
            // 
            // labelShowDifferences
            // 
            this.labelShowDifferences.AutoSize = true;
            this.labelShowDifferences.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelShowDifferences.Location = new System.Drawing.Point(3, 0);
            this.labelShowDifferences.Name = "labelShowDifferences";
            this.labelShowDifferences.Size = new System.Drawing.Size(89, 28);
            this.labelShowDifferences.TabIndex = 0;
            this.labelShowDifferences.Text = "Show differences";
            this.labelShowDifferences.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // defaultButton
            // 
            this.defaultButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.defaultButton.BackColor = System.Drawing.Color.Transparent;
            this.defaultButton.Location = new System.Drawing.Point(387, 267);
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.defaultButton.Size = new System.Drawing.Size(84, 23);
            this.defaultButton.TabIndex = 2;
            this.defaultButton.Text = "Set to default";
            this.defaultButton.UseVisualStyleBackColor = false;
            this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
            // 
            // _lConfigFeatureHint
            // 
            this._lConfigFeatureHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lConfigFeatureHint.AutoSize = true;
            this._lConfigFeatureHint.ForeColor = System.Drawing.Color.Blue;
            this._lConfigFeatureHint.Location = new System.Drawing.Point(3, 272);
            this._lConfigFeatureHint.Name = "_lConfigFeatureHint";
            this._lConfigFeatureHint.Size = new System.Drawing.Size(0, 13);
            this._lConfigFeatureHint.TabIndex = 3;
            // 
            // ConfigFeatureEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._lConfigFeatureHint);
            this.Controls.Add(this.defaultButton);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gridControl1);
            this.Name = "ConfigFeatureEditor";
            this.Size = new System.Drawing.Size(474, 314);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConfigFeatureEditor_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
