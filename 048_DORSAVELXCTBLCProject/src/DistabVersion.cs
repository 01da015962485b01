namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// The DISTAB versions a configuration can choose; the value is the version number that
   /// IDistabConfiguration.Version holds (0 when DISTAB is switched off).
   /// </summary>
   public enum DistabVersion : uint
   {
      Disabled = 0,
      DISTAB13 = 13,
      LEGACY_DISTAB15 = 15,
      DISTAB16 = 16,
      DISTAB17 = 17,
   }
}
