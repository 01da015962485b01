// Stand-in for the Syncfusion component Syncfusion.Windows.Forms.Tools.TabbedMDIManager (Syncfusion.Tools.Windows):
// shows the MDI children of a form as tabs above the MDI area. Each child gets a tab with its caption; clicking a tab
// activates the child, activating a child selects its tab, closing one activates the tab that takes its place; the
// children fill the MDI area (maximized). The child a tab replaces gets its Deactivate, the new one its Activated.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  public class TabbedMDIManager : Component {
    private readonly ToolStrip m_tabs = new ToolStrip();
    private readonly List<Form> m_children = new List<Form>();
    private Form m_container;
    private MdiClient m_client;
    private Type m_tabStyle = typeof(TabRenderer2D);

    public TabbedMDIManager() {
      m_tabs.GripStyle = ToolStripGripStyle.Hidden;
      m_tabs.Dock = DockStyle.Top;
      m_tabs.Visible = false;
    }

    /// <summary>The look of the tabs, a TabRenderer type.</summary>
    public Type TabStyle {
      get { return m_tabStyle; }
      set {
        m_tabStyle = value;
        m_tabs.RenderMode = TabRendererBase.Create(value).RenderMode;
      }
    }

    public bool ThemesEnabled { get; set; }

    /// <summary>Starts showing the MDI children of <paramref name="mdiContainer"/> as tabs.</summary>
    public void AttachToMdiContainer(Form mdiContainer) {
      if (mdiContainer == null) {
        throw new ArgumentNullException("mdiContainer");
      }
      DetachFromMdiContainer();
      m_container = mdiContainer;
      m_container.MdiChildActivate += OnMdiChildActivate;
      m_container.ControlAdded += OnContainerControlAdded;
      m_container.Controls.Add(m_tabs);
      foreach (Control control in m_container.Controls) {
        if (control is MdiClient) {
          m_client = (MdiClient)control;
        }
      }
      m_client.ControlAdded += OnChildAdded;
      PlaceTabs();
      Synchronize();
    }

    private void DetachFromMdiContainer() {
      if (m_container == null) {
        return;
      }
      m_container.MdiChildActivate -= OnMdiChildActivate;
      m_container.ControlAdded -= OnContainerControlAdded;
      m_container.Controls.Remove(m_tabs);
      m_client.ControlAdded -= OnChildAdded;
      foreach (Form child in m_children) {
        child.TextChanged -= OnChildTextChanged;
        child.FormClosed -= OnChildClosed;
      }
      m_children.Clear();
      m_tabs.Items.Clear();
      m_container = null;
    }

    /// <summary>
    /// Mono raises the Deactivate of the active child only while it is the container's active control, and the Activated
    /// of the child it activates only while that one is not (and once until its next Deactivate): before
    /// <paramref name="next"/> is opened or activated, the child it replaces becomes the active control (else the MDI area).
    /// </summary>
    private void MarkActiveChild(Form next) {
      Form active = m_container.ActiveMdiChild;
      if (active != null) {
        m_container.ActiveControl = active != next ? active : m_client;
      }
    }

    private void OnChildAdded(object sender, ControlEventArgs e) {
      MarkActiveChild((Form)e.Control);
    }

    /// <summary>Keeps the tabs docked right above the MDI area (just before the MdiClient in docking order).</summary>
    private void PlaceTabs() {
      int wanted = m_container.Controls.GetChildIndex(m_client) + 1;
      if (m_container.Controls.GetChildIndex(m_tabs) != wanted && wanted < m_container.Controls.Count) {
        m_container.Controls.SetChildIndex(m_tabs, wanted);
      }
    }

    private void OnContainerControlAdded(object sender, ControlEventArgs e) {
      if (e.Control != m_tabs) {
        PlaceTabs();
      }
    }

    private void OnMdiChildActivate(object sender, EventArgs e) {
      Synchronize();
    }

    /// <summary>Adds a tab for each new MDI child and marks the active one.</summary>
    private void Synchronize() {
      if (m_container == null) {
        return;
      }
      foreach (Form child in m_container.MdiChildren) {
        if (!m_children.Contains(child)) {
          m_children.Add(child);
          child.TextChanged += OnChildTextChanged;
          child.FormClosed += OnChildClosed;
          if (child.WindowState != FormWindowState.Maximized) {
            child.WindowState = FormWindowState.Maximized;
          }
        }
      }
      UpdateTabs();
    }

    private void UpdateTabs() {
      Form active = m_container != null ? m_container.ActiveMdiChild : null;
      m_tabs.SuspendLayout();
      m_tabs.Items.Clear();
      foreach (Form child in m_children) {
        ToolStripButton tab = new ToolStripButton(child.Text);
        if (child.Icon != null) {
          tab.Image = child.Icon.ToBitmap();
        }
        tab.Checked = child == active;
        tab.Tag = child;
        tab.Click += OnTabClick;
        m_tabs.Items.Add(tab);
      }
      m_tabs.ResumeLayout();
      m_tabs.Visible = m_children.Count > 0;
    }

    private void OnTabClick(object sender, EventArgs e) {
      Form child = (Form)((ToolStripItem)sender).Tag;
      MarkActiveChild(child);
      child.Activate();
    }

    private void OnChildTextChanged(object sender, EventArgs e) {
      UpdateTabs();
    }

    private void OnChildClosed(object sender, FormClosedEventArgs e) {
      Form child = (Form)sender;
      child.TextChanged -= OnChildTextChanged;
      child.FormClosed -= OnChildClosed;
      int index = m_children.IndexOf(child);
      m_children.Remove(child);
      // The tab that takes the closed one's place (or the last tab) becomes the active child.
      if (index >= 0 && m_children.Count > 0) {
        Form next = m_children[Math.Min(index, m_children.Count - 1)];
        MarkActiveChild(next);
        next.Activate();
      }
      UpdateTabs();
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        DetachFromMdiContainer();
        m_tabs.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
