/*
 * Lower and upper handle ranges with their sizes, all 64-bit and read-only.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IHandleGroup {
        UInt64 LowerHandleRange     { get; }
        UInt64 UpperHandleRange     { get; }
        UInt64 LowerHandleSize      { get; }
        UInt64 UpperHandleSize      { get; }
    }
}
