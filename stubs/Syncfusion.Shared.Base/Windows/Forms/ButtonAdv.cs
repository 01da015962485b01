// Stand-in for the Syncfusion control Syncfusion.Windows.Forms.ButtonAdv (Syncfusion.Shared.Base), on the
// Windows Forms Button.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms {
  /// <summary>Look of a ButtonAdv.</summary>
  public enum ButtonAppearance {
    Classic,
    Office2000,
    Office2007
  }

  /// <summary>A push button with a selectable appearance.</summary>
  public class ButtonAdv : Button {
    private ButtonAppearance m_appearance = ButtonAppearance.Classic;
    private bool m_useVisualStyle;

    public ButtonAdv() {
    }

    /// <summary>The look of the button; Office2000 and Office2007 draw it flat.</summary>
    public ButtonAppearance Appearance {
      get { return m_appearance; }
      set {
        m_appearance = value;
        FlatStyle = value == ButtonAppearance.Classic ? FlatStyle.Standard : FlatStyle.Flat;
      }
    }

    /// <summary>When true the button draws with the system visual style.</summary>
    public bool UseVisualStyle {
      get { return m_useVisualStyle; }
      set {
        m_useVisualStyle = value;
        UseVisualStyleBackColor = value;
        if (value) {
          FlatStyle = FlatStyle.System;
        }
      }
    }

    public bool IsBackStageButton { get; set; }

    /// <summary>The size the button has before a touch layout enlarges it.</summary>
    public Size BeforeTouchSize {
      get { return Size; }
      set { Size = value; }
    }
  }
}
