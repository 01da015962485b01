// Stand-in for the Syncfusion controls Syncfusion.Windows.Forms.Tools.AutoLabel (a label that can place itself beside
// a labelled control) and NumericUpDownExt (a NumericUpDown with a border colour) (Syncfusion.Tools.Windows).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  /// <summary>Where an AutoLabel sits relative to its LabeledControl.</summary>
  public enum AutoLabelPosition {
    Left = 0,
    Top = 1,
    Right = 2,
    Bottom = 3
  }

  public class AutoLabel : Label {
    private Control m_labeledControl;
    private AutoLabelPosition m_position = AutoLabelPosition.Left;
    private int m_dx;
    private int m_dy;

    public AutoLabel() {
      AutoSize = true;
    }

    /// <summary>The control the label belongs to; the label keeps itself at Position beside it.</summary>
    public Control LabeledControl {
      get { return m_labeledControl; }
      set {
        if (m_labeledControl != null) {
          m_labeledControl.LocationChanged -= OnLabeledControlMoved;
          m_labeledControl.SizeChanged -= OnLabeledControlMoved;
        }
        m_labeledControl = value;
        if (value != null) {
          value.LocationChanged += OnLabeledControlMoved;
          value.SizeChanged += OnLabeledControlMoved;
        }
        Place();
      }
    }

    public AutoLabelPosition Position {
      get { return m_position; }
      set { m_position = value; Place(); }
    }

    /// <summary>Horizontal distance from the labelled control.</summary>
    public int DX {
      get { return m_dx; }
      set { m_dx = value; Place(); }
    }

    /// <summary>Vertical distance from the labelled control.</summary>
    public int DY {
      get { return m_dy; }
      set { m_dy = value; Place(); }
    }

    private void OnLabeledControlMoved(object sender, EventArgs e) {
      Place();
    }

    private void Place() {
      if (m_labeledControl == null) {
        return;
      }
      Rectangle target = m_labeledControl.Bounds;
      switch (m_position) {
        case AutoLabelPosition.Top:
          Location = new Point(target.Left + m_dx, target.Top - Height - m_dy);
          break;
        case AutoLabelPosition.Right:
          Location = new Point(target.Right + m_dx, target.Top + m_dy);
          break;
        case AutoLabelPosition.Bottom:
          Location = new Point(target.Left + m_dx, target.Bottom + m_dy);
          break;
        default:
          Location = new Point(target.Left - Width - m_dx, target.Top + m_dy);
          break;
      }
    }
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
