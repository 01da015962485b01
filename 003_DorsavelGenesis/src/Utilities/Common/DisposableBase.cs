/*
 * Base class that runs a subclass's dispose steps at most once, whether started by Dispose or by
 * the finalizer, using interlocked flags so concurrent calls cannot both run them.
 */
namespace Utilities.Common
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;

    public abstract class DisposableBase : IDisposable
    {
        private long _isDisposed;

        /// <summary>
        /// Set while disposal runs, so IsDisposingOrDisposed also reports an object mid-teardown.
        /// </summary>
        private long _isDisposing;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed => Interlocked.Read(ref _isDisposed) == 1;

        protected bool IsDisposingOrDisposed => IsDisposed || Interlocked.Read(ref _isDisposing) == 1;

        ~DisposableBase()
        {
            Dispose(false);
        }

        protected virtual void DisposeManagedObjects()
        {
        }

        protected virtual void DisposeUnmanagedObjects()
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Implemented as required")]
        private void Dispose(bool disposing)
        {
            // CompareExchange sets the flag only if it was 0, so a second caller arriving during
            // disposal returns at once.
            if (Interlocked.Read(ref _isDisposed) == 1 || Interlocked.CompareExchange(ref _isDisposing, 1, 0) == 1)
            {
                return;
            }
            try
            {
                // The finalizer passes false, so managed objects are released only on an explicit
                // Dispose.
                if (disposing)
                {
                    DisposeManagedObjects();
                }

                DisposeUnmanagedObjects();
            }
            finally
            {
                // Marked disposed even if an override throws.
                Interlocked.Exchange(ref _isDisposed, 1);
                Interlocked.Exchange(ref _isDisposing, 0);
            }
        }

        protected void ThrowOnDisposed()
        {
            if (Interlocked.Read(ref _isDisposed) == 1)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }
}
