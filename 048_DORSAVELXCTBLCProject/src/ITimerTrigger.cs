/*
 * A trigger with a settable time and timer id, read-only MinRate and MaxRate bounds, and a method
 * that takes a timer configuration record.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using DORSAVEL.XCT.BLC.Model;

    public interface ITimerTrigger : ITrigger
    {
        ulong Time { get; set; }

        ulong MinRate { get; }

        ulong MaxRate { get; }
        ulong TimerId { get; set; }

        void ExtractTimerSpecificData(TP_BLOBTIMER_CFGTIMER ohiTP_BLOBTIMER_CFGTIMER);
    }
}
