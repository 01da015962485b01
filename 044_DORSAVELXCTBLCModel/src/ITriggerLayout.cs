/*
 * Trigger layout: availability, base address, and the timer, hardware, stim event and trace
 * triggers, plus whether timer and hardware triggers may be mixed.
 */
using System;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface ITriggerLayout
    {
        Boolean             IsAvailable     { get; }
        IBaseAddress        BaseAddress     { get; }
        ITimerTrigger       TimerTrigger    { get; }
        IHardwareTrigger    HardwareTrigger { get; }
        IStimEvent          StimEvent       { get; }
        ITraceTrigger       TraceTrigger    { get; }
        Boolean             TimerHardwareMixSupported  { get; }
    }
}
