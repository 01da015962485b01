/*
 * Shows the workspace's hardware devices in a list and, for the one selected row, fills three
 * detail lists with hardware information, status entries and monitoring variables. UpdateDevices
 * matches the device list against the workspace by object reference, then calls UpdateStatus and
 * HandleEvents. Workspace change events and selection changes lead back into these same methods.
 * UpdateStatus turns raw key/value pairs into display text through ConvertInfo and ConvertStatus,
 * which look up names, value mappings and radix conversions in the device's model data. The device
 * on show is kept in the Tag of the detail lists and, for monitoring, in m_pXetkMonitoringAccess.
 * The monitoring right-click menu and its item handlers read that device together with the shared
 * m_pXetkMonitoringItemList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.GUI.HardwareList;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.HAC.Project;
using DORSAVEL.XCT.GUI.MainWindow;
using DORSAVEL.XCT.GUI.Project;
using Control = System.Windows.Forms.Control;
using A2LExportConstants = DORSAVEL.XCT.GUI.Project.A2LExportConstants;

namespace DORSAVEL.XCT.GUI.HardwareList
{
    /// <summary>
    /// Pad that lists the hardware devices and shows their information, status and monitoring values.
    /// </summary>
    public class HardwareListControl : System.Windows.Forms.UserControl, IPad
    {
        #region Attributes

        /// <summary>
        /// Compared by reference in UpdateDevice: only the row held here gets its check mark
        /// restored once its device becomes ready to select again. Nothing in this class assigns
        /// it, so it stays null unless a subclass sets it.
        /// </summary>
        protected ListViewItem m_pLastCheckedItem = null;
        /// <summary>
        /// One comparer per sortable column, built once in the constructor and swapped into the
        /// hardware list view's ListViewItemSorter on a header click; each compares the sub item
        /// text at its own column index.
        /// </summary>
        protected IComparer    m_pTypeSorter;
        protected IComparer    m_pSerialNumberSorter;
        protected IComparer    m_pAliasSorter;
        protected IComparer    m_pStatusSorter;

        /// <summary>
        /// Device whose monitoring variables are listed right now, set by UpdateStatus when
        /// monitoring is supported and cleared to null when it is not; the right-click menu and its
        /// handlers do nothing while it is null.
        /// </summary>
        private IDevice m_pXetkMonitoringAccess = null;
        /// <summary>
        /// Variables picked by the last right-click, filled in OnListViewXetkMonitoringMouseClick
        /// and consumed and emptied by whichever menu item handler runs next, so the click must
        /// come before the handler.
        /// </summary>
        private List<IXetkMonitoringVariable> m_pXetkMonitoringItemList = new List<IXetkMonitoringVariable>();

        /// <summary>
        /// Background colours for conflicting devices, picked by ConflictIndex minus one, so index
        /// 1 gives LightCoral and index 10 gives LightSeaGreen; the array holds ten colours.
        /// </summary>
        protected Color[] m_colorArray = new Color[] { Color.LightCoral, Color.LightBlue, Color.LightSkyBlue,
                                             Color.LightCyan, Color.LightGoldenrodYellow, Color.LightGray,
                                             Color.LightGreen, Color.LightPink, Color.LightSalmon,
                                             Color.LightSeaGreen };

        #endregion 

        #region Constructors

      
        /// <summary>
        /// Each sorter receives the column index whose text it compares: 0 type, 1 alias, 2 serial
        /// number, 3 the fourth column, which holds the IP address and port text.
        /// </summary>
        public HardwareListControl()
        {
            // Column sorters
            m_pTypeSorter         = new Sorter(0);
            m_pAliasSorter        = new Sorter(1);
            m_pSerialNumberSorter = new Sorter(2);
            m_pStatusSorter       = new Sorter(3);

            // This call is required by Windows Forms designer.
            InitializeComponent();
            // Must follow InitializeComponent, because it rewrites the column headers of the list
            // views that InitializeComponent creates and hooks workspace and main window events
            // that call back into the filled-in controls.
            InitializeCustom();

            // Initial update
            UpdateStyle();
            UpdateDevices();

            // Register controls for online help
            OnlineHelpLaunch.RegisterControl(m_pListViewHardware,  "HardwareDeviceList");
            OnlineHelpLaunch.RegisterControl(m_pListViewHWInfo,    "HardwareInformation");
            OnlineHelpLaunch.RegisterControl(m_pListViewStatus,    "HardwareStatusList");
            OnlineHelpLaunch.RegisterControl(m_pListViewXetkMonitoring, "HardwareMonitoringList");
        }

        #endregion

        #region IPad

        /// <summary>
        /// The pad host shows whatever this returns, which here is the control itself.
        /// </summary>
        public object Interior
        {
            get { return this; }
        }

        public object PositionHint
        {
            get { return null; }
        }

        public object TabIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Returns a resource key, not display text, so the host is expected to resolve it through
        /// the resource service.
        /// </summary>
        public string TabText
        {
            get { return "Text.Pad.TabText.HardwareList"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Localises the headers of all four list views and then hooks the control to workspace and
        /// main window events. Each header's designer text forms the end of a resource key, for
        /// example "Type" becomes "Text.HardwareList.Header.Type"; when the lookup yields an empty
        /// string the designer text stays. BeginUpdate and EndUpdate wrap each list so the header
        /// changes repaint once.
        /// </summary>
        protected void InitializeCustom()
        {
            m_pListViewHardware.BeginUpdate();

            // Language dependent texts
            foreach (ColumnHeader pColumn in m_pListViewHardware.Columns)
            {
                // Headers with empty text are skipped, because an empty key suffix would look up
                // the bare prefix.
                if (String.IsNullOrEmpty(pColumn.Text) == false)
                {
                    string strName = ServiceProxy.ResourceService.LoadString("Text.HardwareList.Header." + pColumn.Text);
                    if (!String.IsNullOrEmpty(strName))
                    {
                        pColumn.Text = strName;
                    }
                }
            }

            m_pListViewHardware.EndUpdate();

            m_pListViewHWInfo.BeginUpdate();

            // Language dependent texts
            foreach (ColumnHeader pColumn in m_pListViewHWInfo.Columns)
            {
                if (String.IsNullOrEmpty(pColumn.Text) == false)
                {
                    string strName = ServiceProxy.ResourceService.LoadString("Text.HardwareInfo.Header." + pColumn.Text);
                    if (!String.IsNullOrEmpty(strName))
                    {
                        pColumn.Text = strName;
                    }
                }
            }

            m_pListViewHWInfo.EndUpdate();

            m_pListViewStatus.BeginUpdate();

            // Language dependent texts
            foreach (ColumnHeader pColumn in m_pListViewStatus.Columns)
            {
                if (String.IsNullOrEmpty(pColumn.Text) == false)
                {
                    string strName = ServiceProxy.ResourceService.LoadString("Text.HardwareStatus.Header." + pColumn.Text);
                    if (!String.IsNullOrEmpty(strName))
                    {
                        pColumn.Text = strName;
                    }
                }
            }

            m_pListViewStatus.EndUpdate();

            m_pListViewXetkMonitoring.BeginUpdate();

            // Language dependent texts
            foreach (ColumnHeader pColumn in m_pListViewXetkMonitoring.Columns)
            {
                if (string.IsNullOrEmpty(pColumn.Text) == false)
                {
                    string strName = ServiceProxy.ResourceService.LoadString("Text.HardwareMonVars.Header." + pColumn.Text);
                    if (!string.IsNullOrEmpty(strName))
                    {
                        pColumn.Text = strName;
                    }
                }
            }

            m_pListViewXetkMonitoring.EndUpdate();

            // Initial update 
            UpdateStyle();
            UpdateDevices();

            // The workspace events are hooked only if a workspace exists at this moment; if it is
            // null here, later device changes never refresh the list. Both the single device event
            // and the device list event route to OnChangeDevice, which rebuilds everything through
            // UpdateDevices.
            if (WorkspaceProxy.Workspace != null)
            {
                WorkspaceProxy.Workspace.OnChangeDeviceEventHandler += new DeviceEventHandler(OnChangeDevice);
                WorkspaceProxy.Workspace.OnChangeDeviceListEventHandler += new EventHandler(OnChangeDevice);
            }

            // Hooks the style change event so UpdateStyle runs again whenever the main window
            // switches its visual appearance.
            if (ServiceProxy.MainWindow != null)
            {
                ServiceProxy.MainWindow.OnVisualStyleChanged += new EventHandler(OnVisualStyleChanged);
            }
        }

        /// <summary>
        /// Sets the control's background from the main window's visual style: Office2003 takes the
        /// light dock bar colour, every other style, including unknown ones, takes
        /// SystemColors.Control. With no main window the colour stays as it is, and any exception
        /// is logged instead of thrown.
        /// </summary>
        protected void UpdateStyle()
        {
            try
            {
                IMainWindowEx pMainWindow = ServiceProxy.MainWindow;
                if (pMainWindow != null)
                {
                    switch (pMainWindow.VisualStyle)
                    {
                        case VisualAppearance.Office2000:
                            this.BackColor = SystemColors.Control;
                            break;
                        case VisualAppearance.VS2005:
                            this.BackColor = SystemColors.Control;
                            break;
                        case VisualAppearance.Office2003:
                            this.BackColor = Office2003Colors.DockBarColorLight;
                            break;
                        case VisualAppearance.Office2007White:
                            this.BackColor = SystemColors.Control;
                            break;
                        case VisualAppearance.Office2007Silver:
                            this.BackColor = SystemColors.Control;
                            break;
                        case VisualAppearance.Office2007Black:
                            this.BackColor = SystemColors.Control;
                            break;
                        default:
                            this.BackColor = SystemColors.Control;
                            break;
                    }
                }
            }
            catch (Exception pExc)
            {
                ServiceProxy.Logging.AddEntry(pExc);
            }
        }

        /// <summary>
        /// Brings the hardware list in line with the workspace's device collection: existing rows,
        /// found by comparing the row Tag with the device by reference, are refreshed through
        /// UpdateDevice; devices without a row get a new one; rows whose device has left the
        /// workspace are removed. Errors, such as a null workspace, are logged, and UpdateStatus
        /// and HandleEvents still run afterwards because they sit outside the try block.
        /// </summary>
        public void UpdateDevices()
        {
            try
            {
                IWorkspace pWorkspace = WorkspaceProxy.Workspace;

                // Ensure that all modules are on the list
                foreach (IDevice pDevice in pWorkspace.Devices)
                {
                    // Set once a row for this device is found; when it stays false a new row is
                    // created below.
                    bool bConflicted = false;
                    foreach (ListViewItem pListViewItem in m_pListViewHardware.Items)
                    {
                        if ((IDevice) pListViewItem.Tag == pDevice)
                        {
                            bConflicted = true;
                            UpdateDevice(pDevice, pListViewItem);
                            break;
                        }
                    }

                    if (bConflicted == false)
                    {
                        // The item itself carries column 0; the four added sub items give five
                        // cells in all, matching the Type, Alias, SN, IPAddress and HostName
                        // columns that UpdateDevice writes by index 1 to 4.
                        ListViewItem pListViewItem = new ListViewItem();

                        ListViewItem.ListViewSubItem pListViewSubItem1 = new ListViewItem.ListViewSubItem();
                        pListViewItem.SubItems.Add(pListViewSubItem1);
                        ListViewItem.ListViewSubItem pListViewSubItem2 = new ListViewItem.ListViewSubItem();
                        pListViewItem.SubItems.Add(pListViewSubItem2);
                        ListViewItem.ListViewSubItem pListViewSubItem3 = new ListViewItem.ListViewSubItem();
                        pListViewItem.SubItems.Add(pListViewSubItem3);
                        ListViewItem.ListViewSubItem pListViewSubItem4 = new ListViewItem.ListViewSubItem();
                        pListViewItem.SubItems.Add(pListViewSubItem4);
                        // The new row has no Tag yet, so UpdateDevice takes its first branch and
                        // fills every column and the Tag before the row is added.
                        UpdateDevice(pDevice, pListViewItem);

                        m_pListViewHardware.Items.Add(pListViewItem);

                        // Auto size all columns
                        for (int i = 0; i < 5; ++i)
                        {
                            // A width of -2 is the list view's own autosize request; it is applied
                            // to all five columns each time a row is added so new text is not cut
                            // off.
                            m_pListViewHardware.Columns[i].Width = -2;
                        }
                    }
                }

                // Remove unused modules
                foreach (ListViewItem pListViewItem in m_pListViewHardware.Items)
                {
                    // Contains receives null for a row without an IDevice Tag, so such a row is
                    // removed as well.
                    if (!pWorkspace.Devices.Contains(pListViewItem.Tag as IDevice))
                    {
                        m_pListViewHardware.Items.Remove(pListViewItem);
                    }
                }
            }
            catch (Exception pExc)
            {
                ServiceProxy.Logging.AddEntry(pExc);
            }

            // Update status information
            UpdateStatus();

            // Handle events
            HandleEvents();
        }

        /// <summary>
        /// Writes one device's data into one hardware row and adjusts its check state, selection
        /// and conflict colour. The first branch runs when the row is not yet linked to this
        /// device: it sets the Tag and fills all five columns. The second branch runs for an
        /// already linked row and refreshes only type and alias, which can change while the device
        /// stays the same object.
        /// </summary>
        protected void UpdateDevice(IDevice pDevice, ListViewItem pListViewItem)
        {
            try
            {
                // Update links
                if ((IDevice)pListViewItem.Tag != pDevice)
                {
                    pListViewItem.Tag = pDevice;


                    // The type shown gets the suffix " (FETK)" only when the device is a DM-ETK
                    // with an FETK port ID above zero; a device of type "X" with port 2 shows "X
                    // (FETK)".
                    string sDeviceType = pDevice.Type;

                    if ((pDevice.FEtkPortID > 0) && (pDevice.IsDmEtk))
                    {
                        sDeviceType += " (FETK)";
                    }

                    // Column 1
                    pListViewItem.SubItems[1].Text = pDevice.Alias;

                    // Column 2
                    pListViewItem.SubItems[2].Text = pDevice.SerialNumber;

                    // Column 3
                    System.Net.IPAddress ipAddress = new System.Net.IPAddress(pDevice.IPSettings.Address);
                    System.Net.IPAddress subnetMask = new System.Net.IPAddress(pDevice.IPSettings.SubnetMask);

                    // Column 3 is written by the helper, which also decides whether a port number
                    // is appended and clears the tooltip.
                    SetListItemIPAddress(pDevice, pListViewItem, ipAddress, subnetMask);


                    // Column 4
                    pListViewItem.SubItems[4].Text = pDevice.XetkHostName;

                    // Column 0
                    pListViewItem.Text = sDeviceType;
                }
                else // This point is required when connect via TAPPServerService
                {
                    // SubItems[0] is the item's own text, so this compares the displayed type,
                    // possibly carrying the FETK suffix, with the raw device type and rewrites it
                    // when they differ.
                    if (pListViewItem.SubItems[0].Text != pDevice.Type)
                    {
                        string sDeviceType = pDevice.Type;

                        if ((pDevice.FEtkPortID > 0) && (pDevice.IsDmEtk))
                        {
                            sDeviceType += " (FETK)";
                        }

                        pListViewItem.SubItems[0].Text = sDeviceType;
                    }

                    if (pListViewItem.SubItems[1].Text != pDevice.Alias)
                    {
                        pListViewItem.SubItems[1].Text = pDevice.Alias;
                    }
                }

                // Update selection
                if (pDevice.IsReadyToSelect())
                {
                    // A device that is ready to select gets its check mark back only when its row
                    // is the remembered last checked row; other rows keep their check state.
                    if ((pListViewItem == m_pLastCheckedItem) && (pListViewItem.Checked == false))
                    {
                        pListViewItem.Checked = true;
                    }
                }
                else
                {
                    // A device that is not ready to select loses both check mark and selection, so
                    // it cannot stay the active row in the detail lists.
                    if (pListViewItem.Checked)
                    {
                        pListViewItem.Checked = false;
                    }

                    if (pListViewItem.Selected)
                    {
                        pListViewItem.Selected = false;
                    }
                }

                // Update appearance (color) for conflicted modules only
                if (pDevice.ConflictIndex == 0)
                {
                    // State conflict auto-correction -> Force initial visual representation
                    pListViewItem.BackColor   = Color.White;

                    // With no conflict, the row goes back to a white background and the IP text is
                    // rewritten, which also clears the conflict tooltip set on an earlier pass.
                    System.Net.IPAddress ipAddress = new System.Net.IPAddress(pDevice.IPSettings.Address);
                    System.Net.IPAddress subnetMask = new System.Net.IPAddress(pDevice.IPSettings.SubnetMask);

                    SetListItemIPAddress(pDevice, pListViewItem, ipAddress, subnetMask);
                }
                else
                {
                    // A conflict index from 1 to 10 picks a colour from m_colorArray, for example
                    // index 2 gives LightBlue, and the tooltip explains the conflict.
                    pListViewItem.BackColor   = this.m_colorArray[pDevice.ConflictIndex - 1];
                    pListViewItem.ToolTipText = ServiceProxy.ResourceService.LoadString("Text.HardwareList.ConflictMsg");
                }
            }
            catch (Exception pExc)
            {
                ServiceProxy.Logging.AddEntry(pExc);
            }
        }

        /// <summary>
        /// Utility method to set the IP Address column item of the specified list view item
        /// </summary>
        /// <param name="pDevice"></param>
        /// <param name="pListViewItem"></param>
        /// <param name="address"></param>
        /// <param name="subnet"></param>
        private static void SetListItemIPAddress(IDevice pDevice, ListViewItem pListViewItem, System.Net.IPAddress address, System.Net.IPAddress subnet)
        {
            // A DM-ETK device with FETK port ID 0 shows the bare address; every other device shows
            // "address:port", where the port comes from the default XCP port and the device's ECU
            // index.
            if ((pDevice.FEtkPortID == 0) && (pDevice.HardwareDevice.EtkDeviceType == EDeviceType.EDeviceType_DM_ETK))
            {
                pListViewItem.SubItems[3].Text = string.Format("{0}", address.ToString());
            }
            else
            {
                // The ECU index is turned into a zero based offset, so indices 0 and 1 both give
                // offset 0 and index 3 gives offset 2.
                uint etkPortId = (uint)pDevice.EcuIndex;
                if (etkPortId > 0)
                {
                    etkPortId = etkPortId - 1;
                }

                uint xcpPort = 0;
                // FETK port ID 2 counts upward from one above the default port, other devices
                // count downward from it. With ECU index 3, port ID 2 gives default + 3, while any
                // other port ID gives default - 2.
                if (pDevice.FEtkPortID == 2)
                {
                    xcpPort = A2LExportConstants.DEFAULT_XCP_PORT + 1 + etkPortId;
                }
                else
                {
                    xcpPort = A2LExportConstants.DEFAULT_XCP_PORT - etkPortId;
                }

                // The subnet mask passed in is not part of the text; only address and port are
                // shown.
                pListViewItem.SubItems[3].Text = string.Format("{0}:{1}", address.ToString(), xcpPort.ToString());
            }

            // The normal state (no conflict) will be signed by clearing the tooltip text
            pListViewItem.ToolTipText = string.Empty;
        }

        /// <summary>
        /// Refreshes the information, status and monitoring lists for the first selected row of the
        /// hardware list, which MultiSelect false limits to at most one. When the selected device
        /// differs from the one stored in the status list's Tag, all three lists are cleared and
        /// rebuilt under BeginUpdate; otherwise existing rows are updated in place, which keeps
        /// their scroll position and selection. With no selection pDevice stays null, and the lists
        /// are cleared once and then left empty.
        /// </summary>
        public void UpdateStatus()
        {
            try
            {
                // Get the selected module
                IDevice pDevice = null;
                foreach (ListViewItem pListViewItem in m_pListViewHardware.Items)
                {
                    if (pListViewItem.Selected)
                    {
                        pDevice = pListViewItem.Tag as IDevice;
                        break;
                    }
                }

                // Update requires?
                bool bUpdateRequired;
                // The status list's Tag remembers which device the detail lists show; the other
                // two lists get the same device so all three stay in step.
                if (m_pListViewStatus.Tag != pDevice)
                {
                    m_pListViewStatus.Tag = pDevice;
                    m_pListViewHWInfo.Tag = pDevice;
                    m_pListViewXetkMonitoring.Tag = pDevice;

                    // Begin update
                    m_pListViewStatus.BeginUpdate();
                    // BeginUpdate is called only on a device switch, and the matching EndUpdate
                    // below runs under the same flag, so the two calls stay paired.
                    m_pListViewHWInfo.BeginUpdate();
                    m_pListViewXetkMonitoring.BeginUpdate();

                    bUpdateRequired = true;
                }
                else
                {
                    bUpdateRequired = false;
                }

                // The inner try keeps a failure while filling the lists from skipping the
                // EndUpdate calls after it, which would otherwise leave the lists frozen.
                try
                {
                    if (bUpdateRequired)
                    {
                        m_pListViewStatus.Items.Clear();
                        m_pListViewHWInfo.Items.Clear();
                        m_pListViewXetkMonitoring.Items.Clear();
                    }

                    if (pDevice != null)
                    {
                        // Both the information rows and the status rows are refreshed only when
                        // the device has a status dictionary, even though the information rows
                        // read HardwareInfos.
                        if (pDevice.HardwareStatus != null)
                        {
                            // Insert / update status infos
                            foreach (KeyValuePair<int, string> pStatusKeyValue in pDevice.HardwareInfos)
                            {
                                // Convert text
                                KeyValuePair<string, string> pConvertInfo = ConvertInfo(pDevice, pStatusKeyValue);

                                // Get key and values
                                int iKey = pStatusKeyValue.Key;
                                string sName = pConvertInfo.Key;
                                string sValue = pConvertInfo.Value;

                                string strKey = iKey.ToString();


                                if (pDevice.HardwareDevice.IsDmEtk)
                                {
                                    // For a DM-ETK brand ID the raw value has its first two
                                    // characters swapped, "ABCD" becoming "BACD"; this replaces
                                    // the text ConvertInfo returned for that key.
                                    if (pStatusKeyValue.Key == (int)EXetkHwInfo.EXetkHwInfo_BrandId)
                                    {
                                        String result = pStatusKeyValue.Value.Substring(0, 1);
                                        sValue = pStatusKeyValue.Value.Remove(0, 1);
                                        sValue = sValue.Insert(1, result);
                                    }

                                    // The driver version of a DM-ETK is parsed from the raw value
                                    // as an unsigned number and formatted by
                                    // Converters.GetVersionString, again replacing the converted
                                    // value.
                                    if ((int)EXetkHwInfo.EXetkHwInfo_DriverVersion == iKey)
                                    {
                                        sValue = Converters.GetVersionString(uint.Parse(pStatusKeyValue.Value));
                                    }
                                }


                                // Exists entry?
                                bool bFound = false;
                                // Only rows with a name are shown, so a key that ConvertInfo could
                                // not match in the model data, which returns a null name, never
                                // appears; the key string is never empty because it comes from an
                                // int.
                                if (!String.IsNullOrEmpty(sName) && !String.IsNullOrEmpty(strKey))
                                {
                                    // Rows are matched by the key string kept in their Tag, not by
                                    // their visible name; the value cell is written only when the
                                    // text really changed, to spare a repaint.
                                    foreach (ListViewItem pListViewItem in m_pListViewHWInfo.Items)
                                    {
                                        if (Int32.Parse(pListViewItem.Tag as System.String) == iKey)
                                        {
                                            if (String.Compare(pListViewItem.SubItems[1].Text, sValue) != 0)
                                            {
                                                pListViewItem.SubItems[1].Text = sValue;
                                            }
                                            bFound = true;
                                            break;
                                        }
                                    }

                                    if (bFound == false) // No
                                    {
                                        ListViewItem pListViewItem = new ListViewItem();
                                        ListViewItem.ListViewSubItem pListViewSubItem = new ListViewItem.ListViewSubItem();
                                        pListViewItem.SubItems.Add(pListViewSubItem);
                                        // Storing the key as a string is what the lookup above and
                                        // the removal loop below parse back with Int32.Parse.
                                        pListViewItem.Tag = strKey;
                                        pListViewItem.Text = sName;
                                        pListViewSubItem.Text = sValue;
                                        m_pListViewHWInfo.Items.Add(pListViewItem);
                                    }
                                }
                            }

                            // Remove unused infos
                            foreach (ListViewItem pListViewItem in m_pListViewHWInfo.Items)
                            {
                                // Rows whose key the device no longer reports are dropped, so the
                                // list mirrors HardwareInfos exactly.
                                int iKey = Int32.Parse(pListViewItem.Tag as System.String);
                                if (!pDevice.HardwareInfos.ContainsKey(iKey))
                                {
                                    m_pListViewHWInfo.Items.Remove(pListViewItem);
                                }
                            }

                            // Insert / update status events
                            foreach (KeyValuePair<Int32, string> pStatusKeyValue in pDevice.HardwareStatus)
                            {
                                // Convert text
                                KeyValuePair<string, string> pStatusValues = ConvertStatus(pDevice, pStatusKeyValue);

                                // Get key and values
                                int iKey = pStatusKeyValue.Key;
                                string sName = pStatusValues.Key;
                                string sValue = pStatusValues.Value;
                                string strKey = iKey.ToString();

                                // Exists entry?
                                bool bFound = false;
                                // Status rows also need a non-empty value, unlike information
                                // rows, so a status with a blank converted value is not listed.
                                if ((!String.IsNullOrEmpty(sName)) && (!String.IsNullOrEmpty(sValue)) && (!String.IsNullOrEmpty(strKey)))
                                {
                                    foreach (ListViewItem pListViewItem in m_pListViewStatus.Items)
                                    {
                                        if (Int32.Parse(pListViewItem.Tag as System.String) == iKey)
                                        {
                                            if (String.Compare(pListViewItem.SubItems[1].Text, sValue) != 0)
                                            {
                                                pListViewItem.SubItems[1].Text = sValue;
                                                // The icon is refreshed only together with a value
                                                // change; GetImageIndex picks it from the status key
                                                // and the device's ECU reset flag.
                                                pListViewItem.ImageIndex = GetImageIndex(pStatusKeyValue.Key, pDevice);
                                            }
                                            bFound = true;
                                            break;
                                        }
                                    }

                                    if (bFound == false) // No
                                    {
                                        ListViewItem pListViewItem = new ListViewItem();
                                        ListViewItem.ListViewSubItem pListViewSubItem = new ListViewItem.ListViewSubItem();
                                        pListViewItem.SubItems.Add(pListViewSubItem);
                                        pListViewItem.Tag = strKey;
                                        pListViewItem.Text = sName;
                                        pListViewItem.ImageIndex = GetImageIndex(pStatusKeyValue.Key, pDevice);
                                        pListViewSubItem.Text = sValue;
                                        m_pListViewStatus.Items.Add(pListViewItem);
                                    }
                                }

                            }

                            // Remove unused status
                            foreach (ListViewItem pListViewItem in m_pListViewStatus.Items)
                            {
                                // As for the information rows, any status row whose key has left
                                // HardwareStatus is removed.
                                int iKey = Int32.Parse(pListViewItem.Tag as System.String);
                                if (!pDevice.HardwareStatus.ContainsKey(iKey))
                                {
                                    m_pListViewStatus.Items.Remove(pListViewItem);
                                }
                            }


                            // XetkMonitoring list view items
                            if ((pDevice.ModelData.XetkMonitoring.IsSupportedByDevice) &&
                                ((!pDevice.HardwareDevice.IsDmEtk) ||
                                 (pDevice.HardwareDevice.EtkDeviceType != EDeviceType.EDeviceType_DM_FETK)))
                            {
                                // Remembering the device here is what enables the right-click
                                // configuration menu; the branch runs for devices that support
                                // monitoring, unless they are DM-ETKs of the DM-FETK type.
                                m_pXetkMonitoringAccess = pDevice;

                                // In operator workspace mode this flag is true and is passed to
                                // each variable, which decides by itself whether it is shown.
                                bool showFunctionRestricted = false;
                                if (WorkspaceProxy.Workspace.Mode == UserMode.EWorkspaceMode_Operator)
                                {
                                    showFunctionRestricted = true;
                                }

                                // insert / update XetkMonitoring List item
                                foreach (IXetkMonitoringVariable pMonVar in pDevice.ModelData.XetkMonitoring.XetkMonitoringVariables)
                                {
                                    // Before reading the display text the variable's raw bytes are
                                    // refreshed from the device's monitoring status in the
                                    // device's byte order, little endian or big endian.
                                    if (pMonVar.DisplayVariable(showFunctionRestricted))
                                    {
                                        // update
                                        pMonVar.UpdateRawBytes(pDevice.HardwareDevice.Endianess == EEndianess.LittleEndian ? EXetkMonVarByteOrder.LittleEndian : EXetkMonVarByteOrder.BigEndian, pDevice.XetkMonitoringStatus);

                                        // get Names Values
                                        string sName = pMonVar.DisplayName;
                                        string sValue = pMonVar.DisplayValue;

                                        // Exists entry?
                                        if (!String.IsNullOrEmpty(sName) && (!String.IsNullOrEmpty(sValue)))
                                        {
                                            bool bFound = false;
                                            foreach (ListViewItem listViewItem in m_pListViewXetkMonitoring.Items)
                                            {
                                                // A row counts as this variable's row when its name
                                                // matches or ends with the variable's ident, so a
                                                // row whose name changed after a display option was
                                                // switched is renamed in place rather than added
                                                // again. The loop does not stop at the first match,
                                                // so every matching row is updated.
                                                if (listViewItem.Text == sName ||
                                                    listViewItem.Text.EndsWith(pMonVar.DisplayIdent))
                                                {
                                                    if (listViewItem.Text != sName)
                                                    {
                                                        listViewItem.Text = sName;
                                                    }

                                                    if (listViewItem.SubItems[1].Text != sValue)
                                                    {
                                                        listViewItem.SubItems[1].Text = sValue;
                                                    }

                                                    bFound = true;
                                                }
                                            }

                                            // A new row gets the variable's tooltip once; later
                                            // refreshes change only name and value, not the
                                            // tooltip.
                                            if (bFound == false) // No
                                            {
                                                ListViewItem listViewItem = new ListViewItem();
                                                listViewItem.ToolTipText = pMonVar.DisplayToolTip;

                                                ListViewItem.ListViewSubItem pListViewSubItem = new ListViewItem.ListViewSubItem();
                                                listViewItem.SubItems.Add(pListViewSubItem);
                                                listViewItem.Text = sName;
                                                pListViewSubItem.Text = sValue;
                                                m_pListViewXetkMonitoring.Items.Add(listViewItem);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // remove item from Listview
                                        foreach (ListViewItem listViewItem in m_pListViewXetkMonitoring.Items)
                                        {
                                            // A hidden variable's row is removed only when the
                                            // variable is in restricted user mode and the row text
                                            // contains its ident; hidden variables in other modes
                                            // keep any row they already have.
                                            if (listViewItem.Text.Contains(pMonVar.DisplayIdent) &&
                                                pMonVar.UserMode == EXetkMonVarUserMode.EXetkMonVarUserMode_Restricted)
                                            {
                                                m_pListViewXetkMonitoring.Items.Remove(listViewItem);
                                            }
                                        }
                                    }
                                }
                            }
                            else // not supported
                            {
                                // remove XetkMonitoring list view items
                                m_pXetkMonitoringAccess = null;

                                // The "not supported" row is added only to an empty list; since a
                                // device switch clears the list first, repeated refreshes of the
                                // same device do not stack copies.
                                if (m_pListViewXetkMonitoring.Items.Count == 0)
                                {
                                    string sName = ServiceProxy.ResourceService.LoadString("Text.HardwareMonVars.NotSupported");
                                    string sValue = ServiceProxy.ResourceService.LoadString("Text.HardwareMonVars.NotSupported");

                                    ListViewItem listViewItem = new ListViewItem();
                                    ListViewItem.ListViewSubItem pListViewSubItem = new ListViewItem.ListViewSubItem();
                                    listViewItem.SubItems.Add(pListViewSubItem);
                                    listViewItem.Text = sName;
                                    pListViewSubItem.Text = sValue;
                                    m_pListViewXetkMonitoring.Items.Add(listViewItem);
                                }
                            }
                        }
                    }
                }
                catch (Exception pExc)
                {
                    ServiceProxy.Logging.AddEntry(pExc);
                }

                // End update
                if (bUpdateRequired)
                {
                    m_pListViewStatus.EndUpdate();
                    m_pListViewHWInfo.EndUpdate();
                    m_pListViewXetkMonitoring.EndUpdate();
                }
            }
            catch (Exception pExc)
            {
                ServiceProxy.Logging.AddEntry(pExc);
            }
        }

        /// <summary>
        /// Acts on the pending hardware events of the selected device; only the reset event is
        /// handled here. For it, the user is asked to confirm an ECU reset, unless the device
        /// already reports a reset.
        /// </summary>
        public void HandleEvents()
        {
            IDevice pDevice = null;

            foreach (ListViewItem pListViewItem in m_pListViewHardware.Items)
            {
                if (pListViewItem.Selected)
                {
                    pDevice = pListViewItem.Tag as IDevice;
                    break;
                }
            }

            if (pDevice != null && pDevice.ActiveHardwareEvents != null)
            {
                // Other events are not handled here and stay pending, so the loop runs over a copy.
                foreach (XetkEventKeys eKey in new List<XetkEventKeys>(pDevice.ActiveHardwareEvents))
                {
                    // A reset event is cleared from the device in every case, whether the dialog
                    // was shown, answered Yes or No, or skipped because ECUReset was already set.
                    if (XetkEventKeys.XETK_EVENT_RESET_DEVICE == eKey)
                    {
                        if (pDevice.ECUReset == false)
                        {

                            IMessageFormExtended pForm = SAFWrapperProvider.New<IMessageFormExtended>(@"XCT.GUI.MessageForm");
                            pForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.Reset.Title");
                            pForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.Reset.Caption");
                            pForm.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.Reset.Message");
                            pForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
                            pForm.Buttons = MessageBoxButtons.YesNo;
                            // A Yes writes a query first and then the reset itself, in that order;
                            // No writes nothing.
                            if (pForm.ShowDialog() == DialogResult.Yes)
                            {
                                pDevice.WriteECUReset(EcuResetMode.Query);
                                pDevice.WriteECUReset(EcuResetMode.Reset);
                            }
                        }

                        pDevice.ResetHardwareEvent(eKey);
                    }
                }
            }
        }

        /// <summary>
        /// Turns one raw hardware information entry into display name and value, using the first
        /// IHwInfo in the model data whose key matches. The name is trimmed and replaced by its
        /// resource text when there is one. The value is trimmed and then formatted by the entry's
        /// output radix: IP, version, message mapping, or a conversion between decimal, unsigned
        /// decimal and hex. Without a matching entry both strings stay null; a conversion error is
        /// logged and leaves the value at the last step reached, for example the trimmed raw text.
        /// </summary>
        protected KeyValuePair<string, string> ConvertInfo(IDevice pDevice, KeyValuePair<int, string> pKeyValue)
        {
            string sName = null;
            string sValue = null;

            try
            {
                if (pDevice != null)
                {
                    // Get model
                    IModelData pModelData = pDevice.ModelData;
                    if (pModelData != null)
                    {
                        if ((pModelData.VisualParameters != null) &&
                            (pModelData.VisualParameters.XetkHwInfo != null))
                        {
                            foreach (IHwInfo pHwInfo in pModelData.VisualParameters.XetkHwInfo)
                            {
                                // Only the first matching entry counts, because both the success
                                // path and the error path end with break.
                                if (pHwInfo.Key == pKeyValue.Key)
                                {
                                    try
                                    {
                                        // Convert name
                                        sName = pHwInfo.Name;
                                        if (!String.IsNullOrEmpty(sName))
                                        {
                                            sName = sName.Trim();
                                            string sResName = ServiceProxy.ResourceService.LoadString(sName);
                                            if (!String.IsNullOrEmpty(sResName))
                                            {
                                                sName = sResName;
                                            }
                                        }

                                        // Convert value
                                        sValue = pKeyValue.Value;
                                        if (!String.IsNullOrEmpty(sValue))
                                        {
                                            sValue = sValue.Trim();
                                        }

                                        // IPv4
                                        if (pHwInfo.OutputRadix == HwInfoRadix.EHwInfoRadix_IP)
                                        {
                                            long intIP4Address = Int64.Parse(sValue);
                                            System.Net.IPAddress ip = new System.Net.IPAddress(intIP4Address);
                                            sValue = ip.ToString();
                                        }
                                        
                                        else 
                                        if (pHwInfo.OutputRadix == HwInfoRadix.EHwInfoRadix_Version)
                                        {
                                            sValue = Converters.GetVersionString(uint.Parse(sValue));
                                        }

                                        // Value mapping
                                        else if ((pHwInfo.OutputRadix == HwInfoRadix.EHwInfoRadix_Message) && (pHwInfo.DisplayMapping != null))
                                        {
                                            // The trimmed raw value is compared with each
                                            // message's trimmed return value, ignoring case; the
                                            // first hit with output text replaces the value, and
                                            // that text is itself tried as a resource key.
                                            foreach (IMessage mMessage in pHwInfo.DisplayMapping)
                                            {
                                                // Value
                                                string returnValue = mMessage.ReturnValue;
                                                if (!String.IsNullOrEmpty(returnValue))
                                                {
                                                    returnValue = returnValue.Trim();
                                                    if ((String.Compare(returnValue, sValue, true) == 0) && (!String.IsNullOrEmpty(mMessage.OutputText)))
                                                    {
                                                        sValue = mMessage.OutputText.Trim();
                                                        string sResValue = ServiceProxy.ResourceService.LoadString(sValue);
                                                        if (!String.IsNullOrEmpty(sResValue))
                                                        {
                                                            sValue = sResValue;
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        // Value conversion
                                        else if (pHwInfo.InputRadix != pHwInfo.OutputRadix)
                                        {
                                            // A conversion happens only when input and output
                                            // radix differ and no branch above applied. For
                                            // example decimal "255" to hex gives "FF", hex "FF" to
                                            // decimal gives "255", and decimal "-1" to unsigned
                                            // gives "18446744073709551615".
                                            switch (pHwInfo.InputRadix)
                                            {
                                                case HwInfoRadix.EHwInfoRadix_Dez:
                                                    switch (pHwInfo.OutputRadix)
                                                    {
                                                        case HwInfoRadix.EHwInfoRadix_Hex:
                                                            sValue = Int64.Parse(sValue).ToString("X");
                                                            break;
                                                        case HwInfoRadix.EHwInfoRadix_UDez:
                                                            // The cast reinterprets the signed bits, so negative
                                                            // input turns into a large unsigned number instead
                                                            // of failing.
                                                            sValue = ((UInt64) Int64.Parse(sValue)).ToString("D");
                                                            break;
                                                    }
                                                    break;
                                                case HwInfoRadix.EHwInfoRadix_Hex:
                                                    switch (pHwInfo.OutputRadix)
                                                    {
                                                        case HwInfoRadix.EHwInfoRadix_Dez:
                                                            sValue = Int64.Parse(sValue, System.Globalization.NumberStyles.HexNumber).ToString("D");
                                                            break;
                                                        case HwInfoRadix.EHwInfoRadix_UDez:
                                                            sValue = UInt64.Parse(sValue, System.Globalization.NumberStyles.HexNumber).ToString("D");
                                                            break;
                                                    }
                                                    break;
                                                case HwInfoRadix.EHwInfoRadix_UDez:
                                                    switch (pHwInfo.OutputRadix)
                                                    {
                                                        case HwInfoRadix.EHwInfoRadix_Dez:
                                                            // The reverse cast maps unsigned values above
                                                            // Int64.MaxValue to negative numbers, so
                                                            // "18446744073709551615" becomes "-1".
                                                            sValue = ((Int64) UInt64.Parse(sValue)).ToString("D");
                                                            break;
                                                        case HwInfoRadix.EHwInfoRadix_Hex:
                                                            sValue = UInt64.Parse(sValue).ToString("X");
                                                            break;
                                                    }
                                                    break;
                                            }
                                        }
                                        

                                        // Value formatting
                                        if ((pHwInfo.OutputRadix == HwInfoRadix.EHwInfoRadix_Hex) && (!String.IsNullOrEmpty(sValue)))
                                        {
                                            // Hex output always carries a lowercase "0x" prefix,
                                            // added unless the text already starts with exactly
                                            // "0x"; "FF" becomes "0xFF".
                                            if ((sValue.Length < 2) || (sValue.Substring(0, 2) != @"0x"))
                                            {
                                                sValue = @"0x" + sValue;
                                            }
                                        }

                                        break;
                                    }
                                    catch (Exception pExc)
                                    {
                                        // Errors while converting one entry are logged at private
                                        // level and end the search, so the caller gets the name
                                        // and a partly converted value instead of an exception.
                                        ServiceProxy.Logging.AddEntry(pExc.ToString(), LoggingLevel.EPrivateInformation);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception pExc)
            {
                ServiceProxy.Logging.AddEntry(pExc);
            }

            return new KeyValuePair<String, String>(sName, sValue);
        }

        /// <summary>
        /// Works like ConvertInfo, but for status entries checked against XetkStatus in the model
        /// data. It has no IP or version branch, and a message radix with no mapping leaves the
        /// trimmed value unchanged instead of falling through to a radix conversion.
        /// </summary>
        protected KeyValuePair<string, string> ConvertStatus(IDevice pDevice, KeyValuePair<Int32, string> pKeyValue)
        {
            string sName  = null;
            string sValue = null;

            try
            {
                if (pDevice != null)
                {
                    // Get model
                    IModelData pModelData = pDevice.ModelData;
                    if (pModelData != null)
                    {
                        if ((pModelData.VisualParameters != null) &&
                            (pModelData.VisualParameters.XetkStatus != null))
                        {
                            foreach (IStatus pStatus in pModelData.VisualParameters.XetkStatus)
                            {
                                if (pStatus.Key == pKeyValue.Key)
                                {
                                    try
                                    {
                                        // Convert name
                                        sName = pStatus.Name;
                                        if (!String.IsNullOrEmpty(sName))
                                        {
                                            sName = sName.Trim();
                                            string sResName = ServiceProxy.ResourceService.LoadString(sName);
                                            if (!String.IsNullOrEmpty(sResName))
                                            {
                                                sName = sResName;
                                            }
                                        }
                                        
                                        // Convert value
                                        sValue = pKeyValue.Value;
                                        if (!String.IsNullOrEmpty(sValue))
                                        {
                                            sValue = sValue.Trim();
                                        }

                                        // Value mapping
                                        if (pStatus.OutputRadix == Radix.ERadix_Message)
                                        {
                                            // With message output radix and a mapping present, the
                                            // first message whose return value matches the value,
                                            // ignoring case, supplies the text; an unmatched value
                                            // is shown as it is.
                                            if (pStatus.DisplayMapping != null)
                                            {
                                                foreach (IMessage mMessage in pStatus.DisplayMapping)
                                                {
                                                    // Value
                                                    string returnValue = mMessage.ReturnValue;
                                                    if (!String.IsNullOrEmpty(returnValue))
                                                    {
                                                        returnValue = returnValue.Trim();
                                                        if ((String.Compare(returnValue, sValue, true) == 0) && (!String.IsNullOrEmpty(mMessage.OutputText)))
                                                        {
                                                            sValue = mMessage.OutputText.Trim();
                                                            string sResValue = ServiceProxy.ResourceService.LoadString(sValue);
                                                            if (!String.IsNullOrEmpty(sResValue))
                                                            {
                                                                sValue = sResValue;
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (pStatus.InputRadix != pStatus.OutputRadix)
                                        {
                                            // The same decimal, unsigned and hex conversions as in
                                            // ConvertInfo apply, with the same sign
                                            // reinterpretation through the casts.
                                            switch (pStatus.InputRadix)
                                            {
                                                case Radix.ERadix_Dez:
                                                    switch (pStatus.OutputRadix)
                                                    {
                                                        case Radix.ERadix_Hex:
                                                            sValue = Int64.Parse(sValue).ToString("X");
                                                            break;
                                                        case Radix.ERadix_UDez:
                                                            sValue = ((UInt64) Int64.Parse(sValue)).ToString("D");
                                                            break;
                                                    }
                                                    break;
                                                case Radix.ERadix_Hex:
                                                    switch (pStatus.OutputRadix)
                                                    {
                                                        case Radix.ERadix_Dez:
                                                            sValue = Int64.Parse(sValue, System.Globalization.NumberStyles.HexNumber).ToString("D");
                                                            break;
                                                        case Radix.ERadix_UDez:
                                                            sValue = UInt64.Parse(sValue, System.Globalization.NumberStyles.HexNumber).ToString("D");
                                                            break;
                                                    }
                                                    break;
                                                case Radix.ERadix_UDez:
                                                    switch (pStatus.OutputRadix)
                                                    {
                                                        case Radix.ERadix_Dez:
                                                            sValue = ((Int64) UInt64.Parse(sValue)).ToString("D");
                                                            break;
                                                        case Radix.ERadix_Hex:
                                                            sValue = UInt64.Parse(sValue).ToString("X");
                                                            break;
                                                    }
                                                    break;
                                            }
                                        }

                                        // Value formatting
                                        if ((pStatus.OutputRadix == Radix.ERadix_Hex) && (!String.IsNullOrEmpty(sValue)))
                                        {
                                            // Hex status values get the "0x" prefix under the same
                                            // rule as the information values.
                                            if ((sValue.Length < 2) || (sValue.Substring(0, 2) != @"0x"))
                                            {
                                                sValue = @"0x" + sValue;
                                            }
                                        }

                                        break;
                                    }
                                    catch (Exception pExc)
                                    {
                                        ServiceProxy.Logging.AddEntry(pExc.ToString(), LoggingLevel.EPrivateInformation);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception pExc)
            {
                ServiceProxy.Logging.AddEntry(pExc);
            }

            return new KeyValuePair<String, String>(sName, sValue);
        }

        /// <summary>
        /// Picks the status row icon: detected status gives index 0, the ECU status gives 1 or,
        /// when the device reports an ECU reset, 2. Every other key keeps -1, which shows no icon.
        /// </summary>
        int GetImageIndex(int statusKey, IDevice device)
        {
            // init with unknown
            int index = -1;

            // Enum.ToObject accepts any integer, so keys with no named value simply fall through
            // the switch instead of throwing.
            XetkStatusKey key = (XetkStatusKey)Enum.ToObject(typeof(XetkStatusKey), statusKey);
            switch (key)
            {
                case XetkStatusKey.EXetkStatus_Detected:
                    {
                        index = 0;
                        break;
                    }

                case XetkStatusKey.EXetkStatus_Ecu:
                    {
                        if (device.ECUReset)
                        {
                            index = 2;
                        }
                        else
                        {
                            index = 1;
                        }
                        break;
                    }
            }

            return index;
        }

        /// <summary>
        /// Attaches the hardware context menu from the menu system to the given control, using the
        /// selected device as context. When the manager is a popup menus manager, the popup's style
        /// is matched to the main window's visual style. If no manager is found, nothing is
        /// attached.
        /// </summary>
        protected void AssignContextMenu(Control pControl, object pContext)
        {
            try
            {
                // Set the context menu set to the given control
                ISfContextMenuManager pContextMenuManager = Solrolin.Framework.Core.SAF.Try<ISfContextMenuManager>(@"XCT.GUI.MenuSystem.ContextMenus.Hardware");
                if (pContextMenuManager != null)
                {
                    pContextMenuManager.DisablePolicy = DisablePolicy.Default;
                    pContextMenuManager.SetXPContextMenu(pControl, pContext);

                    // Styling is attempted only for a popup menus manager; other manager types
                    // keep whatever style they give the menu.
                    if (pContextMenuManager is PopupMenusManager)
                    {
                        PopupMenu pPopupMenu = (pContextMenuManager as PopupMenusManager).GetXPContextMenu(pControl);
                        if (pPopupMenu != null && pPopupMenu.ParentBarItem != null)
                        {
                            pPopupMenu.ParentBarItem.Style = VisualStyle.Default;
                            // The nested try keeps a failure while styling from undoing the menu
                            // that was already attached.
                            try
                            {
                                IMainWindowEx pMainWindow = ServiceProxy.MainWindow;

                                if (pMainWindow != null)
                                {
                                    // Office2003 maps to the Office2003 style and Office2007White
                                    // to OfficeXP; every other appearance, including the other
                                    // Office2007 variants, gets the default style.
                                    switch (pMainWindow.VisualStyle)
                                    {
                                        case VisualAppearance.Office2000:
                                            pPopupMenu.ParentBarItem.Style = VisualStyle.Default;
                                            break;
                                        case VisualAppearance.VS2005:
                                            pPopupMenu.ParentBarItem.Style = VisualStyle.Default;
                                            break;
                                        case VisualAppearance.Office2003:
                                            pPopupMenu.ParentBarItem.Style = VisualStyle.Office2003;
                                            break;
                                        case VisualAppearance.Office2007White:
                                            pPopupMenu.ParentBarItem.Style = VisualStyle.OfficeXP;
                                            break;
                                        default:
                                            pPopupMenu.ParentBarItem.Style = VisualStyle.Default;
                                            break;
                                    }
                                }
                            }
                            catch (Exception pExc)
                            {
                                ServiceProxy.Logging.AddEntry(pExc);
                            }
                        }
                    }
                }
            }
            catch (Exception pExc)
            {
                ServiceProxy.Logging.AddEntry(pExc);
            }
        }

        /// <summary>
        /// Detaches a menu by clearing the control's classic ContextMenu property.
        /// </summary>
        protected void RemoveContextMenu(Control pControl, object pContext)
        {
            try
            {
                if (pControl != null)
                {
                    pControl.ContextMenu = null;
                }
            }
            catch (Exception pExc)
            {
                ServiceProxy.Logging.AddEntry(pExc);
            }
        }

        #endregion

        #region Event receivers

        //----------------------------------------------------------
        // public
        //----------------------------------------------------------

        private void OnVisualStyleChanged(object sender, EventArgs e)
        {
            UpdateStyle();
        }

        //----------------------------------------------------------
        // protected
        //----------------------------------------------------------

        private void OnViewSymbolsClick(object sender, EventArgs e)
        {
            // The two view buttons act as a pair, so one is checked and the other unchecked on
            // each click.
            m_pListViewHardware.View = View.LargeIcon;
            m_pButtonViewSymbols.Checked = true;
            m_pButtonViewDetails.Checked = false;
        }

        private void OnViewDetailsClick(object sender, EventArgs e)
        {
            m_pListViewHardware.View = View.Details;
            m_pButtonViewSymbols.Checked = false;
            m_pButtonViewDetails.Checked = true;
        }

        /// <summary>
        /// Runs for both selection and deselection of a hardware row, which with single selection
        /// means twice when the user moves to another row.
        /// </summary>
        private void OnListViewHardwareItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                // The device's own selection controller is kept in step with the row, and the
                // context menu follows the selected row.
                if ((sender is Control) && (e != null) && (e.Item != null))
                {
                    // Selection speichern
                    if (e.IsSelected)
                    {
                        (e.Item.Tag as IDevice).SelectionController.Selected = true;
                        AssignContextMenu(sender as Control, e.Item.Tag);
                    }
                    else
                    {
                        (e.Item.Tag as IDevice).SelectionController.Selected = false;
                        RemoveContextMenu(sender as Control, e.Item.Tag);
                    }

                    // Status aktualisieren
                    UpdateStatus();
                }
            }
            catch (Exception pExc)
            {
                ServiceProxy.Logging.AddEntry(pExc);
            }
        }

        /// <summary>
        /// Columns 0 to 3 have their own sorter; a click on any other column, such as the host name
        /// column, leaves the current sorter in place.
        /// </summary>
        private void OnListViewHardwareColumnClick(object sender, ColumnClickEventArgs e)
        {
            //Set the ListViewItemSorter property to a new ListViewItemComparer 
            //object. Setting this property immediately sorts the 
            //ListView using the ListViewItemComparer object.
            switch (e.Column)
            {
                default:
                    break;
                case 0:
                    m_pListViewHardware.ListViewItemSorter = m_pTypeSorter;
                    break;
                case 1:
                    m_pListViewHardware.ListViewItemSorter = m_pAliasSorter;
                    break;
                case 2:
                    m_pListViewHardware.ListViewItemSorter = m_pSerialNumberSorter;
                    break;
                case 3:
                    m_pListViewHardware.ListViewItemSorter = m_pStatusSorter;
                    break;
            }
        }

        /// <summary>
        /// Serves both the device event and the plain device list event, since each handler takes
        /// its arguments as EventArgs.
        /// </summary>
        private void OnChangeDevice(object sender, EventArgs e)
        {
            UpdateDevices();
        }

        //----------------------------------------------------------
        // private
        //----------------------------------------------------------

        private void OnListViewHardwareResize(object sender, EventArgs e)
        {
            // Resizing the list view or changing a column width widens its last column to fill the
            // free space.
            FitSizeListView(m_pListViewHardware);
        }

        private void OnListViewHardwareColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            FitSizeListView(m_pListViewHardware);
        }

        private void OnListViewStatusResize(object sender, EventArgs e)
        {
            // The three detail lists share one resize handler, so all three are refitted together.
            FitSizeListView(m_pListViewStatus);
            FitSizeListView(m_pListViewHWInfo);
            FitSizeListView(m_pListViewXetkMonitoring);
        }

        private void OnListViewStatusColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            FitSizeListView(m_pListViewStatus);
            FitSizeListView(m_pListViewHWInfo);
            FitSizeListView(m_pListViewXetkMonitoring);
        }

        /// <summary>
        /// Static depth counter guarding FitSizeListView against re-entry; it is shared by every
        /// instance of this control.
        /// </summary>
        private static int iResizingListView = 0;
        /// <summary>
        /// Widens the last column to fill the client width that the other columns leave free, but
        /// never makes it narrower than its header. With a client width of 560 and one other column
        /// of 150, the last column becomes 410 if its header needs less. Changing the width raises
        /// ColumnWidthChanged, whose handler calls back in; the counter is then 2 and that nested
        /// call returns without work.
        /// </summary>
        private void FitSizeListView(ListView pListView)
        {
            try
            {
                iResizingListView = iResizingListView + 1;
                if (iResizingListView == 1)
                {
                    pListView.BeginUpdate();
                    int iWidth = pListView.ClientSize.Width;
                    int iColumnCount = pListView.Columns.Count;
                    if (iColumnCount > 1)
                    {
                        for (int i = 0; i < (iColumnCount - 1); i++)
                        {
                            iWidth -= pListView.Columns[i].Width;
                        }
                    }

                    // Sizing to the header first gives the smallest width the column may have; the
                    // free width replaces it only when larger.
                    pListView.AutoResizeColumn(iColumnCount - 1, ColumnHeaderAutoResizeStyle.HeaderSize);
                    if (iWidth > pListView.Columns[iColumnCount - 1].Width)
                    {
                        pListView.Columns[iColumnCount - 1].Width = iWidth;
                    }
                    pListView.EndUpdate();
                }
                iResizingListView = iResizingListView - 1;
            }
            catch (Exception exc)
            {
                ServiceProxy.Logging.AddEntry(exc.ToString(), LoggingLevel.EPrivateInformation);
            }
        }

        /// <summary>
        /// On a right click, works out which monitoring variables are selected and offers only the
        /// display options they allow. Rows are taken to follow the shown variables in order, so
        /// the n-th displayed variable pairs with the n-th list row. Any exception ends the handler
        /// without a menu and without a log entry.
        /// </summary>
        private void OnListViewXetkMonitoringMouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The menu needs a remembered device that still supports monitoring, and a right
                // mouse button.
                if ((this.m_pXetkMonitoringAccess != null) &&
                    (this.m_pXetkMonitoringAccess.ModelData.XetkMonitoring.IsSupportedByDevice) &&
                    (e.Button == MouseButtons.Right))
                {
                    ListView listView = (ListView)sender;

                    // create the config context menu
                    ContextMenu pContextMenu = new ContextMenu();

                    Point pLocation = new Point(e.X, e.Y);

                    // The list from the previous click is emptied before collecting, so a menu
                    // item acts only on this click's selection.
                    this.m_pXetkMonitoringItemList.Clear();

                    // The same operator-mode filter as in UpdateStatus keeps the row counting in
                    // step with the rows that are shown.
                    bool showFunctionRestricted = false;
                    if (WorkspaceProxy.Workspace.Mode == UserMode.EWorkspaceMode_Operator)
                    {
                        showFunctionRestricted = true;
                    }

                    int itemIndex = 0;
                    foreach (IXetkMonitoringVariable pMonVar in this.m_pXetkMonitoringAccess.ModelData.XetkMonitoring.XetkMonitoringVariables)
                    {
                        if (pMonVar.DisplayVariable(showFunctionRestricted))
                        {
                            // Only variables that pass the display filter advance the row index;
                            // the bounds check stops at the last row when there are more shown
                            // variables than rows.
                            if ((listView.Items.Count > itemIndex) && (listView.Items[itemIndex].Selected))
                            {
                                this.m_pXetkMonitoringItemList.Add(pMonVar);
                            }

                            itemIndex += 1;
                        }
                    }

                    // One selected variable supplies its own display configuration; several use
                    // the first one's overall configuration; with none selected, no menu appears.
                    uint configMask = 0;
                    if (this.m_pXetkMonitoringItemList.Count == 1)
                    {
                        configMask = this.m_pXetkMonitoringItemList[0].DisplayConfig;
                    }
                    else if (this.m_pXetkMonitoringItemList.Count > 1)
                    {
                        configMask = this.m_pXetkMonitoringItemList[0].DisplayConfigOverall;
                    }
                    else
                    {
                        return;
                    }

                    // Each bit set in the mask adds one menu item. A mask with the description and
                    // hex bits set, for example, gives two items.
                    if ((configMask & (uint)DisplayConfigKeys.DisplayConfigKeys_Description) > 0)
                    {
                        // configure description name
                        MenuItem menuItemDescriptionName = new MenuItem(ServiceProxy.ResourceService.LoadString("Text.HardwareMonVars.DescriptionName"));
                        menuItemDescriptionName.Click += new EventHandler(this.OnEventXetkMonitoringDescriptionName);
                        pContextMenu.MenuItems.Add(menuItemDescriptionName);
                    }

                    if ((configMask & (uint)DisplayConfigKeys.DisplayConfigKeys_DescriptionIdent) > 0)
                    {
                        // configure description ident
                        MenuItem menuItemDescriptionIdent = new MenuItem(ServiceProxy.ResourceService.LoadString("Text.HardwareMonVars.DescriptionAlias"));
                        menuItemDescriptionIdent.Click += new EventHandler(this.OnEventXetkMonitoringDescriptionAlias);
                        pContextMenu.MenuItems.Add(menuItemDescriptionIdent);
                    }


                    if ((configMask & (uint)DisplayConfigKeys.DisplayConfigKeys_GroupDescription) > 0)
                    {
                        // configure group tabname
                        MenuItem menuItemGroupTabname = new MenuItem(ServiceProxy.ResourceService.LoadString("Text.HardwareMonVars.DescriptionGroupName"));
                        menuItemGroupTabname.Click += new EventHandler(this.OnEventXetkMonitoringDescriptionGroupName);
                        pContextMenu.MenuItems.Add(menuItemGroupTabname);
                    }

                    if ((configMask & (uint)DisplayConfigKeys.DisplayConfigKeys_GroupDescriptionIdent) > 0)
                    {
                        // configure group ident
                        MenuItem menuItemGroupIdent = new MenuItem(ServiceProxy.ResourceService.LoadString("Text.HardwareMonVars.DescriptionGroupAlias"));
                        menuItemGroupIdent.Click += new EventHandler(this.OnEventXetkMonitoringDescriptionGroupAlias);
                        pContextMenu.MenuItems.Add(menuItemGroupIdent);
                    }



                    if ((configMask & (uint)DisplayConfigKeys.DisplayConfigKeys_ValueHexadecimal) > 0)
                    {
                        // configure Value HEX
                        MenuItem menuItemValueHEX = new MenuItem(ServiceProxy.ResourceService.LoadString("Text.HardwareMonVars.ValueHexadecimal"));
                        menuItemValueHEX.Click += new EventHandler(this.OnEventXetkMonitoringValueHexadecimal);
                        pContextMenu.MenuItems.Add(menuItemValueHEX);
                    }

                    if ((configMask & (uint)DisplayConfigKeys.DisplayConfigKeys_ValuePhysical) > 0)
                    {
                        // configure Value PHYS
                        MenuItem menuItemValuePHYS = new MenuItem(ServiceProxy.ResourceService.LoadString("Text.HardwareMonVars.ValuePhysical"));
                        menuItemValuePHYS.Click += new EventHandler(this.OnEventXetkMonitoringValuePhysical);
                        pContextMenu.MenuItems.Add(menuItemValuePHYS);
                    }

                    // The menu opens at the click position relative to the list view that raised
                    // the event.
                    pContextMenu.Show((Control)sender, pLocation);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the description option on every variable from the last right-click and then empties
        /// the list, so a second run without a new click does nothing. The next UpdateStatus shows
        /// the changed name and value.
        /// </summary>
        private void OnEventXetkMonitoringDescriptionName(object sender, EventArgs e)
        {
            if ((this.m_pXetkMonitoringAccess != null) &&
                (this.m_pXetkMonitoringAccess.ModelData.XetkMonitoring.IsSupportedByDevice) &&
                (this.m_pXetkMonitoringItemList.Count > 0))
            {
                foreach (IXetkMonitoringVariable pMonVar in this.m_pXetkMonitoringItemList)
                {
                    pMonVar.DisplayConfig = (uint)DisplayConfigBits.DisplayConfigBits_Description;
                }

                this.m_pXetkMonitoringItemList.Clear();
            }
        }

        /// <summary>
        /// Same pattern as the description handler, setting the description ident option on the
        /// collected variables.
        /// </summary>
        private void OnEventXetkMonitoringDescriptionAlias(object sender, EventArgs e)
        {
            if ((this.m_pXetkMonitoringAccess != null) &&
                (this.m_pXetkMonitoringAccess.ModelData.XetkMonitoring.IsSupportedByDevice) &&
                (this.m_pXetkMonitoringItemList.Count > 0))
            {
                foreach (IXetkMonitoringVariable pMonVar in this.m_pXetkMonitoringItemList)
                {
                    pMonVar.DisplayConfig = (uint)DisplayConfigBits.DisplayConfigBits_DescriptionIdent;
                }

                this.m_pXetkMonitoringItemList.Clear();
            }
        }

        /// <summary>
        /// Same pattern, setting the group description option on the collected variables.
        /// </summary>
        private void OnEventXetkMonitoringDescriptionGroupName(object sender, EventArgs e)
        {
            if ((this.m_pXetkMonitoringAccess != null) &&
                (this.m_pXetkMonitoringAccess.ModelData.XetkMonitoring.IsSupportedByDevice) &&
                (this.m_pXetkMonitoringItemList.Count > 0))
            {
                foreach (IXetkMonitoringVariable pMonVar in this.m_pXetkMonitoringItemList)
                {
                    pMonVar.DisplayConfig = (uint)DisplayConfigBits.DisplayConfigBits_GroupDescription;
                }

                this.m_pXetkMonitoringItemList.Clear();
            }
        }

        /// <summary>
        /// Same pattern, setting the group description ident option on the collected variables.
        /// </summary>
        private void OnEventXetkMonitoringDescriptionGroupAlias(object sender, EventArgs e)
        {
            if ((this.m_pXetkMonitoringAccess != null) &&
                (this.m_pXetkMonitoringAccess.ModelData.XetkMonitoring.IsSupportedByDevice) &&
                (this.m_pXetkMonitoringItemList.Count > 0))
            {
                foreach (IXetkMonitoringVariable pMonVar in this.m_pXetkMonitoringItemList)
                {
                    pMonVar.DisplayConfig = (uint)DisplayConfigBits.DisplayConfigBits_GroupDescriptionIdent;
                }

                this.m_pXetkMonitoringItemList.Clear();
            }
        }


        /// <summary>
        /// Same pattern, switching the collected variables to hexadecimal value display.
        /// </summary>
        private void OnEventXetkMonitoringValueHexadecimal(object sender, EventArgs e)
        {
            if ((this.m_pXetkMonitoringAccess != null) &&
                (this.m_pXetkMonitoringAccess.ModelData.XetkMonitoring.IsSupportedByDevice) &&
                (this.m_pXetkMonitoringItemList.Count > 0))
            {
                foreach (IXetkMonitoringVariable pMonVar in this.m_pXetkMonitoringItemList)
                {
                    pMonVar.DisplayConfig = (uint)DisplayConfigBits.DisplayConfigBits_ValueHEX;
                }

                this.m_pXetkMonitoringItemList.Clear();
            }
        }

        /// <summary>
        /// Same pattern, switching the collected variables to physical value display.
        /// </summary>
        private void OnEventXetkMonitoringValuePhysical(object sender, EventArgs e)
        {
            if ((this.m_pXetkMonitoringAccess != null) &&
                (this.m_pXetkMonitoringAccess.ModelData.XetkMonitoring.IsSupportedByDevice) &&
                (this.m_pXetkMonitoringItemList.Count > 0))
            {
                foreach (IXetkMonitoringVariable pMonVar in this.m_pXetkMonitoringItemList)
                {
                    pMonVar.DisplayConfig = (uint)DisplayConfigBits.DisplayConfigBits_ValuePHYS;
                }

                this.m_pXetkMonitoringItemList.Clear();
            }
        }

        /// <summary>
        /// Ctrl together with key value 65, the A key, selects every row of the monitoring list, so
        /// all variables can be configured at once.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyValue == 65)
            {
                foreach (ListViewItem pListViewItem in this.m_pListViewXetkMonitoring.Items)
                {
                    pListViewItem.Selected = true;
                }
            }
        }
        #endregion

        #region Auto generated

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components held by the container, such as the image lists, are disposed only on an
            // explicit dispose, not from the finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList       m_pImageListButtonsSmall;
        private BarItem                              m_pButtonRefresh;
        private ImageList                            m_pImageListSymbolsSmall;
        private ImageList                            m_pImageListSymbolsLarge;
        private Panel                                m_pPanelMain;
        private SplitContainer                       m_pSplitContainer;
        /// <summary>
        /// Top list with one row per workspace device; each row's Tag holds its IDevice.
        /// </summary>
        private ListView                             m_pListViewHardware;
        private ColumnHeader   m_pColumnHeaderType;
        private ColumnHeader   m_pColumnHeaderAlias;
        private ColumnHeader   m_pColumnHeaderSN;
        private ColumnHeader m_pColumnHeaderIpAddress;
        private Label                                m_pDivider;
        private BarItem                              m_pButtonViewSymbols;
        private BarItem                              m_pButtonViewDetails;
        private SplitContainer                       m_pSplitContainerInfo;
        /// <summary>
        /// Status rows; each Tag holds the status key as a string, which UpdateStatus parses back.
        /// </summary>
        private ListView                             m_pListViewStatus;
        private ColumnHeader   m_pColumnHeaderName;
        private ColumnHeader   m_pColumnHeaderValue;
        /// <summary>
        /// Hardware information rows; each Tag holds the information key as a string.
        /// </summary>
        private ListView                             m_pListViewHWInfo;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ImageList                            m_pImageListStatusSmall;
        private SplitContainer               m_SplitContainerStatusMonVars;
        /// <summary>
        /// Monitoring rows, matched by their text rather than by a Tag.
        /// </summary>
        private ListView            m_pListViewXetkMonitoring;
        private ColumnHeader        m_pMonVarsName;
        private ColumnHeader        m_pMonVarsValue;
        private ColumnHeader m_pColumnHeaderHostName;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HardwareListControl));
            this.m_pImageListButtonsSmall = new System.Windows.Forms.ImageList(this.components);
            this.m_pButtonRefresh = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_pButtonViewSymbols = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_pButtonViewDetails = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_pImageListSymbolsLarge = new System.Windows.Forms.ImageList(this.components);
            this.m_pImageListSymbolsSmall = new System.Windows.Forms.ImageList(this.components);
            this.m_pPanelMain = new System.Windows.Forms.Panel();
            this.m_pDivider = new System.Windows.Forms.Label();
            this.m_pSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_pListViewHardware = new System.Windows.Forms.ListView();
            this.m_pColumnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.m_pColumnHeaderAlias = new System.Windows.Forms.ColumnHeader();
            this.m_pColumnHeaderSN = new System.Windows.Forms.ColumnHeader();
            this.m_pColumnHeaderIpAddress = new System.Windows.Forms.ColumnHeader();
            this.m_pColumnHeaderHostName = new System.Windows.Forms.ColumnHeader();
            this.m_pSplitContainerInfo = new System.Windows.Forms.SplitContainer();
            this.m_pListViewHWInfo = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.m_pImageListStatusSmall = new System.Windows.Forms.ImageList(this.components);
            this.m_SplitContainerStatusMonVars = new System.Windows.Forms.SplitContainer();
            this.m_pListViewStatus = new System.Windows.Forms.ListView();
            this.m_pColumnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.m_pColumnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.m_pListViewXetkMonitoring = new System.Windows.Forms.ListView();
            this.m_pMonVarsName = new System.Windows.Forms.ColumnHeader();
            this.m_pMonVarsValue = new System.Windows.Forms.ColumnHeader();
            this.m_pPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pSplitContainer)).BeginInit();
            this.m_pSplitContainer.Panel1.SuspendLayout();
            this.m_pSplitContainer.Panel2.SuspendLayout();
            this.m_pSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pSplitContainerInfo)).BeginInit();
            this.m_pSplitContainerInfo.Panel1.SuspendLayout();
            this.m_pSplitContainerInfo.Panel2.SuspendLayout();
            this.m_pSplitContainerInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitContainerStatusMonVars)).BeginInit();
            this.m_SplitContainerStatusMonVars.Panel1.SuspendLayout();
            this.m_SplitContainerStatusMonVars.Panel2.SuspendLayout();
            this.m_SplitContainerStatusMonVars.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pImageListButtonsSmall
            // 
            this.m_pImageListButtonsSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_pImageListButtonsSmall.ImageStream")));
            this.m_pImageListButtonsSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.m_pImageListButtonsSmall.Images.SetKeyName(0, "refresh.png");
            this.m_pImageListButtonsSmall.Images.SetKeyName(1, "view_symbols.png");
            this.m_pImageListButtonsSmall.Images.SetKeyName(2, "view_details.png");
            // 
            // m_pButtonRefresh
            // 
            this.m_pButtonRefresh.BarName = "m_pButtonRefresh";
            this.m_pButtonRefresh.ID = "Refresh";
            this.m_pButtonRefresh.ImageIndex = 0;
            this.m_pButtonRefresh.ImageList = this.m_pImageListButtonsSmall;
            this.m_pButtonRefresh.ShowToolTipInPopUp = false;
            this.m_pButtonRefresh.SizeToFit = true;
            // 
            // m_pButtonViewSymbols
            // 
            this.m_pButtonViewSymbols.BarName = "m_pButtonViewSymbols";
            this.m_pButtonViewSymbols.ImageIndex = 1;
            this.m_pButtonViewSymbols.ImageList = this.m_pImageListButtonsSmall;
            this.m_pButtonViewSymbols.ShowToolTipInPopUp = false;
            this.m_pButtonViewSymbols.SizeToFit = true;
            this.m_pButtonViewSymbols.Click += new System.EventHandler(this.OnViewSymbolsClick);
            // 
            // m_pButtonViewDetails
            // 
            this.m_pButtonViewDetails.BarName = "m_pButtonViewDetails";
            this.m_pButtonViewDetails.Checked = true;
            this.m_pButtonViewDetails.ImageIndex = 2;
            this.m_pButtonViewDetails.ImageList = this.m_pImageListButtonsSmall;
            this.m_pButtonViewDetails.ShowToolTipInPopUp = false;
            this.m_pButtonViewDetails.SizeToFit = true;
            this.m_pButtonViewDetails.Click += new System.EventHandler(this.OnViewDetailsClick);
            // 
            // m_pImageListSymbolsLarge
            // 
            this.m_pImageListSymbolsLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_pImageListSymbolsLarge.ImageStream")));
            this.m_pImageListSymbolsLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.m_pImageListSymbolsLarge.Images.SetKeyName(0, "cpu.png");
            this.m_pImageListSymbolsLarge.Images.SetKeyName(1, "cpu_inactive.png");
            this.m_pImageListSymbolsLarge.Images.SetKeyName(2, "cpu_busy.png");
            // 
            // m_pImageListSymbolsSmall
            // 
            this.m_pImageListSymbolsSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_pImageListSymbolsSmall.ImageStream")));
            this.m_pImageListSymbolsSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.m_pImageListSymbolsSmall.Images.SetKeyName(0, "cpu.png");
            this.m_pImageListSymbolsSmall.Images.SetKeyName(1, "cpu_inactive.png");
            this.m_pImageListSymbolsSmall.Images.SetKeyName(2, "cpu_busy.png");
            // 
            // m_pPanelMain
            // 
            this.m_pPanelMain.Controls.Add(this.m_pDivider);
            this.m_pPanelMain.Controls.Add(this.m_pSplitContainer);
            this.m_pPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pPanelMain.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelMain.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.m_pPanelMain.Name = "m_pPanelMain";
            this.m_pPanelMain.Padding = new System.Windows.Forms.Padding(4, 6, 4, 4);
            this.m_pPanelMain.Size = new System.Drawing.Size(568, 753);
            this.m_pPanelMain.TabIndex = 5;
            // 
            // m_pDivider
            // 
            this.m_pDivider.BackColor = System.Drawing.SystemColors.Control;
            this.m_pDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pDivider.Location = new System.Drawing.Point(4, 6);
            this.m_pDivider.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_pDivider.Name = "m_pDivider";
            this.m_pDivider.Size = new System.Drawing.Size(560, 2);
            this.m_pDivider.TabIndex = 12;
            // 
            // m_pSplitContainer
            // 
            this.m_pSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pSplitContainer.Location = new System.Drawing.Point(4, 6);
            this.m_pSplitContainer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.m_pSplitContainer.Name = "m_pSplitContainer";
            this.m_pSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_pSplitContainer.Panel1
            // 
            this.m_pSplitContainer.Panel1.Controls.Add(this.m_pListViewHardware);
            // 
            // m_pSplitContainer.Panel2
            // 
            this.m_pSplitContainer.Panel2.Controls.Add(this.m_pSplitContainerInfo);
            this.m_pSplitContainer.Size = new System.Drawing.Size(560, 743);
            this.m_pSplitContainer.SplitterDistance = 86;
            this.m_pSplitContainer.SplitterWidth = 12;
            this.m_pSplitContainer.TabIndex = 5;
            this.m_pSplitContainer.TabStop = false;
            // 
            // m_pListViewHardware
            // 
            this.m_pListViewHardware.AllowColumnReorder = true;
            this.m_pListViewHardware.CausesValidation = false;
            this.m_pListViewHardware.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_pColumnHeaderType,
            this.m_pColumnHeaderAlias,
            this.m_pColumnHeaderSN,
            this.m_pColumnHeaderIpAddress,
            this.m_pColumnHeaderHostName});
            this.m_pListViewHardware.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pListViewHardware.FullRowSelect = true;
            this.m_pListViewHardware.HideSelection = false;
            this.m_pListViewHardware.LabelWrap = false;
            this.m_pListViewHardware.LargeImageList = this.m_pImageListSymbolsLarge;
            this.m_pListViewHardware.Location = new System.Drawing.Point(0, 0);
            this.m_pListViewHardware.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.m_pListViewHardware.MultiSelect = false;
            this.m_pListViewHardware.Name = "m_pListViewHardware";
            this.m_pListViewHardware.ShowGroups = false;
            this.m_pListViewHardware.ShowItemToolTips = true;
            this.m_pListViewHardware.Size = new System.Drawing.Size(560, 86);
            this.m_pListViewHardware.SmallImageList = this.m_pImageListSymbolsSmall;
            this.m_pListViewHardware.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_pListViewHardware.TabIndex = 4;
            this.m_pListViewHardware.UseCompatibleStateImageBehavior = false;
            this.m_pListViewHardware.View = System.Windows.Forms.View.Details;
            this.m_pListViewHardware.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnListViewHardwareColumnClick);
            this.m_pListViewHardware.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.OnListViewHardwareColumnWidthChanged);
            this.m_pListViewHardware.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnListViewHardwareItemSelectionChanged);
            this.m_pListViewHardware.Resize += new System.EventHandler(this.OnListViewHardwareResize);
            // 
            // m_pColumnHeaderType
            // 
            this.m_pColumnHeaderType.Text = "Type";
            this.m_pColumnHeaderType.Width = 107;
            // 
            // m_pColumnHeaderAlias
            // 
            this.m_pColumnHeaderAlias.Text = "Alias";
            // 
            // m_pColumnHeaderSN
            // 
            this.m_pColumnHeaderSN.Text = "SN";
            // 
            // m_pColumnHeaderIpAddress
            // 
            this.m_pColumnHeaderIpAddress.Text = "IPAddress";
            this.m_pColumnHeaderIpAddress.Width = 80;
            // 
            // m_pColumnHeaderHostName
            // 
            this.m_pColumnHeaderHostName.Text = "HostName";
            this.m_pColumnHeaderHostName.Width = 108;
            // 
            // m_pSplitContainerInfo
            // 
            this.m_pSplitContainerInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pSplitContainerInfo.Location = new System.Drawing.Point(0, 0);
            this.m_pSplitContainerInfo.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.m_pSplitContainerInfo.Name = "m_pSplitContainerInfo";
            this.m_pSplitContainerInfo.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_pSplitContainerInfo.Panel1
            // 
            this.m_pSplitContainerInfo.Panel1.Controls.Add(this.m_pListViewHWInfo);
            // 
            // m_pSplitContainerInfo.Panel2
            // 
            this.m_pSplitContainerInfo.Panel2.Controls.Add(this.m_SplitContainerStatusMonVars);
            this.m_pSplitContainerInfo.Size = new System.Drawing.Size(560, 645);
            this.m_pSplitContainerInfo.SplitterDistance = 121;
            this.m_pSplitContainerInfo.SplitterWidth = 12;
            this.m_pSplitContainerInfo.TabIndex = 0;
            // 
            // m_pListViewHWInfo
            // 
            this.m_pListViewHWInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.m_pListViewHWInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pListViewHWInfo.FullRowSelect = true;
            this.m_pListViewHWInfo.GridLines = true;
            this.m_pListViewHWInfo.HideSelection = false;
            this.m_pListViewHWInfo.Location = new System.Drawing.Point(0, 0);
            this.m_pListViewHWInfo.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.m_pListViewHWInfo.Name = "m_pListViewHWInfo";
            this.m_pListViewHWInfo.Size = new System.Drawing.Size(560, 121);
            this.m_pListViewHWInfo.SmallImageList = this.m_pImageListStatusSmall;
            this.m_pListViewHWInfo.TabIndex = 0;
            this.m_pListViewHWInfo.UseCompatibleStateImageBehavior = false;
            this.m_pListViewHWInfo.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 155;
            // 
            // m_pImageListStatusSmall
            // 
            this.m_pImageListStatusSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_pImageListStatusSmall.ImageStream")));
            this.m_pImageListStatusSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.m_pImageListStatusSmall.Images.SetKeyName(0, "element_replace.ico");
            this.m_pImageListStatusSmall.Images.SetKeyName(1, "cpu_run.ico");
            this.m_pImageListStatusSmall.Images.SetKeyName(2, "cpu_stop.ico");
            // 
            // m_SplitContainerStatusMonVars
            // 
            this.m_SplitContainerStatusMonVars.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SplitContainerStatusMonVars.Location = new System.Drawing.Point(0, 0);
            this.m_SplitContainerStatusMonVars.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.m_SplitContainerStatusMonVars.Name = "m_SplitContainerStatusMonVars";
            this.m_SplitContainerStatusMonVars.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_SplitContainerStatusMonVars.Panel1
            // 
            this.m_SplitContainerStatusMonVars.Panel1.Controls.Add(this.m_pListViewStatus);
            // 
            // m_SplitContainerStatusMonVars.Panel2
            // 
            this.m_SplitContainerStatusMonVars.Panel2.Controls.Add(this.m_pListViewXetkMonitoring);
            this.m_SplitContainerStatusMonVars.Size = new System.Drawing.Size(560, 512);
            this.m_SplitContainerStatusMonVars.SplitterDistance = 148;
            this.m_SplitContainerStatusMonVars.SplitterWidth = 12;
            this.m_SplitContainerStatusMonVars.TabIndex = 3;
            // 
            // m_pListViewStatus
            // 
            this.m_pListViewStatus.CausesValidation = false;
            this.m_pListViewStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_pColumnHeaderName,
            this.m_pColumnHeaderValue});
            this.m_pListViewStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pListViewStatus.FullRowSelect = true;
            this.m_pListViewStatus.GridLines = true;
            this.m_pListViewStatus.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_pListViewStatus.HideSelection = false;
            this.m_pListViewStatus.LabelWrap = false;
            this.m_pListViewStatus.Location = new System.Drawing.Point(0, 0);
            this.m_pListViewStatus.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.m_pListViewStatus.Name = "m_pListViewStatus";
            this.m_pListViewStatus.ShowGroups = false;
            this.m_pListViewStatus.Size = new System.Drawing.Size(560, 148);
            this.m_pListViewStatus.SmallImageList = this.m_pImageListStatusSmall;
            this.m_pListViewStatus.TabIndex = 1;
            this.m_pListViewStatus.TabStop = false;
            this.m_pListViewStatus.UseCompatibleStateImageBehavior = false;
            this.m_pListViewStatus.View = System.Windows.Forms.View.Details;
            // 
            // m_pColumnHeaderName
            // 
            this.m_pColumnHeaderName.Text = "Name";
            this.m_pColumnHeaderName.Width = 150;
            // 
            // m_pColumnHeaderValue
            // 
            this.m_pColumnHeaderValue.Text = "Value";
            this.m_pColumnHeaderValue.Width = 155;
            // 
            // m_pListViewXetkMonitoring
            // 
            this.m_pListViewXetkMonitoring.CausesValidation = false;
            this.m_pListViewXetkMonitoring.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_pMonVarsName,
            this.m_pMonVarsValue});
            this.m_pListViewXetkMonitoring.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pListViewXetkMonitoring.FullRowSelect = true;
            this.m_pListViewXetkMonitoring.GridLines = true;
            this.m_pListViewXetkMonitoring.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_pListViewXetkMonitoring.HideSelection = false;
            this.m_pListViewXetkMonitoring.LabelWrap = false;
            this.m_pListViewXetkMonitoring.Location = new System.Drawing.Point(0, 0);
            this.m_pListViewXetkMonitoring.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.m_pListViewXetkMonitoring.Name = "m_pListViewXetkMonitoring";
            this.m_pListViewXetkMonitoring.ShowGroups = false;
            this.m_pListViewXetkMonitoring.ShowItemToolTips = true;
            this.m_pListViewXetkMonitoring.Size = new System.Drawing.Size(560, 352);
            this.m_pListViewXetkMonitoring.SmallImageList = this.m_pImageListStatusSmall;
            this.m_pListViewXetkMonitoring.TabIndex = 1;
            this.m_pListViewXetkMonitoring.TabStop = false;
            this.m_pListViewXetkMonitoring.UseCompatibleStateImageBehavior = false;
            this.m_pListViewXetkMonitoring.View = System.Windows.Forms.View.Details;
            this.m_pListViewXetkMonitoring.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.m_pListViewXetkMonitoring.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnListViewXetkMonitoringMouseClick);
            // 
            // m_pMonVarsName
            // 
            this.m_pMonVarsName.Text = "Name";
            this.m_pMonVarsName.Width = 150;
            // 
            // m_pMonVarsValue
            // 
            this.m_pMonVarsValue.Text = "Value";
            this.m_pMonVarsValue.Width = 155;
            // 
            // HardwareListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.m_pPanelMain);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "HardwareListControl";
            this.Size = new System.Drawing.Size(568, 753);
            this.m_pPanelMain.ResumeLayout(false);
            this.m_pSplitContainer.Panel1.ResumeLayout(false);
            this.m_pSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pSplitContainer)).EndInit();
            this.m_pSplitContainer.ResumeLayout(false);
            this.m_pSplitContainerInfo.Panel1.ResumeLayout(false);
            this.m_pSplitContainerInfo.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pSplitContainerInfo)).EndInit();
            this.m_pSplitContainerInfo.ResumeLayout(false);
            this.m_SplitContainerStatusMonVars.Panel1.ResumeLayout(false);
            this.m_SplitContainerStatusMonVars.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitContainerStatusMonVars)).EndInit();
            this.m_SplitContainerStatusMonVars.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        /// <summary>
        /// Compares two hardware rows by the text in one fixed column.
        /// </summary>
        internal class Sorter : IComparer
        {
            protected int m_iColumn;

            public Sorter(int iColumn)
            {
                this.m_iColumn = iColumn;
            }

            /// <summary>
            /// The item passed as x is compared first, so the result sorts ascending by the column
            /// text, using String.Compare's culture-sensitive, case-sensitive order.
            /// </summary>
            public int Compare(object x, object y)
            {
                ListViewItem pListViewItemY = x as ListViewItem;
                ListViewItem pListViewItemX = y as ListViewItem;
                return String.Compare(pListViewItemY.SubItems[m_iColumn].Text, pListViewItemX.SubItems[m_iColumn].Text);
            }
        }
    }
}
