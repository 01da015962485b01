// Stand-in for the Syncfusion controls Syncfusion.Windows.Forms.Tools.StatusBarAdv and StatusBarAdvPanel
// (Syncfusion.Tools.Windows): a status bar that lays out its panels from left to right; panels aligned Justify share
// the width the others leave.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  /// <summary>Horizontal placement in a flow: at the left, or stretched (Justify).</summary>
  public enum HorzFlowAlign {
    Left,
    Justify
  }

  public class StatusBarAdvPanel : Label {
    private HorzFlowAlign m_hAlign = HorzFlowAlign.Left;

    public StatusBarAdvPanel() {
      AutoSize = false;
      TextAlign = ContentAlignment.MiddleLeft;
      BorderStyle = BorderStyle.Fixed3D;
    }

    /// <summary>How the panel is placed in the status bar; Justify stretches it.</summary>
    public HorzFlowAlign HAlign {
      get { return m_hAlign; }
      set {
        m_hAlign = value;
        if (Parent != null) {
          Parent.PerformLayout();
        }
      }
    }
  }

  public class StatusBarAdv : Panel, ISupportInitialize {
    private const int Gap = 2;
    private StatusBarAdvPanel[] m_panels = new StatusBarAdvPanel[0];

    public StatusBarAdv() {
      Dock = DockStyle.Bottom;
      Height = 24;
      AutoHeightControls = true;
    }

    public void BeginInit() {
    }

    public void EndInit() {
      PerformLayout();
    }

    /// <summary>The panels, left to right; setting it replaces the shown panels.</summary>
    public StatusBarAdvPanel[] Panels {
      get { return (StatusBarAdvPanel[])m_panels.Clone(); }
      set {
        SuspendLayout();
        foreach (StatusBarAdvPanel panel in m_panels) {
          Controls.Remove(panel);
        }
        m_panels = value ?? new StatusBarAdvPanel[0];
        foreach (StatusBarAdvPanel panel in m_panels) {
          Controls.Add(panel);
        }
        ResumeLayout(true);
      }
    }

    /// <summary>Whether the panels take the full height of the bar.</summary>
    public bool AutoHeightControls { get; set; }

    public bool ThemesEnabled { get; set; }

    protected override void OnLayout(LayoutEventArgs levent) {
      base.OnLayout(levent);
      Rectangle area = DisplayRectangle;
      int fixedWidth = 0;
      int justified = 0;
      foreach (StatusBarAdvPanel panel in m_panels) {
        if (!panel.Visible) {
          continue;
        }
        if (panel.HAlign == HorzFlowAlign.Justify) {
          justified++;
        } else {
          fixedWidth += panel.Width;
        }
        fixedWidth += Gap;
      }
      int share = justified > 0 ? Math.Max(0, (area.Width - fixedWidth) / justified) : 0;
      int x = area.Left;
      foreach (StatusBarAdvPanel panel in m_panels) {
        if (!panel.Visible) {
          continue;
        }
        int width = panel.HAlign == HorzFlowAlign.Justify ? share : panel.Width;
        int height = AutoHeightControls ? area.Height : Math.Min(panel.Height, area.Height);
        panel.SetBounds(x, area.Top + (area.Height - height) / 2, width, height);
        x += width + Gap;
      }
    }
  }
}
