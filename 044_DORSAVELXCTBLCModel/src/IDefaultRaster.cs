namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// IDefaultRaster
    /// </summary>
    public interface IDefaultRaster
    {
        /// <summary>
        /// Gets the raster name.
        /// </summary>
        /// <value>
        /// The raster name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the raster time.
        /// </summary>
        /// <value>
        /// The raster time.
        /// </value>
        ulong Time { get; }

        /// <summary>
        /// Gets the default raster priority.
        /// </summary>
        /// <value>
        /// The raster priority.
        /// </value>
        uint Priority { get; }

        /// <summary>
        /// Gets the default raster trigger number.
        /// </summary>
        /// <value>
        /// The trigger number.
        /// </value>
        ulong TriggerNumber { get; }

        /// <summary>
        /// Gets the trigger source.
        /// </summary>
        /// <value>
        /// The trigger source.
        /// </value>
        DefaultRasterTriggerSource TriggerSource { get; }

        /// <summary>
        /// Gets the trigger type.
        /// </summary>
        /// <value>
        /// The trigger type.
        /// </value>
        DefaultRasterTriggerType TriggerType { get; }

        /// <summary>
        /// Gets the trigger flag.
        /// </summary>
        /// <value>
        /// The trigger flag.
        /// </value>
        ulong TriggerFlag { get; }

        /// <summary>
        /// Gets the distab.
        /// </summary>
        /// <value>
        /// The distab.
        /// </value>
        IDefaultRasterDistab Distab { get; }
    }
}
