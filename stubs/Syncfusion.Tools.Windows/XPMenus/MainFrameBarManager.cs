// Stand-in for the Syncfusion XPMenus component Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager
// (Syncfusion.Tools.Windows): holds the bars and items of a form and shows them on it, the main menu as a MenuStrip and
// every other bar as a ToolStrip at the top of the form. With UpdateUIMFCStyle the items of the visible bars and the
// items with a shortcut run OnUpdateUI while the application is idle; menu items run it before their menu opens.
// SaveBarState/LoadBarState keep which bars are shown and in what order in an AppStateSerializer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Syncfusion.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  /// <summary>The bars of a MainFrameBarManager, in the order they are shown.</summary>
  public class BarCollection : IEnumerable {
    private readonly List<Bar> m_bars = new List<Bar>();
    private readonly MainFrameBarManager m_owner;

    internal BarCollection(MainFrameBarManager owner) {
      m_owner = owner;
    }

    public int Count { get { return m_bars.Count; } }

    public Bar this[int index] { get { return m_bars[index]; } }

    public int Add(Bar bar) {
      if (bar == null) {
        throw new ArgumentNullException("bar");
      }
      m_bars.Add(bar);
      bar.Manager = m_owner;
      m_owner.OnBarAdded(bar);
      return m_bars.Count - 1;
    }

    internal void Move(Bar bar, int index) {
      if (m_bars.Remove(bar)) {
        m_bars.Insert(Math.Max(0, Math.Min(index, m_bars.Count)), bar);
      }
    }

    public IEnumerator GetEnumerator() {
      return m_bars.GetEnumerator();
    }
  }

  public class MainFrameBarManager : Component, ISupportInitialize {
    private const string StateKeyPrefix = "MainFrameBarManager.";
    private const int IdleUpdateIntervalMs = 250;

    private readonly BarCollection m_bars;
    private readonly BarItems m_items = new BarItems();
    private readonly StringCollection m_categories = new StringCollection();
    private readonly Dictionary<Bar, ToolStrip> m_strips = new Dictionary<Bar, ToolStrip>();
    private Form m_form;
    private bool m_initializing;
    private bool m_initialized;
    private bool m_idleHooked;
    private int m_lastIdleUpdate;
    private bool m_arranging;

    public MainFrameBarManager() {
      m_bars = new BarCollection(this);
      AutoLoadToolBarPositions = true;
      AutoPersistCustomization = true;
      CurrentBaseFormType = string.Empty;
    }

    public MainFrameBarManager(IContainer container, Form form) : this() {
      if (container != null) {
        container.Add(this);
      }
      Form = form;
    }

    public BarCollection Bars { get { return m_bars; } }

    /// <summary>Every item the manager knows, whether or not a bar shows it.</summary>
    public BarItems Items { get { return m_items; } }

    /// <summary>The names of the item categories; BarItem.CategoryIndex points into it.</summary>
    public StringCollection Categories { get { return m_categories; } }

    /// <summary>The form the bars are shown on.</summary>
    public Form Form {
      get { return m_form; }
      set {
        if (m_form == value) {
          return;
        }
        DetachFromForm();
        m_form = value;
        if (m_form != null) {
          m_form.ControlAdded += OnFormControlAdded;
          if (m_initialized) {
            ShowBars();
          }
        }
      }
    }

    /// <summary>When true, EndInit applies the bar positions held in BarPositionInfo.</summary>
    public bool AutoLoadToolBarPositions { get; set; }

    public bool AutoPersistCustomization { get; set; }

    /// <summary>When true, the items of visible bars and those with a shortcut run OnUpdateUI while the application is idle.</summary>
    public bool UpdateUIMFCStyle {
      get { return m_idleHooked; }
      set {
        if (value == m_idleHooked) {
          return;
        }
        m_idleHooked = value;
        if (value) {
          Application.Idle += OnApplicationIdle;
        } else {
          Application.Idle -= OnApplicationIdle;
        }
      }
    }

    /// <summary>Bar layout in the form SaveBarState writes (an empty stream holds none).</summary>
    public MemoryStream BarPositionInfo { get; set; }

    public string CurrentBaseFormType { get; set; }

    public ImageList ImageList { get; set; }

    public ImageList LargeImageList { get; set; }

    public bool ResetCustomization { get; set; }

    private VisualStyle m_style = VisualStyle.Default;
    public VisualStyle Style {
      get { return m_style; }
      set { m_style = value; ApplyLook(); }
    }

    private bool m_themesEnabled;
    public bool ThemesEnabled {
      get { return m_themesEnabled; }
      set { m_themesEnabled = value; ApplyLook(); }
    }

    private Font m_font;
    public Font Font {
      get { return m_font; }
      set {
        m_font = value;
        foreach (ToolStrip strip in m_strips.Values) {
          if (value != null) {
            strip.Font = value;
          }
        }
      }
    }

    public void BeginInit() {
      m_initializing = true;
    }

    /// <summary>Ends initialization: from now on the bars are shown on the form.</summary>
    public virtual void EndInit() {
      m_initializing = false;
      m_initialized = true;
      if (AutoLoadToolBarPositions && BarPositionInfo != null && BarPositionInfo.Length > 0) {
        ApplyState(Encoding.UTF8.GetString(BarPositionInfo.ToArray()));
      }
      ShowBars();
    }

    /// <summary>Puts which bars are shown, and their order, into <paramref name="serializer"/>.</summary>
    public void SaveBarState(AppStateSerializer serializer) {
      StringBuilder text = new StringBuilder();
      using (XmlWriter writer = XmlWriter.Create(text)) {
        writer.WriteStartElement("Bars");
        foreach (Bar bar in m_bars) {
          writer.WriteStartElement("Bar");
          writer.WriteAttributeString("Name", bar.BarName);
          writer.WriteAttributeString("Visible", bar.Visible ? "true" : "false");
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }
      serializer.SerializeObject(StateKey, text.ToString());
    }

    /// <summary>Shows, hides and orders the bars as the state in <paramref name="serializer"/> says.</summary>
    public void LoadBarState(AppStateSerializer serializer) {
      string state = serializer.DeserializeObject(StateKey);
      if (!string.IsNullOrEmpty(state)) {
        ApplyState(state);
      }
    }

    private string StateKey {
      get { return StateKeyPrefix + (m_form != null ? m_form.Name : string.Empty); }
    }

    private void ApplyState(string state) {
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(state);
      int index = 0;
      foreach (XmlElement element in doc.DocumentElement.SelectNodes("Bar")) {
        Bar bar = FindBar(element.GetAttribute("Name"));
        if (bar == null) {
          continue;
        }
        m_bars.Move(bar, index++);
        bar.Visible = element.GetAttribute("Visible") != "false" || !bar.AllowHiding;
      }
      ArrangeStrips();
    }

    private Bar FindBar(string name) {
      foreach (Bar bar in m_bars) {
        if (bar.BarName == name) {
          return bar;
        }
      }
      return null;
    }

    internal void OnBarAdded(Bar bar) {
      if (m_initialized && m_form != null) {
        ShowBar(bar);
        ArrangeStrips();
      }
    }

    internal void OnBarRemoved(Bar bar) {
      ToolStrip strip;
      if (m_strips.TryGetValue(bar, out strip)) {
        m_strips.Remove(bar);
        MenuBuilder.Clear(strip.Items);
        if (strip.Parent != null) {
          strip.Parent.Controls.Remove(strip);
        }
        strip.Dispose();
      }
    }

    /// <summary>Rebuilds the strip of <paramref name="bar"/> after its items or style changed.</summary>
    internal void RefreshBar(Bar bar) {
      ToolStrip strip;
      if (!m_strips.TryGetValue(bar, out strip)) {
        return;
      }
      bool isMenu = (bar.BarStyle & BarStyle.IsMainMenu) != 0;
      if (isMenu != (strip is MenuStrip)) {
        OnBarRemoved(bar);
        ShowBar(bar);
        ArrangeStrips();
        return;
      }
      FillStrip(bar, strip);
    }

    internal void ApplyBarVisibility(Bar bar) {
      ToolStrip strip;
      if (m_strips.TryGetValue(bar, out strip)) {
        strip.Visible = bar.Visible;
      }
    }

    private void ShowBars() {
      if (m_form == null || m_initializing) {
        return;
      }
      foreach (Bar bar in m_bars) {
        if (!m_strips.ContainsKey(bar)) {
          ShowBar(bar);
        }
      }
      ArrangeStrips();
    }

    private void ShowBar(Bar bar) {
      bool isMenu = (bar.BarStyle & BarStyle.IsMainMenu) != 0;
      ToolStrip strip = isMenu ? new MenuStrip() : new ToolStrip();
      strip.Name = bar.BarName;
      strip.Text = bar.BarName;
      strip.Dock = DockStyle.Top;
      strip.Visible = bar.Visible;
      if (m_font != null) {
        strip.Font = m_font;
      }
      m_strips[bar] = strip;
      FillStrip(bar, strip);
      m_form.Controls.Add(strip);
      if (isMenu && m_form.MainMenuStrip == null) {
        m_form.MainMenuStrip = (MenuStrip)strip;
      }
      ApplyLook();
    }

    private void FillStrip(Bar bar, ToolStrip strip) {
      bool isMenu = strip is MenuStrip;
      strip.GripStyle = (bar.BarStyle & BarStyle.DrawDragBorder) != 0 ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
      strip.Stretch = (bar.BarStyle & BarStyle.UseFullRow) != 0 || isMenu;
      strip.SuspendLayout();
      MenuBuilder.Fill(strip.Items, bar.Items, this, isMenu);
      strip.ResumeLayout();
    }

    /// <summary>
    /// Keeps the strips at the end of the form's controls, in bar order, so that they dock outermost: the main menu
    /// at the very top, the tool bars below it, above everything else docked at the top.
    /// </summary>
    private void ArrangeStrips() {
      if (m_form == null || m_arranging) {
        return;
      }
      m_arranging = true;
      try {
        List<ToolStrip> ordered = new List<ToolStrip>();
        for (int i = m_bars.Count - 1; i >= 0; --i) {
          ToolStrip strip;
          if (m_strips.TryGetValue(m_bars[i], out strip) && !(strip is MenuStrip)) {
            ordered.Add(strip);
          }
        }
        for (int i = m_bars.Count - 1; i >= 0; --i) {
          ToolStrip strip;
          if (m_strips.TryGetValue(m_bars[i], out strip) && strip is MenuStrip) {
            ordered.Add(strip);
          }
        }
        int count = m_form.Controls.Count;
        for (int i = 0; i < ordered.Count; ++i) {
          if (ordered[i].Parent == m_form) {
            m_form.Controls.SetChildIndex(ordered[i], count - 1);
          }
        }
      } finally {
        m_arranging = false;
      }
    }

    private void OnFormControlAdded(object sender, ControlEventArgs e) {
      if (!(e.Control is ToolStrip) || !m_strips.ContainsValue((ToolStrip)e.Control)) {
        ArrangeStrips();
      }
    }

    private void ApplyLook() {
      ToolStripRenderMode mode = m_themesEnabled || m_style == VisualStyle.Default
        ? ToolStripRenderMode.ManagerRenderMode : ToolStripRenderMode.Professional;
      foreach (ToolStrip strip in m_strips.Values) {
        strip.RenderMode = mode;
      }
    }

    /// <summary>
    /// Runs OnUpdateUI, at most every 250 ms, for the items on the visible bars (top level) and for every item with a
    /// shortcut, so that the shortcut finds its item enabled or disabled as its command is now.
    /// </summary>
    private void OnApplicationIdle(object sender, EventArgs e) {
      int now = Environment.TickCount;
      if (unchecked(now - m_lastIdleUpdate) < IdleUpdateIntervalMs || m_form == null || !m_form.Visible) {
        return;
      }
      m_lastIdleUpdate = now;
      HashSet<BarItem> updated = new HashSet<BarItem>();
      foreach (Bar bar in new List<Bar>(m_strips.Keys)) {
        if (!bar.Visible) {
          continue;
        }
        for (int i = 0; i < bar.Items.Count; ++i) {
          if (updated.Add(bar.Items[i])) {
            bar.Items[i].RaiseUpdateUI();
          }
        }
      }
      for (int i = 0; i < m_items.Count; ++i) {
        BarItem item = m_items[i];
        if (item.Shortcut != Shortcut.None && updated.Add(item)) {
          item.RaiseUpdateUI();
        }
      }
    }

    private void DetachFromForm() {
      if (m_form == null) {
        return;
      }
      m_form.ControlAdded -= OnFormControlAdded;
      foreach (Bar bar in new List<Bar>(m_strips.Keys)) {
        OnBarRemoved(bar);
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        UpdateUIMFCStyle = false;
        DetachFromForm();
      }
      base.Dispose(disposing);
    }
  }
}
