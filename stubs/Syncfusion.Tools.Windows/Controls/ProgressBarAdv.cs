// Stand-in for the Syncfusion control Syncfusion.Windows.Forms.Tools.ProgressBarAdv (Syncfusion.Tools.Windows): a
// progress bar between Minimum and Maximum that fills the done part in one colour (Constant) or as a tube (Tube: a
// gradient from the middle outwards), optionally with the percentage as text.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  /// <summary>
  /// Paints a bar between Minimum and Maximum, and Value is clamped whenever it or the range
  /// changes. The background and the done part are a vertical gradient, which for Tube peaks at
  /// mid-height and is otherwise a plain ForeColor fill. On top go an optional whole-number
  /// percentage and a border. This stub's enum holds only these two styles.
  /// </summary>
  public enum ProgressBarStyles {
    Constant = 0,
    Tube = 2
  }

  public class ProgressBarAdv : Control, ISupportInitialize {
    private int m_minimum;
    private int m_maximum = 100;
    private int m_value;
    private ProgressBarStyles m_progressStyle = ProgressBarStyles.Constant;
    private BorderStyle m_borderStyle = BorderStyle.FixedSingle;
    private bool m_textVisible = true;

    public ProgressBarAdv() {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
        | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
      ForeColor = SystemColors.Highlight;
      FontColor = SystemColors.ControlText;
      BorderColor = SystemColors.ControlDark;
      GradientStartColor = GradientEndColor = TubeStartColor = TubeEndColor = SystemColors.Highlight;
      BackGradientStartColor = BackGradientEndColor = BackTubeStartColor = BackTubeEndColor = SystemColors.Control;
      SegmentWidth = 12;
      Border3DStyle = Border3DStyle.Sunken;
    }

    public void BeginInit() {
    }

    public void EndInit() {
      Invalidate();
    }

    public int Minimum {
      get { return m_minimum; }
      set { m_minimum = value; if (m_maximum < value) m_maximum = value; Value = m_value; }
    }

    public int Maximum {
      get { return m_maximum; }
      set { m_maximum = value; if (m_minimum > value) m_minimum = value; Value = m_value; }
    }

    /// <summary>The progress, kept between Minimum and Maximum.</summary>
    public int Value {
      get { return m_value; }
      set {
        m_value = Math.Max(m_minimum, Math.Min(m_maximum, value));
        Invalidate();
      }
    }

    public ProgressBarStyles ProgressStyle {
      get { return m_progressStyle; }
      set { m_progressStyle = value; Invalidate(); }
    }

    /// <summary>The style used when the themed look is not available.</summary>
    public ProgressBarStyles ProgressFallbackStyle { get; set; }

    public BorderStyle BorderStyle {
      get { return m_borderStyle; }
      set { m_borderStyle = value; Invalidate(); }
    }

    /// <summary>Whether the percentage is shown on the bar.</summary>
    public bool TextVisible {
      get { return m_textVisible; }
      set { m_textVisible = value; Invalidate(); }
    }

    /// <summary>The 3D look of the border when BorderStyle is Fixed3D.</summary>
    public Border3DStyle Border3DStyle { get; set; }
    public Color BorderColor { get; set; }
    public Color FontColor { get; set; }
    public Color GradientStartColor { get; set; }
    public Color GradientEndColor { get; set; }
    public Color TubeStartColor { get; set; }
    public Color TubeEndColor { get; set; }
    public Color BackGradientStartColor { get; set; }
    public Color BackGradientEndColor { get; set; }
    public Color BackTubeStartColor { get; set; }
    public Color BackTubeEndColor { get; set; }
    /// <summary>
    /// In this stub the properties from here to ThemesEnabled are only stored, and OnPaint reads
    /// none of them. The Syncfusion control draws with its colour arrays, segments and images.
    /// </summary>
    public Color[] MultipleColors { get; set; }
    public Color[] BackMultipleColors { get; set; }
    public bool BackSegments { get; set; }
    public bool ForeSegments { get; set; }
    public int SegmentWidth { get; set; }
    public Image ForegroundImage { get; set; }
    public bool CustomWaitingRender { get; set; }
    public int WaitingGradientInterval { get; set; }
    public int WaitingGradientWidth { get; set; }
    public bool ThemesEnabled { get; set; }

    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      Rectangle bounds = ClientRectangle;
      if (bounds.Width <= 1 || bounds.Height <= 1) {
        return;
      }
      Graphics g = e.Graphics;
      bool tube = m_progressStyle == ProgressBarStyles.Tube;
      FillArea(g, bounds, tube ? BackTubeStartColor : BackGradientStartColor, tube ? BackTubeEndColor : BackGradientEndColor, tube);

      int range = m_maximum - m_minimum;
      int doneWidth = range > 0 ? (int)((long)bounds.Width * (m_value - m_minimum) / range) : 0;
      if (doneWidth > 0) {
        Rectangle done = new Rectangle(bounds.X, bounds.Y, doneWidth, bounds.Height);
        switch (m_progressStyle) {
          case ProgressBarStyles.Tube:
            FillArea(g, done, TubeStartColor, TubeEndColor, true);
            break;
          default:
            using (Brush brush = new SolidBrush(ForeColor)) {
              g.FillRectangle(brush, done);
            }
            break;
        }
      }

      if (m_textVisible && range > 0) {
        string text = string.Format("{0}%", (long)100 * (m_value - m_minimum) / range);
        TextRenderer.DrawText(g, text, Font, bounds, FontColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
      }
      if (m_borderStyle == BorderStyle.Fixed3D) {
        ControlPaint.DrawBorder3D(g, bounds, Border3DStyle);
      } else if (m_borderStyle != BorderStyle.None) {
        using (Pen pen = new Pen(BorderColor)) {
          g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
        }
      }
    }

    /// <summary>Fills <paramref name="area"/> with a gradient; a tube runs from the edges to the middle and back.</summary>
    private static void FillArea(Graphics g, Rectangle area, Color start, Color end, bool tube) {
      if (area.Width <= 0 || area.Height <= 0) {
        return;
      }
      using (LinearGradientBrush brush = new LinearGradientBrush(area, start, end, LinearGradientMode.Vertical)) {
        if (tube) {
          Blend blend = new Blend();
          blend.Factors = new float[] { 0f, 1f, 0f };
          blend.Positions = new float[] { 0f, 0.5f, 1f };
          brush.Blend = blend;
        }
        g.FillRectangle(brush, area);
      }
    }
  }
}
