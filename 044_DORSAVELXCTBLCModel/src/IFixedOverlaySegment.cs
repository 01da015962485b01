/*
 * A fixed overlay segment: handle, name, address, alternative and emulated addresses, and a 32-bit
 * size.
 */
using System;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IFixedOverlaySegment
    {
        UInt32  Handle { get; }
        String  Name { get; }
        UInt64  Address { get; }
        UInt64  AlternativeAddress { get; }
        UInt32  Size { get; }
        UInt64  EmulatedAddress { get; }
    }
}
