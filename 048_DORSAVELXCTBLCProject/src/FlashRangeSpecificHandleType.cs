/*
 * Separates cluster and global flash-range handles; Cluster (0) is the default.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum FlashRangeSpecificHandleType
   {
      Cluster,
      Global,
   }
}
