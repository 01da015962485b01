using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to an a2l Export form
  /// \copydoc IA2LExportForm
  public interface IA2LExportForm : IMessageForm
  {
    bool IF_DATA_ETK_XETK { get; set; }
    bool XCPSupported { set; }
    /// <summary>
    /// Write-only flag paired with the IF_DATA_XCP checkbox; callers can set support but never read
    /// it back.
    /// </summary>
    bool IF_DATA_XCP { get; set; }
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
    bool IF_DATA_SYNCHRONIZED_DMA_STIM { get; set; }
    /// <summary>
    /// control to enable/disable this IF_DATA_SYNCHRONIZED_DMA_STIM - depending on configuration
    /// </summary>
    bool IF_DATA_SYNCHRONIZED_DMA_STIM_Enabled { get; set; }

    /// <summary>
    /// Address and port are held as raw unsigned 32-bit values, matching the UInt32 constants in
    /// A2LExportConstants.
    /// </summary>
    uint IPAddress { get; set; }
    uint Port { get; set; }
    uint EtkXetkAmlVersion { get; set; }
    /// <summary>
    /// Write-only, unlike EtkXetkAmlVersion, which the user may read and change.
    /// </summary>
    uint RequiredEtkXetkAmlVersion { set; }
    /// <summary>
    /// Read-only here; its allowed range comes only through SetXcpAmlVersionBoundaries.
    /// </summary>
    uint XcpAmlVersion { get; }
    /// <summary>
    /// Sets the inclusive range the XCP version may take, so set it before reading XcpAmlVersion.
    /// </summary>
    void SetXcpAmlVersionBoundaries(uint minVersion, uint maxVersion);
    bool ConfigurationFeaturesValid { set; }
  }
}
