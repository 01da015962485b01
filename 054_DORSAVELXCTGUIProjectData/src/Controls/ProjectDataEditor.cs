/*
 * Edits a configuration's project identification and general project data (ETK/XETK and XCP AML
 * versions, IP address, subnet mask, XCP port and TCP/UDP transport layer instances) as a tab
 * page. Assigning Configuration caches the two project data objects and subscribes to their
 * modification and population events, which repaint every field through UpdateUI. Edits flow back
 * into the cached objects on Leave, Return/Enter or value change. A model identifier change
 * rebuilds the version lists from freshly adapted A2L export settings. Separately, the workspace's
 * active device is tracked so the take-network-settings button is enabled only while that device
 * reports fixed IP settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project.Controls;
using DORSAVEL.XCT.GUI.Tabbing;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.GUI.ProjectData.Controls
{
    /// <summary>
    /// GUI Control for editing project data.
    /// </summary>
    public class ProjectDataEditor : UserControl, ITabPage, IConfigAssignment
    {
        /// <summary>
        /// The online help id of this control
        /// </summary>
        private const string OnlineHelpId = "ProjectData";

        /// <summary>
        /// The selectable ETK/XETK AML versions
        /// </summary>
        private static readonly string[] EtkXetkAmlVersions = new string[] { "1.0.0", "1.0.1", "1.1.0", "1.2.0", "1.3.0", "2.0.0", "2.1.0", "2.2.0", "2.2.1", "2.3.0", "2.4.0", "2.5.0", "2.6.0", "2.7.0", "2.8.0", "2.9.0", "2.10.0", "2.11.0" };

        /// <summary>
        /// The selectable XCP AML versions
        /// </summary>
        private static readonly string[] XcpAmlVersions = new string[] { "1.0", "1.1", "1.2", "1.3", "1.4", "1.5" };

        /// <summary>
        /// The current configuration data
        /// </summary>
        private IConfiguration _configuration;
        /// <summary>
        /// The current project identification
        /// </summary>
        private IProjectIdentification _projectIdentification; 
        /// <summary>
        /// The current general project data
        /// </summary>
        private IGeneralProjectData _generalProjectData;
        /// <summary>
        /// The configurations device
        /// </summary>
        private IDevice _device;
        /// <summary>
        /// The configurations network settings
        /// </summary>
        private IIPSettings _deviceIpSettings;

        private IContainer components;
        private Label _projectIdLabel;
        private TextBox _projectId;
        private TableLayoutPanel _projectDataPanel;
        private Label _etkXetkAmlLabel;
        private ComboBox _xcpAml;
        private ComboBox _etkXetkAml;
        private Label _xcpAmlLabel;
        private Label _ipAddressLabel;
        private Label _xcpPortLabel;
        private NumericUpDown _xcpPort;
        private Label _tcpTlLabel;
        private TextBox _tcpTl;
        private Label _udpTlLabel;
        private TextBox _udpTl;
        private Label _subnetMaskLabel;
        /// <summary>
        /// Hosts the IP address box and the take-network-settings button side by side in one table
        /// cell.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// TextBoxIPv4 raises EnterPressed, which the handlers use instead of KeyUp to commit on
        /// Enter.
        /// </summary>
        private TextBoxIPv4 _ipAddress;
        private Button _bTakeNetworkSettings;
        /// <summary>
        /// Hosts only the subnet mask box.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel2;
        private TextBoxIPv4 _subnetMask;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectDataEditor" /> class.
        /// </summary>
        public ProjectDataEditor()
        {
            // Must run first, because the following lines overwrite the designer placeholder texts
            // of the controls it creates.
            InitializeComponent();
            _projectIdLabel.Text = LoadString("Text.Tabbing.ProjectIdentification");
            _etkXetkAmlLabel.Text = LoadString("Text.ProjectDataEditor.EtkXetkAmlVersion");
            _xcpAmlLabel.Text = LoadString("Text.ProjectDataEditor.XcpAmlVersion");
            _ipAddressLabel.Text = LoadString("Text.Dialog.IPSettings.IPAddress");
            _subnetMaskLabel.Text = LoadString("Text.Dialog.IPSettings.SubnetMask");
            _xcpPortLabel.Text = LoadString("Text.Dialog.A2LExport.XCPPort");
            _tcpTlLabel.Text = LoadString("Text.ProjectDataEditor.TcpTransport");
            _udpTlLabel.Text = LoadString("Text.ProjectDataEditor.UdpTransport");
            _bTakeNetworkSettings.Text = LoadString("Text.ProjectDataEditor.TakeFromSelectedDevice");
            InitializeEventHandlers();
            // Runs the selection handler once with null arguments so a device that is already
            // active at construction sets the button state; the handler never reads its arguments.
            OnWorkspaceSelectionchanged(null, null);
            OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);
        }

        /// <summary>
        /// Initializes the event handlers.
        /// </summary>
        private void InitializeEventHandlers()
        {
            // Text fields are committed both when focus leaves and on Return, so a value is stored
            // even if the user never tabs away. All of these handlers write into the cached
            // project objects, so Configuration is expected to be set before the user edits.
            _projectId.Leave += (s, e) => _projectIdentification.IdentificationString = _projectId.Text;
            _projectId.KeyUp += (s, e) =>
            {
                if (Keys.Return == e.KeyCode)
                {
                    _projectIdentification.IdentificationString = _projectId.Text; 
                }
            };

            // Both combos use DropDownList style, so Text is the selected list entry as filled by
            // PrepareUI.
            _etkXetkAml.SelectedValueChanged += (s, e) => _generalProjectData.EtkXetkAmlVersion = _etkXetkAml.Text;

            _xcpAml.SelectedValueChanged += (s, e) => _generalProjectData.XcpAmlVersion = _xcpAml.Text;

            // Programmatic Text changes raise neither Leave nor EnterPressed, so code that sets
            // these boxes also writes the project data itself.
            _ipAddress.Leave += (s, e) => _generalProjectData.IPAddress = _ipAddress.Text;
            _ipAddress.EnterPressed += (s, e) => _generalProjectData.IPAddress = _ipAddress.Text;

            _subnetMask.Leave += (s, e) => _generalProjectData.SubnetMask = _subnetMask.Text;
            _subnetMask.EnterPressed += (s, e) => _generalProjectData.SubnetMask = _subnetMask.Text;

            _xcpPort.Leave += (s, e) => _generalProjectData.XcpPort = (uint)_xcpPort.Value;
            // ValueChanged also fires when UpdateUI or the take-settings handler set Value in
            // code. The cast to uint stays non-negative because Minimum keeps its default of 0 and
            // Maximum is 1000000.
            _xcpPort.ValueChanged += (s, e) => _generalProjectData.XcpPort = (uint)_xcpPort.Value;
            _xcpPort.KeyUp += (s, e) =>
            {
                if (Keys.Return == e.KeyCode)
                {
                    _generalProjectData.XcpPort = (uint)_xcpPort.Value; 
                }
            };

            _tcpTl.Leave += (s, e) => _generalProjectData.TcpTransportLayerInstance = _tcpTl.Text;
            _tcpTl.KeyUp += (s, e) =>
            {
                if (Keys.Return == e.KeyCode)
                {
                    _generalProjectData.TcpTransportLayerInstance = _tcpTl.Text; 
                }
            };

            _udpTl.Leave += (s, e) => _generalProjectData.UdpTransportLayerInstance = _udpTl.Text;
            _udpTl.KeyUp += (s, e) =>
            {
                if (Keys.Return == e.KeyCode)
                {
                    _generalProjectData.UdpTransportLayerInstance = _udpTl.Text; 
                }
            };

            // Keeps the device reference and button state in step with the workspace selection.
            WorkspaceProxy.Workspace.OnChangeSelectionEventHandler += OnWorkspaceSelectionchanged;
        }

        /// <summary>
        /// Deals with a workspace selection change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ISelectionEventArgs" /> instance containing the event data.</param>
        private void OnWorkspaceSelectionchanged(ISelectable sender, ISelectionEventArgs e)
        {
            // Detaches from the previous device's IP settings before dropping the reference, so an
            // old device can no longer toggle the button.
            UnregisterIpSettingsModification();
            _deviceIpSettings = null;
            _device = null;

            var device = WorkspaceProxy.Workspace.ActiveDevice;

            // A device without a hardware device is treated like no device: both fields stay null
            // and the button is disabled.
            if (device != null && device.HardwareDevice != null)
            {
                _device = device;
                _deviceIpSettings = device.HardwareDevice.IPSettings;
                RegisterIpSettingsModification();
            }

            UpdateButtonsAvailability();
        }

        /// <summary>
        /// Unregisters the configurations ip settings modification.
        /// </summary>
        private void UnregisterIpSettingsModification()
        {
            if (_deviceIpSettings != null)
            {
                _deviceIpSettings.IPSettingsModified -= UpdateButtonsAvailability;
            }
        }

        /// <summary>
        /// Registers the configurations ip settings modification.
        /// </summary>
        private void RegisterIpSettingsModification()
        {
            if (_deviceIpSettings != null)
            {
                _deviceIpSettings.IPSettingsModified += UpdateButtonsAvailability;
            }
        }

        /// <summary>
        /// Updates the buttons availability.
        /// </summary>
        private void UpdateButtonsAvailability()
        {
            // No IP settings yields false, so the button is enabled only when settings exist and
            // report Fixed.
            var netSettingsAvailable = _deviceIpSettings?.Fixed ?? false;

            _bTakeNetworkSettings.Enabled = netSettingsAvailable;
        }

        /// <summary>
        /// Gets a string from the Framework resources.
        /// </summary>
        /// <param name="resourceId">The resource id of the wanted string.</param>
        /// <returns>The wanted string or an empty string, if the resource id is unknown.</returns>
        private static string LoadString(string resourceId)
        {
            return ServiceProxy.ResourceService.LoadString(resourceId);
        }

        /// <summary>
        /// Returns a reference to the page content.
        /// </summary>
        public object Interior { get { return this; } }

        /// <summary>
        /// Returns a reference to the tab page icon (must be 16 x 16 pixels).
        /// </summary>
        public object TabIcon { get { return null; } }

        /// <summary>
        /// Returns the tab page text.
        /// </summary>
        public string TabText
        {
            get
            {
                var text = LoadString("Text.ProjectDataEditor.TabText");
                // Falls back to a literal caption when the resource is missing or resolves to an
                // empty string.
                return string.IsNullOrEmpty(text) ? "Project Data" : text;
            }
        }

        /// <summary>
        /// Returns the tab page position.
        /// </summary>
        public int TabPosition { get { return 7; } }

        /// <summary>
        /// Returns the tab page's tooltip text.
        /// </summary>
        public string Tooltip { get { return null; } }

        /// <summary>
        /// Notification for visibility changes
        /// </summary>
        public event TabPageVisibilityHandler VisibilityChanged;

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        public IConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
            
            set
            {
                // Unregistering uses the still-cached project objects of the old configuration, so
                // it has to happen before they are replaced.
                if (_configuration != null)
                {
                    UnregisterConfiguration();
                }

                // Assigning null leaves _projectIdentification and _generalProjectData holding the
                // previous instances, but with no events attached.
                _configuration = value;

                if (_configuration != null)
                {
                    // Cached so that the handlers and UnregisterConfiguration work on the same
                    // instances that were subscribed.
                    _projectIdentification = _configuration.Project.ProjectData.ProjectIdentification;
                    _generalProjectData = _configuration.Project.ProjectData.GeneralProjectData;

                    // Neither PrepareUI nor UpdateUI is called here, so the fields are filled only
                    // once one of the subscribed events fires or UpdateUI is called from outside.
                    RegisterConfiguration();
                }
            }
        }

        /// <summary>
        /// Unregisters the configuration.
        /// </summary>
        private void UnregisterConfiguration()
        {
            // Must mirror RegisterConfiguration handler for handler; a handler left attached would
            // keep updating this control from a replaced configuration.
            _configuration.AfterModelIdentifierChanged -= OnAfterMdelIdentiferChanged;
            _projectIdentification.ModificationController.OnModifiedEventHandler -= OnProjectIdentificationModified;
            _generalProjectData.ModificationController.OnModifiedEventHandler -= OnGeneralProjectDataModified;
            _generalProjectData.GeneralProjectDataPopulated -= OnGeneralProjectDataPopulated;
        }

        /// <summary>
        /// Registers the configuration.
        /// </summary>
        private void RegisterConfiguration()
        {
            _configuration.AfterModelIdentifierChanged += OnAfterMdelIdentiferChanged;
            _projectIdentification.ModificationController.OnModifiedEventHandler += OnProjectIdentificationModified;
            _generalProjectData.ModificationController.OnModifiedEventHandler += OnGeneralProjectDataModified;
            _generalProjectData.GeneralProjectDataPopulated += OnGeneralProjectDataPopulated;
        }

        /// <summary>
        /// Deals with longer running reading activity of general project data by updating the UI.
        /// </summary>
        /// <param name="generalProjectData">The general project data.</param>
        private void OnGeneralProjectDataPopulated(IGeneralProjectData generalProjectData)
        {
            UpdateUI();
        }

        /// <summary>
        /// Updates the UI, if the general project data has been modified.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IModificationEventArgs" /> instance containing the event data.</param>
        private void OnGeneralProjectDataModified(IModifiable sender, IModificationEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Updates the UI, if the project identification has been modified.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IModificationEventArgs" /> instance containing the event data.</param>
        private void OnProjectIdentificationModified(IModifiable sender, IModificationEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Updates the UI for the new configuration, if its model has been changed
        /// </summary>
        /// <param name="sender">The originator of this event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing any event arguments.</param>
        private void OnAfterMdelIdentiferChanged(IConfiguration sender, System.EventArgs e)
        {
            // A new export settings object is created by its string id and adapted to every
            // configuration of the project, so the version limits reflect the current models.
            var exportSettings = SAFWrapperProvider.New<IA2LExportSettings>("XCT.BLC.A2LExportSettings");
            exportSettings.AdaptModelBasedRestrictions(_configuration.Project.Configurations);
            // Comes before UpdateUI because it refills the combo lists and may initialize empty
            // versions that UpdateUI then displays.
            PrepareUI(exportSettings);
            UpdateUI();
        }

        /// <summary>
        /// Adapts the UI strings to the given model data.
        /// </summary>
        /// <param name="exportSettings">The export settings.</param>
        private void PrepareUI(IA2LExportSettings exportSettings)
        {
            // The project id field is editable only when the model supports project
            // identification.
            _projectId.Enabled = _configuration.ModelData.VisualParameters.ProjectIdentification.Supported;

            // Lower bound: only versions at or above this minimum are kept. They are compared
            // through Converters.VersionStringToValue rather than as strings.
            var allowedEtkXetkAmlVersion = exportSettings.MinimumEtkXetkAmlVersion;

            // Cleared first so that repeated model changes do not duplicate entries.
            _etkXetkAml.Items.Clear();

            foreach (var etkXetkVersion in EtkXetkAmlVersions)
            {
                if (allowedEtkXetkAmlVersion <= Converters.VersionStringToValue(etkXetkVersion))
                {
                    _etkXetkAml.Items.Add(etkXetkVersion);
                }
            }

            // Only a project with no version yet gets a default, namely the last array entry that
            // passed the filter. If the minimum matches "2.0.0", the list runs from "2.0.0" to
            // "2.11.0" and "2.11.0" is chosen.
            if (_etkXetkAml.Items.Count > 0 && string.IsNullOrEmpty(_generalProjectData.EtkXetkAmlVersion))
            {
                // Uses InitializeEtkXetkAmlVersion rather than the EtkXetkAmlVersion setter that
                // the combo handler calls.
                _generalProjectData.InitializeEtkXetkAmlVersion(_etkXetkAml.Items[_etkXetkAml.Items.Count - 1].ToString());
            }

            // Upper bound: only versions at or below this maximum are kept, the opposite of the
            // ETK/XETK filter.
            var allowedXcpAmlVersion = exportSettings.MaximumXcpAmlVersion;

            _xcpAml.Items.Clear();

            foreach (var xcpVersion in XcpAmlVersions)
            {
                if (Converters.VersionStringToValue(xcpVersion) <= allowedXcpAmlVersion)
                {
                    _xcpAml.Items.Add(xcpVersion);
                }
            }

            // Defaults an empty version to the last kept entry. If the maximum matches "1.3", the
            // list is "1.0" to "1.3" and "1.3" is stored.
            if (_xcpAml.Items.Count > 0 && string.IsNullOrEmpty(_generalProjectData.XcpAmlVersion))
            {
                _generalProjectData.InitializeXcpAmlVersion(_xcpAml.Items[_xcpAml.Items.Count - 1].ToString());
            }

            // One flag enables or disables all XCP-related fields. The ETK/XETK combo and the
            // take-network-settings button are not affected by it.
            var xcpSupported = exportSettings.XcpExportSupported;
            _xcpAml.Enabled = xcpSupported;
            _xcpPort.Enabled = xcpSupported;
            _ipAddress.Enabled = xcpSupported;
            _subnetMask.Enabled = xcpSupported;
            _tcpTl.Enabled = xcpSupported;
            _udpTl.Enabled = xcpSupported;
        }

        /// <summary>
        /// Update UI elements with data changes
        /// </summary>
        public void UpdateUI()
        {
            // Copies every model value into its control. Because it is public, it can also be
            // called from outside to refresh the page.
            _projectId.Text = _projectIdentification.IdentificationString;
            _etkXetkAml.Text = _generalProjectData.EtkXetkAmlVersion;
            _xcpAml.Text = _generalProjectData.XcpAmlVersion;
            // NumericUpDown throws when Value is set outside Minimum..Maximum, so the stored port
            // has to lie within 0..1000000.
            _xcpPort.Value = _generalProjectData.XcpPort;
            _ipAddress.Text = _generalProjectData.IPAddress;
            _subnetMask.Text = _generalProjectData.SubnetMask;
            _tcpTl.Text = _generalProjectData.TcpTransportLayerInstance;
            _udpTl.Text = _generalProjectData.UdpTransportLayerInstance;
        }

        /// <summary>
        /// Handles network settings update.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnTakeNetworkSettingsFromDevice(object sender, EventArgs e)
        {
            // Reads the device again from the workspace. The button is enabled only while that
            // device has fixed IP settings.
            var iPSettings = WorkspaceProxy.Workspace.ActiveDevice.HardwareDevice.IPSettings;

            // Each value is converted to dotted text and written to both the control and the
            // project data, since setting Text in code does not trigger the Leave handlers.
            _ipAddress.Text = new System.Net.IPAddress(iPSettings.Address).ToString();
            _generalProjectData.IPAddress = _ipAddress.Text;
            _subnetMask.Text = new System.Net.IPAddress(iPSettings.SubnetMask).ToString();
            _generalProjectData.SubnetMask = _subnetMask.Text;

            // Starts from the default port. Each assignment to Value fires ValueChanged, which
            // also writes the port to the project data.
            _xcpPort.Value = A2LExportConstants.DEFAULT_XCP_PORT;

            // A port id shifts the port to default + id - 1: id 1 keeps the default, and id 3
            // gives default + 2.
            if(_device.FEtkPortID > 0)
            {
                _xcpPort.Value = A2LExportConstants.DEFAULT_XCP_PORT + _device.FEtkPortID - 1;
            }

            // The multi-ECU data is reached through the parent of the general project data's
            // modification controller, cast to IProjectData.
            var mlEcuData = (_generalProjectData.ModificationController.Parent as IProjectData).MlEcuData;
            if (mlEcuData.Defined && mlEcuData.Enabled)
            {
                // With EcuIndex 1 the offset is 0 and neither branch below changes the port.
                var indexOffset = mlEcuData.EcuIndex.Value - 1;

                // Only the unshifted default port moves down: with EcuIndex 3 it becomes default -
                // 2.
                if (_xcpPort.Value == A2LExportConstants.DEFAULT_XCP_PORT)
                {
                    _xcpPort.Value -= indexOffset;
                }

                // A port of default + 1, which comes from port id 2, moves up: with EcuIndex 3 it
                // becomes default + 3. The check runs after the first branch, so it sees the
                // already adjusted value.
                if (_xcpPort.Value == A2LExportConstants.DEFAULT_XCP_PORT + 1)
                {
                    _xcpPort.Value += indexOffset;
                }
            }

            // An explicit final write stores the port even when Value ended up unchanged, in which
            // case ValueChanged would not have fired.
            _generalProjectData.XcpPort = (uint)_xcpPort.Value;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Runs only on explicit disposal and only if a components container exists.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            _projectIdLabel = new Label();
            _projectId = new TextBox();
            _projectDataPanel = new TableLayoutPanel();
            flowLayoutPanel2 = new FlowLayoutPanel();
            _subnetMask = new TextBoxIPv4();
            flowLayoutPanel1 = new FlowLayoutPanel();
            _ipAddress = new TextBoxIPv4();
            _bTakeNetworkSettings = new Button();
            _subnetMaskLabel = new Label();
            _xcpAml = new ComboBox();
            _etkXetkAmlLabel = new Label();
            _etkXetkAml = new ComboBox();
            _xcpAmlLabel = new Label();
            _ipAddressLabel = new Label();
            _xcpPortLabel = new Label();
            _xcpPort = new NumericUpDown();
            _tcpTlLabel = new Label();
            _tcpTl = new TextBox();
            _udpTlLabel = new Label();
            _udpTl = new TextBox();
            _projectDataPanel.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)_xcpPort).BeginInit();
            SuspendLayout();

            _projectIdLabel.AutoSize = true;
            _projectIdLabel.Dock = DockStyle.Fill;
            _projectIdLabel.Location = new Point(8, 5);
            _projectIdLabel.Name = "_projectIdLabel";
            _projectIdLabel.Size = new Size(35, 27);
            _projectIdLabel.TabIndex = 0;
            _projectIdLabel.Text = "text";
            _projectIdLabel.TextAlign = ContentAlignment.MiddleLeft;

            _projectId.Dock = DockStyle.Fill;
            _projectId.Location = new Point(49, 8);
            _projectId.Name = "_projectId";
            _projectId.Size = new Size(871, 20);
            _projectId.TabIndex = 1;

            _projectDataPanel.ColumnCount = 2;
            _projectDataPanel.ColumnStyles.Add(new ColumnStyle());
            _projectDataPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _projectDataPanel.Controls.Add(flowLayoutPanel2, 1, 4);
            _projectDataPanel.Controls.Add(flowLayoutPanel1, 1, 3);
            _projectDataPanel.Controls.Add(_subnetMaskLabel, 0, 4);
            _projectDataPanel.Controls.Add(_projectId, 1, 0);
            _projectDataPanel.Controls.Add(_projectIdLabel, 0, 0);
            _projectDataPanel.Controls.Add(_xcpAml, 1, 2);
            _projectDataPanel.Controls.Add(_etkXetkAmlLabel, 0, 1);
            _projectDataPanel.Controls.Add(_etkXetkAml, 1, 1);
            _projectDataPanel.Controls.Add(_xcpAmlLabel, 0, 2);
            _projectDataPanel.Controls.Add(_ipAddressLabel, 0, 3);
            _projectDataPanel.Controls.Add(_xcpPortLabel, 0, 5);
            _projectDataPanel.Controls.Add(_xcpPort, 1, 5);
            _projectDataPanel.Controls.Add(_tcpTlLabel, 0, 6);
            _projectDataPanel.Controls.Add(_tcpTl, 1, 6);
            _projectDataPanel.Controls.Add(_udpTlLabel, 0, 7);
            _projectDataPanel.Controls.Add(_udpTl, 1, 7);
            _projectDataPanel.Dock = DockStyle.Top;
            _projectDataPanel.Location = new Point(0, 0);
            _projectDataPanel.Name = "_projectDataPanel";
            _projectDataPanel.Padding = new Padding(5);
            _projectDataPanel.RowCount = 8;
            _projectDataPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            _projectDataPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            _projectDataPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            _projectDataPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            _projectDataPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            _projectDataPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            _projectDataPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            _projectDataPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            _projectDataPanel.Size = new Size(928, 233);
            _projectDataPanel.TabIndex = 0;

            flowLayoutPanel2.Controls.Add(_subnetMask);
            flowLayoutPanel2.Dock = DockStyle.Fill;
            flowLayoutPanel2.Location = new Point(49, 122);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new Size(871, 27);
            flowLayoutPanel2.TabIndex = 1;

            _subnetMask.Dock = DockStyle.Top;
            _subnetMask.Location = new Point(3, 3);
            _subnetMask.MaximumSize = new Size(164, 26);
            _subnetMask.MinimumSize = new Size(164, 26);
            _subnetMask.Name = "_subnetMask";
            _subnetMask.Size = new Size(164, 26);
            _subnetMask.TabIndex = 10;

            flowLayoutPanel1.Controls.Add(_ipAddress);
            flowLayoutPanel1.Controls.Add(_bTakeNetworkSettings);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.Location = new Point(49, 89);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(871, 27);
            flowLayoutPanel1.TabIndex = 1;

            _ipAddress.Location = new Point(3, 3);
            _ipAddress.MaximumSize = new Size(164, 26);
            _ipAddress.MinimumSize = new Size(164, 26);
            _ipAddress.Name = "_ipAddress";
            _ipAddress.Size = new Size(164, 26);
            _ipAddress.TabIndex = 8;

            _bTakeNetworkSettings.AutoSize = true;
            _bTakeNetworkSettings.Location = new Point(173, 3);
            _bTakeNetworkSettings.Name = "_bTakeIpAddress";
            _bTakeNetworkSettings.Size = new Size(143, 25);
            _bTakeNetworkSettings.TabIndex = 9;
            _bTakeNetworkSettings.Text = "Take from selected device";
            _bTakeNetworkSettings.UseVisualStyleBackColor = true;
            _bTakeNetworkSettings.Click += OnTakeNetworkSettingsFromDevice;

            _subnetMaskLabel.AutoSize = true;
            _subnetMaskLabel.Dock = DockStyle.Fill;
            _subnetMaskLabel.Location = new Point(8, 119);
            _subnetMaskLabel.Name = "_subnetMaskLabel";
            _subnetMaskLabel.Size = new Size(35, 33);
            _subnetMaskLabel.TabIndex = 8;
            _subnetMaskLabel.Text = "label1";
            _subnetMaskLabel.TextAlign = ContentAlignment.MiddleLeft;

            _xcpAml.Dock = DockStyle.Fill;
            _xcpAml.DropDownStyle = ComboBoxStyle.DropDownList;
            _xcpAml.FormattingEnabled = true;
            _xcpAml.Location = new Point(49, 62);
            _xcpAml.Name = "_xcpAml";
            _xcpAml.Size = new Size(871, 21);
            _xcpAml.TabIndex = 5;

            _etkXetkAmlLabel.AutoSize = true;
            _etkXetkAmlLabel.Dock = DockStyle.Fill;
            _etkXetkAmlLabel.Location = new Point(8, 32);
            _etkXetkAmlLabel.Name = "_etkXetkAmlLabel";
            _etkXetkAmlLabel.Size = new Size(35, 27);
            _etkXetkAmlLabel.TabIndex = 2;
            _etkXetkAmlLabel.Text = "label1";
            _etkXetkAmlLabel.TextAlign = ContentAlignment.MiddleLeft;

            _etkXetkAml.Dock = DockStyle.Fill;
            _etkXetkAml.DropDownStyle = ComboBoxStyle.DropDownList;
            _etkXetkAml.FormattingEnabled = true;
            _etkXetkAml.Location = new Point(49, 35);
            _etkXetkAml.Name = "_etkXetkAml";
            _etkXetkAml.Size = new Size(871, 21);
            _etkXetkAml.TabIndex = 3;

            _xcpAmlLabel.AutoSize = true;
            _xcpAmlLabel.Dock = DockStyle.Fill;
            _xcpAmlLabel.Location = new Point(8, 59);
            _xcpAmlLabel.Name = "_xcpAmlLabel";
            _xcpAmlLabel.Size = new Size(35, 27);
            _xcpAmlLabel.TabIndex = 4;
            _xcpAmlLabel.Text = "label2";
            _xcpAmlLabel.TextAlign = ContentAlignment.MiddleLeft;

            _ipAddressLabel.AutoSize = true;
            _ipAddressLabel.Dock = DockStyle.Fill;
            _ipAddressLabel.Location = new Point(8, 86);
            _ipAddressLabel.Name = "_ipAddressLabel";
            _ipAddressLabel.Size = new Size(35, 33);
            _ipAddressLabel.TabIndex = 6;
            _ipAddressLabel.Text = "label1";
            _ipAddressLabel.TextAlign = ContentAlignment.MiddleLeft;

            _xcpPortLabel.AutoSize = true;
            _xcpPortLabel.Dock = DockStyle.Fill;
            _xcpPortLabel.Location = new Point(8, 152);
            _xcpPortLabel.Name = "_xcpPortLabel";
            _xcpPortLabel.Size = new Size(35, 27);
            _xcpPortLabel.TabIndex = 10;
            _xcpPortLabel.Text = "label1";
            _xcpPortLabel.TextAlign = ContentAlignment.MiddleLeft;

            _xcpPort.Location = new Point(49, 155);
            _xcpPort.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            _xcpPort.Name = "_xcpPort";
            _xcpPort.Size = new Size(120, 20);
            _xcpPort.TabIndex = 11;

            _tcpTlLabel.AutoSize = true;
            _tcpTlLabel.Dock = DockStyle.Fill;
            _tcpTlLabel.Location = new Point(8, 179);
            _tcpTlLabel.Name = "_tcpTlLabel";
            _tcpTlLabel.Size = new Size(35, 27);
            _tcpTlLabel.TabIndex = 12;
            _tcpTlLabel.Text = "label1";
            _tcpTlLabel.TextAlign = ContentAlignment.MiddleLeft;

            _tcpTl.Dock = DockStyle.Fill;
            _tcpTl.Location = new Point(49, 182);
            _tcpTl.Name = "_tcpTl";
            _tcpTl.Size = new Size(871, 20);
            _tcpTl.TabIndex = 13;

            _udpTlLabel.AutoSize = true;
            _udpTlLabel.Dock = DockStyle.Fill;
            _udpTlLabel.Location = new Point(8, 206);
            _udpTlLabel.Name = "_udpTlLabel";
            _udpTlLabel.Size = new Size(35, 27);
            _udpTlLabel.TabIndex = 14;
            _udpTlLabel.Text = "label1";
            _udpTlLabel.TextAlign = ContentAlignment.MiddleLeft;

            _udpTl.Dock = DockStyle.Fill;
            _udpTl.Location = new Point(49, 209);
            _udpTl.Name = "_udpTl";
            _udpTl.Size = new Size(871, 20);
            _udpTl.TabIndex = 15;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_projectDataPanel);
            Name = "ProjectDataEditor";
            Size = new Size(928, 634);
            _projectDataPanel.ResumeLayout(false);
            _projectDataPanel.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((ISupportInitialize)_xcpPort).EndInit();
            ResumeLayout(false);
        }
    }
}
