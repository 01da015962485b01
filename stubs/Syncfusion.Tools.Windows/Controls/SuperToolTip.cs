// Stand-in for the Syncfusion component Syncfusion.Windows.Forms.Tools.SuperToolTip and its ToolTipInfo
// (Syncfusion.Tools.Windows), on the Windows Forms ToolTip: a tool tip with a header (image and bold text), a body and
// a footer, each of which can be hidden, drawn by the component itself.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  public enum ToolTipTextImageRelation {
    ImageBeforeText,
    TextBeforeImage
  }

  /// <summary>One part (header, body or footer) of a ToolTipInfo.</summary>
  public class ToolTipItem {
    private Font m_font = SystemFonts.DefaultFont;

    public string Text { get; set; }
    public Image Image { get; set; }
    public ContentAlignment ImageAlign { get; set; }
    public ToolTipTextImageRelation TextImageRelation { get; set; }
    public bool Hidden { get; set; }

    public Font Font {
      get { return m_font; }
      set { m_font = value ?? SystemFonts.DefaultFont; }
    }

    internal bool IsShown {
      get { return !Hidden && (!string.IsNullOrEmpty(Text) || Image != null); }
    }
  }

  /// <summary>What a SuperToolTip shows for a control.</summary>
  public class ToolTipInfo {
    private readonly ToolTipItem m_header = new ToolTipItem();
    private readonly ToolTipItem m_body = new ToolTipItem();
    private readonly ToolTipItem m_footer = new ToolTipItem();

    public ToolTipInfo() {
      BackColor = SystemColors.Info;
    }

    public ToolTipItem Header { get { return m_header; } }
    public ToolTipItem Body { get { return m_body; } }
    public ToolTipItem Footer { get { return m_footer; } }
    public Color BackColor { get; set; }

    internal IEnumerable<ToolTipItem> ShownItems {
      get {
        foreach (ToolTipItem item in new[] { m_header, m_body, m_footer }) {
          if (item.IsShown) {
            yield return item;
          }
        }
      }
    }

    /// <summary>The plain text of the shown parts, one per line.</summary>
    internal string PlainText {
      get {
        List<string> lines = new List<string>();
        foreach (ToolTipItem item in ShownItems) {
          lines.Add(item.Text ?? string.Empty);
        }
        return string.Join(Environment.NewLine, lines.ToArray());
      }
    }
  }

  public class SuperToolTip : Component {
    private const int Margin = 4;
    private readonly ToolTip m_toolTip = new ToolTip();
    private readonly Dictionary<Control, ToolTipInfo> m_infos = new Dictionary<Control, ToolTipInfo>();
    private Control m_shownOn;
    private int m_maxWidth = 300;

    /// <summary>A tool tip for the controls of <paramref name="parentControl"/> (may be null).</summary>
    public SuperToolTip(Control parentControl) {
      m_toolTip.OwnerDraw = true;
      m_toolTip.Popup += OnPopup;
      m_toolTip.Draw += OnDraw;
    }

    /// <summary>How long (in seconds) a tool tip stays up.</summary>
    public int ToolTipDuration {
      get { return m_toolTip.AutoPopDelay / 1000; }
      set { m_toolTip.AutoPopDelay = Math.Max(1, value) * 1000; }
    }

    /// <summary>Widest a tool tip may get; longer texts wrap.</summary>
    public int MaxWidth {
      get { return m_maxWidth; }
      set { m_maxWidth = value; }
    }

    /// <summary>Shows <paramref name="info"/> when the pointer rests on <paramref name="control"/>; null removes it.</summary>
    public void SetToolTip(Control control, ToolTipInfo info) {
      if (info == null) {
        m_infos.Remove(control);
        m_toolTip.SetToolTip(control, null);
        return;
      }
      m_infos[control] = info;
      // The text only makes the ToolTip show; OnDraw paints the parts.
      m_toolTip.SetToolTip(control, info.PlainText.Length > 0 ? info.PlainText : " ");
    }

    private ToolTipInfo GetToolTip(Control control) {
      ToolTipInfo info;
      return m_infos.TryGetValue(control, out info) ? info : null;
    }

    /// <summary>Hides a shown tool tip.</summary>
    public void Hide() {
      if (m_shownOn != null) {
        m_toolTip.Hide(m_shownOn);
        m_shownOn = null;
      }
    }

    private void OnPopup(object sender, PopupEventArgs e) {
      ToolTipInfo info = GetToolTip(e.AssociatedControl);
      if (info == null) {
        e.Cancel = true;
        return;
      }
      m_shownOn = e.AssociatedControl;
      e.ToolTipSize = Measure(info);
    }

    private int TextWidth {
      get { return Math.Max(50, m_maxWidth - 2 * Margin); }
    }

    private Size Measure(ToolTipInfo info) {
      int width = 0;
      int height = Margin;
      foreach (ToolTipItem item in info.ShownItems) {
        Size part = MeasureItem(item);
        width = Math.Max(width, part.Width);
        height += part.Height + Margin;
      }
      return new Size(Math.Min(width + 2 * Margin, Math.Max(m_maxWidth, 60)), height);
    }

    private Size MeasureItem(ToolTipItem item) {
      Size text = string.IsNullOrEmpty(item.Text) ? Size.Empty
        : TextRenderer.MeasureText(item.Text, item.Font, new Size(TextWidth, 0), TextFormatFlags.WordBreak);
      if (item.Image == null) {
        return text;
      }
      return new Size(text.Width + item.Image.Width + Margin, Math.Max(text.Height, item.Image.Height));
    }

    private void OnDraw(object sender, DrawToolTipEventArgs e) {
      ToolTipInfo info = GetToolTip(e.AssociatedControl);
      if (info == null) {
        e.DrawBackground();
        e.DrawText();
        return;
      }
      using (Brush back = new SolidBrush(info.BackColor)) {
        e.Graphics.FillRectangle(back, e.Bounds);
      }
      e.DrawBorder();
      int y = e.Bounds.Top + Margin;
      foreach (ToolTipItem item in info.ShownItems) {
        Size part = MeasureItem(item);
        int x = e.Bounds.Left + Margin;
        if (item.Image != null && item.TextImageRelation != ToolTipTextImageRelation.TextBeforeImage) {
          e.Graphics.DrawImage(item.Image, x, y + (part.Height - item.Image.Height) / 2);
          x += item.Image.Width + Margin;
        }
        if (!string.IsNullOrEmpty(item.Text)) {
          Color color = SystemColors.InfoText;
          Rectangle bounds = new Rectangle(x, y, e.Bounds.Right - Margin - x, part.Height);
          TextRenderer.DrawText(e.Graphics, item.Text, item.Font, bounds, color, TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter);
        }
        y += part.Height + Margin;
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        m_toolTip.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
