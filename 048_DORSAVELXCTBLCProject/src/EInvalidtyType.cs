/*
 * Classifies which project area is invalid. The first fifteen members take 0 to 14, explicit codes
 * run from 15 to 21, and the rest alias earlier values.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum EInvalidtyType
   {
      None,
      GlobalProjectData,
      ConfigFeatures,
      MemorySegments,
      TraceWindows,
      Rasters,
      Bypass,
      FlashProgramming,
      Distab,
      CalibrationHandles,
      HardwareSettings,
      DeviceId,
      CalibrationWakeup,
      AdvancedCodeCheck,
      MlEcuData,
      /// <summary>
      /// ADVANCED_CODE_CHECK_INVALID (15) and CALIBRATION_WAKEUP_INVALID (16) are distinct from
      /// AdvancedCodeCheck (13) and CalibrationWakeup (12).
      /// </summary>
      ADVANCED_CODE_CHECK_INVALID = 15,
      CALIBRATION_WAKEUP_INVALID = 16,
      DEVICE_ID_XML_COLLIDING_DEVICEIDS = 17,
      IF_ASAP1B = 18,
      ML_ECU_DATA_INVALID = 19,
      PROJECT_IDENT = 20,
      PSM_A2LEXP_INVALID = 21,
      CALIBRATION_HANDLE = CalibrationHandles,
      DISTAB_CONFIG = Distab,
      Features = ConfigFeatures,
      Flash = FlashProgramming,
      /// <summary>
      /// NoError and Valid both equal None (0), which is also the enum's default value.
      /// </summary>
      NoError = None,
      Segments = MemorySegments,
      Valid = None,
      Windows = TraceWindows,
   }
}
