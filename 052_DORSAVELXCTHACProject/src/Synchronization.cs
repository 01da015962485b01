using System;
using System.Threading;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// The hardware lock shared by the status thread, the device search and the UI.
    /// </summary>
    public class Synchronization : ISynchronization
    {
        private readonly object _syncRoot = new object();

        public object SyncRoot
        {
            get { return _syncRoot; }
        }

        public void AddLock()
        {
            Monitor.Enter(_syncRoot);
        }

        public void ReleaseLock()
        {
            Monitor.Exit(_syncRoot);
        }

        /// <summary>
        /// The UI never waits for the hardware: the action is skipped while another thread holds the lock.
        /// </summary>
        public bool TryPerformUiThreadAction(Action action)
        {
            return Perform(action, false);
        }

        public bool TryPerformWorkerThreadAction(Action action, bool waitForLock)
        {
            return Perform(action, waitForLock);
        }

        private bool Perform(Action action, bool waitForLock)
        {
            if (waitForLock)
            {
                Monitor.Enter(_syncRoot);
            }
            else if (!Monitor.TryEnter(_syncRoot))
            {
                return false;
            }

            try
            {
                action();
                return true;
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
        }
    }
}
