namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// DefaultRasterTriggerSource
    /// </summary>
    public enum DefaultRasterTriggerSource
    {
        /// <summary>
        /// The hardware
        /// </summary>
        Hardware,
        /// <summary>
        /// The trace
        /// </summary>
        Trace,
        /// <summary>
        /// The timer
        /// </summary>
        Timer,
        TimeByValueTrigger = 3,
        HardwareTrigger = Hardware,
        ValueBasedTrigger = Trace,
    }
}
