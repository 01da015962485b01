// Stand-in for the Syncfusion XPMenus item Syncfusion.Windows.Forms.Tools.XPMenus.ToolbarListBarItem
// (Syncfusion.Tools.Windows): a sub menu listing the manager's tool bars; a shown bar is checked and picking an entry
// shows or hides that bar (bars that do not allow hiding are disabled).
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  [Serializable]
  public class ToolbarListBarItem : BarItem {
    public ToolbarListBarItem() {
    }

    protected ToolbarListBarItem(SerializationInfo info, StreamingContext context) : base(info, context) {
    }

    protected override ToolStripItem NewMenuView() {
      ToolStripMenuItem view = new ToolStripMenuItem();
      view.DropDownItems.Add(new ToolStripMenuItem());
      view.DropDownOpening += OnViewDropDownOpening;
      return view;
    }

    protected override ToolStripItem NewToolView() {
      ToolStripDropDownButton view = new ToolStripDropDownButton();
      view.DropDownItems.Add(new ToolStripMenuItem());
      view.DropDownOpening += OnViewDropDownOpening;
      return view;
    }

    private void OnViewDropDownOpening(object sender, EventArgs e) {
      ToolStripDropDownItem view = (ToolStripDropDownItem)sender;
      view.DropDownItems.Clear();
      if (Manager == null) {
        return;
      }
      foreach (Bar bar in Manager.Bars) {
        if ((bar.BarStyle & BarStyle.IsMainMenu) != 0) {
          continue;
        }
        ToolStripMenuItem entry = new ToolStripMenuItem(bar.BarName);
        entry.Checked = bar.Visible;
        entry.Enabled = bar.AllowHiding;
        entry.Tag = bar;
        entry.Click += OnEntryClick;
        view.DropDownItems.Add(entry);
      }
    }

    private static void OnEntryClick(object sender, EventArgs e) {
      Bar bar = (Bar)((ToolStripItem)sender).Tag;
      bar.Visible = !bar.Visible;
    }
  }
}
