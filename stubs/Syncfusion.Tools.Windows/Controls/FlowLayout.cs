// Stand-in for the Syncfusion component Syncfusion.Windows.Forms.Tools.FlowLayout (Syncfusion.Tools.Windows): lays out
// the visible child controls of ContainerControl in rows from left to right, each row centred, TopMargin below the
// top edge, 5 pixels between controls and VGap between rows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  /// <summary>
  /// Lays out the visible, undocked children of ContainerControl in rows on each Layout event of
  /// that control. A row wraps when the next child would pass the display width, and each row is
  /// centred. The space between controls is fixed at 5 pixels in this stub, while TopMargin and
  /// VGap can be set.
  /// </summary>
  public class FlowLayout : Component, ISupportInitialize {
    private Control m_container;
    private bool m_initializing;

    private const int HGap = 5;

    public FlowLayout(IContainer container) {
      VGap = 5;
      if (container != null) {
        container.Add(this);
      }
    }

    /// <summary>The control whose children are laid out.</summary>
    public Control ContainerControl {
      get { return m_container; }
      set {
        if (m_container != null) {
          m_container.Layout -= OnContainerLayout;
        }
        m_container = value;
        if (m_container != null) {
          m_container.Layout += OnContainerLayout;
          m_container.PerformLayout();
        }
      }
    }

    public int TopMargin { get; set; }
    public int VGap { get; set; }

    public void BeginInit() {
      m_initializing = true;
    }

    public void EndInit() {
      m_initializing = false;
      if (m_container != null) {
        m_container.PerformLayout();
      }
    }

    private void OnContainerLayout(object sender, LayoutEventArgs e) {
      if (!m_initializing) {
        LayoutControls();
      }
    }

    /// <summary>Places the visible children in centred rows.</summary>
    private void LayoutControls() {
      Rectangle area = m_container.DisplayRectangle;
      List<Control> row = new List<Control>();
      int y = area.Top + TopMargin;
      int rowWidth = 0;
      int rowHeight = 0;
      foreach (Control control in m_container.Controls) {
        if (!control.Visible || control.Dock != DockStyle.None) {
          continue;
        }
        int needed = row.Count == 0 ? control.Width : rowWidth + HGap + control.Width;
        if (row.Count > 0 && needed > area.Width) {
          PlaceRow(row, area, y, rowWidth);
          y += rowHeight + VGap;
          row.Clear();
          rowWidth = 0;
          rowHeight = 0;
          needed = control.Width;
        }
        row.Add(control);
        rowWidth = needed;
        rowHeight = Math.Max(rowHeight, control.Height);
      }
      if (row.Count > 0) {
        PlaceRow(row, area, y, rowWidth);
      }
    }

    private void PlaceRow(List<Control> row, Rectangle area, int y, int rowWidth) {
      int x = area.Left + Math.Max(0, (area.Width - rowWidth) / 2);
      foreach (Control control in row) {
        control.Location = new Point(x, y);
        x += control.Width + HGap;
      }
    }
  }
}
