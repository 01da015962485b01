namespace DORSAVEL.XCT.BLC.Project
{
    using System.Collections.Generic;

    using FunctionLibrary;

    /// <summary>
    /// Notification arguments that name the kind of trigger change and list the timer and trace
    /// triggers it concerns.
    /// </summary>
    public interface ITriggersEventArgs : INotificationEventArgs
    {
        ETriggerNotification TriggerNotification { get; }

        IList<ITimerTrigger> TimerTrigger { get; }

        IList<ITraceTrigger> TraceTrigger { get; }
    }
}
