// Stand-in for the Syncfusion XPMenus item Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem
// (Syncfusion.Tools.Windows): an item that opens a sub menu of further items. Before the sub menu opens, every item
// in it runs OnUpdateUI, then the sub menu is built from the current items.
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  [Serializable]
  public class ParentBarItem : BarItem {
    [NonSerialized] private BarItems m_items;
    private VisualStyle m_style = VisualStyle.Default;

    public ParentBarItem() {
    }

    protected ParentBarItem(SerializationInfo info, StreamingContext context) : base(info, context) {
    }

    public BarItems Items {
      get {
        if (m_items == null) {
          m_items = new BarItems();
        }
        return m_items;
      }
    }

    public VisualStyle Style {
      get { return m_style; }
      set { m_style = value; }
    }

    /// <summary>A separator is shown before <paramref name="item"/> in the sub menu.</summary>
    public void BeginGroupAt(BarItem item) {
      Items.BeginGroupAt(item);
    }

    protected override ToolStripItem NewMenuView() {
      ToolStripMenuItem view = new ToolStripMenuItem();
      PrepareDropDown(view);
      return view;
    }

    protected override ToolStripItem NewToolView() {
      ToolStripDropDownButton view = new ToolStripDropDownButton();
      PrepareDropDown(view);
      return view;
    }

    private void PrepareDropDown(ToolStripDropDownItem view) {
      // A placeholder keeps the arrow and lets the drop-down open; the real items are built when it opens.
      view.DropDownItems.Add(new ToolStripMenuItem());
      view.DropDownOpening += OnViewDropDownOpening;
    }

    private void OnViewDropDownOpening(object sender, EventArgs e) {
      ToolStripDropDownItem view = (ToolStripDropDownItem)sender;
      for (int i = 0; i < Items.Count; ++i) {
        Items[i].RaiseUpdateUI();
      }
      MenuBuilder.Fill(view.DropDownItems, Items, Manager, true);
    }

    protected override void ApplyState(ToolStripItem view) {
      base.ApplyState(view);
      ToolStripDropDownButton button = view as ToolStripDropDownButton;
      if (button != null) {
        button.DisplayStyle = GetImage() != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
      }
    }
  }
}
