// Stand-in for the Syncfusion controls Syncfusion.Windows.Forms.Tools.TabControlAdv and TabPageAdv
// (Syncfusion.Tools.Windows): a tab control whose pages stay among its Controls when their tab is hidden
// (TabVisible), whose pages can be moved (MoveTabPage), with the tab headers on a ToolStrip at the top or bottom.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  public class TabPageAdv : Panel {
    private bool m_tabVisible = true;

    public TabPageAdv() {
      Dock = DockStyle.Fill;
    }

    [Browsable(true)]
    public override string Text {
      get { return base.Text; }
      set { base.Text = value; NotifyOwner(); }
    }

    /// <summary>Whether the page has a tab; a page without one stays in the control but cannot be shown.</summary>
    public bool TabVisible {
      get { return m_tabVisible; }
      set { m_tabVisible = value; NotifyOwner(); }
    }

    public bool ThemesEnabled { get; set; }

    private void NotifyOwner() {
      TabControlAdv owner = Parent as TabControlAdv;
      if (owner != null) {
        owner.UpdateHeaders();
      }
    }
  }

  /// <summary>The pages of a TabControlAdv in tab order.</summary>
  public class TabPageAdvCollection : IEnumerable {
    private readonly TabControlAdv m_owner;
    private readonly List<TabPageAdv> m_pages = new List<TabPageAdv>();

    internal TabPageAdvCollection(TabControlAdv owner) {
      m_owner = owner;
    }

    public int Count { get { return m_pages.Count; } }

    public TabPageAdv this[int index] { get { return m_pages[index]; } }

    /// <summary>Moves the page at <paramref name="from"/> to position <paramref name="to"/>.</summary>
    public void MoveTabPage(int from, int to) {
      TabPageAdv page = m_pages[from];
      m_pages.RemoveAt(from);
      m_pages.Insert(Math.Max(0, Math.Min(to, m_pages.Count)), page);
      m_owner.UpdateHeaders();
    }

    public IEnumerator GetEnumerator() {
      return m_pages.ToArray().GetEnumerator();
    }

    internal List<TabPageAdv> List { get { return m_pages; } }
  }

  public class TabControlAdv : Panel, ISupportInitialize {
    private readonly TabPageAdvCollection m_pages;
    private readonly ToolStrip m_header;
    private TabAlignment m_alignment = TabAlignment.Top;
    private TabPageAdv m_selected;
    private Type m_tabStyle = typeof(TabRenderer2D);

    public TabControlAdv() {
      m_pages = new TabPageAdvCollection(this);
      m_header = new ToolStrip();
      m_header.GripStyle = ToolStripGripStyle.Hidden;
      m_header.Dock = DockStyle.Top;
      m_header.CanOverflow = true;
      Controls.Add(m_header);
      FocusOnTabClick = true;
    }

    public void BeginInit() {
    }

    public void EndInit() {
      UpdateHeaders();
    }

    public TabPageAdvCollection TabPages { get { return m_pages; } }

    public int TabCount { get { return m_pages.Count; } }

    public int SelectedIndex {
      get { return m_selected != null ? m_pages.List.IndexOf(m_selected) : -1; }
      set { Select(value >= 0 && value < m_pages.Count ? m_pages[value] : null); }
    }

    public TabAlignment Alignment {
      get { return m_alignment; }
      set {
        m_alignment = value;
        m_header.Dock = value == TabAlignment.Bottom ? DockStyle.Bottom : DockStyle.Top;
      }
    }

    /// <summary>The look of the tabs, a TabRenderer type.</summary>
    public Type TabStyle {
      get { return m_tabStyle; }
      set {
        m_tabStyle = value;
        m_header.RenderMode = TabRendererBase.Create(value).RenderMode;
      }
    }

    public Size BeforeTouchSize {
      get { return Size; }
      set { Size = value; }
    }

    /// <summary>
    /// Only stored in this stub, which draws no border in this colour, whereas Syncfusion uses it
    /// for the control's single-line border.
    /// </summary>
    public Color FixedSingleBorderColor { get; set; }
    /// <summary>Whether clicking a tab moves the focus into its page.</summary>
    public bool FocusOnTabClick { get; set; }
    public bool PersistTabState { get; set; }
    public string ThemeName { get; set; }
    public bool ThemesEnabled { get; set; }
    /// <summary>
    /// Only stored in this stub, so dragging a tab never reorders the pages as it does in
    /// Syncfusion when this is true; here only TabPages.MoveTabPage reorders them.
    /// </summary>
    public bool UserMoveTabs { get; set; }
    public bool VSLikeScrollButton { get; set; }

    protected override void OnControlAdded(ControlEventArgs e) {
      base.OnControlAdded(e);
      TabPageAdv page = e.Control as TabPageAdv;
      if (page == null) {
        return;
      }
      m_pages.List.Add(page);
      page.Dock = DockStyle.Fill;
      page.Visible = false;
      page.BringToFront();
      if (m_selected == null && page.TabVisible) {
        Select(page);
      } else {
        UpdateHeaders();
      }
    }

    protected override void OnControlRemoved(ControlEventArgs e) {
      base.OnControlRemoved(e);
      TabPageAdv page = e.Control as TabPageAdv;
      if (page == null) {
        return;
      }
      m_pages.List.Remove(page);
      if (m_selected == page) {
        m_selected = null;
        Select(FirstVisible());
      } else {
        UpdateHeaders();
      }
    }

    private TabPageAdv FirstVisible() {
      foreach (TabPageAdv page in m_pages.List) {
        if (page.TabVisible) {
          return page;
        }
      }
      return null;
    }

    private void Select(TabPageAdv page) {
      if (page != null && !m_pages.List.Contains(page)) {
        return;
      }
      m_selected = page;
      foreach (TabPageAdv each in m_pages.List) {
        each.Visible = each == page;
      }
      UpdateHeaders();
    }

    /// <summary>Rebuilds the tab headers from the pages' order, texts and tab visibility.</summary>
    internal void UpdateHeaders() {
      if (m_selected != null && !m_selected.TabVisible) {
        TabPageAdv next = FirstVisible();
        if (next != m_selected) {
          Select(next);
          return;
        }
      }
      m_header.SuspendLayout();
      m_header.Items.Clear();
      foreach (TabPageAdv page in m_pages.List) {
        if (!page.TabVisible) {
          continue;
        }
        ToolStripButton tab = new ToolStripButton(page.Text);
        tab.Checked = page == m_selected;
        tab.Tag = page;
        tab.Click += OnTabClick;
        m_header.Items.Add(tab);
      }
      m_header.ResumeLayout();
      m_header.Visible = m_header.Items.Count > 0;
    }

    private void OnTabClick(object sender, EventArgs e) {
      TabPageAdv page = (TabPageAdv)((ToolStripItem)sender).Tag;
      Select(page);
      if (FocusOnTabClick) {
        page.SelectNextControl(page, true, true, true, true);
      }
    }
  }
}
