namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Purpose of a raster. Measurement is 0 and so the default.
   /// </summary>
   public enum ERasterType
   {
      Measurement,
      Bypass,
      Stim,
      Reserved,
   }
}
