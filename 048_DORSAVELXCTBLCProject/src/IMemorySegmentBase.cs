/*
 * Declares a memory segment's status as a settable property and as a separate GetStatus call, plus
 * a modification event.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IMemorySegmentBase : IModifiable
    {
        MemorySegmentStatus     Status { get; set; }

        event MemorySegmentPropertyDelegate MemorySegmentModified;

        MemorySegmentStatus GetStatus();
    }

}
