using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Core;
using Syncfusion.Windows.Forms.Tools;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.UIP.Project;

using FunctionLibrary;
using FunctionLibrary.SAFWrapping;


namespace DORSAVEL.XCT.GUI.Tabbing
{
  public partial class TabbingForm
  {
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.m_pPanelTabbing = new System.Windows.Forms.Panel();
      this.m_TabControl = new Syncfusion.Windows.Forms.Tools.TabControlAdv();
      this.m_pPanelTopLeft = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.m_pLabelDevice = new System.Windows.Forms.Label();
      this.m_pTextBoxDevice = new System.Windows.Forms.TextBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.headlineTablePanel = new System.Windows.Forms.TableLayoutPanel();
      this.m_pTextBoxLocation = new System.Windows.Forms.TextBox();
      this.m_pDividerLeft = new System.Windows.Forms.Label();
      this.toolTip = new System.Windows.Forms.ToolTip( this.components );
      this.errorProvider = new System.Windows.Forms.ErrorProvider( this.components );
      this.m_pPanelTabbing.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.m_TabControl ) ).BeginInit();
      this.m_pPanelTopLeft.SuspendLayout();
      this.panel2.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.headlineTablePanel.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.errorProvider ) ).BeginInit();
      this.SuspendLayout();
      // 
      // m_pPanelTabbing
      // 
      this.m_pPanelTabbing.Controls.Add( this.m_TabControl );
      this.m_pPanelTabbing.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_pPanelTabbing.Location = new System.Drawing.Point( 3, 53 );
      this.m_pPanelTabbing.Name = "m_pPanelTabbing";
      this.m_pPanelTabbing.Size = new System.Drawing.Size( 671, 382 );
      this.m_pPanelTabbing.TabIndex = 0;
      // 
      // m_TabControl
      // 
      this.m_TabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
      this.m_TabControl.BeforeTouchSize = new System.Drawing.Size( 671, 382 );
      this.m_TabControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_TabControl.FixedSingleBorderColor = System.Drawing.SystemColors.ControlDark;
      this.m_TabControl.FocusOnTabClick = false;
      this.m_TabControl.Location = new System.Drawing.Point( 0, 0 );
      this.m_TabControl.Margin = new System.Windows.Forms.Padding( 10, 3, 3, 3 );
      this.m_TabControl.Name = "m_TabControl";
      this.m_TabControl.PersistTabState = true;
      this.m_TabControl.Size = new System.Drawing.Size( 671, 382 );
      this.m_TabControl.TabIndex = 0;
      this.m_TabControl.TabStyle = typeof( Syncfusion.Windows.Forms.Tools.TabRendererWorkbookMode );
      this.m_TabControl.ThemeName = "TabRendererWorkbookMode";
      this.m_TabControl.UserMoveTabs = true;
      this.m_TabControl.VSLikeScrollButton = true;
      // 
      // m_pPanelTopLeft
      // 
      this.m_pPanelTopLeft.Controls.Add( this.panel2 );
      this.m_pPanelTopLeft.Controls.Add( this.panel1 );
      this.m_pPanelTopLeft.Controls.Add( this.m_pDividerLeft );
      this.m_pPanelTopLeft.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pPanelTopLeft.Location = new System.Drawing.Point( 3, 3 );
      this.m_pPanelTopLeft.Name = "m_pPanelTopLeft";
      this.m_pPanelTopLeft.Size = new System.Drawing.Size( 671, 50 );
      this.m_pPanelTopLeft.TabIndex = 3;
      // 
      // panel2
      // 
      this.panel2.Controls.Add( this.tableLayoutPanel1 );
      this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel2.Location = new System.Drawing.Point( 0, 25 );
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size( 671, 23 );
      this.panel2.TabIndex = 17;
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
      this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.tableLayoutPanel1.Controls.Add( this.m_pLabelDevice, 0, 0 );
      this.tableLayoutPanel1.Controls.Add( this.m_pTextBoxDevice, 1, 0 );
      this.tableLayoutPanel1.Location = new System.Drawing.Point( 0, 0 );
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 1;
      this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.tableLayoutPanel1.Size = new System.Drawing.Size( 634, 23 );
      this.tableLayoutPanel1.TabIndex = 15;
      // 
      // m_pLabelDevice
      // 
      this.m_pLabelDevice.AutoSize = true;
      this.m_pLabelDevice.Dock = System.Windows.Forms.DockStyle.Left;
      this.m_pLabelDevice.Location = new System.Drawing.Point( 3, 0 );
      this.m_pLabelDevice.Name = "m_pLabelDevice";
      this.m_pLabelDevice.Size = new System.Drawing.Size( 93, 23 );
      this.m_pLabelDevice.TabIndex = 13;
      this.m_pLabelDevice.Text = "Hardware Device:";
      this.m_pLabelDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_pTextBoxDevice
      // 
      this.m_pTextBoxDevice.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_pTextBoxDevice.Location = new System.Drawing.Point( 102, 3 );
      this.m_pTextBoxDevice.Name = "m_pTextBoxDevice";
      this.m_pTextBoxDevice.ReadOnly = true;
      this.m_pTextBoxDevice.Size = new System.Drawing.Size( 529, 20 );
      this.m_pTextBoxDevice.TabIndex = 14;
      // 
      // panel1
      // 
      this.panel1.Controls.Add( this.headlineTablePanel );
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point( 0, 0 );
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size( 671, 25 );
      this.panel1.TabIndex = 16;
      // 
      // headlineTablePanel
      // 
      this.headlineTablePanel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.headlineTablePanel.ColumnCount = 1;
      this.headlineTablePanel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.headlineTablePanel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 20F ) );
      this.headlineTablePanel.Controls.Add( this.m_pTextBoxLocation, 0, 0 );
      this.headlineTablePanel.Location = new System.Drawing.Point( 0, 0 );
      this.headlineTablePanel.Name = "headlineTablePanel";
      this.headlineTablePanel.RowCount = 1;
      this.headlineTablePanel.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.headlineTablePanel.Size = new System.Drawing.Size( 634, 25 );
      this.headlineTablePanel.TabIndex = 15;
      // 
      // m_pTextBoxLocation
      // 
      this.m_pTextBoxLocation.BackColor = System.Drawing.SystemColors.Control;
      this.m_pTextBoxLocation.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_pTextBoxLocation.Location = new System.Drawing.Point( 3, 3 );
      this.m_pTextBoxLocation.Name = "m_pTextBoxLocation";
      this.m_pTextBoxLocation.ReadOnly = true;
      this.m_pTextBoxLocation.Size = new System.Drawing.Size( 628, 20 );
      this.m_pTextBoxLocation.TabIndex = 14;
      // 
      // m_pDividerLeft
      // 
      this.m_pDividerLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_pDividerLeft.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.m_pDividerLeft.Location = new System.Drawing.Point( 0, 48 );
      this.m_pDividerLeft.Name = "m_pDividerLeft";
      this.m_pDividerLeft.Size = new System.Drawing.Size( 671, 2 );
      this.m_pDividerLeft.TabIndex = 11;
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // TabbingForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ClientSize = new System.Drawing.Size( 677, 438 );
      this.Controls.Add( this.m_pPanelTabbing );
      this.Controls.Add( this.m_pPanelTopLeft );
      this.Name = "TabbingForm";
      this.Padding = new System.Windows.Forms.Padding( 3 );
      this.Text = "TabbingForm";
      this.TransparencyKey = System.Drawing.Color.White;
      this.Activated += new System.EventHandler( this.OnActivated );
      this.Deactivate += new System.EventHandler( this.OnDeactivate );
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.OnCloseConfigTab );
      this.m_pPanelTabbing.ResumeLayout( false );
      ( (System.ComponentModel.ISupportInitialize)( this.m_TabControl ) ).EndInit();
      this.m_pPanelTopLeft.ResumeLayout( false );
      this.panel2.ResumeLayout( false );
      this.tableLayoutPanel1.ResumeLayout( false );
      this.tableLayoutPanel1.PerformLayout();
      this.panel1.ResumeLayout( false );
      this.headlineTablePanel.ResumeLayout( false );
      this.headlineTablePanel.PerformLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.errorProvider ) ).EndInit();
      this.ResumeLayout( false );

    }
    #endregion

    #region - Member Variables -
    private IContainer components;

    private Panel m_pPanelTopLeft;
    private Panel m_pPanelTabbing;

    private TabControlAdv m_TabControl;

    private Label m_pLabelDevice;
    private TextBox m_pTextBoxLocation;
    private TableLayoutPanel tableLayoutPanel1;
    private Panel panel2;
    private Panel panel1;
    private TableLayoutPanel headlineTablePanel;
    private ToolTip toolTip;
    private ErrorProvider errorProvider;
    private TextBox m_pTextBoxDevice;
    private Label m_pDividerLeft; 
    #endregion
  }
}
