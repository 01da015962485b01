namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Selects which acquisition data a raster uses. The last member, none, means no acquisition
   /// control.
   /// </summary>
   public enum EAcquisitionControl
   {
      DISTAB,
      TDM,
      TRACE,
      none,
   }
}
