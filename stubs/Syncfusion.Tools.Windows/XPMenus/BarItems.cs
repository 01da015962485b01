// Stand-in for the Syncfusion XPMenus collection Syncfusion.Windows.Forms.Tools.XPMenus.BarItems
// (Syncfusion.Tools.Windows): the ordered items of a bar or a parent item, with the items that begin a group.
using System;
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  public class BarItems {
    private readonly List<BarItem> m_items = new List<BarItem>();
    private readonly HashSet<BarItem> m_groupStarts = new HashSet<BarItem>();

    /// <summary>Raised when items are added or removed or a group begins at another item.</summary>
    internal event EventHandler Changed;

    public int Count { get { return m_items.Count; } }

    public BarItem this[int index] { get { return m_items[index]; } }

    /// <summary>Adds a BarItem (given as BarItem or through one of the interfaces a BarItem implements).</summary>
    public int Add(object item) {
      BarItem barItem = item as BarItem;
      if (barItem == null) {
        throw new ArgumentException("The item must be a BarItem.", "item");
      }
      m_items.Add(barItem);
      OnChanged();
      return m_items.Count - 1;
    }

    /// <summary>Marks <paramref name="item"/> as the first item of a group: a separator goes before it.</summary>
    internal void BeginGroupAt(BarItem item) {
      if (item != null && m_groupStarts.Add(item)) {
        OnChanged();
      }
    }

    internal bool BeginsGroup(BarItem item) {
      return m_groupStarts.Contains(item);
    }

    private void OnChanged() {
      EventHandler handler = Changed;
      if (handler != null) {
        handler(this, EventArgs.Empty);
      }
    }
  }
}
