using System;
using System.Collections.Generic;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
  /// <summary>
  /// A memory segment is a defined range in the physical and/or virtual address space. It 
  /// represents one area of the code and/or data in the binary CPU image.
  /// </summary>
  public interface IMemorySegment : IModifiable
  {
    #region ----- Events

    /// <summary>
    /// Raised when a segment's name changes, so holders keyed by name can update.
    /// </summary>
    event MemorySegmentNameDelegate MemorySegmentNameChanged;
    /// <summary>
    /// Raised when any other property of the segment changes.
    /// </summary>
    event MemorySegmentPropertyDelegate MemorySegmentModified;

    #endregion

    /// <summary>
    /// Information about the name of the segment which was stored in the AUTOSAR XML file.
    /// </summary>
    String Name
    {
      get;
      set;
    }

    /// <summary>
    /// Describes the type of the segment as defined in the AUTOSAR XML file.
    /// </summary>
    MemorySegmentType Type
    {
      get;
      set;
    }

    /// <summary>
    /// Information if the segment is reserved.
    /// </summary>
    bool IsReserved
    {
      // Read-only here, so it comes from the segment's type or state rather than being set
      // directly.
      get;
    }

    /// <summary>
    /// Information if the segment is downloadable.
    /// </summary>
    bool IsDownloadable
    {
      // Read-only here, so it comes from the segment's type or state rather than being set
      // directly.
      get;
    }

    /// <summary>
    /// Stores the access attribute completely.
    /// </summary>
    MemorySegmentAccess Access
    {
      get;
      set;
    }

    /// <summary>
    /// Describes where within the software stack (MCU or XCT specific) the memory segment is located and 
    ///     supposed to be handled during download etc.
    /// </summary>
    MemorySegmentLocation Location
    {
      get;
      set;
    }

    /// <summary>
    /// Information about the address where the segment is targeted at in main memory. In case a MPU config
    /// check is performed, the memory is typically located within L6 RAM or L7 Flash. Anyway, the information
    /// is missing in the AUTOSAR XML file. In consequence, the L4 address information is also stored here 
    /// after download and loaded from the binary file during an offline session.
    /// </summary>
    UInt64 MappedAddress
    {
      // Not filled from the AUTOSAR XML, so it can stay unset until a download has happened or a
      // binary file has been loaded offline.
      get;
      set;
    }

    /// <summary>
    /// Information about the physical address where the segment is targeted at having unlimited main memory.
    /// </summary>
    UInt64 Physical
    {
      get;
      set;
    }

    /// <summary>
    /// Returns the physical address in case it is unequal to 0xFFFFFFFF, otherwise the mapped address is returned.
    /// </summary>
    UInt64 PhysicalOrMapped
    {
      // Falls back to the mapped address when the physical address is the 0xFFFFFFFF marker, so a
      // caller never sees the marker through this property.
      get;
      set;
    }

    /// <summary>
    /// Information about the address where the segment is targeted at during runtime.
    /// </summary>
    UInt64 Virtual
    {
      get;
      set;
    }

    /// <summary>
    /// Information about the segment's size.
    /// </summary>
    UInt64 Size
    {
      get;
      set;
    }

    /// <summary>
    /// Calculated end address based on the start address and size.
    /// </summary>
    UInt64 End
    {
      // Derived from start address and size, so it must be kept consistent when either of those
      // changes.
      get;
      set;
    }

    /// <summary>
    /// Information about the segment's format.
    /// </summary>
    String Description
    {
      get;
      set;
    }
    
    /// <summary>
    /// Information about the status after a plausibility check.
    /// </summary>
    MemorySegmentStatus Status
    {
      get;
      set;
    }

    /// <summary>
    /// Overlay region described the overlapping part of two adjacent flash or ram segments.
    /// </summary>
    IOverlayRegion OverlayRegion
    {
      get;
      set;
    }

    /// <summary>
    /// Holds the parent collection to get access to the information about all segments during the plausibility check.
    /// </summary>
    IMemorySegments Owner
    {
      // Must be set before a plausibility check, because the check needs the other segments of the
      // collection.
      get;
      set;
    }

    /// <summary>
    /// Each application specific memory segments has a common memory segment used by the calibration knowledge
    /// base project for downloading.
    /// </summary>
    IMemorySegment CommonSegment
    {
      // Links an application specific segment to the segment of the common knowledge base project
      // that is used for downloading.
      get;
      set;
    }

    /// <summary>
    /// Each segment can contain one or more ECUTRACE data blocks with format version and Id info. 
    /// </summary>
    IList<ITraceWindow> TraceWindows
    {
      get;
      set;
    }

    /// <summary>
    /// Each application specific segment is possibly restricted by a software revision.
    /// </summary>
    ISoftwareRevision SoftwareRevision { get; set; }

    /// <summary>
    /// For plausbility checks
    /// </summary>
    /// <param name="address">L4 address to be checked</param>
    /// <param name="size">Number of consecutive bytes</param>
    /// <param name="usePhysicalAddress">Don't use L6 address but L4 address for the completely check</param>
    bool CoversRange(UInt64 address, UInt64 size, bool usePhysicalAddress);

    /// <summary>
    /// The relative order is used for sorting the memory segments in a list. The delivered segment is compared
    /// regarding the name, physical, virtual, mapped address(es), and size. The first relation with a different
    /// value is used for the integer comparison which is returned.
    /// </summary>
    /// <param name="other">Defines the segment which is used for the comparison</param>
    /// <returns>-1: caller is smaller; 0: equal; 1: caller is larger</returns>
    int GetRelativeOrder(IMemorySegment other);

    /// <summary>
    /// Returns the segment's status after a plausibility check.
    /// </summary>
    MemorySegmentStatus GetStatus();

    /// <summary>
    /// Gives the offset of an address relative to the segment's physical start.
    /// </summary>
    UInt64 CalculatePhysicalOffset(UInt64 originAddress);

    /// <summary>
    /// Replaces variables in case of memory segments with restricted SWC. Returns false if evaluation fails.
    /// </summary>
    bool ApplySoftwareRevisionAddress(String addressString);

    /// <summary>
    /// Replaces wildcard '%' with regex analogue. Otherwise unchanged (case senitiveness...).
    /// </summary>
    void ApplySoftwareRevisionPattern(String patternString);
  }
}
