/*
 * Declares a set of category names and a delegate type that receives one of them.
 */
namespace FunctionLibrary
{
    /// <summary>
    /// Callback type that passes a single category value.
    /// </summary>
    public delegate void CategoryDelegate(Categories value);

    public enum Categories
    {
        /// <summary>
        /// None is the first member and so equals zero, which is the default value of an unset
        /// Categories field.
        /// </summary>
        None,
        Projects,
        MemorySegments,
        CalibrationHandles,
        TraceWindows,
        Rasters,
        ConfigFeatures,
        Distab,
        // Names the callers use (activated through CategoryManager).
        Project,
        ProjectData,
        ProjectIdentification,
        ProjectValidation,
        ProjectConfigCreator,
        Configuration,
        Config,
        Client,
        Console,
        XctModel,
        Calibration,
        AdvancedCodeCheck,
        PageSwitchMethod,
        ParseHex,
        Plausibility,
        PG_FullEmuConfig,
        MemorySegment,
        MemoryInternalPlausiCheck,
        MemoryLayoutCalculation,
        LayoutCalculator,
        DeviceAndTrigger,
        eActiveTriggers,
    }
}
