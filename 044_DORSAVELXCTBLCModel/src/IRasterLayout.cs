namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Raster options of the device.
    /// </summary>
    public interface IRasterLayout
    {
        /// <summary>
        /// Defines if Etk Bypass is supported.
        /// </summary>
        bool EtkBypassSupport { get; }

        /// <summary>
        /// The maximum number of rasters.
        /// </summary>
        ushort MaxLines { get; }

        /// <summary>
        /// The maximum prio a raster supports.
        /// </summary>
        ushort MaxRasterPriority { get; }

        /// <summary>
        /// Are rasters configurable in the device?
        /// </summary>
        bool ConfigurableInDevice { get; }

        /// <summary>
        /// Are multiple rasters per prio allowed?
        /// </summary>
        bool EnableMulitpleRastersPerPrio { get; }

        /// <summary>
        /// Features a raster can be configured with.
        /// </summary>
        IRasterConfigFeature[] ConfigFeatures { get; }
    }
}
