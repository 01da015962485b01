using System;

namespace Dorsavel.ETKA2LHandler
{
    /// <summary>
    ///     exception handling class to collect all used exceptions in modul
    /// </summary>
    public static class ErrorManager
    {
        /// <summary>
        ///     create Exception of Type A2LException
        /// </summary>
        /// <param name="resourceId">message id resource string</param>
        /// <param name="args">optional parameters</param>
        /// <returns>exception</returns>
        public static Exception CreateA2LError(string resourceId, params object[] args)
        {
            // Falls back to the resource id as the message when no string can be loaded, so the
            // exception never has an empty message.
            string msg = ResourceManager.LoadString(resourceId, args);
            if (!string.IsNullOrEmpty(msg))
                return new A2LException(msg);
            else
                return new A2LException(resourceId);
        }
    }
}
