/*
 * Enumerates acquisition control kinds. DISTAB, TDM, TRACE and none take 0 to 3, the named extras
 * take 4 to 6 and 10 to 11, and every other member aliases one of these values.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum EAcquisitionControl
   {
      DISTAB,
      TDM,
      TRACE,
      none,
      AUTO = 4,
      CONFIGURED = 5,
      DYNAMIC = 6,
      SDValueTrace = CONFIGURED,
      SDXCP = AUTO,
      SDXCPevent = DYNAMIC,
      /// <summary>
      /// Values 7 to 9 have no name, so casting them gives an unnamed enum value.
      /// </summary>
      Timer = 10,
      Trigger = 11,
      DisplayTable = DISTAB,
      Distab = DISTAB,
      NONE = none,
      Trace = TRACE,
      TransparentDataMode = TDM,
      HardwareAcquisitionControl = DISTAB,
      SoftwareAcquisitionControl = TDM,
      ecu = DISTAB,
      collectEcu = TDM,
      eNO_ACQUISITION_CONTROL = none,
   }
}
