/*
 * Keeps a process-wide registry that maps instance IDs to GETK system initializers, so GETK device
 * initializers can find their system by ID.
 */
using System;
using System.Collections.Generic;

namespace Dorsavel.ETKDevice
{
    public static class GETKSystemCollection
    {

        /// <summary>
        /// Static state shared by all callers for the lifetime of the process; entries are never
        /// removed.
        /// </summary>
        private static Dictionary<String, GETKSystemInitializer> _systemInitializerMap = new Dictionary<string, GETKSystemInitializer>();

        /// <summary>
        /// The first registration for an ID wins; a later call with the same ID returns false and
        /// leaves the stored initializer in place. A null ID throws ArgumentNullException from the
        /// dictionary.
        /// </summary>
        public static bool RegisterSystemInitializer(GETKSystemInitializer initializer, string instanceID)
        {
            if (!_systemInitializerMap.ContainsKey(instanceID))
            {
                _systemInitializerMap.Add(instanceID, initializer);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for an unregistered ID instead of throwing, so callers must check the
        /// result.
        /// </summary>
        public static GETKSystemInitializer GetSystemInitializer(string instanceID)
        {
            if (!_systemInitializerMap.ContainsKey(instanceID))
            {
                return null;
            }

            return _systemInitializerMap[instanceID];
        }
    }
}
