/*
 * Lists raster purposes. Measurement to Reserved take 0 to 3 and the NORMAL variants take 4 and 5.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum ERasterType
   {
      Measurement,
      Bypass,
      Stim,
      Reserved,
      NORMAL_NO_DISTAB = 4,
      NORMAL_STIM = 5,
      BYPASS = Bypass,
      NORMAL = Measurement,
      RESERVED = Reserved,
      STIM = Stim,
      /// <summary>
      /// DeviceAdaptationRasterType and Etk both alias Bypass (1).
      /// </summary>
      DeviceAdaptationRasterType = Bypass,
      StimEvent = Stim,
      Etk = Bypass,
   }
}
