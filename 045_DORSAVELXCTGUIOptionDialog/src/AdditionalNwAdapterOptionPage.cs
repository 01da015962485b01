/*
 * Shows one checkable row for each IP address of every network adapter reported by the adapter
 * manager, and writes the user's choices back to that manager. InitializeCustom refreshes the
 * adapters under the hardware synchronization lock and builds the rows. Rows whose IPM_EnableList
 * flag is set are shown checked and gray; other rows are checked when their index appears in the
 * adapter's selectedByUserList. The ItemCheck handler keeps those gray rows checked. Apply
 * refreshes the adapters again, clears each selectedByUserList and refills it from the checked
 * rows, matching every row back to an adapter by its name and IP-address text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Solrolin.Framework.Core.Help;

namespace DORSAVEL.XCT.GUI.OptionDialog
{
    public partial class AdditionalNwAdapterOptionPage : UserControl, ISfOptionDialogContent, IHelpContentModal
    {
        #region Private members

        /// <summary>
        /// Holds whatever the option dialog assigns through Context and returns it unchanged.
        /// </summary>
        private object m_context;
        /// <summary>
        /// Becomes true only when InitializeCustom finishes without an exception, so IsDirty stays
        /// false for a page whose setup threw.
        /// </summary>
        private bool m_dirtyFlag;

        // Online Help ID
        private const string OnlineHelpId = "Options";

        #endregion

        #region Constructor

        public AdditionalNwAdapterOptionPage()
        {
            InitializeComponent();
            InitializeCustom();

            // Online help
            FunctionLibrary.OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);
        }


        protected void InitializeCustom()
        {
            // Any exception while loading is logged and swallowed. Rows added before the failure
            // stay in the list, and m_dirtyFlag stays false.
            try
            {
                this.m_pAddNwAdapter.Text = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.SearchForHW.AvailableNwAdapters");
                this.m_pHdrActiveNwAdapter.Text = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.SearchForHW.AdditionalNwAdapters.ActiveNwAdapter");
                this.m_pHdrNwAdapterName.Text = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.SearchForHW.AdditionalNwAdapters.NwAdapterName");
                this.m_pHdrIPaddress.Text = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.SearchForHW.AdditionalNwAdapters.NwAdapterIPadd");
                this.m_pHdrSubnetMask.Text = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.SearchForHW.AdditionalNwAdapters.NwAdapterSubMask");
                this.m_pHdrDHCPEnable.Text = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.SearchForHW.AdditionalNwAdapters.NwAdapterDHCP");
                this.m_pHdrAlternativeIPConfig.Text = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.SearchForHW.AdditionalNwAdapters.NwAdapterAltIPConfig");

                // The refresh runs while holding the hardware synchronization object, so it cannot
                // overlap other code that locks the same object.
                lock (HardwareProxy.Hardware.Synchronization)
                {
                    NwAdapterManagerProxy.nwAdapterMgr.UpdateNwAdapters();
                }

                // ipAddList, subnetList and IPM_EnableList are all read with the same ipIndx, so
                // subnetList and IPM_EnableList must be at least as long as ipAddList.
                List<INetworkAdapter> nwAdapterList = NwAdapterManagerProxy.nwAdapterMgr.NetworkAdapters;
                for (int index = 0; index < nwAdapterList.Count; index++)
                {
                    for (int ipIndx = 0; ipIndx < nwAdapterList[index].ipAddList.Count; ipIndx++)
                    {
                        // Column 0 is left empty because its checkbox is the Active column. The
                        // adapter name, IP, subnet, DHCP and alternative-IP texts follow as
                        // sub-items 1 to 5.
                        ListViewItem itm = new ListViewItem(string.Empty, 0);
                        itm.Checked = false;
                        if (nwAdapterList[index].IPM_EnableList[ipIndx])
                        {
                            itm.Checked = true;
                            itm.ForeColor = Color.Gray;
                        }
                        else if (nwAdapterList[index].selectedByUserList != null)
                        {
                            // selectedByUserList holds uint indexes, cast to int for the
                            // comparison. For example, a list of {0, 2} checks the rows for ipIndx
                            // 0 and 2 and leaves ipIndx 1 unchecked.
                            itm.Checked = nwAdapterList[index].selectedByUserList.FindIndex(ind1 => (int)ind1 == ipIndx) != -1;
                        }

                        string strEnableLang = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.SearchForHW.AvailableNwAdapters.Enable");
                        string strDisableLang = ServiceProxy.ResourceService.LoadString("Text.XCT.Options.Category.SearchForHW.AvailableNwAdapters.Disable");

                        // Apply and the ItemCheck handler read SubItems[1] as the name, [2] as the
                        // IP and [3] as the subnet, so this order must not change.
                        itm.SubItems.Add(nwAdapterList[index].name);
                        itm.SubItems.Add(nwAdapterList[index].ipAddList[ipIndx]);
                        itm.SubItems.Add(nwAdapterList[index].subnetList[ipIndx]);
                        // DHCP and alternative-IP are flags of the whole adapter, so every row of
                        // one adapter shows the same two texts.
                        itm.SubItems.Add(nwAdapterList[index].bEnableDHCP ? strEnableLang : strDisableLang);
                        itm.SubItems.Add(nwAdapterList[index].bEnableAltIP ? strEnableLang : strDisableLang);

                        this.m_pNwAdapterListView.Items.Add(itm);
                    }
                }

                m_dirtyFlag = true;
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        #endregion

        #region ISfOptionDialogContent Members

        /// <summary>
        /// Returns the localized category and page names joined by a dot, giving this page's place
        /// in the dialog tree.
        /// </summary>
        public string Path
        {
            get
            {
                string fmt = "Text.XCT.Options.Category.{0}";
                return ServiceProxy.ResourceService.LoadString(string.Format(fmt, "SearchForHW")) + "." + ServiceProxy.ResourceService.LoadString(string.Format(fmt, "SearchForHW.AvailableNwAdapters"));
            }
        }

        public Control Interior
        {
            get { return this; }
        }

        public bool IsDirty
        {
            get { return m_dirtyFlag; }
        }

        /// <summary>
        /// Unlike InitializeCustom, Apply has no try block, so exceptions reach the caller.
        /// </summary>
        public void Apply()
        {
            lock (HardwareProxy.Hardware.Synchronization)
            {
                NwAdapterManagerProxy.nwAdapterMgr.UpdateNwAdapters();
            }

            List<INetworkAdapter> nwAdapterList = NwAdapterManagerProxy.nwAdapterMgr.NetworkAdapters;
            int cnt = nwAdapterList.Count;
            for (int index = 0; index < cnt; index++)
            {
                // Every list is emptied first, so a row the user unchecked is dropped from the
                // stored selection.
                nwAdapterList[index].selectedByUserList.Clear();
            }

            ListView.CheckedListViewItemCollection lstViewItem = this.m_pNwAdapterListView.CheckedItems;
            int checkedCount = lstViewItem.Count;
            for (int checkedItemIndex = 0; checkedItemIndex < checkedCount; checkedItemIndex++)
            {
                // Find returns the first adapter with that name, so adapters sharing a name all
                // resolve to the first one.
                INetworkAdapter nwAdapter = nwAdapterList.Find(x => x.name == lstViewItem[checkedItemIndex].SubItems[1].Text);

                if (nwAdapter != null)
                {
                    // Only the IP text is matched here, while the ItemCheck handler also compares
                    // the subnet.
                    int ipIndex = nwAdapter.ipAddList.FindIndex(x => x == lstViewItem[checkedItemIndex].SubItems[2].Text);
                    if (ipIndex != -1)
                    {
                        // IPM-enabled addresses are shown checked but are never stored as user
                        // selections.
                        if (!nwAdapter.IPM_EnableList[ipIndex])
                        {
                            nwAdapter.selectedByUserList.Add((uint)ipIndex);
                        }
                    }
                }
            }
        }

        #endregion

        #region ISfContent Members

        public object Context
        {
            get { return m_context; }
            set { m_context = value; }
        }

        public string HelpContentID { get; set; }

        object IHelpContent.Interior
        {
            get { return this; }
        }

        #endregion

        /// <summary>
        /// ItemCheck fires before the check state changes. Setting NewValue to Checked cancels any
        /// attempt to uncheck an IPM-enabled row.
        /// </summary>
        private void m_pNwAdapterListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ListViewItem item = this.m_pNwAdapterListView.Items[e.Index];
            INetworkAdapter nwAdapter = NwAdapterManagerProxy.nwAdapterMgr.NetworkAdapters.Find(obj => obj.name == item.SubItems[1].Text);
            if (nwAdapter != null)
            {
                int ipIndex = nwAdapter.ipAddList.FindIndex(ipAddStr => ipAddStr == item.SubItems[2].Text);
                if (ipIndex != -1)
                {
                    // If the row's subnet differs from the adapter's subnet at that index, the row
                    // is treated as unmatched and may be toggled freely.
                    if (nwAdapter.subnetList[ipIndex] != item.SubItems[3].Text)
                    {
                        ipIndex = -1;
                    }

                    if (ipIndex != -1)
                    {
                        if (nwAdapter.IPM_EnableList[ipIndex])
                        {
                            e.NewValue = CheckState.Checked;
                        }
                    }
                }
            }
        }
    }
}
