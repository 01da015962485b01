using System;

using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// All per-configuration data: features, segments, rasters, triggers and hardware-related parts.
   /// </summary>
   public interface IConfigData : IModifiable
   {
      event EventHandler PlausibilityCheckPerformed;

      /// <summary>
      /// Associated <see cref="IConfiguration"/> object.
      /// </summary>
      IConfiguration Configuration { get; }
      /// <summary>
      /// Set a modification the associated <see cref="IModelData"/> object.
      /// </summary>
      IModelData ModelData { set; }
      /// <summary>
      /// The configuration name (displayed in the Configuration Manager Pane)
      /// </summary>
      string DisplayName { get; set; }
      /// <summary>
      /// The id of the connected ECU, <br />
      /// or <see cref="Definitions.NullDeviceId"/>, if no ECU is connected.
      /// </summary>
      UInt64 DeviceId { get; set; }

      /// <summary>
      /// Sub-parts of this configuration. Each handles its own populate and extract steps.
      /// </summary>
      IConfigFeatures ConfigFeatures { get; }
      IConfigMemorySegments ConfigMemorySegments { get; }
      IProjectData ProjectData { get; set; }
      IConfigRasters ConfigRasters { get; }
      /// <summary>
      /// CalibrationWakeup instance that stores all important data
      /// for that feature.
      /// </summary>
      ICalibrationWakeupEnable CalibrationWakeupEnable { get; }
      /// <summary>
      /// AdvancedCodeCheck instance that stores all important data
      /// for that feature.
      /// </summary>
      IAdvancedCodeCheckEnable AdvancedCodeCheckEnable { get; }
      IFlashConfig FlashConfiguration { get; }
      IDataFreeze DataFreeze { get; }
      IMemoryLayoutTableProcessor MemoryLayoutTableProcessor { get; }
      ITraceWindows TraceWindows { get; }
      /// <summary>
      /// The trigger configuration as it is downloaded to the preparation box.
      /// </summary>
      IActiveTriggers ActiveTriggers { get; }
      /// <summary>
      /// Contains the trigger configuration from which a minimum configuration is calculated when "Optimize Triggers" is activated.
      /// </summary>
      ITriggers Triggers { get; }
      IDataAcquisition DataAcquisition { get; }
      IXcpLogger XcpLogger { get; }

      string CurrentMicroController { get; }

      /// <summary>
      /// Raised after ActiveTriggers changed.
      /// </summary>
      event ActiveTriggersEventHandler AfterActiveTriggersChanged;

      /// <summary>
      /// ExtractData writes into the data model; Populate reads from it. overwriteProjectData
      /// controls whether shared project data is replaced too.
      /// </summary>
      void ExtractData(ETK_XETK_DATA obj, EDeviceType deviceType, int index, Int32 deviceId, bool useHardwareFeatures);
      void Populate(ETK_XETK_DATA obj, EDeviceType deviceType, Int32 index, bool useHardwareFeatures, bool overwriteProjectData);

      /// <summary>
      /// Applies data read from an XCP description file to this configuration.
      /// </summary>
      void ApplyXcpA2lData(IProjectData projectData, ETK_XETK_DATA data);

      /// <summary>
      /// Raises PlausibilityCheckPerformed when it finishes.
      /// </summary>
      void PlausibilityCheck();
      /// <summary>
      /// Creates a data model containing only dynamic data, that may be extracted from configuration (calibration handles, raster configuration...).
      /// </summary>
      /// <param name="ohiData">Download data model.</param>
      /// <param name="device">Connected device.</param>
      ETK_XETK_DATA CreateDownloadData(ETK_XETK_DATA ohiData, IHardwareDevice device);

      /// <summary>
      /// Checks whether the display table location fits the current memory layout.
      /// </summary>
      bool ValidateDisplayTableDefinition(UInt64 address, UInt64 count);
      bool ValidateDisplayOutputTableDefinition(UInt64 address, UInt64 size);

      /// <summary>
      /// DISTAB17 versions of the two checks above.
      /// </summary>
      bool ValidateDistab17DisplayTableDefinition(UInt64 address, UInt64 count);
      bool ValidateDistab17DisplayOutputTableDefinition(UInt64 address, UInt64 size);

      /// <summary>
      /// Checks whether a TDM table can be placed at the given address.
      /// </summary>
      bool ValidateTdmDefinition(UInt64 address);
      void CheckDistabLocations();

      /// <summary>
      /// Drops data that cannot be configured, for the given reason.
      /// </summary>
      void RemoveNonConfigurableData(RemoveDataReason reason);
      /// <summary>
      /// Checks whether a trace window range fits the memory segments.
      /// </summary>
      bool CheckTraceWindowLocation(UInt64 startAddress, UInt64 size);
      /// <summary>
      /// Copies only raster priorities into the data model.
      /// </summary>
      void ExtractRasterPrioritiestoOHIData(ETK_XETK_DATA ohiData);
      /// <summary>
      /// Empties the configuration data.
      /// </summary>
      void Clear();
   }
}
