/*
 * Runs the given action only if no earlier instance is still undisposed; disposing any instance,
 * even one that skipped, reopens the gate.
 */
using System;

namespace FunctionLibrary
{
    public class ReentrancyBlocker : IDisposable
    {
        private static bool _used = false;

        public ReentrancyBlocker(Action action)
        {
            if (!_used)
            {
                _used = true;
                action();
            }
        }

        void IDisposable.Dispose()
        {
            _used = false;
        }
    }
}
