/*
 * Builds a dialog that asks to confirm an upload: a message area with image, caption and text,
 * read-only fields for the configuration, its project and location, the target device, an arrow
 * picture and a button row. The constructor lays out the controls and then localizes the labels
 * and title. Callers assign Configuration and Device, whose setters copy names into the read-only
 * boxes, and then show the form modally through IMessageForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
	public class UploadMessageForm : System.Windows.Forms.Form, DORSAVEL.XCT.GUI.Project.IUploadMessageForm, DORSAVEL.XCT.GUI.Project.IMessageForm, DORSAVEL.XCT.BLC.Project.IConfigAssignment, DORSAVEL.XCT.BLC.Project.IDeviceAssignment
	{
		/// <summary>
		/// Set only through Configuration, whose setter also refreshes the configuration, project
		/// and location boxes.
		/// </summary>
		protected DORSAVEL.XCT.BLC.Project.IConfiguration m_pConfiguration = null;
		protected DORSAVEL.XCT.BLC.Project.IDevice m_pDevice = null;
		
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel m_pPanelTop;
		private DORSAVEL.XCT.GUI.Project.MessageControl m_pMessageControl;
		private System.Windows.Forms.Panel m_pPanelConfig;
		private System.Windows.Forms.Label m_pDivider1;
		private System.Windows.Forms.Panel m_pPanelButtons;
		private DORSAVEL.XCT.GUI.Project.ButtonsControl m_pButtonsControl;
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

		/// <summary>
		/// Controls must exist before InitializeCustom touches them, so the designer layout runs
		/// first.
		/// </summary>
		public UploadMessageForm()
		{
			InitializeComponent();
			
			InitializeCustom();
		}
		
		/// <summary>
		/// Any failure while loading the localized strings is logged and swallowed. Labels not yet
		/// set then keep their designer English text, so the form still opens.
		/// </summary>
		protected void InitializeCustom()
		{ 
			try
			{
				// Passes this form to the button control.
				m_pButtonsControl.WinForm = this;

				m_pLabelConfig.Text	 = ServiceProxy.ResourceService.LoadString("Text.Dialog.Configuration");
				m_pLabelProject.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Project");
				m_pLabelLocation.Text= ServiceProxy.ResourceService.LoadString("Text.Dialog.Location");
				m_pLabelDevice.Text	 = ServiceProxy.ResourceService.LoadString("Text.Tabbing.HardwareDevice");
				
				Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.UploadConfiguration.Title");
			}
			catch ( Exception e )
			{
				ServiceProxy.Logging.AddEntry(e);								
			}			
		}
		
		/// <summary>
		/// Setting null stores null but leaves the boxes showing the previous values. A
		/// configuration without a project updates only the name, so project and location keep what
		/// they showed before.
		/// </summary>
		public DORSAVEL.XCT.BLC.Project.IConfiguration Configuration
		{
			get { return m_pConfiguration; }
			set 
			{ 
				m_pConfiguration = value; 
				
				if ( m_pConfiguration != null )
				{
					m_pTextBoxConfig.Text = m_pConfiguration.Name;

					if ( m_pConfiguration.Project != null )
					{
						m_pTextBoxProject.Text = m_pConfiguration.Project.Name;
						m_pTextBoxLocation.Text = m_pConfiguration.Project.FilePath;
					}					
				}
			}
		}
			
		public DORSAVEL.XCT.BLC.Project.IDevice Device
		{
			get { return m_pDevice; }
			set 
			{ 
				// As with Configuration, a null device leaves the device box showing its earlier
				// text.
				m_pDevice = value; 
				
				if ( m_pDevice != null )
				{
					m_pTextBoxDevice.Text = m_pDevice.Name;
				}
			}
		}
		
		public string Title 
		{
			get 
			{ 
				return Text; 
			}
			set 
			{ 
				Text = value;
			}
		}
	
		/// <summary>
		/// Forwards to the message control, with null as the fallback when that control is absent.
		/// </summary>
		public System.Drawing.Image Image 
		{
			get 
			{
				if ( m_pMessageControl != null )
					return m_pMessageControl.Image; 
				
				return null;
			}
			set 
			{
				if ( m_pMessageControl != null )
					m_pMessageControl.Image = value;
			}
		}
		
		/// <summary>
		/// Returns an empty string rather than null when there is no message control.
		/// </summary>
		public string Caption 
		{
			get 
			{ 
				if ( m_pMessageControl != null )
					return m_pMessageControl.Caption; 
				
				return "";
			}
			set 
			{ 
				if ( m_pMessageControl != null )
					m_pMessageControl.Caption = value;
			}
		}
		
		public string Message 
		{ 
			get 
			{ 
				if ( m_pMessageControl != null )
					return m_pMessageControl.Message; 
				
				return "";
			}
			set 
			{ 
				if ( m_pMessageControl != null )
					m_pMessageControl.Message = value;
			}
		}
		
		/// <summary>
		/// Write-only; the button control decides which buttons appear for the chosen
		/// MessageBoxButtons value.
		/// </summary>
		public System.Windows.Forms.MessageBoxButtons Buttons
		{
			set { if ( m_pButtonsControl != null ) m_pButtonsControl.Buttons = value; }
		}		
		
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released here, and only on an explicit Dispose;
			// base.Dispose runs in both cases.
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region WinForm-Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DORSAVEL.XCT.GUI.Project.UploadMessageForm));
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
			this.m_pPanelTop.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.m_pPanelTop.BackColor = System.Drawing.SystemColors.Window;
			this.m_pPanelTop.Controls.Add(this.m_pMessageControl);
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
			this.m_pPanelConfig.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.m_pPanelConfig.Controls.Add(this.m_pLabelConfig);
			this.m_pPanelConfig.Controls.Add(this.m_pTextBoxConfig);
			this.m_pPanelConfig.Controls.Add(this.m_pLabelLocation);
			this.m_pPanelConfig.Controls.Add(this.m_pLabelProject);
			this.m_pPanelConfig.Controls.Add(this.m_pTextBoxLocation);
			this.m_pPanelConfig.Controls.Add(this.m_pTextBoxProject);
			this.m_pPanelConfig.Controls.Add(this.m_pDivider1);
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
			this.m_pLabelConfig.TabIndex = 1;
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
			this.m_pTextBoxConfig.TabIndex = 2;
			this.m_pTextBoxConfig.TabStop = false;
			// 
			// m_pLabelLocation
			// 
			this.m_pLabelLocation.AutoSize = true;
			this.m_pLabelLocation.Location = new System.Drawing.Point(12, 69);
			this.m_pLabelLocation.Name = "m_pLabelLocation";
			this.m_pLabelLocation.Size = new System.Drawing.Size(51, 13);
			this.m_pLabelLocation.TabIndex = 5;
			this.m_pLabelLocation.Text = "Location:";
			// 
			// m_pLabelProject
			// 
			this.m_pLabelProject.AutoSize = true;
			this.m_pLabelProject.Location = new System.Drawing.Point(12, 43);
			this.m_pLabelProject.Name = "m_pLabelProject";
			this.m_pLabelProject.Size = new System.Drawing.Size(43, 13);
			this.m_pLabelProject.TabIndex = 3;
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
			this.m_pTextBoxLocation.TabIndex = 6;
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
			this.m_pTextBoxProject.TabIndex = 4;
			this.m_pTextBoxProject.TabStop = false;
			// 
			// m_pDivider1
			// 
			this.m_pDivider1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_pDivider1.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pDivider1.Location = new System.Drawing.Point(0, 0);
			this.m_pDivider1.Name = "m_pDivider1";
			this.m_pDivider1.Size = new System.Drawing.Size(492, 2);
			this.m_pDivider1.TabIndex = 0;
			// 
			// m_pPanelButtons
			// 
			this.m_pPanelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_pPanelButtons.Controls.Add(this.m_pButtonsControl);
			this.m_pPanelButtons.Location = new System.Drawing.Point(9, 318);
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
			this.m_pPanelDevice.Location = new System.Drawing.Point(0, 277);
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
			this.m_pPanelArrow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_pPanelArrow.Controls.Add(this.m_pPictureBoxArrow);
			this.m_pPanelArrow.Location = new System.Drawing.Point(0, 245);
			this.m_pPanelArrow.Margin = new System.Windows.Forms.Padding(0);
			this.m_pPanelArrow.Name = "m_pPanelArrow";
			this.m_pPanelArrow.Size = new System.Drawing.Size(492, 32);
			this.m_pPanelArrow.TabIndex = 1;
			// 
			// m_pPictureBoxArrow
			// 
			this.m_pPictureBoxArrow.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pPictureBoxArrow.Image = ((System.Drawing.Image)(resources.GetObject("m_pPictureBoxArrow.Image")));
			this.m_pPictureBoxArrow.Location = new System.Drawing.Point(0, 0);
			this.m_pPictureBoxArrow.Name = "m_pPictureBoxArrow";
			this.m_pPictureBoxArrow.Size = new System.Drawing.Size(492, 32);
			this.m_pPictureBoxArrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_pPictureBoxArrow.TabIndex = 0;
			this.m_pPictureBoxArrow.TabStop = false;
			// 
			// UploadMessageForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 370);
			this.Controls.Add(this.m_pPanelArrow);
			this.Controls.Add(this.m_pPanelDevice);
			this.Controls.Add(this.m_pPanelButtons);
			this.Controls.Add(this.m_pPanelConfig);
			this.Controls.Add(this.m_pPanelTop);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UploadMessageForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Upload Configuration";
			this.m_pPanelTop.ResumeLayout(false);
			this.m_pPanelConfig.ResumeLayout(false);
			this.m_pPanelConfig.PerformLayout();
			this.m_pPanelButtons.ResumeLayout(false);
			this.m_pPanelDevice.ResumeLayout(false);
			this.m_pPanelDevice.PerformLayout();
			this.m_pPanelArrow.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_pPictureBoxArrow)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region IMessageForm Members

		/// <summary>
		/// Explicit interface members forward to the Form's own properties, so callers using
		/// IMessageForm reach the same state.
		/// </summary>
		System.Drawing.Icon IMessageForm.Icon
		{
			get
			{
				return this.Icon; 
			}
			set
			{
				this.Icon = value; 
			}
		}

		bool IMessageForm.ShowIcon
		{
			get
			{
				return this.ShowIcon; 
			}
			set
			{
				this.ShowIcon = value; 
			}
		}

		/// <summary>
		/// Shows the form modally and returns the result chosen through the button row.
		/// </summary>
		System.Windows.Forms.DialogResult IMessageForm.ShowDialog()
		{
			return this.ShowDialog(); 
		}

		#endregion
	}
}
