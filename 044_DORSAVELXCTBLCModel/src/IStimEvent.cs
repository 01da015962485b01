/*
 * Read-only stim event availability and maximum line count.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IStimEvent
    {
        Boolean IsAvailable { get; }
        UInt32 MaxLines { get; }
    }
}
