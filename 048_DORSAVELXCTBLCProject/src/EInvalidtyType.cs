namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Names the area whose data is invalid. None is 0 and so the default.
   /// </summary>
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
   }
}
