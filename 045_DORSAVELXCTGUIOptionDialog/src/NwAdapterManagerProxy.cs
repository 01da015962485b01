/*
 * Creates the network adapter manager service on first access, caches it in a static field and
 * returns the same instance afterwards.
 */
using System;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.GUI.OptionDialog
{
    class NwAdapterManagerProxy
    {
        /// <summary>
        /// The proxy class to the SAF service which willz provides the Network Adapter Manager.
        /// </summary>        
        private static INetworkAdapterManager m_sNwAdapterMgr = null;
        
        internal static INetworkAdapterManager nwAdapterMgr
        {
            get
            {
                if (m_sNwAdapterMgr == null)
                {
                    try
                    {
                        // If creation throws, the exception is logged and the field stays null.
                        m_sNwAdapterMgr = SAFWrapperProvider.New<INetworkAdapterManager>("XCT.HAC.NetworkAdapterManager");
                    }
                    catch (Exception ex)
                    {
                        ServiceProxy.Logging.AddEntry(ex);                        
                    }
                }
                // Returns null after a failed creation, and the next access tries to create the
                // service again.
                return m_sNwAdapterMgr;
            }
        }
    }
}
