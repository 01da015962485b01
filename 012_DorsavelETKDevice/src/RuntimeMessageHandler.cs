using System;
using System.Resources;
using System.Reflection;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// handles the runtime-messages, that may occur in the scope of the etk-device base. 
    /// the messages are translated to the current language.
    /// </summary>
    public static class RuntimeMessageHandler
    {

        public const String RESOURCE_ROOT_NAME = "Dorsavel.ETKDevice.XETKStringTable";
        
        /// <summary>
        /// The resources are looked up in the calling assembly, not in this one, so each caller
        /// needs its own embedded string table. Unknown ids return null.
        /// </summary>
        public static string GetResourceString(string resourceID)
        {
            ResourceManager localResourceManager = new ResourceManager(RESOURCE_ROOT_NAME, Assembly.GetCallingAssembly());
            return localResourceManager.GetString(resourceID);
        }


    }
}
