using System;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Names the segment property that changed in memory layout events.
    /// </summary>
    public enum MemoryProperty
    {
        Type,
        StartAddress,
        End,
        Size,
        Physical,
        MappedAddress,
        Access,
        Name,
        Description,
        Location,
        SWRevision
    }

    public enum RasterErrorType
    {
        None,
        TraceByValueAddresses
    }

    public delegate void MemoryLayoutCalculatorEventHandler(IMemoryLayoutCalculator calculator);

    /// <summary>
    /// Reports the state of one named validity property.
    /// </summary>
    public delegate void RasterValidityDelegate(IConfigRaster raster, string validityProperty, bool value);

}
