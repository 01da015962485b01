// Stand-in for the Syncfusion type Syncfusion.Windows.Forms.Office2003Colors (Syncfusion.Shared.Base): the colours of
// the Office 2003 look, made from the system colours, and an event raised when the system colours change.
using System;
using System.Drawing;
using Microsoft.Win32;

namespace Syncfusion.Windows.Forms {
  public static class Office2003Colors {
    private static EventHandler s_menuColorsChanged;
    private static bool s_hooked;

    /// <summary>Raised when the system colours, and so the menu colours, change.</summary>
    public static event EventHandler MenuColorsChanged {
      add {
        s_menuColorsChanged += value;
        if (!s_hooked) {
          s_hooked = true;
          SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
        }
      }
      remove {
        s_menuColorsChanged -= value;
      }
    }

    /// <summary>The light colour of docking bars: the control colour blended half way to the window colour.</summary>
    public static Color DockBarColorLight {
      get { return Blend(SystemColors.Control, SystemColors.Window, 0.5); }
    }

    private static Color Blend(Color a, Color b, double weightOfB) {
      return Color.FromArgb(
        (int)(a.R + (b.R - a.R) * weightOfB),
        (int)(a.G + (b.G - a.G) * weightOfB),
        (int)(a.B + (b.B - a.B) * weightOfB));
    }

    private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e) {
      if (e.Category != UserPreferenceCategory.Color) {
        return;
      }
      EventHandler handler = s_menuColorsChanged;
      if (handler != null) {
        handler(null, EventArgs.Empty);
      }
    }
  }
}
