/*
 * Declares the global calibration handle: a flash-specific handle that adds minimum and maximum
 * page sizes and a Populate from GlobalOverlay data.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IGlobalCalibrationHandle : IFlashSpecificCalibrationHandle
    {
        void Populate(GlobalOverlay ohiData);
        ulong MinPageSize { get; set; }
        ulong MaxPageSize { get; set; }
    }
}
