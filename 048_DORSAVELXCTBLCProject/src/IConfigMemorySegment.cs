using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// A project segment as seen by one configuration, with its own access and physical address.
   /// </summary>
   public interface IConfigMemorySegment : IMemorySegmentBase, IModifiable
   {
      MemorySegmentAccess Access { get; set; }

      /// <summary>
      /// PhysicalStartAddress
      /// remains always the same, it also represents Calculated Physical Address in Project Memory Segment
      /// </summary>
      UInt64 PhysicalAddress { get; set; }

      /// <summary>
      /// The collection this segment belongs to.
      /// </summary>
      IConfigMemorySegments Owner { get; set; }

      IProjectMemorySegment ProjectMemorySegment { get; set; }

      /// <summary>
      /// The trace windows that lie in this segment.
      /// </summary>
      IList<ITraceWindow> TraceWindows { get; set; }

      /// <summary>
      /// Test if the this segment covers <c>address</c> + <c>size</c>.
      /// </summary>
      /// <param name="address">Range start address.</param>
      /// <param name="size">Range size.</param>
      /// <param name="usePhysicalAddress">If <c>true</c>, physical address will be used, otherwise
      /// <seealso cref="ProjectMemorySegment"/> address and size will be used to test coverage.</param>
      /// <returns><c>true</c> if range is covered, otherwise <c>false</c>.</returns>
      bool CoversRange (UInt64 address, UInt64 size, bool usePhysicalAddress);

      /// <summary>
      /// Returns the offset of originAddress from this segment's physical address.
      /// </summary>
      UInt64 CalculatePhysicalOffset (UInt64 originAddress);

      /// <summary>
      /// Calculates the difference between physical addresses.<br />
      /// To be used for sorting: The resulting integer
      /// is &gt; 0 if THIS segment has BELOW the <c>other</c> segment in memory sections list, &lt; 0 if it's ABOVE, 0 if not comparible.
      /// </summary>
      /// <param name="other">The segment to be compared to this segment.</param>
      /// <returns></returns>
      int GetRelativeOrder (IConfigMemorySegment other);
   }
}
