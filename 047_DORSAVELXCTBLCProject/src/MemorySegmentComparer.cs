/*
 * Orders project memory segments first by type and then by virtual address, so a sorted segment
 * list groups each type together in ascending address order. Config segments are compared through
 * their ProjectMemorySegment.
 */
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// A segment compare for the segment list in the project
    /// </summary>
    public class MemorySegmentComparer : IComparer<IMemorySegmentBase>
    {
        /// <summary>
        /// Rank of each type is its position in Enum.GetValues, which lists values in ascending
        /// order of their underlying numbers.
        /// </summary>
        private readonly Dictionary<MemorySegmentType, int> _types = new Dictionary<MemorySegmentType, int>();

        public MemorySegmentComparer()
        {
            MemorySegmentType[] values = (MemorySegmentType[])Enum.GetValues(typeof(MemorySegmentType));
            int i = 0;
            foreach (MemorySegmentType type in values)
            {
                _types.Add(type, i);
                i++;
            }
        }

        public int Compare(IMemorySegmentBase x, IMemorySegmentBase y)
        {
            if (x is IConfigMemorySegment && y is IConfigMemorySegment)
            {
                return CompareInternal((x as IConfigMemorySegment).ProjectMemorySegment,
                                       (y as IConfigMemorySegment).ProjectMemorySegment);
            }
            if (x is IProjectMemorySegment && y is IProjectMemorySegment)
            {
                return CompareInternal(x as IProjectMemorySegment,
                                       y as IProjectMemorySegment);
            }
            // Mixed pairs, or segments of neither kind, count as equal.
            return 0;
        }

        private int CompareInternal(IProjectMemorySegment x, IProjectMemorySegment y)
        {
            if (x.Type != y.Type)
            {
                int typeValue = _types[x.Type].CompareTo(_types[y.Type]);
                return typeValue;
            }
            // Same type: e.g. virtual addresses 0x1000 and 0x800 give a positive result, so 0x800
            // sorts first.
            return x.VirtualAddress.CompareTo(y.VirtualAddress);
        }
    }
}
