using System;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// A trace buffer given by address and size.
    /// </summary>
    public interface ITraceBuffer
    {
        /// <summary>
        /// returns the address of the trace window.
        /// </summary>
        UInt64 Address { get; }

        /// <summary>
        /// Returns the size of the trace window.
        /// </summary>
        UInt64 Size { get; }

        /// <summary>
        /// Returns true when the given range is partly in the buffer.
        /// A range is only partly in the buffer if it starts in the buffer
        /// and stops outside.
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        bool RangePartlyCovered(UInt64 startAddress, UInt64 size);
    }
}
