/*
 * Supplies comparers for sorting trace windows and registers them in the base provider's table
 * under integer keys 1 to 5 and 9. Each comparer orders windows by one property. Numeric
 * properties are compared by value, while status and memory segment are compared by text.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{

    public class TraceWindowComparerProvider : ComparerProviderBase<ITraceWindow>, ITraceWindowComparerProvider
    {
        public TraceWindowComparerProvider() 
        {
            _comparers.Add(1, new TraceWindowStatusComparer());
            _comparers.Add(2, new TraceWindowPhysicalAddressComparer());
            _comparers.Add(3, new TraceWindowStartAddressComparer());
            _comparers.Add(4, new TraceWindowEndAddressComparer());
            _comparers.Add(5, new TraceWindowSizeComparer());
            _comparers.Add(9, new TraceWindowMemorySegmentReferenceComparer());
        }
    }

    class TraceWindowStatusComparer : IComparer<ITraceWindow>
    {
  		public int Compare(ITraceWindow x, ITraceWindow y)
		{
			// Compares the status names as strings, so the order is alphabetical by enum name
			// rather than by numeric value. For a TraceWindow, reading Status also re-evaluates
			// it.
			return x.Status.ToString().CompareTo(y.Status.ToString());
		}
    }

    class TraceWindowPhysicalAddressComparer : IComparer<ITraceWindow>
    {
  		public int Compare(ITraceWindow x, ITraceWindow y)
		{
			return x.PhysicalAddress.CompareTo(y.PhysicalAddress);
		}
    }

     class TraceWindowStartAddressComparer : IComparer<ITraceWindow>
    {
  		public int Compare(ITraceWindow x, ITraceWindow y)
		{
			return x.StartAddress.CompareTo(y.StartAddress);
		}
    }

    class TraceWindowEndAddressComparer : IComparer<ITraceWindow>
    {
  		public int Compare(ITraceWindow x, ITraceWindow y)
		{
			return x.EndAddress.CompareTo(y.EndAddress);
		}
    }

    class TraceWindowSizeComparer : IComparer<ITraceWindow>
    {
  		public int Compare(ITraceWindow x, ITraceWindow y)
		{
			return x.Size.CompareTo(y.Size);
		}
    }

    class TraceWindowMemorySegmentReferenceComparer : IComparer<ITraceWindow>
    {
        public int Compare(ITraceWindow x, ITraceWindow y)
        {
            // Windows without a segment sort before those with one, and two such windows are
            // equal; otherwise the project segment names decide.
            if (x.ConfigMemorySegment == null && y.ConfigMemorySegment == null)
            {
                return 0;
            }

            if (x.ConfigMemorySegment == null)
            {
                return -1;
            }

            if (y.ConfigMemorySegment == null)
            {
                return 1;
            }

            return x.ConfigMemorySegment.ProjectMemorySegment.Name.CompareTo(y.ConfigMemorySegment.ProjectMemorySegment.Name);
        }
    }
}
