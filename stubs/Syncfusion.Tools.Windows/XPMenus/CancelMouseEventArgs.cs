// Stand-in for the Syncfusion types Syncfusion.Windows.Forms.CancelMouseEventArgs and CancelMouseEventHandler: a
// mouse event that a handler may cancel.
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms {
  public class CancelMouseEventArgs : CancelEventArgs {
    private readonly MouseEventArgs m_mouseEventArgs;

    public CancelMouseEventArgs(MouseEventArgs mouseEventArgs) {
      m_mouseEventArgs = mouseEventArgs;
    }

    public MouseEventArgs MouseEventArgs { get { return m_mouseEventArgs; } }
  }

  public delegate void CancelMouseEventHandler(object sender, CancelMouseEventArgs e);
}
