namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Interface for the raster check
    /// </summary>
    public interface IRasterCheck
    {
        /// <summary>
        /// Gets the maximum daq per raster
        /// </summary>
        uint MaxDaqPerRaster { get; }
    }
}
