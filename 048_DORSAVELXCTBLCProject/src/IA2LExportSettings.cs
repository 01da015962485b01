/*
 * Holds user-chosen A2L export options alongside read-only limits that the selections must
 * respect. AdaptModelBasedRestrictions takes the configuration list to adjust the options.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IA2LExportSettings
   {
      bool EtkXetkExport { get; set; }
      bool XcpExport { get; set; }
      bool SyncDmaStimExport { get; set; }
      bool IncludeTdmRastersForXcp { get; set; }

      /// <summary>
      /// The address is a string and the port is unsigned; the transport is chosen by the separate
      /// Tcp and Udp flags.
      /// </summary>
      string IpAddress { get; set; }
      UInt32 Port { get; set; }

      bool Tcp { get; set; }
      string TransportLayerIntanceTcp { get; set; }
      bool Udp { get; set; }
      string TransportLayerIntanceUdp { get; set; }

      UInt32 SelectedEtkXetkAmlVersion { get; set; }
      UInt32 SelectedXcpVersion { get; set; }

      /// <summary>
      /// These read-only members report what is supported and the allowed AML version range, unlike
      /// the settable selections above.
      /// </summary>
      bool XcpExportSupported { get; }
      bool SyncDmaStimSupported { get; }
      UInt32 MinimumEtkXetkAmlVersion { get; }
      UInt32 MinimumXcpAmlVersion { get; }
      UInt32 MaximumXcpAmlVersion { get; }
      bool DaqPackedModeSupported { get; }

      IA2LExportOptionalXcpCommands OptionalCommands { get; }

      void AdaptModelBasedRestrictions(IConfigList configurations);
   }
}
