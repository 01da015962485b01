// Stand-in for the Syncfusion types Syncfusion.Windows.Forms.PopupClosedEventArgs and PopupClosedEventHandler
// (Syncfusion.Shared.Base): raised when a drop-down closes.
using System;

namespace Syncfusion.Windows.Forms {
  /// <summary>Tells how a popup closed.</summary>
  public enum PopupCloseType {
    Done,
    Canceled,
    Deactivated
  }

  public class PopupClosedEventArgs : EventArgs {
    private readonly PopupCloseType m_popupCloseType;

    public PopupClosedEventArgs(PopupCloseType popupCloseType) {
      m_popupCloseType = popupCloseType;
    }

    public PopupCloseType PopupCloseType { get { return m_popupCloseType; } }
  }

  public delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs e);
}
