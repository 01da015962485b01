/*
 * Shows errors and warnings as a pad docked at the bottom, in one headerless ListView column. The
 * three Add methods all pass to AddItem with an icon index and a sort rank: 0 for errors, 1 for
 * download errors and 2 for warnings. AddItem stores the rank and the logging category in the
 * item's Tag and re-sorts the list after every insertion. Methods that change the list check
 * InvokeRequired and post themselves to the control's thread with BeginInvoke, so they can return
 * before the change is applied. ClearCategory removes only the items whose stored category
 * matches.
 */
using System.Drawing;
using System.Windows.Forms;
using FunctionLibrary;
using Solrolin.Framework.Core.GAL;
using Syncfusion.Windows.Forms.Tools;

namespace DORSAVEL.XCT.GUI.Tabbing.Controls
{
    /// <summary>
    /// The list of errors and warnings (SAF node XCT.GUI.ErrorWarningListControl), docked at the bottom: each
    /// entry keeps the logging category it was collected for, errors are listed before download errors and
    /// download errors before warnings.
    /// </summary>
    public class ErrorWarningListControl : UserControl, IPad, IErrorWarningList
    {
        /// <summary>
        /// Indices into the image list built in the constructor, so they must follow the order of
        /// the Images.Add calls there.
        /// </summary>
        private const int ErrorImage = 0;
        private const int WarningImage = 1;

        private readonly ListView m_listView = new ListView();

        public ErrorWarningListControl()
        {
            // The error icon is added first so it gets index 0 (ErrorImage) and the warning icon
            // gets index 1 (WarningImage).
            ImageList images = new ImageList();
            images.Images.Add(SystemIcons.Error);
            images.Images.Add(SystemIcons.Warning);

            m_listView.View = View.Details;
            m_listView.HeaderStyle = ColumnHeaderStyle.None;
            m_listView.FullRowSelect = true;
            m_listView.SmallImageList = images;
            // A single column 1000 pixels wide holds the whole message; the header is hidden, so
            // it has no caption.
            m_listView.Columns.Add(string.Empty, 1000);
            // Sort in AddItem reorders the list through this sorter after each insertion.
            m_listView.ListViewItemSorter = new ErrorWarningsSorter();
            m_listView.Dock = DockStyle.Fill;
            Controls.Add(m_listView);
        }

        #region IPad Members

        /// <summary>
        /// Returns a resource key, not display text.
        /// </summary>
        public string TabText
        {
            get { return "Text.Pad.TabText.ErrorsWarnings"; }
        }

        public string Tooltip
        {
            get { return string.Empty; }
        }

        public object TabIcon
        {
            get { return null; }
        }

        public object Interior
        {
            get { return this; }
        }

        public object PositionHint
        {
            get { return DockingStyle.Bottom; }
        }

        #endregion

        #region IErrorWarningList Members

        public void AddError(string error, Categories loggingCategory)
        {
            AddItem(error, ErrorImage, 0, loggingCategory);
        }

        /// <summary>
        /// Uses the same icon as AddError but rank 1, so the list keeps download errors in their
        /// own group.
        /// </summary>
        public void AddDownloadError(string error, Categories loggingCategory)
        {
            AddItem(error, ErrorImage, 1, loggingCategory);
        }

        public void AddWarning(string warning, Categories loggingCategory)
        {
            AddItem(warning, WarningImage, 2, loggingCategory);
        }

        public void Clear()
        {
            // BeginInvoke only queues the call, so the list may still hold its items when this
            // returns.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Clear));
                return;
            }
            m_listView.Items.Clear();
        }

        public void ClearCategory(Categories category)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CategoryDelegate(ClearCategory), category);
                return;
            }
            // Walking backwards keeps RemoveAt from shifting items not yet visited; removing index
            // 2 of four items leaves indices 0 and 1 unchanged.
            for (int i = m_listView.Items.Count - 1; i >= 0; i--)
            {
                // The cast relies on every item having an ErrorWarningItemInfo Tag, which AddItem
                // gives each item it creates.
                if (((ErrorWarningItemInfo)m_listView.Items[i].Tag).LoggingCategory == category)
                    m_listView.Items.RemoveAt(i);
            }
        }

        #endregion

        /// <summary>
        /// Entries may come from worker threads; they are added on the thread that owns the list.
        /// </summary>
        private void AddItem(string message, int imageIndex, int visibilityValue, Categories loggingCategory)
        {
            if (InvokeRequired)
            {
                // Requeues the same four arguments on the owning thread; ListItemDelegate must
                // match AddItem's parameters.
                BeginInvoke(new ListItemDelegate(AddItem), message, imageIndex, visibilityValue, loggingCategory);
                return;
            }
            ListViewItem item = new ListViewItem(message, imageIndex);
            // The Tag carries the rank for sorting and the category that ClearCategory filters on.
            item.Tag = new ErrorWarningItemInfo(visibilityValue, loggingCategory);
            m_listView.Items.Add(item);
            m_listView.Sort();
        }

        /// <summary>
        /// Lets ClearCategory pass its category argument through BeginInvoke.
        /// </summary>
        private delegate void CategoryDelegate(Categories category);
    }
}
