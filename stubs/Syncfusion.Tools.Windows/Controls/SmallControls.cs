// Stand-in for the Syncfusion controls Syncfusion.Windows.Forms.Tools.AutoLabel (a label with a position and distance
// to the control it labels) and NumericUpDownExt (a NumericUpDown with a border colour) (Syncfusion.Tools.Windows).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  /// <summary>Where an AutoLabel sits relative to the control it labels.</summary>
  public enum AutoLabelPosition {
    Left = 0
  }

  public class AutoLabel : Label {
    public AutoLabel() {
      AutoSize = true;
    }

    public AutoLabelPosition Position { get; set; }

    /// <summary>Horizontal distance from the labelled control.</summary>
    public int DX { get; set; }

    /// <summary>Vertical distance from the labelled control.</summary>
    public int DY { get; set; }
  }

  public class NumericUpDownExt : NumericUpDown {
    private Color m_borderColor = Color.Empty;

    /// <summary>Colour of a single-line border drawn round the control (none when empty).</summary>
    public Color BorderColor {
      get { return m_borderColor; }
      set { m_borderColor = value; Invalidate(); }
    }

    public bool ThemesEnabled { get; set; }

    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      if (!m_borderColor.IsEmpty && BorderStyle == BorderStyle.FixedSingle) {
        using (Pen pen = new Pen(m_borderColor)) {
          e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
      }
    }
  }
}
