// Part of the stand-in for the Syncfusion XPMenus (Syncfusion.Tools.Windows): fills a ToolStrip item list with the
// views of bar items, with separators where a group begins.
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  internal static class MenuBuilder {
    public static void Fill(ToolStripItemCollection target, BarItems items, MainFrameBarManager manager, bool asMenu) {
      Clear(target);
      for (int i = 0; i < items.Count; ++i) {
        BarItem item = items[i];
        if (i > 0 && items.BeginsGroup(item)) {
          target.Add(new ToolStripSeparator());
        }
        target.Add(asMenu ? item.CreateMenuView(manager) : item.CreateToolView(manager));
      }
    }

    /// <summary>Removes every view from <paramref name="target"/> and lets its item forget it.</summary>
    public static void Clear(ToolStripItemCollection target) {
      foreach (ToolStripItem view in target) {
        BarItem item = view.Tag as BarItem;
        if (item != null) {
          item.DetachView(view);
        }
        ToolStripDropDownItem dropDown = view as ToolStripDropDownItem;
        if (dropDown != null && dropDown.HasDropDownItems) {
          Clear(dropDown.DropDownItems);
        }
      }
      target.Clear();
    }
  }
}
