using System;
using System.Windows.Forms;
using System.Resources;

namespace DORSAVEL.XCT.GUI.Project
{
    public partial class GenerateProjectConfigFileForm : IMessageForm
    {
        #region Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_pPanelTop;
        private System.Windows.Forms.Panel m_pPanelBottom;
        private System.Windows.Forms.Label m_pDivider1;
        private System.Windows.Forms.Label m_pDivider2;
        private System.Windows.Forms.TextBox m_pTextBoxLocation;
        private System.Windows.Forms.Panel m_pPanelButtons;
        private System.Windows.Forms.Label m_pLabelLocation;
        private MessageControl m_pMessageControl;
        private ButtonsControl m_pButtonsControl;
        private Syncfusion.Windows.Forms.ButtonAdv m_pButtonBrowse;
        private System.Windows.Forms.SaveFileDialog m_pSaveFileDialog;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.m_pPanelTop = new System.Windows.Forms.Panel();
			this.m_pMessageControl = new DORSAVEL.XCT.GUI.Project.MessageControl();
			this.m_pPanelBottom = new System.Windows.Forms.Panel();
			this.groupBoxFixedCalibrationHandles = new System.Windows.Forms.GroupBox();
			this.radioButtonWriteCalibrationHandles = new System.Windows.Forms.RadioButton();
			this.radioButtonUseAutomaticFixedCalibrationHandles = new System.Windows.Forms.RadioButton();
			this.groupBoxFixedDistab17Settings = new System.Windows.Forms.GroupBox();
			this.radioButtonWriteDistab = new System.Windows.Forms.RadioButton();
			this.radioButtonUseAutomaticConfiguration = new System.Windows.Forms.RadioButton();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.m_pButtonBrowse = new Syncfusion.Windows.Forms.ButtonAdv();
			this.m_pTextBoxLocation = new System.Windows.Forms.TextBox();
			this.m_pLabelLocation = new System.Windows.Forms.Label();
			this.m_pDivider2 = new System.Windows.Forms.Label();
			this.m_pDivider1 = new System.Windows.Forms.Label();
			this.m_pPanelButtons = new System.Windows.Forms.Panel();
			this.m_pButtonsControl = new DORSAVEL.XCT.GUI.Project.ButtonsControl();
			this.m_pSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.m_pPanelBottom.SuspendLayout();
			this.groupBoxFixedCalibrationHandles.SuspendLayout();
			this.groupBoxFixedDistab17Settings.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.m_pPanelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pPanelTop
			// 
			this.m_pPanelTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.m_pPanelTop.Controls.Add(this.m_pMessageControl);
			this.m_pPanelTop.Location = new System.Drawing.Point(0, 0);
			this.m_pPanelTop.Margin = new System.Windows.Forms.Padding(0);
			this.m_pPanelTop.Name = "m_pPanelTop";
			this.m_pPanelTop.Size = new System.Drawing.Size(494, 264);
			this.m_pPanelTop.TabIndex = 2;
			// 
			// m_pMessageControl
			// 
			this.m_pMessageControl.BackColor = System.Drawing.SystemColors.Window;
			this.m_pMessageControl.Caption = "";
			this.m_pMessageControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pMessageControl.Image = null;
			this.m_pMessageControl.Location = new System.Drawing.Point(0, 0);
			this.m_pMessageControl.Message = "";
			this.m_pMessageControl.Name = "m_pMessageControl";
			this.m_pMessageControl.Size = new System.Drawing.Size(494, 184);
			this.m_pMessageControl.TabIndex = 0;
			this.m_pMessageControl.TabStop = false;
			// 
			// m_pPanelBottom
			// 
			this.m_pPanelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.m_pPanelBottom.Controls.Add(this.groupBoxFixedCalibrationHandles);
			this.m_pPanelBottom.Controls.Add(this.groupBoxFixedDistab17Settings);
			this.m_pPanelBottom.Controls.Add(this.tableLayoutPanel1);
			this.m_pPanelBottom.Controls.Add(this.m_pLabelLocation);
			this.m_pPanelBottom.Controls.Add(this.m_pDivider2);
			this.m_pPanelBottom.Controls.Add(this.m_pDivider1);
			this.m_pPanelBottom.Location = new System.Drawing.Point(0, 139);
			this.m_pPanelBottom.Margin = new System.Windows.Forms.Padding(0);
			this.m_pPanelBottom.Name = "m_pPanelBottom";
			this.m_pPanelBottom.Size = new System.Drawing.Size(494, 200);
			this.m_pPanelBottom.TabIndex = 0;
			// 
			// groupBoxFixedCalibrationHandles
			// 
			this.groupBoxFixedCalibrationHandles.Controls.Add(this.radioButtonWriteCalibrationHandles);
			this.groupBoxFixedCalibrationHandles.Controls.Add(this.radioButtonUseAutomaticFixedCalibrationHandles);
			this.groupBoxFixedCalibrationHandles.Location = new System.Drawing.Point(13, 3);
			this.groupBoxFixedCalibrationHandles.Name = "groupBoxFixedCalibrationHandles";
			this.groupBoxFixedCalibrationHandles.Size = new System.Drawing.Size(478, 69);
			this.groupBoxFixedCalibrationHandles.TabIndex = 9;
			this.groupBoxFixedCalibrationHandles.TabStop = false;
			this.groupBoxFixedCalibrationHandles.Text = "Fixed Calibration Handles";
			// 
			// radioButtonWriteCalibrationHandles
			// 
			this.radioButtonWriteCalibrationHandles.AutoSize = true;
			this.radioButtonWriteCalibrationHandles.Checked = true;
			this.radioButtonWriteCalibrationHandles.Location = new System.Drawing.Point(15, 40);
			this.radioButtonWriteCalibrationHandles.Name = "radioButtonWriteCalibrationHandles";
			this.radioButtonWriteCalibrationHandles.Size = new System.Drawing.Size(271, 17);
			this.radioButtonWriteCalibrationHandles.TabIndex = 1;
			this.radioButtonWriteCalibrationHandles.TabStop = true;
			this.radioButtonWriteCalibrationHandles.Text = "Write Fixed Calibration Handles as defined in Project";
			this.radioButtonWriteCalibrationHandles.UseVisualStyleBackColor = true;
			// 
			// radioButtonUseAutomaticFixedCalibrationHandles
			// 
			this.radioButtonUseAutomaticFixedCalibrationHandles.AutoSize = true;
			this.radioButtonUseAutomaticFixedCalibrationHandles.Location = new System.Drawing.Point(15, 20);
			this.radioButtonUseAutomaticFixedCalibrationHandles.Name = "radioButtonUseAutomaticFixedCalibrationHandles";
			this.radioButtonUseAutomaticFixedCalibrationHandles.Size = new System.Drawing.Size(159, 17);
			this.radioButtonUseAutomaticFixedCalibrationHandles.TabIndex = 0;
			this.radioButtonUseAutomaticFixedCalibrationHandles.Text = "Use Automatic Configuration";
			this.radioButtonUseAutomaticFixedCalibrationHandles.UseVisualStyleBackColor = true;
			// 
			// groupBoxFixedDistab17Settings
			// 
			this.groupBoxFixedDistab17Settings.Controls.Add(this.radioButtonWriteDistab);
			this.groupBoxFixedDistab17Settings.Controls.Add(this.radioButtonUseAutomaticConfiguration);
			this.groupBoxFixedDistab17Settings.Location = new System.Drawing.Point(13, 78);
			this.groupBoxFixedDistab17Settings.Name = "groupBoxFixedDistab17Settings";
			this.groupBoxFixedDistab17Settings.Size = new System.Drawing.Size(478, 69);
			this.groupBoxFixedDistab17Settings.TabIndex = 8;
			this.groupBoxFixedDistab17Settings.TabStop = false;
			this.groupBoxFixedDistab17Settings.Text = "Fixed Distab17 Settings";
			// 
			// radioButtonWriteDistab
			// 
			this.radioButtonWriteDistab.AutoSize = true;
			this.radioButtonWriteDistab.Checked = true;
			this.radioButtonWriteDistab.Location = new System.Drawing.Point(15, 40);
			this.radioButtonWriteDistab.Name = "radioButtonWriteDistab";
			this.radioButtonWriteDistab.Size = new System.Drawing.Size(255, 17);
			this.radioButtonWriteDistab.TabIndex = 1;
			this.radioButtonWriteDistab.TabStop = true;
			this.radioButtonWriteDistab.Text = "Write Distab of each Raster as defined in Project";
			this.radioButtonWriteDistab.UseVisualStyleBackColor = true;
			// 
			// radioButtonUseAutomaticConfiguration
			// 
			this.radioButtonUseAutomaticConfiguration.AutoSize = true;
			this.radioButtonUseAutomaticConfiguration.Location = new System.Drawing.Point(15, 20);
			this.radioButtonUseAutomaticConfiguration.Name = "radioButtonUseAutomaticConfiguration";
			this.radioButtonUseAutomaticConfiguration.Size = new System.Drawing.Size(159, 17);
			this.radioButtonUseAutomaticConfiguration.TabIndex = 0;
			this.radioButtonUseAutomaticConfiguration.Text = "Use Automatic Configuration";
			this.radioButtonUseAutomaticConfiguration.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.m_pButtonBrowse, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxLocation, 0, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(98, 165);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(384, 29);
			this.tableLayoutPanel1.TabIndex = 7;
			this.tableLayoutPanel1.TabStop = true;
			// 
			// m_pButtonBrowse
			// 
			this.m_pButtonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pButtonBrowse.BeforeTouchSize = new System.Drawing.Size(75, 23);
			this.m_pButtonBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_pButtonBrowse.IsBackStageButton = false;
			this.m_pButtonBrowse.Location = new System.Drawing.Point(306, 3);
			this.m_pButtonBrowse.Name = "m_pButtonBrowse";
			this.m_pButtonBrowse.Size = new System.Drawing.Size(75, 23);
			this.m_pButtonBrowse.TabIndex = 4;
			this.m_pButtonBrowse.Text = "Browse ...";
			this.m_pButtonBrowse.UseVisualStyle = false;
			this.m_pButtonBrowse.Click += new System.EventHandler(this.m_pButtonBrowse_Click);
			// 
			// m_pTextBoxLocation
			// 
			this.m_pTextBoxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.m_pTextBoxLocation.Enabled = false;
			this.m_pTextBoxLocation.Location = new System.Drawing.Point(3, 3);
			this.m_pTextBoxLocation.Name = "m_pTextBoxLocation";
			this.m_pTextBoxLocation.Size = new System.Drawing.Size(297, 20);
			this.m_pTextBoxLocation.TabIndex = 3;
			// 
			// m_pLabelLocation
			// 
			this.m_pLabelLocation.AutoSize = true;
			this.m_pLabelLocation.Location = new System.Drawing.Point(10, 171);
			this.m_pLabelLocation.Name = "m_pLabelLocation";
			this.m_pLabelLocation.Size = new System.Drawing.Size(51, 13);
			this.m_pLabelLocation.TabIndex = 2;
			this.m_pLabelLocation.Text = "Location:";
			// 
			// m_pDivider2
			// 
			this.m_pDivider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_pDivider2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pDivider2.Location = new System.Drawing.Point(0, 198);
			this.m_pDivider2.Name = "m_pDivider2";
			this.m_pDivider2.Size = new System.Drawing.Size(494, 2);
			this.m_pDivider2.TabIndex = 5;
			// 
			// m_pDivider1
			// 
			this.m_pDivider1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_pDivider1.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pDivider1.Location = new System.Drawing.Point(0, 0);
			this.m_pDivider1.Name = "m_pDivider1";
			this.m_pDivider1.Size = new System.Drawing.Size(494, 2);
			this.m_pDivider1.TabIndex = 0;
			// 
			// m_pPanelButtons
			// 
			this.m_pPanelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.m_pPanelButtons.Controls.Add(this.m_pButtonsControl);
			this.m_pPanelButtons.Location = new System.Drawing.Point(6, 339);
			this.m_pPanelButtons.Margin = new System.Windows.Forms.Padding(0);
			this.m_pPanelButtons.Name = "m_pPanelButtons";
			this.m_pPanelButtons.Size = new System.Drawing.Size(476, 43);
			this.m_pPanelButtons.TabIndex = 1;
			// 
			// m_pButtonsControl
			// 
			this.m_pButtonsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pButtonsControl.Location = new System.Drawing.Point(0, 0);
			this.m_pButtonsControl.Name = "m_pButtonsControl";
			this.m_pButtonsControl.Size = new System.Drawing.Size(476, 43);
			this.m_pButtonsControl.TabIndex = 5;
			// 
			// GenerateProjectConfigFileForm
			// 
			this.ClientSize = new System.Drawing.Size(494, 391);
			this.Controls.Add(this.m_pPanelButtons);
			this.Controls.Add(this.m_pPanelBottom);
			this.Controls.Add(this.m_pPanelTop);

			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GenerateProjectConfigFileForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.m_pPanelTop.ResumeLayout(false);
			this.m_pPanelBottom.ResumeLayout(false);
			this.m_pPanelBottom.PerformLayout();
			this.groupBoxFixedCalibrationHandles.ResumeLayout(false);
			this.groupBoxFixedCalibrationHandles.PerformLayout();
			this.groupBoxFixedDistab17Settings.ResumeLayout(false);
			this.groupBoxFixedDistab17Settings.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.m_pPanelButtons.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion
        private GroupBox groupBoxFixedDistab17Settings;
        private RadioButton radioButtonWriteDistab;
        private RadioButton radioButtonUseAutomaticConfiguration;
        private GroupBox groupBoxFixedCalibrationHandles;
        private RadioButton radioButtonWriteCalibrationHandles;
        private RadioButton radioButtonUseAutomaticFixedCalibrationHandles;
    }
}
