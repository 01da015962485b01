/*
 * Shows a dialog of A2L export options as checkboxes, with a message area on top and a button
 * strip below. It exposes the chosen options through IA2LExportForm and the message parts through
 * IMessageForm. The XCP box governs three dependent boxes (TDM rasters, XCP on TCP, XCP on UDP):
 * its CheckedChanged handler enables them exactly while XCP is checked. Every option getter goes
 * through GetBoxState, so a disabled box reads as false even when it shows a tick. Callers can
 * switch features off before showing the dialog through IsXCPSupported,
 * IsSynchronizedDmaStimSupported and AreConfigurationFeaturesValid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FunctionLibrary;

namespace DORSAVEL.XCT.GUI.Project
{

	public class A2LExportForm : Form, IA2LExportForm, IMessageForm
	{

		private const string OnlineHelpId = "GenerateA2LEntries";
		/// <summary>
		/// Composite format for resource keys, so LoadString("XCP") asks the resource service for
		/// "Text.Dialog.A2LExport.XCP".
		/// </summary>
		private const string ResourceIdTemplate = "Text.Dialog.A2LExport.{0}";

		#region Construction

		public A2LExportForm()
		{
			this.InitializeComponent();
			this.InitializeCustom();

			OnlineHelpLaunch.RegisterControl( this, OnlineHelpId );
		}

		private void InitializeCustom()
		{
			this.m_pButtonsControl.WinForm = this;
			_optionsBox.Text = LoadString( "ExportOptions" );
			_etkXetk.Text = LoadString( "ETK_XETK" );
			_xcp.Text = LoadString( "XCP" );
			_includeTdm.Text = LoadString( "IncludeTDMRasters" );
			_tcpXcp.Text = LoadString( "XcpOnTcp" );
			_udpXcp.Text = LoadString( "XcpOnUdp" );
			_syncDmaStim.Text = LoadString( "SyncDmaStim" );
		}

		private static string LoadString( string resourceId )
		{
			return
				ServiceProxy.ResourceService.LoadString( string.Format( ResourceIdTemplate,
				                                                        resourceId ) );
		}

		/// <summary>
		/// Unchecks before disabling. For the XCP box, the uncheck raises CheckedChanged, which
		/// also disables the dependent boxes if XCP was checked.
		/// </summary>
		private static void DeactivateBox( CheckBox box )
		{
			box.Checked = false;
			box.Enabled = false;
		}

		/// <summary>
		/// The enabled state wins over the tick. The TDM and TCP boxes start checked but disabled,
		/// so IncludeTDMForXCP and Tcp read false until XCP is checked.
		/// </summary>
		private static bool GetBoxState( CheckBox box )
		{
			if ( !box.Enabled )
				return false;

			return box.Checked;
		}

		#endregion


		#region IA2LExportForm Members

		public bool IF_DATA_ETK_XETK
		{
			get { return GetBoxState( _etkXetk ); }
		}

		/// <summary>
		/// Only ever disables: passing true leaves the boxes as they are, so boxes switched off by
		/// an earlier false call stay off.
		/// </summary>
		public void IsXCPSupported( bool supported )
		{
			if ( !supported ) {
				DeactivateBox( _xcp );
				DeactivateBox( _includeTdm );
				DeactivateBox( _tcpXcp );
				DeactivateBox( _udpXcp );
			}
		}

		public bool IF_DATA_XCP
		{
			get { return GetBoxState( _xcp ); }
		}

		public bool IncludeTDMForXCP
		{
			get { return GetBoxState( _includeTdm ); }
			// Sets only the tick; the value read back still depends on the box having been enabled
			// through the XCP box.
			set { _includeTdm.Checked = value; }
		}

		public bool IF_DATA_SYNCHRONIZED_DMA_STIM
		{
			get { return GetBoxState( _syncDmaStim ); }
		}

		/// <summary>
		/// Unlike the other feature switches, this one can re-enable its box, but it does not
		/// restore a tick once it has been cleared.
		/// </summary>
		public void IsSynchronizedDmaStimSupported( bool supported )
		{
			_syncDmaStim.Enabled = supported;
			if ( !supported )
				_syncDmaStim.Checked = false;
		}

		public bool Tcp
		{
			get { return GetBoxState( _tcpXcp ); }
			// TCP and UDP are independent checkboxes, so Tcp and Udp can both read true at once.
			set { _tcpXcp.Checked = value; }
		}

		public bool Udp
		{
			get { return GetBoxState( _udpXcp ); }
			set { _udpXcp.Checked = value; }
		}

		/// <summary>
		/// Passing true does nothing, so the ETK/XETK box stays disabled once a false call has
		/// switched it off.
		/// </summary>
		public void AreConfigurationFeaturesValid( bool valid )
		{
			if ( !valid )
			{
				_etkXetk.Checked = false;
				_etkXetk.Enabled = false;
			}
		}

		#endregion


		#region IMessageForm Members

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public Image Image
		{
			get { return m_pMessageControl.Image; }
			set { m_pMessageControl.Image = value; }
		}

		public string Caption
		{
			get { return m_pMessageControl.Caption; }
			set { m_pMessageControl.Caption = value; }
		}

		public string Message
		{
			get { return m_pMessageControl.Message; }
			set { m_pMessageControl.Message = value; }
		}

		public MessageBoxButtons Buttons
		{
			// Write-only; the chosen buttons are held by the button strip.
			set { m_pButtonsControl.Buttons = value; }
		}

		#endregion

		/// <summary>
		/// Keeps the three XCP sub-options usable only while XCP is ticked. Disabling them does not
		/// clear their ticks, so re-ticking XCP brings the earlier choices back.
		/// </summary>
		private void OnXcpCheckBoxCheckedChanged( object sender, EventArgs e )
		{
			_includeTdm.Enabled = _xcp.Checked;
			_tcpXcp.Enabled = _xcp.Checked;
			_udpXcp.Enabled = _xcp.Checked;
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
			this.m_pButtonsControl = new DORSAVEL.XCT.GUI.Project.ButtonsControl();
			this.m_pMessageControl = new DORSAVEL.XCT.GUI.Project.MessageControl();
			this._optionsBox = new System.Windows.Forms.GroupBox();
			this._xcp = new System.Windows.Forms.CheckBox();
			this._udpXcp = new System.Windows.Forms.CheckBox();
			this._includeTdm = new System.Windows.Forms.CheckBox();
			this._tcpXcp = new System.Windows.Forms.CheckBox();
			this._etkXetk = new System.Windows.Forms.CheckBox();
			this._syncDmaStim = new System.Windows.Forms.CheckBox();
			this._optionsBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pButtonsControl
			// 
			this.m_pButtonsControl.BackColor = System.Drawing.SystemColors.Control;
			this.m_pButtonsControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pButtonsControl.Location = new System.Drawing.Point( 0, 328 );
			this.m_pButtonsControl.Margin = new System.Windows.Forms.Padding( 4 );
			this.m_pButtonsControl.Name = "m_pButtonsControl";
			this.m_pButtonsControl.Size = new System.Drawing.Size( 486, 43 );
			this.m_pButtonsControl.TabIndex = 1;
			// 
			// m_pMessageControl
			// 
			this.m_pMessageControl.BackColor = System.Drawing.SystemColors.Window;
			this.m_pMessageControl.Caption = "";
			this.m_pMessageControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pMessageControl.Image = null;
			this.m_pMessageControl.Location = new System.Drawing.Point( 0, 0 );
			this.m_pMessageControl.Margin = new System.Windows.Forms.Padding( 4 );
			this.m_pMessageControl.Message = "";
			this.m_pMessageControl.Name = "m_pMessageControl";
			this.m_pMessageControl.Size = new System.Drawing.Size( 486, 153 );
			this.m_pMessageControl.TabIndex = 0;
			// 
			// _optionsBox
			// 
			this._optionsBox.Controls.Add( this._xcp );
			this._optionsBox.Controls.Add( this._udpXcp );
			this._optionsBox.Controls.Add( this._includeTdm );
			this._optionsBox.Controls.Add( this._tcpXcp );
			this._optionsBox.Controls.Add( this._etkXetk );
			this._optionsBox.Controls.Add( this._syncDmaStim );
			this._optionsBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._optionsBox.Location = new System.Drawing.Point( 0, 153 );
			this._optionsBox.Name = "_optionsBox";
			this._optionsBox.Padding = new System.Windows.Forms.Padding( 0 );
			this._optionsBox.Size = new System.Drawing.Size( 486, 175 );
			this._optionsBox.TabIndex = 2;
			this._optionsBox.TabStop = false;
			this._optionsBox.Text = "groupBox1";
			// 
			// _xcp
			// 
			this._xcp.AutoSize = true;
			this._xcp.Location = new System.Drawing.Point( 12, 39 );
			this._xcp.Name = "_xcp";
			this._xcp.Size = new System.Drawing.Size( 80, 17 );
			this._xcp.TabIndex = 1;
			this._xcp.Text = "checkBox1";
			this._xcp.UseVisualStyleBackColor = true;
			this._xcp.CheckedChanged += new System.EventHandler( this.OnXcpCheckBoxCheckedChanged );
			// 
			// _udpXcp
			// 
			this._udpXcp.AutoSize = true;
			this._udpXcp.Enabled = false;
			this._udpXcp.Location = new System.Drawing.Point( 28, 126 );
			this._udpXcp.Name = "_udpXcp";
			this._udpXcp.Size = new System.Drawing.Size( 80, 17 );
			this._udpXcp.TabIndex = 5;
			this._udpXcp.Text = "checkBox1";
			this._udpXcp.UseVisualStyleBackColor = true;
			// 
			// _includeTdm
			// 
			this._includeTdm.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this._includeTdm.Checked = true;
			this._includeTdm.CheckState = System.Windows.Forms.CheckState.Checked;
			this._includeTdm.Enabled = false;
			this._includeTdm.Location = new System.Drawing.Point( 28, 62 );
			this._includeTdm.Name = "_includeTdm";
			this._includeTdm.Size = new System.Drawing.Size( 446, 35 );
			this._includeTdm.TabIndex = 2;
			this._includeTdm.Text = "checkBox1";
			this._includeTdm.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this._includeTdm.UseVisualStyleBackColor = true;
			// 
			// _tcpXcp
			// 
			this._tcpXcp.AutoSize = true;
			this._tcpXcp.Checked = true;
			this._tcpXcp.CheckState = System.Windows.Forms.CheckState.Checked;
			this._tcpXcp.Enabled = false;
			this._tcpXcp.Location = new System.Drawing.Point( 28, 103 );
			this._tcpXcp.Name = "_tcpXcp";
			this._tcpXcp.Size = new System.Drawing.Size( 80, 17 );
			this._tcpXcp.TabIndex = 4;
			this._tcpXcp.Text = "checkBox1";
			this._tcpXcp.UseVisualStyleBackColor = true;
			// 
			// _etkXetk
			// 
			this._etkXetk.AutoSize = true;
			this._etkXetk.Checked = true;
			this._etkXetk.CheckState = System.Windows.Forms.CheckState.Checked;
			this._etkXetk.Location = new System.Drawing.Point(12, 16);
			this._etkXetk.Name = "_etkXetk";
			this._etkXetk.Size = new System.Drawing.Size(80, 17);
			this._etkXetk.TabIndex = 0;
			this._etkXetk.Text = "checkBox1";
			this._etkXetk.UseVisualStyleBackColor = true;
			// 
			// _syncDmaStim
			// 
			this._syncDmaStim.AutoSize = true;
			this._syncDmaStim.Checked = true;
			this._syncDmaStim.CheckState = System.Windows.Forms.CheckState.Checked;
			this._syncDmaStim.Location = new System.Drawing.Point( 12, 149 );
			this._syncDmaStim.Name = "_syncDmaStim";
			this._syncDmaStim.Size = new System.Drawing.Size( 80, 17 );
			this._syncDmaStim.TabIndex = 3;
			this._syncDmaStim.Text = "checkBox1";
			this._syncDmaStim.UseVisualStyleBackColor = true;
			// 
			// A2LExportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 486, 371 );
			this.Controls.Add( this._optionsBox );
			this.Controls.Add( this.m_pButtonsControl );
			this.Controls.Add( this.m_pMessageControl );
			this.Name = "A2LExportForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "A2LExportForm";
			this._optionsBox.ResumeLayout( false );
			this._optionsBox.PerformLayout();
			this.ResumeLayout( false );

		}

		#region Necessary Variables

		private System.ComponentModel.IContainer components;

		#endregion

		/// <summary>
		/// These explicit IMessageForm members forward to the Form's own Icon, ShowIcon and
		/// ShowDialog.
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

		System.Windows.Forms.DialogResult IMessageForm.ShowDialog()
		{
			return this.ShowDialog();
		}

		private ButtonsControl m_pButtonsControl;
		private MessageControl m_pMessageControl;
		private System.Windows.Forms.GroupBox _optionsBox;
		private System.Windows.Forms.CheckBox _etkXetk;
		private System.Windows.Forms.CheckBox _xcp;
		private System.Windows.Forms.CheckBox _includeTdm;
		private System.Windows.Forms.CheckBox _syncDmaStim;
		private System.Windows.Forms.CheckBox _udpXcp;
		private System.Windows.Forms.CheckBox _tcpXcp;
	}
}
