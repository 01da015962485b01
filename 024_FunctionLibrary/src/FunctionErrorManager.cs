/*
 * Builds, but does not throw, a FunctionException whose message is the loaded resource text,
 * falling back to the resource id itself when the lookup yields null or empty.
 */
using System;

namespace FunctionLibrary
{
    public static class FunctionErrorManager
    {
        public static Exception CreateFunctionError(string resourceId, params object[] args)
        {
            string message = ResourceInfoProvider.LoadString(resourceId, args);

            if (!String.IsNullOrEmpty(message))
            {
                return new FunctionException(message);
            }

            return new FunctionException(resourceId);
        }
    }
}
