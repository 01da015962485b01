using System.ComponentModel;
using System.Windows.Forms;
namespace DORSAVEL.XCT.GUI.Project
{
  partial class TransportLayerSelectionForm
  {
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label _lPrompt;
    private ButtonsControl _buttonControl;
    private IContainer components;
    private System.Windows.Forms.ListView _lvTransportLayers;
    private System.Windows.Forms.ColumnHeader columnHeader1;

    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.panel1 = new System.Windows.Forms.Panel();
      this._lPrompt = new System.Windows.Forms.Label();
      this._buttonControl = new DORSAVEL.XCT.GUI.Project.ButtonsControl();
      this._lvTransportLayers = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add( this._lPrompt );
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point( 0, 0 );
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size( 464, 32 );
      this.panel1.TabIndex = 0;
      // 
      // _lPrompt
      // 
      this._lPrompt.AutoSize = true;
      this._lPrompt.Location = new System.Drawing.Point( 12, 9 );
      this._lPrompt.Name = "_lPrompt";
      this._lPrompt.Size = new System.Drawing.Size( 35, 13 );
      this._lPrompt.TabIndex = 0;
      this._lPrompt.Text = "label1";
      // 
      // _buttonControl
      // 
      this._buttonControl.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._buttonControl.Location = new System.Drawing.Point( 0, 195 );
      this._buttonControl.Name = "_buttonControl";
      this._buttonControl.Size = new System.Drawing.Size( 464, 43 );
      this._buttonControl.TabIndex = 1;
      // 
      // _lvTransportLayers
      // 
      this._lvTransportLayers.CheckBoxes = true;
      this._lvTransportLayers.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1} );
      this._lvTransportLayers.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lvTransportLayers.FullRowSelect = true;
      this._lvTransportLayers.GridLines = true;
      this._lvTransportLayers.HideSelection = false;
      this._lvTransportLayers.Location = new System.Drawing.Point( 0, 32 );
      this._lvTransportLayers.Name = "_lvTransportLayers";
      this._lvTransportLayers.Size = new System.Drawing.Size( 464, 163 );
      this._lvTransportLayers.TabIndex = 2;
      this._lvTransportLayers.UseCompatibleStateImageBehavior = false;
      this._lvTransportLayers.View = System.Windows.Forms.View.Details;
      // 
      // columnHeader1
      // 
      this.columnHeader1.Width = 449;
      // 
      // TransportLayerSelectionForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size( 464, 238 );
      this.Controls.Add( this._lvTransportLayers );
      this.Controls.Add( this._buttonControl );
      this.Controls.Add( this.panel1 );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TransportLayerSelectionForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "TransportLayerSelectionForm";
      this.panel1.ResumeLayout( false );
      this.panel1.PerformLayout();
      this.ResumeLayout( false );

    }
  }
}
