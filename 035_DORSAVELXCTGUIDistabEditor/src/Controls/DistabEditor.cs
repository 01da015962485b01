/*
 * Shows and edits the Distab version of the current configuration's project as a tab page. Setting
 * Configuration moves the event subscriptions from the old configuration to the new one, passes
 * the configuration to each details panel that accepts one, and refreshes the combo box and
 * details area through UpdateUI. A model identifier change either raises VisibilityChanged with
 * false or refills the combo box with the versions the model supports. Picking an item writes the
 * matching version key to distabConfig, and a rejected write shows an error and restores the
 * previous selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using FunctionLibrary;
using PosObj = FunctionLibrary.SAFWrapping.SAFWrapperProvider;

using DORSAVEL.XCT.GUI.Tabbing;

using Tab = DORSAVEL.XCT.GUI.Tabbing.ITabPage;

namespace DORSAVEL.XCT.GUI.DistabEditor.Controls
{
    public partial class DistabEditor : UserControl, Tab, DORSAVEL.XCT.BLC.Project.IConfigAssignment
    {
        /// <summary>
        /// Key under which the constructor registers this control for online help.
        /// </summary>
        private const string OnlineHelpId = "DistabEditor";

        /// <summary>
        /// Raised with false when the model supports no Distab version; this control never raises
        /// it with true.
        /// </summary>
        public event TabPageVisibilityHandler VisibilityChanged;

        /// <summary>
        /// Maps each version key to its localized text; the combo box holds these strings, and
        /// OnSelectedIndexChanged maps a selection back to a key by comparing text.
        /// </summary>
        private Dictionary<UInt32, string> distabVersionStringMap = new Dictionary<UInt32, string>();
        /// <summary>
        /// Maps each version key to its details panel. Disabled maps to null, which hides the group
        /// box, and one EmptyDistabEditor instance serves three versions, so switching among those
        /// keeps the same panel.
        /// </summary>
        private Dictionary<UInt32, UserControl> detailedDialogsMap = new Dictionary<UInt32, UserControl>();

        private BLC.Project.IConfiguration configuration;
        private BLC.Project.IProject project;
        private BLC.Project.IDistabConfiguration distabConfig;

        /// <summary>
        /// Panel currently shown in grpDetails; SelectDetailsEditor compares it by reference and
        /// replaces the panel only when the instance differs.
        /// </summary>
        private UserControl activeDetailsEditor;

        /// <summary>
        /// Combo box index of the last accepted version, -1 until UpdateUI or a successful
        /// selection sets it; used to roll back a rejected selection.
        /// </summary>
        private int activeDistabVersionIndex = -1;

        #region Initialization

        public DistabEditor()
        {
            this.InitializeComponent();
            // Must run after InitializeComponent because it writes into the designer-created label
            // and group box.
            this.InitializeCustom();
            OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);
        }

        private void InitializeCustom()
        {
            this.lblDistabVersion.Text = ServiceProxy.ResourceService.LoadString("Text.DistabEditor.DistabVersion");
            this.grpDetails.Text = ServiceProxy.ResourceService.LoadString("Text.DistabEditor.Details");

            // Keys are the DistabVersion values cast to uint, the same type as
            // distabConfig.Version, so the stored version can index both maps directly.
            this.distabVersionStringMap.Add((uint)BLC.Project.DistabVersion.Disabled, ServiceProxy.ResourceService.LoadString("Text.DistabEditor.DistabVersion.Disabled"));
            this.distabVersionStringMap.Add((uint)BLC.Project.DistabVersion.DISTAB13, ServiceProxy.ResourceService.LoadString("Text.DistabEditor.DistabVersion.13"));
            this.distabVersionStringMap.Add((uint)BLC.Project.DistabVersion.LEGACY_DISTAB15, ServiceProxy.ResourceService.LoadString("Text.DistabEditor.DistabVersion.15"));
            this.distabVersionStringMap.Add((uint)BLC.Project.DistabVersion.DISTAB16, ServiceProxy.ResourceService.LoadString("Text.DistabEditor.DistabVersion.16"));
            this.distabVersionStringMap.Add((uint)BLC.Project.DistabVersion.DISTAB17, ServiceProxy.ResourceService.LoadString("Text.DistabEditor.DistabVersion.17"));

            EmptyDistabEditor emptyEditor = new EmptyDistabEditor();
            DynamicDistabEditor dynamicEditor = new DynamicDistabEditor();

            // A null entry is kept rather than omitted so the indexer in SelectDetailsEditor finds
            // the key and hides the details area.
            this.detailedDialogsMap.Add((uint)BLC.Project.DistabVersion.Disabled, null);
            this.detailedDialogsMap.Add((uint)BLC.Project.DistabVersion.DISTAB13, emptyEditor);
            this.detailedDialogsMap.Add((uint)BLC.Project.DistabVersion.LEGACY_DISTAB15, emptyEditor);
            this.detailedDialogsMap.Add((uint)BLC.Project.DistabVersion.DISTAB16, emptyEditor);
            this.detailedDialogsMap.Add((uint)BLC.Project.DistabVersion.DISTAB17, dynamicEditor);

        }

        #endregion

        #region Properties

        public object Interior
        {
            get { return this; }
        }

        public object TabIcon
        {
            get { return null; }
        }

        public int TabPosition
        {
            get { return (int)DORSAVEL.XCT.GUI.Tabbing.TabPagePositions.DistabEditor; }
        }

        public string TabText
        {
            get 
            {
                string ret = ServiceProxy.ResourceService.LoadString("Text.DistabEditor.TabText");
                // Falls back to fixed English text when the resource is missing or empty.
                return String.IsNullOrEmpty(ret) ? "Distab Editor" : ret; 
            }
        }

        public string Tooltip
        {
            get { return null; }
        }
        
        public BLC.Project.IConfiguration Configuration
        {
            get
            {
                return this.configuration;
            }
            set
            {
                // Reference comparison: assigning the same configuration again does nothing, not
                // even a UI refresh.
                if (configuration != value)
                {
                    // Runs before the fields change because UnregisterConfiguration uses the
                    // current distabConfig field to remove the modification handler.
                    UnregisterConfiguration(this.configuration);
                    this.configuration = value;
                    if (value != null)
                    {
                        this.project = configuration.Project;
                        this.distabConfig = project.ProjectData.DistabConfiguration;
                    }
                    // Runs after distabConfig is updated, so the modification handler is hooked on
                    // the new project's Distab configuration.
                    RegisterConfiguration(this.configuration);

                    // inform the detail editors
                    foreach (var pair in this.detailedDialogsMap)
                    {
                        // Only panels implementing IConfigAssignment receive the configuration;
                        // the null Disabled entry fails the cast and is skipped, and the shared
                        // EmptyDistabEditor is visited once per key.
                        var detailsEditor = pair.Value as DORSAVEL.XCT.BLC.Project.IConfigAssignment;
                        if (detailsEditor != null)
                        {
                            detailsEditor.Configuration = value;
                        }
                    }
                    
                    UpdateUI();
                }
            }
        }

        #endregion
        
        #region Data Bindings

        private void UpdateUI()
        {
            if (this.distabConfig != null)
            {
                var version = this.distabConfig.Version;
                // The stored version must be a key of the map, otherwise the indexer throws
                // KeyNotFoundException. Assigning Text selects the item with that text and can run
                // OnSelectedIndexChanged, which writes the same key back.
                this.cbDistabVersion.Text = this.distabVersionStringMap[version];
                // Recorded after the Text assignment so a later rejected selection returns to this
                // item.
                this.activeDistabVersionIndex = this.cbDistabVersion.SelectedIndex;

                SelectDetailsEditor();
            }
        }

        /// <summary>
        /// Assumes distabConfig is not null; UpdateUI checks this before calling.
        /// </summary>
        private void SelectDetailsEditor()
        {
            // This map also has a key for LEGACY_DISTAB15, so that version gets a details panel
            // even though the combo box does not offer it.
            var newDetailsEditor = detailedDialogsMap[distabConfig.Version];
            if (newDetailsEditor != activeDetailsEditor)
            {
                // Clear only detaches the old panel without disposing it, so the instances kept in
                // detailedDialogsMap can be shown again later.
                this.grpDetails.Controls.Clear();
                if (newDetailsEditor != null)
                {
                    this.grpDetails.Visible = true;
                    this.grpDetails.Controls.Add(newDetailsEditor);
                    newDetailsEditor.Dock = DockStyle.Fill;
                }
                else
                {
                    this.grpDetails.Visible = false;
                }
                activeDetailsEditor = newDetailsEditor;
            }
        }

        /// <summary>
        /// Rebuilds the list with Disabled first, then the supported versions in fixed order;
        /// LEGACY_DISTAB15 is never offered. Indexes depend on the flags: a model supporting only
        /// 16 and 17 gives Disabled 0, DISTAB16 1, DISTAB17 2.
        /// </summary>
        private void FillComboBox(BLC.Model.IModelData model)
        {
            this.cbDistabVersion.Items.Clear();

            var distabModel = model.VisualParameters.Distab;
            this.cbDistabVersion.Items.Add(this.distabVersionStringMap[(uint)BLC.Project.DistabVersion.Disabled]);

            if (distabModel.Distab13Support)
            {
                this.cbDistabVersion.Items.Add(this.distabVersionStringMap[(uint)BLC.Project.DistabVersion.DISTAB13]);
            }
            if (distabModel.Distab16Support)
            {
                this.cbDistabVersion.Items.Add(this.distabVersionStringMap[(uint)BLC.Project.DistabVersion.DISTAB16]);
            }
            if (distabModel.Distab17Support)
            {
                this.cbDistabVersion.Items.Add(this.distabVersionStringMap[(uint)BLC.Project.DistabVersion.DISTAB17]);
            }
        }
        
        #endregion
           
        #region Model and Configuration Event Handling

        /// <summary>
        /// Takes the old configuration as a parameter but reads distabConfig from the field, so it
        /// must run before that field is reassigned.
        /// </summary>
        private void UnregisterConfiguration(BLC.Project.IConfiguration configuration)
        {
            if (configuration != null)
            {
                // Each removal builds a new delegate for the same method on this instance;
                // delegate equality makes it match the one added in RegisterConfiguration.
                configuration.AfterCreateConfigEventHandler -= new BLC.Project.ConfigEventHandler(this.AfterCreateConfig);
                configuration.AfterLoadConfigEventHandler -= new BLC.Project.ConfigEventHandler(this.AfterLoadConfig);
                configuration.AfterDownloadConfigEventHandler -= new BLC.Project.ConfigEventHandler(this.AfterDownloadConfig);
                configuration.AfterUploadConfigEventHandler -= new BLC.Project.ConfigEventHandler(this.AfterUploadConfig);
                configuration.OnActivatedEventHandler -= new BLC.Project.ConfigEventHandler(this.OnActivateConfig);
                configuration.AfterModelIdentifierChanged -= new BLC.Project.ConfigEventHandler(this.AfterModelIdentifierChanged);
                if (distabConfig != null)
                {
                    distabConfig.ModificationController.OnModifiedEventHandler -= new BLC.Project.ModificationEventHandler(this.OnDistabConfigModified);
                }
            }
        }

        private void RegisterConfiguration(BLC.Project.IConfiguration configuration)
        {
            if (configuration != null)
            {
                configuration.AfterCreateConfigEventHandler += new BLC.Project.ConfigEventHandler(this.AfterCreateConfig);
                configuration.AfterLoadConfigEventHandler += new BLC.Project.ConfigEventHandler(this.AfterLoadConfig);
                configuration.AfterDownloadConfigEventHandler += new BLC.Project.ConfigEventHandler(this.AfterDownloadConfig);
                configuration.AfterUploadConfigEventHandler += new BLC.Project.ConfigEventHandler(this.AfterUploadConfig);
                configuration.OnActivatedEventHandler += new BLC.Project.ConfigEventHandler(this.OnActivateConfig);
                configuration.AfterModelIdentifierChanged += new BLC.Project.ConfigEventHandler(this.AfterModelIdentifierChanged);
                if (distabConfig != null)
                {
                    distabConfig.ModificationController.OnModifiedEventHandler += new BLC.Project.ModificationEventHandler(this.OnDistabConfigModified);
                }
            }
        }
        
        private void AfterCreateConfig(BLC.Project.IConfiguration sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void AfterLoadConfig(BLC.Project.IConfiguration sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void AfterDownloadConfig(BLC.Project.IConfiguration sender, EventArgs e)
        {
        }

        private void AfterUploadConfig(BLC.Project.IConfiguration sender, EventArgs e)
        {
        }

        private void OnActivateConfig(BLC.Project.IConfiguration sender, EventArgs e)
        {
        }

        private void AfterModelIdentifierChanged(BLC.Project.IConfiguration sender, EventArgs e)
        {
            // Reads the model from the stored configuration, not from sender.
            BLC.Model.IModelData model = this.configuration.ModelData;
            if (model != null)
            {
                // when the selected model does not support any distab -> hide tab
                if (!DistabsSupported(model))
                {
                    // Checked for null because raising an event with no subscribers would throw.
                    if (this.VisibilityChanged != null)
                    {
                        this.VisibilityChanged(this, false);
                    }
                }
                else
                {
                    // The list is refilled before UpdateUI so the current version's text can be
                    // found among the items.
                    this.FillComboBox(model);
                    this.UpdateUI();
                }
            }
        }

        private bool DistabsSupported(BLC.Model.IModelData model)
        {
            return model.VisualParameters.Distab.AtLeastOneDistabSupported;
        }

        /// <summary>
        /// Any modification of the Distab configuration refreshes the UI, including the change
        /// written by OnSelectedIndexChanged itself.
        /// </summary>
        private void OnDistabConfigModified(BLC.Project.IModifiable sender, BLC.Project.IModificationEventArgs e)
        {
            this.UpdateUI();
        }           
        
        #endregion

        #region UI Event Handling

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedVersionStr = this.cbDistabVersion.SelectedItem.ToString();
            // Reverse lookup by display text over the whole map; with distinct texts at most one
            // pair matches.
            foreach (KeyValuePair<uint, string> pair in this.distabVersionStringMap)
            {
                if (selectedVersionStr.Equals(pair.Value))
                {
                    try
                    {
                        // The setter may throw to reject a version; the index is updated only
                        // after it succeeds, so a failure leaves the previous index for the
                        // rollback below.
                        this.distabConfig.Version = pair.Key;
                        this.activeDistabVersionIndex = this.cbDistabVersion.SelectedIndex;
                    }
                    catch (Exception ex)
                    {
                        GUI.Project.IMessageFormExtended messageForm = PosObj.New<GUI.Project.IMessageFormExtended>("XCT.GUI.MessageForm");
                        messageForm.Title = ServiceProxy.ResourceService.LoadString("Text.DistabEditor.VersionError.Title");
                        messageForm.Caption = ServiceProxy.ResourceService.LoadString("Text.DistabEditor.VersionError.Caption");
                        messageForm.Message = ex.Message;
                        messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
                        messageForm.Buttons = MessageBoxButtons.OK;
                        ServiceProxy.Logging.AddEntry(ex);
                        messageForm.ShowDialog();
                        // Assigning the index raises SelectedIndexChanged again, which writes the
                        // previous version's key back to distabConfig.
                        this.cbDistabVersion.SelectedIndex = activeDistabVersionIndex;
                    }
                }
            }
        }
        #endregion
    }
}
