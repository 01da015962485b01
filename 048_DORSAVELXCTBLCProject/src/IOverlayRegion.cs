using System;

namespace DORSAVEL.XCT.BLC.Project
{
  /// <summary>
  /// Describes the overlapping part of two adjacent flash or RAM segments.
  /// </summary>
  public interface IOverlayRegion
  {
    /// <summary>
    /// Start, end and size describe the same range, so changing one means keeping the other two
    /// consistent.
    /// </summary>
    UInt64 StartAddress { get; set; }
    UInt64 EndAddress { get; set; }
    UInt64 Size { get; set; }
    String Name { get; set; }

    // provide information for the user
    MemorySegmentStatus Status { get; set; }

    // links the overlay region with a specific memory segment
    IMemorySegment MemorySegment { get; set; }

    /// <summary>
    /// Returns a separate copy, so it can be edited without changing the original region.
    /// </summary>
    IOverlayRegion GetCopy();

    /// <summary>
    /// Sort order used when regions are kept in a list, in the same way as the segment ordering.
    /// </summary>
    int GetRelativeOrder(IOverlayRegion other);

    /// <summary>
    /// Tells whether the region's bounds are usable.
    /// </summary>
    bool IsValid();
  }
}
