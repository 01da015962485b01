/*
 * Clears a static check flag while the first undisposed instance lives; instances made meanwhile
 * do nothing, and disposing the first sets it back.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DORSAVEL.XCT.BLC.Project
{
    public class PlausibilityCheckSuppressor : IDisposable
    {
        private static Boolean locked = false;
        private static Boolean plausiCheckEnabled = true;
        /// <summary>
        /// Set only by the instance that took the lock, so disposing a nested instance leaves the
        /// shared state untouched.
        /// </summary>
        private Boolean lockCreated = false;

        public PlausibilityCheckSuppressor()
        {
            if (!locked)
            {
                lockCreated = true;
                locked = true;
                plausiCheckEnabled = false;
            }
        }

        public static Boolean PlausiCheckEnabled
        {
            get { return plausiCheckEnabled; }
        }

        public void Dispose()
        {
            if (lockCreated)
            {
                locked = false;
                plausiCheckEnabled = true;
            }
        }
    }
}
