/*
 * Shows the settings of several network adapters in a two-column list view, grouped by adapter.
 * The caller hands over the adapters with SetAdapters and must do so before the form is shown,
 * because the rows are built from the stored array only when the Shown event fires. OnShown then
 * adds one group per adapter and one row per property. The window and column titles come from the
 * resource service in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FunctionLibrary.NetAdapterSettings;


namespace DORSAVEL.XCT.GUI.HardwareList
{
  /// <summary>Representation of a network adapter settings form.</summary>
  public class NetworkAdapterSettingsForm : Form, INetworkAdapterSettingsForm
  {
    #region Fields
    private NetAdapter[] _adapters;
    private IContainer components;
    private ListView _lvSettings;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    #endregion

    /// <summary>Constructor.</summary>
    public NetworkAdapterSettingsForm()
    {
      InitializeComponent();

      // The titles are set after InitializeComponent, because that method writes a fixed caption
      // and the column headers must already exist.
      Text = ServiceProxy.ResourceService.LoadString("Text.AdapterSettings.Title");
      _lvSettings.Columns[0].Text = ServiceProxy.ResourceService.LoadString("Text.AdapterSettings.Parameter");
      _lvSettings.Columns[1].Text = ServiceProxy.ResourceService.LoadString("Text.AdapterSettings.Value");
    }

    /// <summary>Sets all adapters to display the settings for.</summary>
    /// <param name="adapters">Adapters to be displayed.</param>
    public void SetAdapters(NetAdapter[] adapters)
    {
      // The array is only stored here; nothing is displayed until OnShown runs.
      _adapters = adapters;
    }

    private void OnShown(object sender, EventArgs e)
    {
      // display settings
      foreach (NetAdapter adapter in _adapters)
      {
        // The localized format string receives the IP address as argument 0 and the alias as
        // argument 1.
        ListViewGroup group = new ListViewGroup(string.Format(ServiceProxy.ResourceService.LoadString("Text.AdapterSettings.GroupTitle"), adapter.IPAddress, 
          adapter.Alias), HorizontalAlignment.Center);
        _lvSettings.Groups.Add(group);
     
        foreach (KeyValuePair<string, string> parameter in adapter.Properties)
        {
          ListViewItem item = new ListViewItem(parameter.Key);
          item.SubItems.Add(parameter.Value);
          // Assigning the group puts the row under its adapter's heading. Ascending sorting orders
          // the rows by parameter name.
          item.Group = group;
          _lvSettings.Items.Add(item);
        }
      }
    }

    /// <summary>Clean up any resources being used.</summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._lvSettings = new ListView();
      this.columnHeader1 = new ColumnHeader();
      this.columnHeader2 = new ColumnHeader();
      this.SuspendLayout();
      // 
      // _lvSettings
      // 
      this._lvSettings.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
      this._lvSettings.Dock = DockStyle.Fill;
      this._lvSettings.FullRowSelect = true;
      this._lvSettings.GridLines = true;
      this._lvSettings.HideSelection = false;
      this._lvSettings.Location = new Point(0, 0);
      this._lvSettings.Name = "_lvSettings";
      this._lvSettings.Size = new Size(800, 450);
      this._lvSettings.Sorting = SortOrder.Ascending;
      this._lvSettings.TabIndex = 0;
      this._lvSettings.UseCompatibleStateImageBehavior = false;
      this._lvSettings.View = View.Details;
      // 
      // columnHeader1
      // 
      this.columnHeader1.Width = 247;
      // 
      // columnHeader2
      // 
      this.columnHeader2.Width = 219;
      // 
      // NetworkAdapterSettingsForm
      // 
      this.AutoScaleDimensions = new SizeF(8F, 16F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(800, 450);
      this.Controls.Add(this._lvSettings);
      this.Name = "NetworkAdapterSettingsForm";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "NetworkAdapterSettingsForm";
      this.Shown += new EventHandler(this.OnShown);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Explicit interface implementation that forwards to Form.ShowDialog, so code holding only the
    /// interface can open the form modally.
    /// </summary>
    DialogResult INetworkAdapterSettingsForm.ShowDialog()
    {
      return ShowDialog();
    }
  }
}
