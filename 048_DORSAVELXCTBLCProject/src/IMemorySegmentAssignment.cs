/*
 * Declares a settable config memory segment on top of IConfigAssignment.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IMemorySegmentAssignment : IConfigAssignment
    {
        IConfigMemorySegment MemorySegment { get; set; }

    }
}
