/*
 * Holds one lazily created network adapter manager for the process.
 */
using System;
using DORSAVEL.XCT;
using DORSAVEL.XCT.HAC.Project;
using Solrolin.Framework.Core;

namespace DORSAVEL.XCT
{
    internal class NwAdapterManagerProxy
    {
        internal static INetworkAdapterManager nwAdapterMgr
        {
            get
            {
                // If creation throws, the error is logged and null is returned, and the next
                // access tries again.
                if (m_sNwAdapterMgr == null)
                {
                    try
                    {
                        m_sNwAdapterMgr = SAF.New<INetworkAdapterManager>("XCT.HAC.NetworkAdapterManager");
                    }
                    catch (Exception ex)
                    {
                        ServiceProxy.Logging.AddEntry(ex);
                    }
                }

                return m_sNwAdapterMgr;
            }
        }

        private static INetworkAdapterManager m_sNwAdapterMgr = null;
    }
}
