/*
 * Handle type for flash range specific overlays: Cluster is 0 and Global is 1.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public enum FlashRangeSpecificHandleType
    {
        Cluster  = 0,
        Global   = 1
    }

}
