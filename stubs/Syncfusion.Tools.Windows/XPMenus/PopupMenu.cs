// Stand-in for the Syncfusion XPMenus types Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu and PopupMenusManager
// (Syncfusion.Tools.Windows): a context menu made of the items of a ParentBarItem, opened by a right click on the
// controls the manager binds it to. BeforePopup runs first and may cancel it.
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

    public PopupMenu(IContainer container) : this() {
      if (container != null) {
        container.Add(this);
      }
    }

    /// <summary>The item whose sub items the menu shows.</summary>
    public ParentBarItem ParentBarItem {
      get { return m_parentBarItem; }
      set { m_parentBarItem = value; }
    }

    /// <summary>Raises BeforePopup, then shows the menu at <paramref name="location"/> on <paramref name="control"/>.</summary>
    public void ShowPopup(Control control, Point location) {
      CancelMouseEventArgs args = new CancelMouseEventArgs(new MouseEventArgs(MouseButtons.Right, 1, location.X, location.Y, 0));
      CancelMouseEventHandler handler = BeforePopup;
      if (handler != null) {
        handler(this, args);
      }
      if (args.Cancel || m_parentBarItem == null) {
        return;
      }
      ContextMenuStrip menu = new ContextMenuStrip();
      MenuBuilder.Fill(menu.Items, m_parentBarItem.Items, m_parentBarItem.Manager, true);
      menu.Closed += delegate {
        control.BeginInvoke(new MethodInvoker(delegate {
          MenuBuilder.Clear(menu.Items);
          menu.Dispose();
        }));
      };
      menu.Show(control, location);
    }
  }

  public class PopupMenusManager : Component {
    private readonly Dictionary<Control, PopupMenu> m_menus = new Dictionary<Control, PopupMenu>();

    public PopupMenusManager() {
    }

    public PopupMenusManager(IContainer container) : this() {
      if (container != null) {
        container.Add(this);
      }
    }

    /// <summary>Binds <paramref name="popupMenu"/> to right clicks on <paramref name="control"/>; null unbinds.</summary>
    public void SetXPContextMenu(Control control, PopupMenu popupMenu) {
      bool known = m_menus.ContainsKey(control);
      if (popupMenu == null) {
        if (known) {
          m_menus.Remove(control);
          control.MouseUp -= OnControlMouseUp;
          control.Disposed -= OnControlDisposed;
        }
        return;
      }
      m_menus[control] = popupMenu;
      if (!known) {
        control.MouseUp += OnControlMouseUp;
        control.Disposed += OnControlDisposed;
      }
    }

    public PopupMenu GetXPContextMenu(Control control) {
      PopupMenu menu;
      return m_menus.TryGetValue(control, out menu) ? menu : null;
    }

    private void OnControlMouseUp(object sender, MouseEventArgs e) {
      if (e.Button != MouseButtons.Right) {
        return;
      }
      Control control = (Control)sender;
      PopupMenu menu;
      if (m_menus.TryGetValue(control, out menu)) {
        menu.ShowPopup(control, e.Location);
      }
    }

    private void OnControlDisposed(object sender, EventArgs e) {
      SetXPContextMenu((Control)sender, null);
    }
  }
}
