/*
 * Dialog for appending configurations to a project. A device list control fills the top with the
 * workspace's models and available microcontrollers, and read-only fields at the bottom show the
 * project's name and file path. The OK button starts disabled, and OnChangeInput enables it only
 * while the device list reports at least one model in Models. Assigning Project fills the fields
 * and refreshes the list; callers show the form modally through IAddNewConfigForm.ShowDialog and
 * read the selected models from Models.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;

namespace DORSAVEL.XCT.GUI.Project
{
	/// <summary>
	/// Summary description for AddNewConfigForm.
	/// </summary>
	public class AddNewConfigForm :
		Form, IAddNewConfigForm, IModelListAssignment, IProjectAssignment
	{
		private const string OnlineHelpId = "AppendNewConfiguration";

		protected IProject m_pProject;


		#region Construction

		public AddNewConfigForm()
		{
			this.InitializeComponent();
			this.InitializeCustom();

			OnlineHelpLaunch.RegisterControl( this, OnlineHelpId );
		}

		private void InitializeCustom()
		{
			// Any exception while loading texts or filling the list is logged and not rethrown, so
			// the dialog still constructs.
			try
			{
				this.m_pButtonOk.Enabled = false;
				this.m_pButtonOk.Text = ServiceProxy.ResourceService.LoadString( "Text.Dialog.Button.OK" );
				this.m_pButtonCancel.Text = ServiceProxy.ResourceService.LoadString( "Text.Dialog.Button.Cancel" );
				// The change handler is attached before the list is filled, so any change event
				// raised while filling already updates the OK button.
				this.m_pDeviceListControl.OnChangeModelEventHandler += new EventHandler( this.OnChangeInput );
				IModel[] aModels = WorkspaceProxy.Workspace.Models.ToArray();
				string[] aMicroControllers = WorkspaceProxy.Workspace.GetAllAvailableMicroControllers();
				m_pDeviceListControl.InitializeDeviceControllerList( aModels, aMicroControllers );
			}
			catch( Exception ex )
			{
				ServiceProxy.Logging.AddEntry( ex );
			}
		}

		#endregion

		public IProject Project
		{
			get
			{
				return this.m_pProject;
			}
			set
			{
				// A null project is stored, but the name, location and list are left as they were.
				this.m_pProject = value;
				if ( this.m_pProject != null )
				{
					this.m_pTextBoxName.Text = this.m_pProject.Name;
					this.m_pTextBoxLocation.Text = this.m_pProject.FilePath;
					this.m_pDeviceListControl.Project = this.m_pProject;
					this.m_pDeviceListControl.UpdateList();
				}
			}
		}

		public IModel[] AvailableModels
		{
			set
			{
				// Refreshes the list right away with the newly assigned models.
				this.m_pDeviceListControl.AvailableModels = value;
				this.m_pDeviceListControl.UpdateList();
			}
		}

		public ICollection<IModel> Models
		{
			// Returns null while the device list does not exist; OnChangeInput treats null like an
			// empty selection.
			get { return this.m_pDeviceListControl != null ? this.m_pDeviceListControl.Models : null; }
			set { }
		}

		private void OnButtonOkClick( object sender, EventArgs e )
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void OnButtonCancelClick( object sender, EventArgs e )
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Example: with two models reported, OK is enabled; with zero models or null, it is
		/// disabled.
		/// </summary>
		private void OnChangeInput( object sender, EventArgs e )
		{
			try
			{
				if ( this.Models == null || this.Models.Count <= 0)
				{
					this.m_pButtonOk.Enabled = false;
				}
				else
				{
					this.m_pButtonOk.Enabled = true;
				}
			}
			catch( Exception ex )
			{
				ServiceProxy.Logging.AddEntry( ex );
			}
		}
		
		/// <summary>
		/// The prompt is applied on Shown, after construction and loading, rather than in
		/// InitializeCustom.
		/// </summary>
		private void OnShown( object sender, EventArgs e )
		{
			this.m_pDeviceListControl.Prompt = ServiceProxy.ResourceService.LoadString( "Text.Dialog.AddNewConfig.Prompt" );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( this.components != null ) )
				this.components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AddNewConfigForm ) );
			this.m_pPanelTop = new System.Windows.Forms.Panel();
			this.m_pDeviceListControl = new DORSAVEL.XCT.GUI.Project.DeviceListControl();
			this.m_pPanelBottom = new System.Windows.Forms.Panel();
			this.m_pDivider = new System.Windows.Forms.Label();
			this.m_pLabelLocation = new System.Windows.Forms.Label();
			this.m_pLabelName = new System.Windows.Forms.Label();
			this.m_pTextBoxLocation = new System.Windows.Forms.TextBox();
			this.m_pTextBoxName = new System.Windows.Forms.TextBox();
			this.m_pButtonOk = new Syncfusion.Windows.Forms.ButtonAdv();
			this.m_pButtonCancel = new Syncfusion.Windows.Forms.ButtonAdv();
			this.m_pPanelTop.SuspendLayout();
			this.m_pPanelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pPanelTop
			// 
			this.m_pPanelTop.Controls.Add( this.m_pDeviceListControl );
			this.m_pPanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pPanelTop.Location = new System.Drawing.Point( 0, 0 );
			this.m_pPanelTop.Name = "m_pPanelTop";
			this.m_pPanelTop.Size = new System.Drawing.Size( 592, 226 );
			this.m_pPanelTop.TabIndex = 0;
			// 
			// m_pDeviceListControl
			// 
			this.m_pDeviceListControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pDeviceListControl.Location = new System.Drawing.Point( 0, 0 );
			this.m_pDeviceListControl.Models = ( ( System.Collections.Generic.ICollection<DORSAVEL.XCT.BLC.Project.IModel>)( resources.GetObject( "m_pDeviceListControl.Models" ) ) );
			this.m_pDeviceListControl.Name = "m_pDeviceListControl";
			this.m_pDeviceListControl.Size = new System.Drawing.Size( 592, 226 );
			this.m_pDeviceListControl.TabIndex = 0;
			// 
			// m_pPanelBottom
			// 
			this.m_pPanelBottom.Controls.Add( this.m_pDivider );
			this.m_pPanelBottom.Controls.Add( this.m_pLabelLocation );
			this.m_pPanelBottom.Controls.Add( this.m_pLabelName );
			this.m_pPanelBottom.Controls.Add( this.m_pTextBoxLocation );
			this.m_pPanelBottom.Controls.Add( this.m_pTextBoxName );
			this.m_pPanelBottom.Controls.Add( this.m_pButtonOk );
			this.m_pPanelBottom.Controls.Add( this.m_pButtonCancel );
			this.m_pPanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pPanelBottom.Location = new System.Drawing.Point( 0, 226 );
			this.m_pPanelBottom.Name = "m_pPanelBottom";
			this.m_pPanelBottom.Size = new System.Drawing.Size( 592, 90 );
			this.m_pPanelBottom.TabIndex = 1;
			// 
			// m_pDivider
			// 
			this.m_pDivider.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
																					| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_pDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_pDivider.Location = new System.Drawing.Point( 0, 57 );
			this.m_pDivider.Name = "m_pDivider";
			this.m_pDivider.Size = new System.Drawing.Size( 592, 2 );
			this.m_pDivider.TabIndex = 4;
			// 
			// m_pLabelLocation
			// 
			this.m_pLabelLocation.AutoSize = true;
			this.m_pLabelLocation.Location = new System.Drawing.Point( 0, 32 );
			this.m_pLabelLocation.Name = "m_pLabelLocation";
			this.m_pLabelLocation.Size = new System.Drawing.Size( 51, 13 );
			this.m_pLabelLocation.TabIndex = 2;
			this.m_pLabelLocation.Text = "Location:";
			// 
			// m_pLabelName
			// 
			this.m_pLabelName.AutoSize = true;
			this.m_pLabelName.Location = new System.Drawing.Point( 0, 6 );
			this.m_pLabelName.Name = "m_pLabelName";
			this.m_pLabelName.Size = new System.Drawing.Size( 43, 13 );
			this.m_pLabelName.TabIndex = 0;
			this.m_pLabelName.Text = "Project:";
			// 
			// m_pTextBoxLocation
			// 
			this.m_pTextBoxLocation.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
																							| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_pTextBoxLocation.Location = new System.Drawing.Point( 101, 29 );
			this.m_pTextBoxLocation.Name = "m_pTextBoxLocation";
			this.m_pTextBoxLocation.ReadOnly = true;
			this.m_pTextBoxLocation.Size = new System.Drawing.Size( 491, 20 );
			this.m_pTextBoxLocation.TabIndex = 3;
			// 
			// m_pTextBoxName
			// 
			this.m_pTextBoxName.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
																						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_pTextBoxName.Location = new System.Drawing.Point( 101, 3 );
			this.m_pTextBoxName.Name = "m_pTextBoxName";
			this.m_pTextBoxName.ReadOnly = true;
			this.m_pTextBoxName.Size = new System.Drawing.Size( 491, 20 );
			this.m_pTextBoxName.TabIndex = 1;
			// 
			// m_pButtonOk
			// 
			this.m_pButtonOk.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_pButtonOk.BeforeTouchSize = new System.Drawing.Size( 75, 23 );
			this.m_pButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_pButtonOk.IsBackStageButton = false;
			this.m_pButtonOk.Location = new System.Drawing.Point( 436, 65 );
			this.m_pButtonOk.Name = "m_pButtonOk";
			this.m_pButtonOk.Size = new System.Drawing.Size( 75, 23 );
			this.m_pButtonOk.TabIndex = 5;
			this.m_pButtonOk.Text = "OK";
			this.m_pButtonOk.UseVisualStyle = false;
			this.m_pButtonOk.Click += new System.EventHandler( this.OnButtonOkClick );
			// 
			// m_pButtonCancel
			// 
			this.m_pButtonCancel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_pButtonCancel.BeforeTouchSize = new System.Drawing.Size( 75, 23 );
			this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_pButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_pButtonCancel.IsBackStageButton = false;
			this.m_pButtonCancel.Location = new System.Drawing.Point( 517, 65 );
			this.m_pButtonCancel.Name = "m_pButtonCancel";
			this.m_pButtonCancel.Size = new System.Drawing.Size( 75, 23 );
			this.m_pButtonCancel.TabIndex = 6;
			this.m_pButtonCancel.Text = "Cancel";
			this.m_pButtonCancel.UseVisualStyle = false;
			this.m_pButtonCancel.Click += new System.EventHandler( this.OnButtonCancelClick );
			// 
			// AddNewConfigForm
			// 
			this.AcceptButton = this.m_pButtonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_pButtonCancel;
			this.ClientSize = new System.Drawing.Size( 592, 316 );
			this.Controls.Add( this.m_pPanelTop );
			this.Controls.Add( this.m_pPanelBottom );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddNewConfigForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Append New Configurations";
			this.Shown += new System.EventHandler( this.OnShown );
			this.m_pPanelTop.ResumeLayout( false );
			this.m_pPanelBottom.ResumeLayout( false );
			this.m_pPanelBottom.PerformLayout();
			this.ResumeLayout( false );

		}
		#region Necessary Variables

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel m_pPanelTop;
		private System.Windows.Forms.Panel m_pPanelBottom;
		private Syncfusion.Windows.Forms.ButtonAdv m_pButtonOk;
		private Syncfusion.Windows.Forms.ButtonAdv m_pButtonCancel;
		private System.Windows.Forms.Label m_pLabelLocation;
		private System.Windows.Forms.Label m_pLabelName;
		private System.Windows.Forms.TextBox m_pTextBoxLocation;
		private System.Windows.Forms.TextBox m_pTextBoxName;

		#endregion
		private System.Windows.Forms.Label m_pDivider;

		/// <summary>
		/// Shows the form modally for callers that hold only the IAddNewConfigForm interface.
		/// </summary>
		System.Windows.Forms.DialogResult IAddNewConfigForm.ShowDialog()
		{
			return this.ShowDialog();
		}

		private DeviceListControl m_pDeviceListControl;
	}
}
