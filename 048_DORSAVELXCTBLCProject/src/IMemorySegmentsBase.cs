/*
 * Declares a generic segment collection. It has an owner, a list of segments, an overall validity
 * flag, an add method and a modification event with the same delegate as a single segment's.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Segments must implement IMemorySegmentBase and the owner IModifiable, so Owner can be any
    /// modifiable object.
    /// </summary>
    public interface IMemorySegmentsBase<TSegment, TOwner> : IModifiable where TSegment : IMemorySegmentBase where TOwner : IModifiable
    {
        List<TSegment>              MemorySegment { get; }
        TOwner                      Owner { get; }
        bool                        Valid { get; }

        event MemorySegmentPropertyDelegate MemorySegmentModified;        

        void                        Add(TSegment segment);
    }

}
