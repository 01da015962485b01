/*
 * A modal WinForms dialog for one IPv4 address and subnet mask, letting the user choose automatic
 * settings or fixed values. The constructor builds the controls, then swaps their resource-key
 * captions for localized text and resets the values to zero with automatic mode selected. The uint
 * properties convert between packed values and the dotted text shown in the IPv4 text boxes; their
 * getters return 0 and log when the text is invalid or fails to parse. Toggling the radio buttons
 * enables or disables the manual fields, and a button copies the address and mask from the active
 * workspace project data.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.Project.Controls;

namespace DORSAVEL.XCT.GUI.Project
{
    public class EditNetworkSettingsForm : Form, IEditIPSettingsForm
    {
        #region Construction/Destruction

        public EditNetworkSettingsForm()
        {
            //
            // Initialization of showed components
            //
            InitializeComponent();

            //
            // Initialization of not showed, but necessary data
            //
            InitializeCustom();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs after InitializeComponent, because the designer captions hold resource keys that
        /// are used here as lookup keys.
        /// </summary>
        private void InitializeCustom()
        {
            //
            // Initialization of controls static contents
            //
            string stText;

            // Button captions keep their designer text (for example "&OK") when the lookup returns
            // null or empty.
            stText = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.OK");
            if (!string.IsNullOrEmpty(stText))
                m_pButtonOK.Text = stText;

            stText = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Cancel");
            if (!string.IsNullOrEmpty(stText))
                m_pButtonCancel.Text = stText;

            stText = ServiceProxy.ResourceService.LoadString("Text.Dialog.IPSettings.TakeNetworkSettings");
            if (!string.IsNullOrEmpty(stText))
                m_pButtonTakeNetworkSettings.Text = stText;

            // The form and label captions are replaced with whatever LoadString returns for their
            // key, with no empty check.
            Text = ServiceProxy.ResourceService.LoadString(Text);
            m_pLabelIPSettings.Text = ServiceProxy.ResourceService.LoadString(m_pLabelIPSettings.Text);
            m_pRadioButtonAutomatic.Text = ServiceProxy.ResourceService.LoadString(m_pRadioButtonAutomatic.Text);
            m_pRadioButtonManual.Text = ServiceProxy.ResourceService.LoadString(m_pRadioButtonManual.Text);
            m_pLabelDefaultIPAddress.Text = ServiceProxy.ResourceService.LoadString(m_pLabelDefaultIPAddress.Text);
            m_pLabelDefaultSubnetMask.Text = ServiceProxy.ResourceService.LoadString(m_pLabelDefaultSubnetMask.Text);
            m_pLabelIPAddress.Text = ServiceProxy.ResourceService.LoadString(m_pLabelIPAddress.Text);
            m_pLabelSubnetMask.Text = ServiceProxy.ResourceService.LoadString(m_pLabelSubnetMask.Text);

            //
            // Initialize Dialog Values
            //
            IPAddress = 0x00000000;
            SubnetMask = 0x00000000;
            // Selecting automatic raises CheckedChanged, so OnChanged runs and disables the manual
            // fields before the dialog is first shown.
            AutoSettings = true;
        }

        #endregion

        #region IEditIPSettingsForm Members

        /// <summary>
        /// The setter checks one of the two radio buttons; WinForms then unchecks the other because
        /// both share the top panel.
        /// </summary>
        public bool AutoSettings
        {
            get
            {
                return m_pRadioButtonAutomatic.Checked;
            }
            set
            {
                if (value)
                    m_pRadioButtonAutomatic.Checked = true;
                else
                    m_pRadioButtonManual.Checked = true;
            }
        }

        public uint IPAddress
        {
            get
            {
                try
                {
                    //
                    // Determine current value
                    //
                    if (m_pEditIPAddress.Valid)
                    {
                        byte[] ipAddressBytes = System.Net.IPAddress.Parse(m_pEditIPAddress.Text).GetAddressBytes();
                        return (uint)(ipAddressBytes[0] | (ipAddressBytes[1] << 8) | (ipAddressBytes[2] << 16) | (ipAddressBytes[3] << 24));
                    }
                }
                catch (Exception e)
                {
                    ServiceProxy.Logging.AddEntry(e);
                }
                return 0x00000000;
            }
            set
            {
                try
                {
                    System.Net.IPAddress ipAddress = new System.Net.IPAddress(value);

                    //
                    // Show IP Address
                    //
                    m_pEditIPAddress.Text = ipAddress.ToString();
                }
                catch (Exception e)
                {
                    // After a failed conversion the field is cleared, so it never shows a stale
                    // address.
                    m_pEditIPAddress.Text = null;
                    ServiceProxy.Logging.AddEntry(e);
                }
            }
        }

        /// <summary>
        /// Write-only, because the default fields are disabled in the designer and only display a
        /// reference value.
        /// </summary>
        public uint DefaultIPAddress
        {
            set
            {
                try
                {
                    System.Net.IPAddress ipAddress = new System.Net.IPAddress(value);

                    //
                    // Show IP Address
                    //
                    m_pEditDefaultIPAddress.Text = ipAddress.ToString();
                }
                catch (Exception e)
                {
                    m_pEditDefaultIPAddress.Text = null;
                    ServiceProxy.Logging.AddEntry(e);
                }
            }
        }

        public uint SubnetMask
        {
            get
            {
                try
                {
                    //
                    // Determine current value
                    //
                    if (m_pEditSubnetMask.Valid)
                    {
                        System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(m_pEditSubnetMask.Text);
                        return ((uint)ipAddress.Address);
                    }
                }
                catch (Exception e)
                {
                    ServiceProxy.Logging.AddEntry(e);
                }
                return 0x00000000;
            }
            set
            {
                try
                {
                    System.Net.IPAddress ipAddress = new System.Net.IPAddress(value);

                    //
                    // Show IP Address
                    //
                    m_pEditSubnetMask.Text = ipAddress.ToString();
                }
                catch (Exception e)
                {
                    m_pEditSubnetMask.Text = null;
                    ServiceProxy.Logging.AddEntry(e);
                }
            }
        }

        public uint DefaultSubnetMask
        {
            set
            {
                try
                {
                    System.Net.IPAddress ipAddress = new System.Net.IPAddress(value);

                    //
                    // Show IP Address
                    //
                    m_pEditDefaultSubnetMask.Text = ipAddress.ToString();
                }
                catch (Exception e)
                {
                    m_pEditDefaultSubnetMask.Text = null;
                    ServiceProxy.Logging.AddEntry(e);
                }
            }
        }

        /// <summary>
        /// Explicit interface implementation that forwards to Form.ShowDialog, so callers that hold
        /// only the interface still get a modal dialog and its result.
        /// </summary>
        DialogResult IEditIPSettingsForm.ShowDialog()
        {
            return ShowDialog();
        }

        #endregion

        #region Event Handler

        private void OnButtonOkClick(object sender, EventArgs e)
        {
            // The OK button is also the form's AcceptButton, so pressing Enter arrives here too.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnButtonCancelClick(object sender, EventArgs e)
        {
            // The Cancel button is also the CancelButton and carries DialogResult.Cancel in the
            // designer, so Esc or a click closes the dialog with Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void OnButtonTakeNetworkSettingsClick(object sender, EventArgs e)
        {
            try
            {
                var activeConfig = WorkspaceProxy.Workspace.ActiveConfiguration;
                // The null-conditional chain stops at the first missing link, so this method is a
                // no-op that writes only a log entry.
                if (activeConfig?.Project?.ProjectData?.GeneralProjectData == null)
                {
                    ServiceProxy.Logging.AddEntry("No active configuration or project data available.", LoggingLevel.Information);
                    return;
                }

                var generalData = activeConfig.Project.ProjectData.GeneralProjectData;

                // Both strings must be non-empty; otherwise the fields keep their values, but the
                // debug entry below is still written.
                if (!string.IsNullOrEmpty(generalData.IPAddress) && !string.IsNullOrEmpty(generalData.SubnetMask))
                {
                    // Parse the IP address and subnet mask from the project data
                    byte[] ipAddressBytes = System.Net.IPAddress.Parse(generalData.IPAddress).GetAddressBytes();
                    // The bytes are packed in the same order the IPAddress getter uses, and the
                    // setter turns them back into dotted text in the edit box. A malformed string
                    // makes Parse throw, which the catch below logs as a warning.
                    IPAddress = (uint)(ipAddressBytes[0] | (ipAddressBytes[1] << 8) | (ipAddressBytes[2] << 16) | (ipAddressBytes[3] << 24));

                    byte[] subnetMaskBytes = System.Net.IPAddress.Parse(generalData.SubnetMask).GetAddressBytes();
                    SubnetMask = (uint)(subnetMaskBytes[0] | (subnetMaskBytes[1] << 8) | (subnetMaskBytes[2] << 16) | (subnetMaskBytes[3] << 24));
                }
                ServiceProxy.Logging.AddEntry("Network settings taken from project data.", LoggingLevel.Debug);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
                ServiceProxy.Logging.AddEntry("Failed to take network settings from project data.", LoggingLevel.Warning);
            }
        }

        /// <summary>
        /// Handles CheckedChanged for both radio buttons, so one switch calls it twice, once for
        /// each button. The final call sees the settled state.
        /// </summary>
        private void OnChanged(object sender, EventArgs e)
        {
            if (m_pRadioButtonAutomatic.Checked)
            {
                m_pEditIPAddress.Enabled = false;
                m_pEditSubnetMask.Enabled = false;
                m_pButtonTakeNetworkSettings.Enabled = false;
            }
            else if (m_pRadioButtonManual.Checked)
            {
                m_pEditIPAddress.Enabled = true;
                m_pEditSubnetMask.Enabled = true;

                // In manual mode, the take button is enabled only when the whole workspace chain
                // that OnButtonTakeNetworkSettingsClick reads is present.
                if (WorkspaceProxy.Workspace.ActiveConfiguration != null &&
                    WorkspaceProxy.Workspace.ActiveConfiguration.Project != null &&
                    WorkspaceProxy.Workspace.ActiveConfiguration.Project.ProjectData != null &&
                    WorkspaceProxy.Workspace.ActiveConfiguration.Project.ProjectData.GeneralProjectData != null)
                {
                    m_pButtonTakeNetworkSettings.Enabled = true;
                }
            }
            else
            {
                // Reached while neither radio button is checked, as in the designer state before
                // InitializeCustom selects one.
                m_pEditIPAddress.Enabled = false;
                m_pEditSubnetMask.Enabled = false;
                m_pButtonTakeNetworkSettings.Enabled = false;
            }
        }

        #endregion

        #region Component Designer generated code
        
        #region Disposing
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns the FlowLayout component; child controls are
            // disposed by base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        
        #region Initialization
        /// <summary>
        /// The label, radio and form Text values set here are resource keys that InitializeCustom
        /// replaces. The FlowLayout arranges the OK and Cancel buttons inside the bottom panel with
        /// a top margin of 10.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pLabelIPSettings = new System.Windows.Forms.Label();
            this.m_pLabelIPAddress = new System.Windows.Forms.Label();
            this.m_pLabelSubnetMask = new System.Windows.Forms.Label();
            this.m_pRadioButtonAutomatic = new System.Windows.Forms.RadioButton();
            this.m_pRadioButtonManual = new System.Windows.Forms.RadioButton();
            this.m_pButtonOK = new System.Windows.Forms.Button();
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pDivider1 = new System.Windows.Forms.Label();
            this.m_pPanelTop = new System.Windows.Forms.Panel();
            this.m_pButtonTakeNetworkSettings = new System.Windows.Forms.Button();
            this.m_pEditDefaultIPAddress = new DORSAVEL.XCT.GUI.Project.Controls.TextBoxIPv4();
            this.m_pEditDefaultSubnetMask = new DORSAVEL.XCT.GUI.Project.Controls.TextBoxIPv4();
            this.m_pLabelDefaultIPAddress = new System.Windows.Forms.Label();
            this.m_pLabelDefaultSubnetMask = new System.Windows.Forms.Label();
            this.m_pEditIPAddress = new DORSAVEL.XCT.GUI.Project.Controls.TextBoxIPv4();
            this.m_pEditSubnetMask = new DORSAVEL.XCT.GUI.Project.Controls.TextBoxIPv4();
            this.m_pPanelBottom = new System.Windows.Forms.Panel();
            this.m_pFlowLayoutButtons = new Syncfusion.Windows.Forms.Tools.FlowLayout(this.components);
            this.m_pPanelTop.SuspendLayout();
            this.m_pPanelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pFlowLayoutButtons)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pLabelIPSettings
            // 
            this.m_pLabelIPSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelIPSettings.Location = new System.Drawing.Point(10, 11);
            this.m_pLabelIPSettings.Name = "m_pLabelIPSettings";
            this.m_pLabelIPSettings.Size = new System.Drawing.Size(336, 50);
            this.m_pLabelIPSettings.TabIndex = 0;
            this.m_pLabelIPSettings.Text = "Text.Dialog.IPSettings.Description";
            // 
            // m_pLabelIPAddress
            // 
            this.m_pLabelIPAddress.AutoSize = true;
            this.m_pLabelIPAddress.Location = new System.Drawing.Point(30, 177);
            this.m_pLabelIPAddress.Name = "m_pLabelIPAddress";
            this.m_pLabelIPAddress.Size = new System.Drawing.Size(163, 13);
            this.m_pLabelIPAddress.TabIndex = 3;
            this.m_pLabelIPAddress.Text = "Text.Dialog.IPSettings.IPAddress";
            // 
            // m_pLabelSubnetMask
            // 
            this.m_pLabelSubnetMask.AutoSize = true;
            this.m_pLabelSubnetMask.Location = new System.Drawing.Point(30, 200);
            this.m_pLabelSubnetMask.Name = "m_pLabelSubnetMask";
            this.m_pLabelSubnetMask.Size = new System.Drawing.Size(175, 13);
            this.m_pLabelSubnetMask.TabIndex = 5;
            this.m_pLabelSubnetMask.Text = "Text.Dialog.IPSettings.SubnetMask";
            // 
            // m_pRadioButtonAutomatic
            // 
            this.m_pRadioButtonAutomatic.AutoSize = true;
            this.m_pRadioButtonAutomatic.Location = new System.Drawing.Point(13, 64);
            this.m_pRadioButtonAutomatic.Name = "m_pRadioButtonAutomatic";
            this.m_pRadioButtonAutomatic.Size = new System.Drawing.Size(226, 17);
            this.m_pRadioButtonAutomatic.TabIndex = 1;
            this.m_pRadioButtonAutomatic.TabStop = true;
            this.m_pRadioButtonAutomatic.Text = "Text.Dialog.IPSettings.OptainAutomatically";
            this.m_pRadioButtonAutomatic.UseVisualStyleBackColor = true;
            this.m_pRadioButtonAutomatic.CheckedChanged += new System.EventHandler(this.OnChanged);
            // 
            // m_pRadioButtonManual
            // 
            this.m_pRadioButtonManual.AutoSize = true;
            this.m_pRadioButtonManual.Location = new System.Drawing.Point(13, 148);
            this.m_pRadioButtonManual.Name = "m_pRadioButtonManual";
            this.m_pRadioButtonManual.Size = new System.Drawing.Size(177, 17);
            this.m_pRadioButtonManual.TabIndex = 2;
            this.m_pRadioButtonManual.TabStop = true;
            this.m_pRadioButtonManual.Text = "Text.Dialog.IPSettings.UseFixed";
            this.m_pRadioButtonManual.UseVisualStyleBackColor = true;
            this.m_pRadioButtonManual.CheckedChanged += new System.EventHandler(this.OnChanged);
            // 
            // m_pButtonOK
            // 
            this.m_pButtonOK.Location = new System.Drawing.Point(102, 10);
            this.m_pButtonOK.Name = "m_pButtonOK";
            this.m_pButtonOK.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonOK.TabIndex = 1;
            this.m_pButtonOK.Text = "&OK";
            this.m_pButtonOK.UseVisualStyleBackColor = true;
            this.m_pButtonOK.Click += new System.EventHandler(this.OnButtonOkClick);
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.Location = new System.Drawing.Point(182, 10);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonCancel.TabIndex = 0;
            this.m_pButtonCancel.Text = "&Cancel";
            this.m_pButtonCancel.UseVisualStyleBackColor = true;
            this.m_pButtonCancel.Click += new System.EventHandler(this.OnButtonCancelClick);
            // 
            // m_pDivider1
            // 
            this.m_pDivider1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider1.Location = new System.Drawing.Point(16, 38);
            this.m_pDivider1.Name = "m_pDivider1";
            this.m_pDivider1.Size = new System.Drawing.Size(326, 2);
            this.m_pDivider1.TabIndex = 0;
            // 
            // m_pPanelTop
            // 
            this.m_pPanelTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelTop.BackColor = System.Drawing.SystemColors.Control;
            this.m_pPanelTop.Controls.Add(this.m_pButtonTakeNetworkSettings);
            this.m_pPanelTop.Controls.Add(this.m_pEditDefaultIPAddress);
            this.m_pPanelTop.Controls.Add(this.m_pEditDefaultSubnetMask);
            this.m_pPanelTop.Controls.Add(this.m_pLabelDefaultIPAddress);
            this.m_pPanelTop.Controls.Add(this.m_pLabelDefaultSubnetMask);
            this.m_pPanelTop.Controls.Add(this.m_pEditIPAddress);
            this.m_pPanelTop.Controls.Add(this.m_pLabelIPSettings);
            this.m_pPanelTop.Controls.Add(this.m_pEditSubnetMask);
            this.m_pPanelTop.Controls.Add(this.m_pLabelIPAddress);
            this.m_pPanelTop.Controls.Add(this.m_pLabelSubnetMask);
            this.m_pPanelTop.Controls.Add(this.m_pRadioButtonManual);
            this.m_pPanelTop.Controls.Add(this.m_pRadioButtonAutomatic);
            this.m_pPanelTop.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelTop.Name = "m_pPanelTop";
            this.m_pPanelTop.Size = new System.Drawing.Size(359, 263);
            this.m_pPanelTop.TabIndex = 1;
            // 
            // m_pButtonTakeNetworkSettings
            // 
            this.m_pButtonTakeNetworkSettings.Location = new System.Drawing.Point(33, 226);
            this.m_pButtonTakeNetworkSettings.Name = "m_pButtonTakeNetworkSettings";
            this.m_pButtonTakeNetworkSettings.Size = new System.Drawing.Size(309, 23);
            this.m_pButtonTakeNetworkSettings.TabIndex = 11;
            this.m_pButtonTakeNetworkSettings.Text = "Text.Dialog.IPSettings.TakeNetworkSettings";
            this.m_pButtonTakeNetworkSettings.UseVisualStyleBackColor = true;
            this.m_pButtonTakeNetworkSettings.Click += new System.EventHandler(this.OnButtonTakeNetworkSettingsClick);
            // 
            // m_pEditDefaultIPAddress
            // 
            this.m_pEditDefaultIPAddress.Enabled = false;
            this.m_pEditDefaultIPAddress.Location = new System.Drawing.Point(184, 87);
            this.m_pEditDefaultIPAddress.MaximumSize = new System.Drawing.Size(164, 26);
            this.m_pEditDefaultIPAddress.MinimumSize = new System.Drawing.Size(164, 26);
            this.m_pEditDefaultIPAddress.Name = "m_pEditDefaultIPAddress";
            this.m_pEditDefaultIPAddress.Size = new System.Drawing.Size(164, 26);
            this.m_pEditDefaultIPAddress.TabIndex = 8;
            // 
            // m_pEditDefaultSubnetMask
            // 
            this.m_pEditDefaultSubnetMask.Enabled = false;
            this.m_pEditDefaultSubnetMask.Location = new System.Drawing.Point(184, 110);
            this.m_pEditDefaultSubnetMask.MaximumSize = new System.Drawing.Size(164, 26);
            this.m_pEditDefaultSubnetMask.MinimumSize = new System.Drawing.Size(164, 26);
            this.m_pEditDefaultSubnetMask.Name = "m_pEditDefaultSubnetMask";
            this.m_pEditDefaultSubnetMask.Size = new System.Drawing.Size(164, 26);
            this.m_pEditDefaultSubnetMask.TabIndex = 10;
            // 
            // m_pLabelDefaultIPAddress
            // 
            this.m_pLabelDefaultIPAddress.AutoSize = true;
            this.m_pLabelDefaultIPAddress.Location = new System.Drawing.Point(30, 93);
            this.m_pLabelDefaultIPAddress.Name = "m_pLabelDefaultIPAddress";
            this.m_pLabelDefaultIPAddress.Size = new System.Drawing.Size(197, 13);
            this.m_pLabelDefaultIPAddress.TabIndex = 7;
            this.m_pLabelDefaultIPAddress.Text = "Text.Dialog.IPSettings.DefaultIPAddress";
            // 
            // m_pLabelDefaultSubnetMask
            // 
            this.m_pLabelDefaultSubnetMask.AutoSize = true;
            this.m_pLabelDefaultSubnetMask.Location = new System.Drawing.Point(30, 116);
            this.m_pLabelDefaultSubnetMask.Name = "m_pLabelDefaultSubnetMask";
            this.m_pLabelDefaultSubnetMask.Size = new System.Drawing.Size(209, 13);
            this.m_pLabelDefaultSubnetMask.TabIndex = 9;
            this.m_pLabelDefaultSubnetMask.Text = "Text.Dialog.IPSettings.DefaultSubnetMask";
            // 
            // m_pEditIPAddress
            // 
            this.m_pEditIPAddress.Location = new System.Drawing.Point(184, 171);
            this.m_pEditIPAddress.MaximumSize = new System.Drawing.Size(164, 26);
            this.m_pEditIPAddress.MinimumSize = new System.Drawing.Size(164, 26);
            this.m_pEditIPAddress.Name = "m_pEditIPAddress";
            this.m_pEditIPAddress.Size = new System.Drawing.Size(164, 26);
            this.m_pEditIPAddress.TabIndex = 4;
            // 
            // m_pEditSubnetMask
            // 
            this.m_pEditSubnetMask.Location = new System.Drawing.Point(184, 194);
            this.m_pEditSubnetMask.MaximumSize = new System.Drawing.Size(164, 26);
            this.m_pEditSubnetMask.MinimumSize = new System.Drawing.Size(164, 26);
            this.m_pEditSubnetMask.Name = "m_pEditSubnetMask";
            this.m_pEditSubnetMask.Size = new System.Drawing.Size(164, 26);
            this.m_pEditSubnetMask.TabIndex = 6;
            // 
            // m_pPanelBottom
            // 
            this.m_pPanelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelBottom.Controls.Add(this.m_pButtonOK);
            this.m_pPanelBottom.Controls.Add(this.m_pButtonCancel);
            this.m_pPanelBottom.Controls.Add(this.m_pDivider1);
            this.m_pPanelBottom.Location = new System.Drawing.Point(0, 263);
            this.m_pPanelBottom.Name = "m_pPanelBottom";
            this.m_pPanelBottom.Size = new System.Drawing.Size(359, 44);
            this.m_pPanelBottom.TabIndex = 0;
            // 
            // m_pFlowLayoutButtons
            // 
            this.m_pFlowLayoutButtons.ContainerControl = this.m_pPanelBottom;
            this.m_pFlowLayoutButtons.TopMargin = 10;
            // 
            // EditNetworkSettingsForm
            // 
            this.AcceptButton = this.m_pButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(359, 307);
            this.Controls.Add(this.m_pPanelBottom);
            this.Controls.Add(this.m_pPanelTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditNetworkSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text.Dialog.IPSettings.Title";
            this.m_pPanelTop.ResumeLayout(false);
            this.m_pPanelTop.PerformLayout();
            this.m_pPanelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pFlowLayoutButtons)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        
        #endregion

        #region Members
        private IContainer components;
        private Label m_pLabelIPSettings;
        private Label m_pLabelIPAddress;
        private Label m_pLabelSubnetMask;
        private RadioButton m_pRadioButtonAutomatic;
        private RadioButton m_pRadioButtonManual;
        private Button m_pButtonOK;
        private Button m_pButtonCancel;
        private Label m_pDivider1;
        /// <summary>
        /// Editable address field, read and written through the IPAddress property and enabled only
        /// in manual mode.
        /// </summary>
        private TextBoxIPv4 m_pEditIPAddress;
        private TextBoxIPv4 m_pEditSubnetMask;
        private Panel m_pPanelTop;
        private Panel m_pPanelBottom;
        /// <summary>
        /// Layout component attached to m_pPanelBottom; it is created with the components
        /// container, so Dispose releases it.
        /// </summary>
        private FlowLayout m_pFlowLayoutButtons;
        /// <summary>
        /// Disabled display-only fields, filled through the DefaultIPAddress and DefaultSubnetMask
        /// setters.
        /// </summary>
        private TextBoxIPv4 m_pEditDefaultIPAddress;
        private TextBoxIPv4 m_pEditDefaultSubnetMask;
        private Label m_pLabelDefaultIPAddress;
        private Label m_pLabelDefaultSubnetMask;
        private Button m_pButtonTakeNetworkSettings;
        #endregion
    }
}
