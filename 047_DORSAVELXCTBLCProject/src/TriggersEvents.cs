using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
  /// <summary>
  /// Provides arguments for the event notify triggers updated.
  /// </summary>
  internal class TriggersEvents : ITriggersEventArgs
  {
    #region fields.

    /// <summary>
    /// The kind of notification.
    /// </summary>
    private readonly ETriggerNotification m_triggerNotification;

    private readonly IList<ITimerTrigger> m_timerTriggers;

    private readonly IList<ITraceTrigger> m_traceTriggers;

    #endregion fields.

    /// <summary>
    /// Initializes a new instance of the <see cref="TriggersEvents"/> class.
    /// </summary>
    /// <param name="triggerNotification">An enum constant of type <see cref="ETriggerNotification"/> specifying which kind of notification has been sent (deletion, change).</param>
    /// <param name="timerTriggers">The timer triggers.</param>
    public TriggersEvents(ETriggerNotification triggerNotification,IList<ITimerTrigger> timerTriggers)
    {
      m_timerTriggers = timerTriggers;
      m_triggerNotification = triggerNotification;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TriggersEvents"/> class.
    /// </summary>
    /// <param name="triggerNotification">An enum constant of type <see cref="ETriggerNotification"/> specifying which kind of notification has been sent (deletion, change).</param>
    /// <param name="traceTriggers">The trace triggers.</param>
    public TriggersEvents(ETriggerNotification triggerNotification, IList<ITraceTrigger> traceTriggers)
    {
      this.m_traceTriggers = traceTriggers;
      m_triggerNotification = triggerNotification;
    }

      /// <summary>
      /// Implements <see cref="ITriggersEventArgs.TimerTrigger"/>.
      /// </summary>
      IList<ITimerTrigger> ITriggersEventArgs.TimerTrigger
      {
          get { return m_timerTriggers; }
      }

      /// <summary>
      /// Implements <see cref="ITriggersEventArgs.TraceTrigger"/>.
      /// </summary>
      IList<ITraceTrigger> ITriggersEventArgs.TraceTrigger
    {
        get { return m_traceTriggers; }
    }

      /// <summary>
      /// Implements <see cref="ITriggersEventArgs.TriggerNotification"/>.
      /// </summary>
      ETriggerNotification ITriggersEventArgs.TriggerNotification
    {
      get { return m_triggerNotification; }
    }
  }
}
