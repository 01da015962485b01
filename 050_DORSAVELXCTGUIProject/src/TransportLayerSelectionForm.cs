/*
 * Shows a modal OK/Cancel dialog that lists candidate transport layers as checkboxes, all checked
 * at first. Callers fill it with SetPossibleTransportLayers, show it through the interface's
 * ShowDialog, then read the names still checked from SelectedTransportLayers.
 */
using System.Windows.Forms;
using System.Linq;

namespace DORSAVEL.XCT.GUI.Project
{
  public partial class TransportLayerSelectionForm : Form, ITransportLayerSelectionForm
  {
    public TransportLayerSelectionForm()
    {
      InitializeComponent();

      // Captions come from the resource service and replace the designer's placeholder texts.
      Text = ServiceProxy.ResourceService.LoadString( "Text.Dialog.TransportLayer.Caption" );
      _lPrompt.Text = ServiceProxy.ResourceService.LoadString( "Text.Dialog.TransportLayer.Prompt" );
      _lvTransportLayers.Columns[0].Text = ServiceProxy.ResourceService.LoadString( "Text.Dialog.TransportLayer.ListCaption" );

      _buttonControl.Buttons = MessageBoxButtons.OKCancel;
      _buttonControl.WinForm = this;
    }

    public void SetPossibleTransportLayers( string[] possibleTransportLayers )
    {
      // Clearing first means a repeated call replaces the list instead of appending to it.
      _lvTransportLayers.Items.Clear();

      foreach( string t in possibleTransportLayers )
      {
        _lvTransportLayers.Items.Add( t ).Checked = true;
      }
    }

    public string[] SelectedTransportLayers
    {
      get
      {
        // Returns checked item texts in list order, or an empty array if nothing is checked.
        return _lvTransportLayers.CheckedItems.Cast< ListViewItem >().Select( i => i.Text ).ToArray();
      }
    }

    /// <summary>
    /// Implementiert ShowDialog der ITransportLayerSelectionForm-Schnittstelle
    /// über ShowDialog des Formulars.
    /// </summary>
    DialogResult ITransportLayerSelectionForm.ShowDialog()
    {
      return ShowDialog();
    }
  }
}
