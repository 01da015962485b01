/*
 * Names two raster notifications; the Added and Removed members are aliases sharing values 0 and
 * 1.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum EConfigRasterNotification
   {
      ConfigRasterCreated,
      ConfigRasterDeleting,
      ConfigRastersAdded = ConfigRasterCreated,
      ConfigRastersRemoved = ConfigRasterDeleting,
   }
}
