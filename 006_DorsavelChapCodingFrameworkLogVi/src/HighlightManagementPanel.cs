using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    /// <summary>
    /// Presents a collection of dynamic highlight controls
    /// </summary>
    public partial class HighlightManagementPanel : UserControl
    {
        /// <summary>
        /// Construct the user control.
        /// </summary>
        public HighlightManagementPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Add a highlight to the collection
        /// </summary>
        private void btnAddHighlight_Click(object sender, EventArgs e)
        {
            Add(new HighlightControl());
        }

        /// <summary>
        /// The collection of highlight controls changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler HighlightCollectionChanged;

        /// <summary>
        /// Access all current highlight controls in the panel.
        /// </summary>
        public IEnumerable<HighlightControl> Highlights { get { return pnlHighlights.Controls.Cast<HighlightControl>(); } }

        /// <summary>
        /// Add a highlight control to the collection
        /// </summary>
        /// <param name="slot"></param>
        public void Add(HighlightControl slot)
        {
            // New controls always go in column 0 at the next free row. With two highlights
            // present, the new one lands in row 2.
            pnlHighlights.Controls.Add(slot, 0, pnlHighlights.Controls.Count);
            // One AutoSize style is added per control, so Remove can drop the style at that
            // control's row index.
            pnlHighlights.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlHighlights.RowCount++;

            slot.Dock = DockStyle.Fill;
            slot.Removed += new EventHandler(HighlightSlotRemoveHandler);
            OnHighlightCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, slot, pnlHighlights.Controls.Count - 1));
        }

        /// <summary>
        /// Remove a highlight from the collection
        /// </summary>
        public bool Remove(HighlightControl slot)
        {
            // GetRow gives -1 for a control that is not in the panel. In that case Remove returns
            // false and raises no event.
            int index = pnlHighlights.GetRow(slot);
            if (index != -1)
            {
                pnlHighlights.Controls.Remove(slot);
                // Unsubscribing stops a detached control from calling Remove again.
                slot.Removed -= HighlightSlotRemoveHandler;

                // push up subsequent controls that are physically below the one removed
                foreach (var control in Highlights)
                {
                    // Rows below the removed one shift up by one so the rows stay contiguous.
                    // Removing row 1 from rows 0 to 3 moves rows 2 and 3 to rows 1 and 2.
                    var controlIndex = pnlHighlights.GetRow(control);
                    if (controlIndex > index)
                        pnlHighlights.SetRow(control, controlIndex - 1);
                }
                // remove the style associated with that control
                pnlHighlights.RowStyles.RemoveAt(index);
                pnlHighlights.RowCount--;
                // The index reported is the row the control held before it was removed.
                OnHighlightCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,slot, index));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handler for user removal of a control
        /// </summary>
        private void HighlightSlotRemoveHandler(object control, EventArgs e)
        {
            Remove((HighlightControl)control);
        }

        protected virtual void OnHighlightCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (HighlightCollectionChanged != null)
                HighlightCollectionChanged(this,e);
        }
    }
}
