using System.Collections.Generic;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// A network adapter of this machine; the lists are indexed by the adapter's IPv4 address.
    /// </summary>
    public interface INetworkAdapter
    {
        string name { get; }
        List<string> ipAddList { get; }
        List<string> subnetList { get; }
        /// <summary>Addresses the IP manager service handles.</summary>
        List<bool> IPM_EnableList { get; }
        /// <summary>Positions in ipAddList the user selected for the device search.</summary>
        List<uint> selectedByUserList { get; }
        bool bEnableDHCP { get; }
        bool bEnableAltIP { get; }
    }

    /// <summary>
    /// The network adapters of this machine and the user's selection (SAF node XCT.HAC.NetworkAdapterManager).
    /// </summary>
    public interface INetworkAdapterManager
    {
        List<INetworkAdapter> NetworkAdapters { get; }

        void UpdateNwAdapters();
        void Serialize(string filePath);
        void Deserialize(string filePath);
    }
}
