/*
 * Lists the states that a memory segment or a trace window can report, from OK through overlap,
 * alignment, location, access and size problems.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public enum MemorySegmentStatus
    {
        OK,
        Overlapping,
        OverlappingWithCalHandle,
        OverlappingWithEmuRange,
        Inconsistent,
        Unaligned,
        InvalidLocated,
        InvalidType,
        NotSerialAccessed,
        NotFullyEmbedded,
        SizeTooSmall,
        Unknown,
        /// <summary>
        /// Values 0 to 11 above are implicit. From Access on, every value is written explicitly, up
        /// to Warning at 28.
        /// </summary>
        Access = 12,
        AddressRangeOutOfBounds = 13,
        BaseAddressIsInvalid = 14,
        CalculatorReportedConflict = 15,
        EXCEEDS = 16,
        EmptySegmentEnough = 17,
        EndAddressMustBeGreaterThanBaseAddress = 18,
        Layout = 19,
        OutOfMemorySegment = 20,
        OverlayRegionOverlaps = 21,
        PhysicalAddressIsInvalid = 22,
        ProjectSegmentSizeOrAlignmentCauseInvalidSegment = 23,
        ProtectionAreaCollision = 24,
        Software = 25,
        TraceFeatureIncompatible = 26,
        Unasigned = 27,
        Warning = 28,
        /// <summary>
        /// The aliases in this block reuse earlier values. For example, Valid, VALID, Ok and
        /// NoError all equal OK (0), so they compare equal and cannot appear as separate case
        /// labels in one switch.
        /// </summary>
        AlignmentMismatch = Unaligned,
        Collision = Overlapping,
        /// <summary>
        /// ERROR and Invalid both equal InvalidType (7). Error, further down, is the distinct value
        /// 31.
        /// </summary>
        ERROR = InvalidType,
        ErrorUnknown = Unknown,
        IS_OVERLAPPING = Overlapping,
        InconsistentFromOtherSegment = Inconsistent,
        Invalid = InvalidType,
        NoError = OK,
        NonSerialAccessed = NotSerialAccessed,
        OVERLAPPING = Overlapping,
        Ok = OK,
        Overlap = Overlapping,
        VALID = OK,
        Valid = OK,
        VirtualAddressWarning = 29,
        Eclipsed = 30,
        Error = 31,
    }
}
