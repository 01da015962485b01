// Stand-in for the Syncfusion component Syncfusion.Windows.Forms.Tools.DockingManager (Syncfusion.Tools.Windows):
// docks controls at the sides of its host control. Each side group is a panel with a splitter; a group of more than
// one visible control shows them as tabs. Controls can be hidden, shown, activated, labelled and given an icon;
// SaveDockState/LoadDockState keep side, size, tab group and visibility of each control (by its Name) in an
// AppStateSerializer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Syncfusion.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Tools {
  public class DockingManager : Component, ISupportInitialize {
    private const string StateKeyPrefix = "DockingManager.";
    private const int DefaultSize = 200;

    /// <summary>A docked control and what the manager keeps about it.</summary>
    private sealed class DockInfo {
      public Control Control;
      public DockHost Host;
      public DockArea Area;
      public string Label = string.Empty;
      public Icon Icon;
      public bool Visible = true;
    }

    /// <summary>A saved entry of the dock state.</summary>
    private sealed class SavedDock {
      public DockingStyle Style;
      public int Size;
      public int Group;
      public bool Visible;
    }

    /// <summary>A group of docked controls at one side of the host.</summary>
    private sealed class DockArea {
      public DockingStyle Style;
      public Panel Panel;
      public Splitter Splitter;
      public TabControl Tabs;
      public readonly List<DockInfo> Members = new List<DockInfo>();
    }

    private readonly List<DockInfo> m_docks = new List<DockInfo>();
    private readonly List<DockArea> m_areas = new List<DockArea>();
    private readonly Dictionary<string, SavedDock> m_pending = new Dictionary<string, SavedDock>(StringComparer.Ordinal);
    private Control m_hostControl;
    private Control m_activeControl;
    private bool m_showToolTips = true;

    public DockingManager(IContainer container) {
      VisualStyle = VisualStyle.Default;
      if (container != null) {
        container.Add(this);
      }
    }

    /// <summary>The control (normally the main form) at whose sides the controls dock.</summary>
    public Control HostControl {
      get { return m_hostControl; }
      set { m_hostControl = value; }
    }

    /// <summary>A dock layout in the form SaveDockState writes, applied to the controls as they dock (an empty stream holds none).</summary>
    public MemoryStream DockLayoutStream { get; set; }

    public bool ShowToolTips {
      get { return m_showToolTips; }
      set {
        m_showToolTips = value;
        foreach (DockArea area in m_areas) {
          if (area.Tabs != null) {
            area.Tabs.ShowToolTips = value;
          }
        }
      }
    }

    public VisualStyle VisualStyle { get; set; }

    public bool ThemesEnabled { get; set; }

    /// <summary>The docked control that was activated last.</summary>
    public Control ActiveControl {
      get { return m_activeControl; }
    }

    /// <summary>Enumerates every docked control, shown or hidden.</summary>
    public IEnumerator Controls {
      get {
        List<Control> controls = new List<Control>();
        foreach (DockInfo info in m_docks) {
          controls.Add(info.Control);
        }
        return controls.GetEnumerator();
      }
    }

    public void BeginInit() {
    }

    public void EndInit() {
      if (DockLayoutStream != null && DockLayoutStream.Length > 0) {
        ReadState(Encoding.UTF8.GetString(DockLayoutStream.ToArray()));
      }
    }

    /// <summary>
    /// Docks <paramref name="control"/> at side <paramref name="style"/> of the host with width (Left, Right) or
    /// height (Top, Bottom) <paramref name="size"/>; Tabbed puts it as a tab beside the docked control
    /// <paramref name="parent"/>.
    /// </summary>
    public bool DockControl(Control control, Control parent, DockingStyle style, int size) {
      if (control == null) {
        throw new ArgumentNullException("control");
      }
      if (m_hostControl == null) {
        throw new InvalidOperationException("The DockingManager has no HostControl.");
      }
      DockInfo info = Find(control);
      if (info == null) {
        info = new DockInfo();
        info.Control = control;
        info.Host = new DockHost(this, control);
        m_docks.Add(info);
      } else if (info.Area != null) {
        Leave(info);
      }

      SavedDock saved;
      DockArea area = null;
      if (m_pending.TryGetValue(Key(control), out saved)) {
        m_pending.Remove(Key(control));
        area = FindAreaOfGroup(saved.Group, saved.Style);
        SetAreaSize(area, saved.Size);
        style = saved.Style;
        size = saved.Size;
      } else if (style == DockingStyle.Tabbed) {
        DockInfo parentInfo = parent != null ? Find(parent) : null;
        area = parentInfo != null ? parentInfo.Area : null;
        if (area == null) {
          style = DockingStyle.Left;
        }
      }
      if (area == null) {
        area = NewArea(style == DockingStyle.Tabbed ? DockingStyle.Left : style, size);
      }
      info.Visible = true;
      area.Members.Add(info);
      info.Area = area;
      Layout(area);
      return true;
    }

    public bool GetDockVisibility(Control control) {
      DockInfo info = Find(control);
      return info != null && info.Visible;
    }

    public void SetDockVisibility(Control control, bool visible) {
      DockInfo info = Find(control);
      if (info == null || info.Visible == visible) {
        return;
      }
      info.Visible = visible;
      if (!visible && m_activeControl == control) {
        m_activeControl = null;
      }
      Layout(info.Area);
    }

    /// <summary>Brings <paramref name="control"/> to the front of its tab group and gives it the focus.</summary>
    public void ActivateControl(Control control) {
      DockInfo info = Find(control);
      if (info == null) {
        return;
      }
      if (!info.Visible) {
        SetDockVisibility(control, true);
      }
      DockArea area = info.Area;
      if (area.Tabs != null) {
        foreach (TabPage page in area.Tabs.TabPages) {
          if (page.Tag == info) {
            area.Tabs.SelectedTab = page;
          }
        }
      }
      m_activeControl = control;
      control.Focus();
    }

    internal void NoteActive(Control control) {
      m_activeControl = control;
    }

    public void SetDockLabel(Control control, string label) {
      DockInfo info = Find(control);
      if (info != null) {
        info.Label = label ?? string.Empty;
        Layout(info.Area);
      }
    }

    public void SetDockIcon(Control control, Icon icon) {
      DockInfo info = Find(control);
      if (info != null) {
        info.Icon = icon;
        Layout(info.Area);
      }
    }

    /// <summary>Puts side, size, tab group and visibility of every docked control into <paramref name="serializer"/>.</summary>
    public void SaveDockState(AppStateSerializer serializer) {
      StringBuilder text = new StringBuilder();
      using (XmlWriter writer = XmlWriter.Create(text)) {
        writer.WriteStartElement("Docking");
        foreach (DockInfo info in m_docks) {
          DockArea area = info.Area;
          writer.WriteStartElement("Control");
          writer.WriteAttributeString("Name", Key(info.Control));
          writer.WriteAttributeString("Style", area.Style.ToString());
          writer.WriteAttributeString("Size", AreaSize(area).ToString(CultureInfo.InvariantCulture));
          writer.WriteAttributeString("Group", m_areas.IndexOf(area).ToString(CultureInfo.InvariantCulture));
          writer.WriteAttributeString("Visible", info.Visible ? "true" : "false");
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }
      serializer.SerializeObject(StateKey, text.ToString());
    }

    /// <summary>
    /// Applies the dock state in <paramref name="serializer"/>: docked controls move to their saved side, size and tab
    /// group and are shown or hidden; controls docked later take their saved side and size.
    /// </summary>
    public void LoadDockState(AppStateSerializer serializer) {
      string state = serializer.DeserializeObject(StateKey);
      if (!string.IsNullOrEmpty(state)) {
        ReadState(state);
      }
    }

    private string StateKey {
      get { return StateKeyPrefix + (m_hostControl != null ? m_hostControl.Name : string.Empty); }
    }

    private void ReadState(string state) {
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(state);
      m_pending.Clear();
      m_groupAreas.Clear();
      foreach (XmlElement element in doc.DocumentElement.SelectNodes("Control")) {
        SavedDock saved = new SavedDock();
        saved.Style = (DockingStyle)Enum.Parse(typeof(DockingStyle), element.GetAttribute("Style"));
        saved.Size = int.Parse(element.GetAttribute("Size"), CultureInfo.InvariantCulture);
        saved.Group = int.Parse(element.GetAttribute("Group"), CultureInfo.InvariantCulture);
        saved.Visible = element.GetAttribute("Visible") != "false";
        string name = element.GetAttribute("Name");
        DockInfo info = FindByKey(name);
        if (info == null) {
          m_pending[name] = saved;
          continue;
        }
        DockArea area = FindAreaOfGroup(saved.Group, saved.Style);
        if (area == null) {
          area = NewArea(saved.Style, saved.Size);
        }
        if (info.Area != area) {
          Leave(info);
          area.Members.Add(info);
          info.Area = area;
        }
        SetAreaSize(area, saved.Size);
        info.Visible = saved.Visible;
        Layout(area);
      }
    }

    private readonly Dictionary<int, DockArea> m_groupAreas = new Dictionary<int, DockArea>();

    /// <summary>The area that controls of the saved tab group <paramref name="group"/> share (made on first use).</summary>
    private DockArea FindAreaOfGroup(int group, DockingStyle style) {
      DockArea area;
      if (m_groupAreas.TryGetValue(group, out area) && m_areas.Contains(area)) {
        return area;
      }
      area = NewArea(style, 0);
      m_groupAreas[group] = area;
      return area;
    }

    private static string Key(Control control) {
      return control.Name ?? string.Empty;
    }

    private DockInfo Find(Control control) {
      foreach (DockInfo info in m_docks) {
        if (info.Control == control) {
          return info;
        }
      }
      return null;
    }

    private DockInfo FindByKey(string key) {
      foreach (DockInfo info in m_docks) {
        if (Key(info.Control) == key) {
          return info;
        }
      }
      return null;
    }

    private DockArea NewArea(DockingStyle style, int size) {
      DockArea area = new DockArea();
      area.Style = style;
      area.Panel = new Panel();
      area.Splitter = new Splitter();
      DockStyle dock = ToDockStyle(style);
      area.Panel.Dock = dock;
      area.Splitter.Dock = dock;
      SetAreaSize(area, size > 0 ? size : DefaultSize);
      // The splitter goes in first: controls later in the collection dock further out, so the panel sits at the
      // edge and the splitter on its inner side.
      m_hostControl.Controls.Add(area.Splitter);
      m_hostControl.Controls.Add(area.Panel);
      m_areas.Add(area);
      return area;
    }

    private static DockStyle ToDockStyle(DockingStyle style) {
      switch (style) {
        case DockingStyle.Top: return DockStyle.Top;
        case DockingStyle.Bottom: return DockStyle.Bottom;
        case DockingStyle.Right: return DockStyle.Right;
        default: return DockStyle.Left;
      }
    }

    private static int AreaSize(DockArea area) {
      return area.Style == DockingStyle.Top || area.Style == DockingStyle.Bottom ? area.Panel.Height : area.Panel.Width;
    }

    private static void SetAreaSize(DockArea area, int size) {
      if (size <= 0) {
        return;
      }
      if (area.Style == DockingStyle.Top || area.Style == DockingStyle.Bottom) {
        area.Panel.Height = size;
      } else {
        area.Panel.Width = size;
      }
    }

    private void Leave(DockInfo info) {
      DockArea area = info.Area;
      area.Members.Remove(info);
      info.Area = null;
      if (info.Host.Parent != null) {
        info.Host.Parent.Controls.Remove(info.Host);
      }
      Layout(area);
    }

    /// <summary>Shows the visible members of <paramref name="area"/>: one directly, several as tabs, none hides it.</summary>
    private void Layout(DockArea area) {
      if (area == null) {
        return;
      }
      List<DockInfo> shown = new List<DockInfo>();
      foreach (DockInfo info in area.Members) {
        info.Host.SetCaption(info.Label, info.Icon);
        if (info.Visible) {
          shown.Add(info);
        } else if (info.Host.Parent != null) {
          info.Host.Parent.Controls.Remove(info.Host);
        }
      }
      area.Panel.SuspendLayout();
      if (shown.Count == 1) {
        RemoveTabs(area);
        if (shown[0].Host.Parent != area.Panel) {
          area.Panel.Controls.Add(shown[0].Host);
        }
      } else if (shown.Count > 1) {
        BuildTabs(area, shown);
      } else {
        RemoveTabs(area);
      }
      area.Panel.ResumeLayout();
      bool visible = shown.Count > 0;
      area.Panel.Visible = visible;
      area.Splitter.Visible = visible;
      if (area.Members.Count == 0) {
        m_hostControl.Controls.Remove(area.Panel);
        m_hostControl.Controls.Remove(area.Splitter);
        area.Panel.Dispose();
        area.Splitter.Dispose();
        m_areas.Remove(area);
      }
    }

    private void BuildTabs(DockArea area, List<DockInfo> shown) {
      TabPage selected = area.Tabs != null ? area.Tabs.SelectedTab : null;
      DockInfo selectedInfo = selected != null ? selected.Tag as DockInfo : null;
      if (area.Tabs == null) {
        area.Tabs = new TabControl();
        area.Tabs.Dock = DockStyle.Fill;
        area.Tabs.Alignment = TabAlignment.Bottom;
        area.Tabs.ImageList = new ImageList();
        area.Panel.Controls.Add(area.Tabs);
      }
      area.Tabs.ShowToolTips = m_showToolTips;
      area.Tabs.ImageList.Images.Clear();
      List<TabPage> oldPages = new List<TabPage>();
      foreach (TabPage page in area.Tabs.TabPages) {
        oldPages.Add(page);
      }
      area.Tabs.TabPages.Clear();
      foreach (TabPage page in oldPages) {
        page.Controls.Clear();
        page.Dispose();
      }
      foreach (DockInfo info in shown) {
        TabPage page = new TabPage(info.Label);
        page.Tag = info;
        page.ToolTipText = info.Label;
        if (info.Icon != null) {
          area.Tabs.ImageList.Images.Add(info.Icon);
          page.ImageIndex = area.Tabs.ImageList.Images.Count - 1;
        }
        page.Controls.Add(info.Host);
        area.Tabs.TabPages.Add(page);
        if (info == selectedInfo) {
          area.Tabs.SelectedTab = page;
        }
      }
    }

    private static void RemoveTabs(DockArea area) {
      if (area.Tabs == null) {
        return;
      }
      foreach (TabPage page in area.Tabs.TabPages) {
        page.Controls.Clear();
      }
      area.Panel.Controls.Remove(area.Tabs);
      area.Tabs.Dispose();
      area.Tabs = null;
    }
  }
}
