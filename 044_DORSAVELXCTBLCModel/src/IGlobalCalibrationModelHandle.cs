namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Defines the interface IGlobalCalibrationModelHandle.
    /// </summary>
    public interface IGlobalCalibrationModelHandle : IFlashRangeSpecificModelHandle
    {
        /// <summary>
        /// Gets or sets the MinPageSize.
        /// </summary>
        ulong MinPageSize { get; set; }

        /// <summary>
        /// Gets or sets the MaxPageSize.
        /// </summary>
        ulong MaxPageSize { get; set; }
    }
}
