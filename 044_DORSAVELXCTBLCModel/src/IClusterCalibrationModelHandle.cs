/*
 * Flash range specific handle extended with cluster group size, page size and spacing.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IClusterCalibrationModelHandle : IFlashRangeSpecificModelHandle
    {
        ulong GroupSize { get; set; }
        ulong PageSize { get; set; }
        ulong Spacing { get; set; }
    }
}
