/*
 * The same ranges and sizes as IHandleGroup plus an active handle size, without inheriting from
 * IHandleGroup.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IHandleGroupV2 {
        UInt64 LowerHandleRange     { get; }
        UInt64 UpperHandleRange     { get; }
        UInt64 LowerHandleSize      { get; }
        UInt64 UpperHandleSize      { get; }
        UInt64 ActiveHandleSize     { get; }
    }
}
