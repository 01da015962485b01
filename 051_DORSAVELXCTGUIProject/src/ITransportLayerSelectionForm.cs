using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to the XCP transport layer selection form
  /// \copydoc DORSAVEL.XCT.GUI.Project.TransportLayerSelectionForm.cs
  public interface ITransportLayerSelectionForm
  {
    void SetPossibleTransportLayers(string[] possibleTransportLayers);
    string[] SelectedTransportLayers { get; }
    DialogResult ShowDialog();
  }
}
