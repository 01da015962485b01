/*
 * Brackets a modification on the given controller: constructing the object calls BeginModification
 * and disposing it calls EndModification, so a using block marks where the modification starts and
 * ends.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
    public class LongModification : IDisposable
    {
        #region Private Fields

        private bool disposedValue;
        private readonly IModificationController _modificationController;

        #endregion

        #region Constructor

        public LongModification(IModificationController modificationController)
        {
            _modificationController = modificationController;
            _modificationController.BeginModification();
        }

        #endregion

        #region Protected Methods

        protected virtual void Dispose(bool disposing)
        {
            // This flag makes repeated Dispose calls end the modification only once.
            if (!disposedValue)
            {
                // EndModification is called only on explicit disposal, not when disposing is
                // false.
                if (disposing)
                {
                    _modificationController.EndModification();
                }

                disposedValue = true;
            }
        }

        #endregion

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
