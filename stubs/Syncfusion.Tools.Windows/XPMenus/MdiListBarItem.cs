// Stand-in for the Syncfusion XPMenus item Syncfusion.Windows.Forms.Tools.XPMenus.MdiListBarItem
// (Syncfusion.Tools.Windows): a sub menu listing the MDI child windows of the manager's form; the active one is
// checked and picking one activates it.
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  [Serializable]
  public class MdiListBarItem : BarItem {
    public MdiListBarItem() {
    }

    protected MdiListBarItem(SerializationInfo info, StreamingContext context) : base(info, context) {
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
      Form form = Manager != null ? Manager.Form : null;
      if (form == null) {
        return;
      }
      Form active = form.ActiveMdiChild;
      int number = 1;
      foreach (Form child in form.MdiChildren) {
        if (!child.Visible) {
          continue;
        }
        ToolStripMenuItem entry = new ToolStripMenuItem(string.Format("&{0} {1}", number++, child.Text));
        entry.Checked = child == active;
        entry.Tag = child;
        entry.Click += OnEntryClick;
        view.DropDownItems.Add(entry);
      }
    }

    private static void OnEntryClick(object sender, EventArgs e) {
      Form child = (Form)((ToolStripItem)sender).Tag;
      child.Activate();
    }
  }
}
