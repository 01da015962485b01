// Stand-in for the Syncfusion type Syncfusion.Drawing.BrushInfo (Syncfusion.Shared.Base): a fill description, a
// solid colour or a two-colour gradient, that the controls paint their backgrounds with.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Drawing {
  /// <summary>Describes how an area is filled: one colour, or a gradient between two colours.</summary>
  public sealed class BrushInfo {
    private readonly Color m_backColor;
    private readonly Color m_foreColor;
    private readonly GradientStyle m_gradientStyle;

    public BrushInfo() : this(Color.Empty) {
    }

    public BrushInfo(Color color) {
      m_backColor = color;
      m_foreColor = color;
      m_gradientStyle = GradientStyle.None;
    }

    public BrushInfo(GradientStyle gradientStyle, Color foreColor, Color backColor) {
      m_gradientStyle = gradientStyle;
      m_foreColor = foreColor;
      m_backColor = backColor;
    }

    public Color BackColor { get { return m_backColor; } }

    private bool IsEmpty { get { return m_backColor.IsEmpty && m_foreColor.IsEmpty; } }

    /// <summary>Fills <paramref name="bounds"/> on <paramref name="g"/> as this BrushInfo describes.</summary>
    public void Fill(Graphics g, Rectangle bounds) {
      if (IsEmpty || bounds.Width <= 0 || bounds.Height <= 0) {
        return;
      }
      if (m_gradientStyle == GradientStyle.None) {
        using (Brush brush = new SolidBrush(m_backColor)) {
          g.FillRectangle(brush, bounds);
        }
        return;
      }
      using (Brush brush = new LinearGradientBrush(bounds, m_foreColor, m_backColor, LinearGradientMode.Vertical)) {
        g.FillRectangle(brush, bounds);
      }
    }
  }
}
