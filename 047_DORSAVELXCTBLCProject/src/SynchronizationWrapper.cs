/*
 * Holds a lock on an ISynchronization for the wrapper's lifetime: the constructor calls AddLock
 * and Dispose calls ReleaseLock, so a using block pairs the two calls.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
    public class SynchronizationWrapper : IDisposable
    {
        private bool _disposedValue;
        private HAC.Project.ISynchronization _synchronization;

        public SynchronizationWrapper(HAC.Project.ISynchronization synchronization)
        {
            _synchronization = synchronization;
            _synchronization.AddLock();
        }
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls release the lock only once.
            if (!_disposedValue)
            {
                // Only the public Dispose path, which passes true, releases the lock.
                if (disposing)
                {
                    _synchronization.ReleaseLock();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
