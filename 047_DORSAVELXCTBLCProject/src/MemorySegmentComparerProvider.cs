/*
 * Registers ten comparers for config memory segments under the keys 1 to 10, each ordering by one
 * property: status, name, type, location, access, physical address, start (virtual) address, end
 * address, size and description. The _comparers map is inherited from ComparerProviderBase.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class provides model memory segment comparers.
    /// </summary>
    public class MemorySegmentComparerProvider : ComparerProviderBase<IConfigMemorySegment>, IMemorySegmentComparerProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemorySegmentComparerProvider"/> class.
        /// </summary>
        public MemorySegmentComparerProvider()
        {
            // The key order fixes which number selects which property; renumbering changes what
            // each number sorts by.
            _comparers.Add(1, new MemorySegmentStatusComparer());
            _comparers.Add(2, new MemorySegmentNameComparer());
            _comparers.Add(3, new MemorySegmentTypeComparer());
            _comparers.Add(4, new MemorySegmentLocationComparer());
            _comparers.Add(5, new MemorySegmentAccessComparer());
            _comparers.Add(6, new MemorySegmentPhysicalAddressComparer());
            _comparers.Add(7, new MemorySegmentStartAddressComparer());
            _comparers.Add(8, new MemorySegmentEndAddressComparer());
            _comparers.Add(9, new MemorySegmentSizeomparer());
            _comparers.Add(10, new MemorySegmentDescriptionComparer());
        }
    }
}
