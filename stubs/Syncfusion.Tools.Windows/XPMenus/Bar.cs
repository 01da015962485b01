// Stand-in for the Syncfusion XPMenus bar Syncfusion.Windows.Forms.Tools.XPMenus.Bar (Syncfusion.Tools.Windows): a
// main menu or a tool bar of a MainFrameBarManager. The manager shows it on its form as a MenuStrip (IsMainMenu) or a
// ToolStrip.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  [Flags]
  public enum BarStyle {
    /// <summary>A plain bar with none of the styles below.</summary>
    BlankContainer = 0,
    /// <summary>The bar is the form's main menu.</summary>
    IsMainMenu = 1,
    /// <summary>The bar takes a whole row.</summary>
    UseFullRow = 2,
    /// <summary>The bar has a drag handle.</summary>
    DrawDragBorder = 4,
    /// <summary>A tool bar as development environments show them: with a drag handle.</summary>
    IDE = DrawDragBorder
  }

  public class Bar {
    private readonly BarItems m_items = new BarItems();
    private string m_barName = string.Empty;
    private BarStyle m_barStyle = BarStyle.BlankContainer;
    private bool m_allowHiding = true;
    private bool m_visible = true;
    private MainFrameBarManager m_manager;

    public Bar() {
      m_items.Changed += OnItemsChanged;
    }

    /// <summary>The unique name of the bar in its manager.</summary>
    public string BarName {
      get { return m_barName; }
      set { m_barName = value ?? string.Empty; }
    }

    public BarStyle BarStyle {
      get { return m_barStyle; }
      set { m_barStyle = value; Refresh(); }
    }

    /// <summary>Whether the user may hide the bar.</summary>
    public bool AllowHiding {
      get { return m_allowHiding; }
      set { m_allowHiding = value; }
    }

    public bool Visible {
      get { return m_visible; }
      set {
        m_visible = value;
        if (m_manager != null) {
          m_manager.ApplyBarVisibility(this);
        }
      }
    }

    public MainFrameBarManager Manager {
      get { return m_manager; }
      set { m_manager = value; }
    }

    public BarItems Items {
      get { return m_items; }
    }

    /// <summary>A separator is shown before <paramref name="item"/> on the bar.</summary>
    public void BeginGroupAt(BarItem item) {
      m_items.BeginGroupAt(item);
    }

    private void OnItemsChanged(object sender, EventArgs e) {
      Refresh();
    }

    private void Refresh() {
      if (m_manager != null) {
        m_manager.RefreshBar(this);
      }
    }
  }
}
