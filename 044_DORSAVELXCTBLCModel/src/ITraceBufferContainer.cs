using System;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface ITraceBufferContainer
    {
        /// <summary>
        /// Buffers of the memory config.
        /// </summary>
        ITraceBuffer[] TraceBuffers { get; }

        /// <summary>
        /// Returns true if for at least one trace buffer the given range is partly covered.
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        bool RangePartiallyCovered(UInt64 startAddress, UInt64 size);

        /// <summary>
        /// Return the trace buffer which overlaps the given address region
        /// returns null if no overlap exists.
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        ITraceBuffer FirstOverlapingBuffer(UInt64 startAddress, UInt64 size);
    }
}
