/*
 * Runs an action on a separate thread and blocks the caller, printing a progress dot for each 500
 * ms the action is still running and a line break at the end.
 */
using System;
using System.Windows.Forms;

namespace DORSAVEL.XCT
{
    public class LongRunningAction
    {
        public const int JoinInterval = 500;

        public static LongRunningActionResult Run(System.Action action, int timeout = 0)
        {
            LongRunningActionResult actionResult = LongRunningActionResult.Terminated;
            int num = 0;
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(action.Invoke));
            thread.Start();
            while (!thread.Join(LongRunningAction.JoinInterval))
            {
                ConsoleLogging.WriteProcessDot();
                num += LongRunningAction.JoinInterval;
                // With timeout 1200 the joins fail at 500 and 1000, then at 1500 the thread is
                // aborted and Timeout is returned. A timeout of 0 or less waits indefinitely.
                if (timeout > 0 && num >= timeout)
                {
                    thread.Abort();
                    thread.Join();
                    actionResult = LongRunningActionResult.Timeout;
                }
            }

            ConsoleLogging.WriteLine();
            return actionResult;
        }
    }
}
