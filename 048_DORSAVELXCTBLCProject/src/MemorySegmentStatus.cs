namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// OK is the first member and has the value zero; Unknown comes last.
    /// </summary>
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
        /// <summary>
        /// The segment is not fully inside its containing range.
        /// </summary>
        NotFullyEmbedded,
        SizeTooSmall,
        Unknown,
    }
}
