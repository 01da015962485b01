// Stand-in for the Syncfusion splash types Syncfusion.Windows.Forms.Tools.SplashControl and SplashPanel
// (Syncfusion.Tools.Windows): a borderless window in the middle of the screen showing an image (SplashControl) or a
// panel (SplashPanel) until HideSplash is called or, with a positive TimerInterval, until that many milliseconds
// have passed.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  /// <summary>The borderless window the splash types show their content in.</summary>
  internal sealed class SplashWindow : Form {
    private Timer m_timer;

    public SplashWindow(Size size, bool topMost, bool showInTaskbar) {
      FormBorderStyle = FormBorderStyle.None;
      StartPosition = FormStartPosition.CenterScreen;
      ClientSize = size;
      TopMost = topMost;
      ShowInTaskbar = showInTaskbar;
    }

    /// <summary>Closes the window after <paramref name="interval"/> ms (nothing for 0 or less).</summary>
    public void CloseAfter(int interval) {
      if (interval <= 0) {
        return;
      }
      m_timer = new Timer();
      m_timer.Interval = interval;
      m_timer.Tick += delegate {
        m_timer.Stop();
        Close();
      };
      m_timer.Start();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && m_timer != null) {
        m_timer.Dispose();
      }
      base.Dispose(disposing);
    }
  }

  public class SplashControl : Component {
    private SplashWindow m_window;
    private bool m_showAsTopMost = true;

    public SplashControl() {
      AutoMode = true;
      TimerInterval = 5000;
    }

    /// <summary>The form that owns the splash.</summary>
    public Form HostForm { get; set; }

    /// <summary>When true the splash shows as soon as HostForm loads.</summary>
    public bool AutoMode { get; set; }

    public bool ShowInTaskbar { get; set; }

    public bool ShowAsTopMost {
      get { return m_showAsTopMost; }
      set {
        m_showAsTopMost = value;
        if (m_window != null) {
          InvokeOnWindow(delegate { m_window.TopMost = value; });
        }
      }
    }

    public Image SplashImage { get; set; }

    /// <summary>Milliseconds the splash stays up; -1 keeps it until HideSplash.</summary>
    public int TimerInterval { get; set; }

    /// <summary>Shows the splash image; <paramref name="modal"/> waits until it closes.</summary>
    public void ShowSplash(bool modal) {
      if (SplashImage == null) {
        return;
      }
      HideSplash();
      m_window = new SplashWindow(SplashImage.Size, m_showAsTopMost, ShowInTaskbar);
      m_window.BackgroundImage = SplashImage;
      m_window.BackgroundImageLayout = ImageLayout.Stretch;
      m_window.CloseAfter(TimerInterval);
      if (modal) {
        m_window.ShowDialog();
      } else {
        m_window.Show();
        m_window.Refresh();
      }
    }

    public void HideSplash() {
      SplashWindow window = m_window;
      m_window = null;
      if (window != null && !window.IsDisposed) {
        if (window.InvokeRequired) {
          window.BeginInvoke(new MethodInvoker(window.Close));
        } else {
          window.Close();
        }
      }
    }

    private void InvokeOnWindow(MethodInvoker action) {
      if (m_window.IsHandleCreated && m_window.InvokeRequired) {
        m_window.BeginInvoke(action);
      } else {
        action();
      }
    }
  }

  public class SplashPanel : Panel {
    private SplashWindow m_window;
    private bool m_showAsTopMost = true;

    public SplashPanel() {
      TimerInterval = 5000;
      ShowAnimation = true;
    }

    public bool ShowAnimation { get; set; }

    public bool ShowInTaskbar { get; set; }

    public bool ShowAsTopMost {
      get { return m_showAsTopMost; }
      set {
        m_showAsTopMost = value;
        if (m_window != null && !m_window.IsDisposed) {
          m_window.TopMost = value;
        }
      }
    }

    /// <summary>Milliseconds the splash stays up; -1 keeps it until HideSplash.</summary>
    public int TimerInterval { get; set; }

    /// <summary>Shows the panel in a borderless window in the middle of the screen.</summary>
    public void ShowSplash() {
      if (m_window != null && !m_window.IsDisposed) {
        return;
      }
      SplashWindow window = new SplashWindow(Size, m_showAsTopMost, ShowInTaskbar);
      m_window = window;
      Dock = DockStyle.Fill;
      window.Controls.Add(this);
      window.FormClosed += delegate {
        window.Controls.Remove(this);
      };
      window.CloseAfter(TimerInterval);
      window.Show();
      window.Refresh();
    }

    public void HideSplash() {
      SplashWindow window = m_window;
      m_window = null;
      if (window != null && !window.IsDisposed) {
        if (window.InvokeRequired) {
          window.BeginInvoke(new MethodInvoker(window.Close));
        } else {
          window.Close();
        }
      }
    }
  }
}
