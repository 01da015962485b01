namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// IDefaultRasters
    /// </summary>
    public interface IDefaultRasters
    {
        /// <summary>
        /// Gets the trace by value configuration of the default rasters.
        /// </summary>
        /// <value>
        /// The trace by value data.
        /// </value>
        IDefaultRasterTraceByValueData TraceByValueData { get; }

        /// <summary>
        /// Gets the default rasters.
        /// </summary>
        /// <value>
        /// The default rasters.
        /// </value>
        IDefaultRaster[] Rasters { get; }
    }
}
