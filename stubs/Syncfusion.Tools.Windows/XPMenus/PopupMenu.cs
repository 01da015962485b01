// Stand-in for the Syncfusion XPMenus types Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu and PopupMenusManager
// (Syncfusion.Tools.Windows): a context menu made of the items of a ParentBarItem, opened by a right click on the
// controls the manager binds it to (as their ContextMenuStrip). BeforePopup runs first and may cancel it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  public class PopupMenu : Component {
    private ParentBarItem m_parentBarItem;

    public event CancelMouseEventHandler BeforePopup;

    public PopupMenu() {
    }

    /// <summary>The item whose sub items the menu shows.</summary>
    public ParentBarItem ParentBarItem {
      get { return m_parentBarItem; }
      set { m_parentBarItem = value; }
    }

    /// <summary>The control on which the menu opens, set before BeforePopup is raised.</summary>
    public Control SourceControl { get; private set; }

    /// <summary>
    /// Raises BeforePopup for a menu about to open at <paramref name="location"/> on <paramref name="control"/> and,
    /// unless a handler cancelled it, fills <paramref name="target"/> with the items; false when it must not open.
    /// </summary>
    internal bool Prepare(ToolStripItemCollection target, Control control, Point location) {
      SourceControl = control;
      CancelMouseEventArgs args = new CancelMouseEventArgs(new MouseEventArgs(MouseButtons.Right, 1, location.X, location.Y, 0));
      CancelMouseEventHandler handler = BeforePopup;
      if (handler != null) {
        handler(this, args);
      }
      if (args.Cancel || m_parentBarItem == null || m_parentBarItem.Items.Count == 0) {
        return false;
      }
      MenuBuilder.Fill(target, m_parentBarItem.Items, m_parentBarItem.Manager, true);
      return true;
    }
  }

  /// <summary>Binds PopupMenus to controls: the menu opens as the control's context menu.</summary>
  public class PopupMenusManager : Component {
    private readonly Dictionary<Control, PopupMenu> m_menus = new Dictionary<Control, PopupMenu>();
    private readonly Dictionary<Control, ContextMenuStrip> m_strips = new Dictionary<Control, ContextMenuStrip>();

    public PopupMenusManager() {
    }

    /// <summary>Makes <paramref name="popupMenu"/> the context menu of <paramref name="control"/>; null unbinds.</summary>
    public void SetXPContextMenu(Control control, PopupMenu popupMenu) {
      ContextMenuStrip strip;
      if (popupMenu == null) {
        m_menus.Remove(control);
        if (m_strips.TryGetValue(control, out strip)) {
          m_strips.Remove(control);
          if (control.ContextMenuStrip == strip) {
            control.ContextMenuStrip = null;
          }
          control.Disposed -= OnControlDisposed;
          MenuBuilder.Clear(strip.Items);
          strip.Dispose();
        }
        return;
      }
      m_menus[control] = popupMenu;
      if (!m_strips.TryGetValue(control, out strip)) {
        strip = new ContextMenuStrip();
        // A placeholder keeps the strip from counting as empty; the items are built when it opens.
        strip.Items.Add(new ToolStripMenuItem());
        strip.Opening += OnStripOpening;
        strip.Tag = control;
        m_strips[control] = strip;
        control.Disposed += OnControlDisposed;
      }
      control.ContextMenuStrip = strip;
    }

    public PopupMenu GetXPContextMenu(Control control) {
      PopupMenu menu;
      return m_menus.TryGetValue(control, out menu) ? menu : null;
    }

    private void OnStripOpening(object sender, CancelEventArgs e) {
      ContextMenuStrip strip = (ContextMenuStrip)sender;
      Control control = (Control)strip.Tag;
      PopupMenu menu;
      if (!m_menus.TryGetValue(control, out menu)) {
        e.Cancel = true;
        return;
      }
      e.Cancel = !menu.Prepare(strip.Items, control, control.PointToClient(Control.MousePosition));
    }

    private void OnControlDisposed(object sender, EventArgs e) {
      SetXPContextMenu((Control)sender, null);
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        foreach (Control control in new List<Control>(m_menus.Keys)) {
          SetXPContextMenu(control, null);
        }
      }
      base.Dispose(disposing);
    }
  }
}
