using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to an a2l Export form
  /// \copydoc IA2LExportForm
  public interface IA2LExportForm : IMessageForm
  {
    bool IF_DATA_ETK_XETK { get; }
    void IsXCPSupported(bool supported);
    bool IF_DATA_XCP { get; }
    /// <summary>
    /// checkbox flag: is it requested to include TDM information for IF_DATA_XCP - section?
    /// will be considered only if IF_DATA_XCP is true 
    /// </summary>
    bool IncludeTDMForXCP { get; set; }
    /// <summary>
    /// checkbox flag: is it requested to include information for synchronized DMA + stimulation within the XCP - section ?
    /// May be unavailable to be set by the user - depending on configuration
    /// only ring counter based stimulation is supported so far
    /// so it will not be available in the GUI depending on whether ring counter based 
    /// stimulation events are configured
    /// </summary>
    bool IF_DATA_SYNCHRONIZED_DMA_STIM { get; }
    /// <summary>
    /// control to enable/disable this IF_DATA_SYNCHRONIZED_DMA_STIM - depending on configuration
    /// </summary>
    void IsSynchronizedDmaStimSupported(bool supported);
    bool Tcp { get; set; }
    bool Udp { get; set; }
    void AreConfigurationFeaturesValid(bool valid);
  }
}
