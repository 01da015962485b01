// Stand-in for the Syncfusion control Syncfusion.Windows.Forms.Tools.SplitContainerAdv (Syncfusion.Tools.Windows), on
// the Windows Forms SplitContainer: its Panel1 and Panel2 paint a BrushInfo background; the Metro style draws the
// splitter bar in HotExpandLine colour; m_splitterRect holds the splitter's rectangle.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools.Enums {
  /// <summary>Look of a SplitContainerAdv.</summary>
  public enum Style {
    None,
    Metro
  }
}

namespace Syncfusion.Windows.Forms.Tools {
  using Syncfusion.Windows.Forms.Tools.Enums;

  /// <summary>A panel of a SplitContainerAdv that fills its background with a BrushInfo.</summary>
  public class SplitterPanelAdv : Panel {
    private BrushInfo m_backgroundColor;

    public SplitterPanelAdv() {
      Dock = DockStyle.Fill;
    }

    public BrushInfo BackgroundColor {
      get { return m_backgroundColor; }
      set { m_backgroundColor = value; Invalidate(); }
    }

    protected override void OnPaintBackground(PaintEventArgs e) {
      base.OnPaintBackground(e);
      if (m_backgroundColor != null) {
        m_backgroundColor.Fill(e.Graphics, ClientRectangle);
      }
    }
  }

  public class SplitContainerAdv : SplitContainer {
    private readonly SplitterPanelAdv m_panel1 = new SplitterPanelAdv();
    private readonly SplitterPanelAdv m_panel2 = new SplitterPanelAdv();
    private Style m_style = Style.None;

    /// <summary>The splitter bar's rectangle as last drawn.</summary>
    public RectangleF m_splitterRect;

    public SplitContainerAdv() {
      base.Panel1.Controls.Add(m_panel1);
      base.Panel2.Controls.Add(m_panel2);
      HotExpandLine = SystemColors.Highlight;
    }

    public new SplitterPanelAdv Panel1 { get { return m_panel1; } }

    public new SplitterPanelAdv Panel2 { get { return m_panel2; } }

    public Style Style {
      get { return m_style; }
      set { m_style = value; Invalidate(); }
    }

    /// <summary>Colour of the splitter bar in the Metro style.</summary>
    public Color HotExpandLine { get; set; }

    public string ThemeName { get; set; }

    /// <summary>The splitter width outside touch mode.</summary>
    public int BeforeTouchSize {
      get { return SplitterWidth; }
      set { SplitterWidth = value; }
    }

    protected override void OnPaint(PaintEventArgs e) {
      m_splitterRect = SplitterRectangle;
      if (m_style == Style.Metro && !Panel1Collapsed && !Panel2Collapsed) {
        using (Brush brush = new SolidBrush(Color.FromArgb(60, HotExpandLine))) {
          e.Graphics.FillRectangle(brush, SplitterRectangle);
        }
      }
      base.OnPaint(e);
    }
  }
}
