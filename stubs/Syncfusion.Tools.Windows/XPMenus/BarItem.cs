// Stand-in for the Syncfusion XPMenus item Syncfusion.Windows.Forms.Tools.XPMenus.BarItem (Syncfusion.Tools.Windows):
// one command of a menu or tool bar. Each place the item is shown in gets its own ToolStripItem ("view"); the item
// keeps text, image, shortcut and enabled/checked/visible state and pushes every change to its views.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  [Serializable]
  public class BarItem : Component, ISerializable {
    private string m_id = string.Empty;
    private string m_text = string.Empty;
    private string m_tooltip = string.Empty;
    private bool m_enabled = true;
    private bool m_visible = true;
    private bool m_checked;
    private bool m_customizable = true;
    private Shortcut m_shortcut = Shortcut.None;
    private ImageList m_imageList;
    private ImageList m_largeImageList;
    private int m_imageIndex = -1;
    private int m_categoryIndex = -1;
    private string m_barName = string.Empty;
    private bool m_showToolTipInPopUp = true;
    private bool m_sizeToFit;
    [NonSerialized] private MainFrameBarManager m_manager;
    [NonSerialized] private List<ToolStripItem> m_views;

    public event EventHandler Click;

    public BarItem() {
    }

    protected BarItem(SerializationInfo info, StreamingContext context) {
      m_id = info.GetString("ID");
      m_text = info.GetString("Text");
      m_tooltip = info.GetString("Tooltip");
      m_enabled = info.GetBoolean("Enabled");
      m_visible = info.GetBoolean("Visible");
      m_checked = info.GetBoolean("Checked");
      m_customizable = info.GetBoolean("Customizable");
      m_shortcut = (Shortcut)info.GetInt32("Shortcut");
      m_imageIndex = info.GetInt32("ImageIndex");
      m_categoryIndex = info.GetInt32("CategoryIndex");
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue("ID", m_id);
      info.AddValue("Text", m_text);
      info.AddValue("Tooltip", m_tooltip);
      info.AddValue("Enabled", m_enabled);
      info.AddValue("Visible", m_visible);
      info.AddValue("Checked", m_checked);
      info.AddValue("Customizable", m_customizable);
      info.AddValue("Shortcut", (int)m_shortcut);
      info.AddValue("ImageIndex", m_imageIndex);
      info.AddValue("CategoryIndex", m_categoryIndex);
    }

    public string ID {
      get { return m_id; }
      set { m_id = value ?? string.Empty; }
    }

    public virtual string Text {
      get { return m_text; }
      set { m_text = value ?? string.Empty; UpdateViews(); }
    }

    public string Tooltip {
      get { return m_tooltip; }
      set { m_tooltip = value ?? string.Empty; UpdateViews(); }
    }

    public bool Enabled {
      get { return m_enabled; }
      set { m_enabled = value; UpdateViews(); }
    }

    public bool Visible {
      get { return m_visible; }
      set { m_visible = value; UpdateViews(); }
    }

    public bool Checked {
      get { return m_checked; }
      set { m_checked = value; UpdateViews(); }
    }

    /// <summary>Whether the user may move or remove the item when customizing the bars.</summary>
    public bool Customizable {
      get { return m_customizable; }
      set { m_customizable = value; }
    }

    public Shortcut Shortcut {
      get { return m_shortcut; }
      set { m_shortcut = value; UpdateViews(); }
    }

    public ImageList ImageList {
      get { return m_imageList; }
      set { m_imageList = value; UpdateViews(); }
    }

    public ImageList LargeImageList {
      get { return m_largeImageList; }
      set { m_largeImageList = value; UpdateViews(); }
    }

    public int ImageIndex {
      get { return m_imageIndex; }
      set { m_imageIndex = value; UpdateViews(); }
    }

    /// <summary>Index of the item's category in the manager's Categories.</summary>
    public int CategoryIndex {
      get { return m_categoryIndex; }
      set { m_categoryIndex = value; }
    }

    /// <summary>The design name of the item.</summary>
    public string BarName {
      get { return m_barName; }
      set { m_barName = value ?? string.Empty; }
    }

    /// <summary>Whether the tool tip also shows when the item is in a drop-down menu.</summary>
    public bool ShowToolTipInPopUp {
      get { return m_showToolTipInPopUp; }
      set { m_showToolTipInPopUp = value; UpdateViews(); }
    }

    /// <summary>Whether a tool bar button takes the size of its content.</summary>
    public bool SizeToFit {
      get { return m_sizeToFit; }
      set { m_sizeToFit = value; UpdateViews(); }
    }

    /// <summary>The manager the item is shown by (set when it is added to the manager's Items or shown on a bar).</summary>
    internal MainFrameBarManager Manager {
      get { return m_manager; }
      set { m_manager = value; }
    }

    /// <summary>Raises Click, as a click on any view of the item does.</summary>
    internal void PerformClick() {
      EventHandler handler = Click;
      if (handler != null) {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Called before the item is shown (a menu that holds it opens) and, with UpdateUIMFCStyle, while the
    /// application is idle, so that derived items can bring their state up to date.
    /// </summary>
    protected virtual void OnUpdateUI(EventArgs args) {
    }

    internal void RaiseUpdateUI() {
      OnUpdateUI(EventArgs.Empty);
    }

    /// <summary>The image the item shows: its own list first, then the manager's list.</summary>
    internal Image GetImage() {
      ImageList list = m_imageList;
      if (list == null && m_manager != null) {
        list = m_manager.ImageList;
      }
      if (list != null && m_imageIndex >= 0 && m_imageIndex < list.Images.Count) {
        return list.Images[m_imageIndex];
      }
      return null;
    }

    private List<ToolStripItem> Views {
      get {
        if (m_views == null) {
          m_views = new List<ToolStripItem>();
        }
        return m_views;
      }
    }

    /// <summary>Creates the view of this item for a drop-down menu or a main menu bar.</summary>
    internal ToolStripItem CreateMenuView(MainFrameBarManager manager) {
      m_manager = manager ?? m_manager;
      ToolStripItem view = NewMenuView();
      Attach(view);
      return view;
    }

    /// <summary>Creates the view of this item for a tool bar.</summary>
    internal ToolStripItem CreateToolView(MainFrameBarManager manager) {
      m_manager = manager ?? m_manager;
      ToolStripItem view = NewToolView();
      Attach(view);
      return view;
    }

    /// <summary>Forgets a view that was taken off its strip.</summary>
    internal void DetachView(ToolStripItem view) {
      Views.Remove(view);
    }

    private void Attach(ToolStripItem view) {
      view.Tag = this;
      Views.Add(view);
      ApplyState(view);
    }

    protected virtual ToolStripItem NewMenuView() {
      ToolStripMenuItem view = new ToolStripMenuItem();
      view.Click += OnViewClick;
      return view;
    }

    protected virtual ToolStripItem NewToolView() {
      ToolStripButton view = new ToolStripButton();
      view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      view.Click += OnViewClick;
      return view;
    }

    private void OnViewClick(object sender, EventArgs e) {
      if (m_enabled) {
        PerformClick();
      }
    }

    /// <summary>Copies the item's state to every view.</summary>
    protected void UpdateViews() {
      if (m_views == null) {
        return;
      }
      foreach (ToolStripItem view in m_views.ToArray()) {
        ApplyState(view);
      }
    }

    protected virtual void ApplyState(ToolStripItem view) {
      Image image = GetImage();
      view.Enabled = m_enabled;
      view.Visible = m_visible;
      view.ToolTipText = m_tooltip;
      view.Image = image;
      if (m_sizeToFit) {
        view.AutoSize = true;
      }
      ToolStripMenuItem menuItem = view as ToolStripMenuItem;
      if (menuItem != null) {
        menuItem.Text = Text;
        menuItem.Checked = m_checked;
        if (!m_showToolTipInPopUp && menuItem.IsOnDropDown) {
          menuItem.ToolTipText = null;
        }
        Keys keys = m_shortcut == Shortcut.None ? Keys.None : (Keys)m_shortcut;
        if (keys == Keys.None || ToolStripManager.IsValidShortcut(keys)) {
          menuItem.ShortcutKeys = keys;
        } else {
          menuItem.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(keys);
        }
        return;
      }
      ToolStripButton button = view as ToolStripButton;
      if (button != null) {
        button.Text = Text;
        button.Checked = m_checked;
        // A tool button with an image shows only the image; the text goes to the tool tip.
        button.DisplayStyle = image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
        if (image != null && string.IsNullOrEmpty(m_tooltip)) {
          button.ToolTipText = Text;
        }
        return;
      }
      view.Text = Text;
    }

    public override string ToString() {
      return string.IsNullOrEmpty(m_id) ? Text : m_id;
    }
  }
}
