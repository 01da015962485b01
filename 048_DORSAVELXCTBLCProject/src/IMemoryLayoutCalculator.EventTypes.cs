/*
 * Declares enum keys for memory properties and raster errors, and two delegate signatures: one
 * receives an IMemoryLayoutCalculator, the other reports a named bool validity property of an
 * IConfigRaster.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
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
        SWRevision,
        /// <summary>
        /// Values run from 0 to 14 without gaps. The last four members are aliases, so EndAddress
        /// equals End (2) and Start equals StartAddress (1).
        /// </summary>
        Modification = 11,
        SWRevisionProductionAddress = 12,
        Virtual = 13,
        VirtualAddress = 14,
        EndAddress = End,
        PhysicalAddress = Physical,
        SoftwareRevision = SWRevision,
        Start = StartAddress,
    }

    public enum RasterErrorType
    {
        None,
        TraceByValueAddresses,
        /// <summary>
        /// Both aliases equal TraceByValueAddresses (1), so a test against TraceAddressOverlap also
        /// matches a by-value error.
        /// </summary>
        ByValueError = TraceByValueAddresses,
        TraceAddressOverlap = TraceByValueAddresses,
    }

    public delegate void MemoryLayoutCalculatorEventHandler(IMemoryLayoutCalculator calculator);

    public delegate void RasterValidityDelegate(IConfigRaster raster, string validityProperty, bool value);

}
