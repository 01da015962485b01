/*
 * Lists this machine's network adapters that have IPv4 addresses, and keeps which addresses the
 * user selected, stored per adapter as indices into its address list. The list is built on first
 * access to NetworkAdapters and rebuilt by UpdateNwAdapters. Before a rebuild, the selection is
 * captured as adapter-name/address pairs and then mapped back to indices in the new lists. A
 * selected address therefore stays selected when its position changes and is dropped when it is
 * gone. Serialize writes these pairs to an XML file; Deserialize reads them and replaces the
 * current selection through the same mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Xml;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// A network adapter of this machine with its IPv4 addresses.
    /// </summary>
    public class NetworkAdapter : INetworkAdapter
    {
        /// <summary>
        /// The lists start empty. Entry i of ipAddList, subnetList and IPM_EnableList describes the
        /// same address, and selectedByUserList holds indices into them.
        /// </summary>
        public NetworkAdapter(string name)
        {
            this.name = name;
            ipAddList = new List<string>();
            subnetList = new List<string>();
            IPM_EnableList = new List<bool>();
            selectedByUserList = new List<uint>();
        }

        public string name { get; private set; }
        public List<string> ipAddList { get; private set; }
        public List<string> subnetList { get; private set; }
        public List<bool> IPM_EnableList { get; private set; }
        public List<uint> selectedByUserList { get; private set; }
        public bool bEnableDHCP { get; set; }
        public bool bEnableAltIP { get; set; }
    }

    /// <summary>
    /// The network adapters of this machine (SAF node XCT.HAC.NetworkAdapterManager) and the addresses the
    /// user selected for the device search, kept across updates by adapter name and address and stored in
    /// the user's settings file.
    /// </summary>
    public class NetworkAdapterManager : INetworkAdapterManager
    {
        private List<INetworkAdapter> _adapters;

        public List<INetworkAdapter> NetworkAdapters
        {
            get
            {
                // The first read builds the list; later reads return the same list until
                // UpdateNwAdapters replaces it.
                if (_adapters == null)
                {
                    UpdateNwAdapters();
                }
                return _adapters;
            }
        }

        /// <summary>
        /// Reads the adapters of this machine again; each keeps the addresses selected before.
        /// </summary>
        public void UpdateNwAdapters()
        {
            // The selection is captured before _adapters is replaced, because GetSelection turns
            // the old indices into addresses.
            var selection = GetSelection();
            var adapters = new List<INetworkAdapter>();

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Adapters that are not up are skipped, but loopback adapters are kept whatever
                // their status.
                if (nic.OperationalStatus != OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    continue;
                }

                IPInterfaceProperties properties = nic.GetIPProperties();
                var adapter = new NetworkAdapter(nic.Name);
                foreach (UnicastIPAddressInformation address in properties.UnicastAddresses)
                {
                    // Only IPv4 addresses are listed; IPv6 addresses are skipped.
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        adapter.ipAddList.Add(address.Address.ToString());
                        adapter.subnetList.Add(address.IPv4Mask != null ? address.IPv4Mask.ToString() : "255.255.255.255");
                        adapter.IPM_EnableList.Add(false);
                    }
                }
                // An adapter with no IPv4 address is left out entirely.
                if (adapter.ipAddList.Count == 0)
                {
                    continue;
                }

                // If reading the IPv4 properties throws, DHCP is reported as off and the adapter
                // is still added.
                try
                {
                    adapter.bEnableDHCP = properties.GetIPv4Properties().IsDhcpEnabled;
                }
                catch (Exception)
                {
                    adapter.bEnableDHCP = false;
                }
                adapters.Add(adapter);
            }

            _adapters = adapters;
            // Must run after _adapters is assigned, since ApplySelection walks that list.
            ApplySelection(selection);
        }

        /// <summary>
        /// Writes the selected addresses of each adapter.
        /// </summary>
        public void Serialize(string filePath)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("NetworkAdapterSettings");
            doc.AppendChild(root);
            // Writes one SelectedAddress element per selected address; an adapter whose selection
            // is [1] writes its name with the address at index 1.
            foreach (var entry in GetSelection())
            {
                XmlElement element = doc.CreateElement("SelectedAddress");
                element.SetAttribute("adapter", entry.Key);
                element.SetAttribute("ipAddress", entry.Value);
                root.AppendChild(element);
            }
            doc.Save(filePath);
        }

        /// <summary>
        /// Reads the selected addresses; addresses this machine no longer has are dropped. A missing file
        /// selects nothing.
        /// </summary>
        public void Deserialize(string filePath)
        {
            // Without the file, the current selection stays as it is.
            if (!System.IO.File.Exists(filePath))
            {
                return;
            }

            var doc = new XmlDocument();
            doc.Load(filePath);
            var selection = new List<KeyValuePair<string, string>>();
            foreach (XmlElement element in doc.SelectNodes("/NetworkAdapterSettings/SelectedAddress"))
            {
                selection.Add(new KeyValuePair<string, string>(element.GetAttribute("adapter"), element.GetAttribute("ipAddress")));
            }

            // Reading NetworkAdapters builds the list if needed, so ApplySelection never sees
            // null. Old selections are cleared so the file replaces them instead of merging with
            // them.
            foreach (INetworkAdapter adapter in NetworkAdapters)
            {
                adapter.selectedByUserList.Clear();
            }
            ApplySelection(selection);
        }

        /// <summary>
        /// Returns an empty list before the adapters have been read.
        /// </summary>
        private List<KeyValuePair<string, string>> GetSelection()
        {
            var selection = new List<KeyValuePair<string, string>>();
            if (_adapters != null)
            {
                foreach (INetworkAdapter adapter in _adapters)
                {
                    foreach (uint index in adapter.selectedByUserList)
                    {
                        selection.Add(new KeyValuePair<string, string>(adapter.name, adapter.ipAddList[(int)index]));
                    }
                }
            }
            return selection;
        }

        /// <summary>
        /// Pairs naming an adapter that is not present are ignored. An address not in the adapter's
        /// list gives IndexOf -1 and is dropped. A repeated pair is added only once, and a
        /// duplicated address maps to its first index.
        /// </summary>
        private void ApplySelection(List<KeyValuePair<string, string>> selection)
        {
            foreach (INetworkAdapter adapter in _adapters)
            {
                foreach (var entry in selection.Where(s => s.Key == adapter.name))
                {
                    int index = adapter.ipAddList.IndexOf(entry.Value);
                    if (index >= 0 && !adapter.selectedByUserList.Contains((uint)index))
                    {
                        adapter.selectedByUserList.Add((uint)index);
                    }
                }
            }
        }
    }
}
