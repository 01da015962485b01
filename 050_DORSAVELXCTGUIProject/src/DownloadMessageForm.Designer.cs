namespace DORSAVEL.XCT.GUI.Project
{
	partial class DownloadMessageForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadMessageForm));
            this.m_pPanelTop = new System.Windows.Forms.Panel();
            this.m_pMessageControl = new DORSAVEL.XCT.GUI.Project.MessageControl();
            this.m_pPanelConfig = new System.Windows.Forms.Panel();
            this.m_pLabelConfig = new System.Windows.Forms.Label();
            this.m_pTextBoxConfig = new System.Windows.Forms.TextBox();
            this.m_pLabelLocation = new System.Windows.Forms.Label();
            this.m_pLabelProject = new System.Windows.Forms.Label();
            this.m_pTextBoxLocation = new System.Windows.Forms.TextBox();
            this.m_pTextBoxProject = new System.Windows.Forms.TextBox();
            this.m_pDivider1 = new System.Windows.Forms.Label();
            this.m_pPanelButtons = new System.Windows.Forms.Panel();
            this.m_pButtonsControl = new DORSAVEL.XCT.GUI.Project.ButtonsControl();
            this.m_pPanelDevice = new System.Windows.Forms.Panel();
            this.m_pDivider2 = new System.Windows.Forms.Label();
            this.m_pLabelDevice = new System.Windows.Forms.Label();
            this.m_pTextBoxDevice = new System.Windows.Forms.TextBox();
            this.m_pPanelArrow = new System.Windows.Forms.Panel();
            this._lPhysicalOrLogicalAttention = new System.Windows.Forms.Label();
            this._cbPhysicalOrLogical = new System.Windows.Forms.CheckBox();
            this.m_pPictureBoxArrow = new System.Windows.Forms.PictureBox();
            this.m_pPanelTop.SuspendLayout();
            this.m_pPanelConfig.SuspendLayout();
            this.m_pPanelButtons.SuspendLayout();
            this.m_pPanelDevice.SuspendLayout();
            this.m_pPanelArrow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pPictureBoxArrow)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pPanelTop
            // 
            this.m_pPanelTop.BackColor = System.Drawing.SystemColors.Window;
            this.m_pPanelTop.Controls.Add(this.m_pMessageControl);
            this.m_pPanelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pPanelTop.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelTop.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelTop.Name = "m_pPanelTop";
            this.m_pPanelTop.Size = new System.Drawing.Size(492, 150);
            this.m_pPanelTop.TabIndex = 3;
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
            this.m_pMessageControl.Size = new System.Drawing.Size(492, 150);
            this.m_pMessageControl.TabIndex = 0;
            // 
            // m_pPanelConfig
            // 
            this.m_pPanelConfig.Controls.Add(this.m_pLabelConfig);
            this.m_pPanelConfig.Controls.Add(this.m_pTextBoxConfig);
            this.m_pPanelConfig.Controls.Add(this.m_pLabelLocation);
            this.m_pPanelConfig.Controls.Add(this.m_pLabelProject);
            this.m_pPanelConfig.Controls.Add(this.m_pTextBoxLocation);
            this.m_pPanelConfig.Controls.Add(this.m_pTextBoxProject);
            this.m_pPanelConfig.Controls.Add(this.m_pDivider1);
            this.m_pPanelConfig.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pPanelConfig.Location = new System.Drawing.Point(0, 150);
            this.m_pPanelConfig.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelConfig.Name = "m_pPanelConfig";
            this.m_pPanelConfig.Size = new System.Drawing.Size(492, 95);
            this.m_pPanelConfig.TabIndex = 0;
            // 
            // m_pLabelConfig
            // 
            this.m_pLabelConfig.AutoSize = true;
            this.m_pLabelConfig.Location = new System.Drawing.Point(12, 17);
            this.m_pLabelConfig.Name = "m_pLabelConfig";
            this.m_pLabelConfig.Size = new System.Drawing.Size(72, 13);
            this.m_pLabelConfig.TabIndex = 0;
            this.m_pLabelConfig.Text = "Configuration:";
            // 
            // m_pTextBoxConfig
            // 
            this.m_pTextBoxConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxConfig.Location = new System.Drawing.Point(121, 14);
            this.m_pTextBoxConfig.Margin = new System.Windows.Forms.Padding(3, 14, 3, 3);
            this.m_pTextBoxConfig.Name = "m_pTextBoxConfig";
            this.m_pTextBoxConfig.ReadOnly = true;
            this.m_pTextBoxConfig.Size = new System.Drawing.Size(359, 20);
            this.m_pTextBoxConfig.TabIndex = 1;
            this.m_pTextBoxConfig.TabStop = false;
            // 
            // m_pLabelLocation
            // 
            this.m_pLabelLocation.AutoSize = true;
            this.m_pLabelLocation.Location = new System.Drawing.Point(12, 69);
            this.m_pLabelLocation.Name = "m_pLabelLocation";
            this.m_pLabelLocation.Size = new System.Drawing.Size(51, 13);
            this.m_pLabelLocation.TabIndex = 4;
            this.m_pLabelLocation.Text = "Location:";
            // 
            // m_pLabelProject
            // 
            this.m_pLabelProject.AutoSize = true;
            this.m_pLabelProject.Location = new System.Drawing.Point(12, 43);
            this.m_pLabelProject.Name = "m_pLabelProject";
            this.m_pLabelProject.Size = new System.Drawing.Size(43, 13);
            this.m_pLabelProject.TabIndex = 2;
            this.m_pLabelProject.Text = "Project:";
            // 
            // m_pTextBoxLocation
            // 
            this.m_pTextBoxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxLocation.Location = new System.Drawing.Point(121, 66);
            this.m_pTextBoxLocation.Name = "m_pTextBoxLocation";
            this.m_pTextBoxLocation.ReadOnly = true;
            this.m_pTextBoxLocation.Size = new System.Drawing.Size(359, 20);
            this.m_pTextBoxLocation.TabIndex = 5;
            this.m_pTextBoxLocation.TabStop = false;
            // 
            // m_pTextBoxProject
            // 
            this.m_pTextBoxProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxProject.Location = new System.Drawing.Point(121, 40);
            this.m_pTextBoxProject.Name = "m_pTextBoxProject";
            this.m_pTextBoxProject.ReadOnly = true;
            this.m_pTextBoxProject.Size = new System.Drawing.Size(359, 20);
            this.m_pTextBoxProject.TabIndex = 3;
            this.m_pTextBoxProject.TabStop = false;
            // 
            // m_pDivider1
            // 
            this.m_pDivider1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider1.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pDivider1.Location = new System.Drawing.Point(0, 0);
            this.m_pDivider1.Name = "m_pDivider1";
            this.m_pDivider1.Size = new System.Drawing.Size(492, 2);
            this.m_pDivider1.TabIndex = 1;
            // 
            // m_pPanelButtons
            // 
            this.m_pPanelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelButtons.Controls.Add(this.m_pButtonsControl);
            this.m_pPanelButtons.Location = new System.Drawing.Point(9, 379);
            this.m_pPanelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelButtons.Name = "m_pPanelButtons";
            this.m_pPanelButtons.Size = new System.Drawing.Size(474, 43);
            this.m_pPanelButtons.TabIndex = 2;
            // 
            // m_pButtonsControl
            // 
            this.m_pButtonsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pButtonsControl.Location = new System.Drawing.Point(0, 0);
            this.m_pButtonsControl.Name = "m_pButtonsControl";
            this.m_pButtonsControl.Size = new System.Drawing.Size(474, 43);
            this.m_pButtonsControl.TabIndex = 0;
            // 
            // m_pPanelDevice
            // 
            this.m_pPanelDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelDevice.Controls.Add(this.m_pDivider2);
            this.m_pPanelDevice.Controls.Add(this.m_pLabelDevice);
            this.m_pPanelDevice.Controls.Add(this.m_pTextBoxDevice);
            this.m_pPanelDevice.Location = new System.Drawing.Point(0, 338);
            this.m_pPanelDevice.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelDevice.Name = "m_pPanelDevice";
            this.m_pPanelDevice.Size = new System.Drawing.Size(492, 41);
            this.m_pPanelDevice.TabIndex = 2;
            // 
            // m_pDivider2
            // 
            this.m_pDivider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pDivider2.Location = new System.Drawing.Point(0, 39);
            this.m_pDivider2.Name = "m_pDivider2";
            this.m_pDivider2.Size = new System.Drawing.Size(492, 2);
            this.m_pDivider2.TabIndex = 2;
            // 
            // m_pLabelDevice
            // 
            this.m_pLabelDevice.AutoSize = true;
            this.m_pLabelDevice.Location = new System.Drawing.Point(12, 10);
            this.m_pLabelDevice.Name = "m_pLabelDevice";
            this.m_pLabelDevice.Size = new System.Drawing.Size(93, 13);
            this.m_pLabelDevice.TabIndex = 0;
            this.m_pLabelDevice.Text = "Hardware Device:";
            // 
            // m_pTextBoxDevice
            // 
            this.m_pTextBoxDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxDevice.Location = new System.Drawing.Point(121, 7);
            this.m_pTextBoxDevice.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.m_pTextBoxDevice.Name = "m_pTextBoxDevice";
            this.m_pTextBoxDevice.ReadOnly = true;
            this.m_pTextBoxDevice.Size = new System.Drawing.Size(359, 20);
            this.m_pTextBoxDevice.TabIndex = 1;
            this.m_pTextBoxDevice.TabStop = false;
            // 
            // m_pPanelArrow
            // 
            this.m_pPanelArrow.Controls.Add(this._lPhysicalOrLogicalAttention);
            this.m_pPanelArrow.Controls.Add(this._cbPhysicalOrLogical);
            this.m_pPanelArrow.Controls.Add(this.m_pPictureBoxArrow);
            this.m_pPanelArrow.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pPanelArrow.Location = new System.Drawing.Point(0, 245);
            this.m_pPanelArrow.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelArrow.Name = "m_pPanelArrow";
            this.m_pPanelArrow.Size = new System.Drawing.Size(492, 92);
            this.m_pPanelArrow.TabIndex = 1;
            // 
            // _lPhysicalOrLogicalAttention
            // 
            this._lPhysicalOrLogicalAttention.Location = new System.Drawing.Point(34, 23);
            this._lPhysicalOrLogicalAttention.Name = "_lPhysicalOrLogicalAttention";
            this._lPhysicalOrLogicalAttention.Size = new System.Drawing.Size(455, 34);
            this._lPhysicalOrLogicalAttention.TabIndex = 2;
            this._lPhysicalOrLogicalAttention.Text = "label1";
            // 
            // _cbPhysicalOrLogical
            // 
            this._cbPhysicalOrLogical.AutoSize = true;
            this._cbPhysicalOrLogical.Location = new System.Drawing.Point(15, 3);
            this._cbPhysicalOrLogical.Name = "_cbPhysicalOrLogical";
            this._cbPhysicalOrLogical.Size = new System.Drawing.Size(80, 17);
            this._cbPhysicalOrLogical.TabIndex = 1;
            this._cbPhysicalOrLogical.Text = "checkBox1";
            this._cbPhysicalOrLogical.UseVisualStyleBackColor = true;
            // 
            // m_pPictureBoxArrow
            // 
            this.m_pPictureBoxArrow.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pPictureBoxArrow.Image = ((System.Drawing.Image)(resources.GetObject("m_pPictureBoxArrow.Image")));
            this.m_pPictureBoxArrow.Location = new System.Drawing.Point(0, 60);
            this.m_pPictureBoxArrow.Name = "m_pPictureBoxArrow";
            this.m_pPictureBoxArrow.Size = new System.Drawing.Size(492, 32);
            this.m_pPictureBoxArrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_pPictureBoxArrow.TabIndex = 0;
            this.m_pPictureBoxArrow.TabStop = false;
            // 
            // DownloadMessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 431);
            this.Controls.Add(this.m_pPanelArrow);
            this.Controls.Add(this.m_pPanelDevice);
            this.Controls.Add(this.m_pPanelButtons);
            this.Controls.Add(this.m_pPanelConfig);
            this.Controls.Add(this.m_pPanelTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadMessageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Download Configuration";
            this.m_pPanelTop.ResumeLayout(false);
            this.m_pPanelConfig.ResumeLayout(false);
            this.m_pPanelConfig.PerformLayout();
            this.m_pPanelButtons.ResumeLayout(false);
            this.m_pPanelDevice.ResumeLayout(false);
            this.m_pPanelDevice.PerformLayout();
            this.m_pPanelArrow.ResumeLayout(false);
            this.m_pPanelArrow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pPictureBoxArrow)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Panel m_pPanelTop;
        private MessageControl m_pMessageControl;
		private System.Windows.Forms.Panel m_pPanelConfig;
		private System.Windows.Forms.Label m_pDivider1;
		private System.Windows.Forms.Panel m_pPanelButtons;
        private ButtonsControl m_pButtonsControl;
		private System.Windows.Forms.TextBox m_pTextBoxProject;
		private System.Windows.Forms.TextBox m_pTextBoxLocation;
		private System.Windows.Forms.Label m_pLabelProject;
		private System.Windows.Forms.Label m_pLabelConfig;
		private System.Windows.Forms.TextBox m_pTextBoxConfig;
		private System.Windows.Forms.Label m_pLabelLocation;
		private System.Windows.Forms.Panel m_pPanelDevice;
		private System.Windows.Forms.Label m_pLabelDevice;
		private System.Windows.Forms.TextBox m_pTextBoxDevice;
		private System.Windows.Forms.Panel m_pPanelArrow;
		private System.Windows.Forms.PictureBox m_pPictureBoxArrow;
		private System.Windows.Forms.Label m_pDivider2;
        private System.Windows.Forms.Label _lPhysicalOrLogicalAttention;
        private System.Windows.Forms.CheckBox _cbPhysicalOrLogical;
	}
}
