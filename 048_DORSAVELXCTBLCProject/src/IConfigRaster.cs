using System;
using System.Collections.Generic;

using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// One project raster as configured in a configuration. It holds trigger assignment, messages
   /// and per-type data.
   /// </summary>
   public interface IConfigRaster : IModifiable
   {
      event ConfigRasterEventHandler AfterTriggerChanged;
      /// <summary>
      /// Raised when a validity check of the raster fails.
      /// </summary>
      event RasterValidityDelegate RasterValidityFailed;

      IConfigRasters ConfigRasters { get; }

      IProjectRaster ProjectRaster { get; set; }

      /// <summary>
      /// -1 = not valid
      /// 0 = not assigned
      /// 1 = timer-trigger
      /// n = trace-trigger
      /// </summary>
      ITrigger Trigger { get; set; }

      /// <summary>
      /// trigger that is active on ECU
      /// </summary>
      IActiveHardwareTrigger ActiveHardwareTrigger { get; set; }

      /// <summary>
      /// Direct or indirect. The same enum is used on the active hardware trigger.
      /// </summary>
      ETriggerType TriggerType { get; set; }
      /// <summary>
      /// Whether this flag may be used is shown by TriggerFlagValid.
      /// </summary>
      UInt64 TriggerFlag { get; set; }
      bool TriggerFlagValid { get; set; }

      // Fehlermeldung, wenn ungültig, sonst String.Empty
      string ErrorMessage { get; set; }
      // Warning Message
      string WarningMessage { get; set; }
      // Download Message, will be used in the pre-download Pane to show warnings for the user
      string DownloadMessage { get; set; }

      /// <summary>
      /// Data for this raster, when the RasterType is
      /// either TDM or TRACE (i.e. monitoring).
      /// </summary>
      IAcquisitionControlData AcquisitionControlData { get; }

      /// <summary>
      /// Data for this raster, when the RasterType is
      /// either DISTAB or BYPASS.
      /// </summary>
      IBypass Bypass { get; set; }

      /// <summary>
      /// Raster properties that come from the ECU.
      /// </summary>
      IRasterEcuProperty EcuProperty { get; }

      /// <summary>
      /// Determines whether the raster is enabled or disabled i.e. used or not used for capturing/downloading.
      /// </summary>
      bool Enabled { get; set; }

      /// <summary>
      /// Determines what the raster will be used for.
      /// </summary>
      ERasterType RasterType { get; set; }

      /// <summary>
      /// Determines the AcquisitionControlData member from the RasterType.
      /// </summary>
      EAcquisitionControl AcquisitionControlType { get; set; }

      /// <summary>
      /// Get the RASTER_QP feature container.
      /// </summary>
      IDictionary<string, string> RasterFeatures { get; }

      /// <summary>
      /// The core memory, or global memory, used for DISTAB.
      /// </summary>
      EDistabMemId DistabMemId { get; set; }
      /// <summary>
      /// Priority used on the hardware.
      /// </summary>
      UInt32 HWPriority { get; set; }
      /// <summary>
      /// distabVersion selects how the data is written.
      /// </summary>
      void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC, Int32 index, Int32 deviceId, uint distabVersion);
      /// <summary>
      /// Stores one named validity flag. GetValidity reads it back.
      /// </summary>
      void SetValidity(string name, bool valid);
      bool GetValidity(string name);
      /// <summary>
      /// Reads values from the data model and the trigger blob for the given device.
      /// </summary>
      void ApplyValues(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiConfigRaster, TP_BLOB ohiTpBlob, UInt64 deviceID);
      /// <summary>
      /// doPlausiCheck controls whether a plausibility check runs after the set.
      /// </summary>
      void SetRasterFeature(string key, string value, bool doPlausiCheck);

      /// <summary>
      /// Get a RasterFeature. If <paramref name="defaultValue"/> is given, the value from the model is the default parameter.
      /// If the model has not value for the key and no default value is present, <see langword="null"/> is returned.
      /// </summary>
      /// <param name="key"></param>
      /// <param name="defaultValue"></param>
      /// <returns>The value of the RasterFeature.</returns>
      string GetRasterFeature(string key, string defaultValue);

      /// <summary>
      /// Get a RasterFeature from the configuration or from the model if it is not present in the configuration.
      /// </summary>
      /// <param name="key"></param>
      /// <returns>The value of the RasterFeature.</returns>
      string GetRasterFeature(string key);

      /// <summary>
      /// Determines if the supplementary raster is used
      /// </summary>
      bool IsSupplementaryDistabUsed ();
      /// <summary>
      /// The last plausibility check found a priority conflict on this raster.
      /// </summary>
      bool HasPriorityConflicts();
      /// <summary>
      /// The last plausibility check found a minimum time conflict on this raster.
      /// </summary>
      bool HasRasterMinTimeConflicts();
   }
}
