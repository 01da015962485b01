namespace FunctionLibrary
{
    public delegate void CategoryDelegate(Categories value);

    /// <summary>
    /// Categories of items; None is the default value zero.
    /// </summary>
    public enum Categories
    {
        None,
        Projects,
        MemorySegments,
        CalibrationHandles,
        TraceWindows,
        Rasters,
        ConfigFeatures,
        Distab,
    }
}
