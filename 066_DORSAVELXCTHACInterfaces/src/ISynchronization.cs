using System;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// Serializes the hardware access of the worker (status polling, search) and the UI thread.
    /// </summary>
    public interface ISynchronization
    {
        object SyncRoot { get; }

        /// <summary>Takes the hardware lock for the calling thread until ReleaseLock.</summary>
        void AddLock();
        void ReleaseLock();

        /// <summary>Runs the action under the hardware lock unless a worker holds it; false when skipped.</summary>
        bool TryPerformUiThreadAction(Action action);
        /// <summary>Runs the action under the hardware lock; waits for it when waitForLock, else skips when busy.</summary>
        bool TryPerformWorkerThreadAction(Action action, bool waitForLock);
    }
}
