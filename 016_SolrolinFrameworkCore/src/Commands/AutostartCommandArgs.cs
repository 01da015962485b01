namespace Solrolin.Framework.Core.Commands
{
    /// <summary>Arguments when an autostart command is executed.</summary>
    /// <seealso cref="T:Solrolin.Framework.Core.Commands.IAutostartCommand" />
    public class AutostartCommandArgs
    {
        private bool m_cancelled;

      /// <summary>
      /// Arguments start uncancelled; only Cancel sets the flag, and nothing resets it.
      /// </summary>
      internal AutostartCommandArgs() => m_cancelled = false;

      /// <summary>Cancels the task.</summary>
      public void Cancel() => m_cancelled = true;

      /// <summary>Checks if the task has been cancelled.</summary>
      /// <returns><i>True</i> if the task was cancelled. Otherwise <i>False</i>.</returns>
      public bool IsCancelled() => m_cancelled;
    }
}
