/*
 * Declares the ole32 CoGetCurrentProcess import so managed code can call it.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorsavel.Base.Shared
{
    internal static class NativeMethods
    {
        [DllImport("ole32.dll")]
        internal static extern UInt32 CoGetCurrentProcess();
    }
}
