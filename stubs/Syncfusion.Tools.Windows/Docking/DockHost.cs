// Stand-in for the Syncfusion control Syncfusion.Windows.Forms.Tools.DockHost (Syncfusion.Tools.Windows): the frame a
// DockingManager puts around each docked control, with a caption that shows the dock label and a button that hides
// the control. InternalController leads back to the DockingManager.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  /// <summary>Links a DockHost to the DockingManager that created it.</summary>
  public class DockHostController {
    private readonly DockingManager m_dockingManager;

    internal DockHostController(DockingManager dockingManager) {
      m_dockingManager = dockingManager;
    }

    public DockingManager DockingManager { get { return m_dockingManager; } }
  }

  public class DockHost : Panel {
    private readonly DockHostController m_controller;
    private readonly Control m_hostedControl;
    private readonly Label m_caption;
    private readonly Button m_hideButton;
    private readonly Panel m_captionBar;

    internal DockHost(DockingManager manager, Control hostedControl) {
      m_controller = new DockHostController(manager);
      m_hostedControl = hostedControl;

      m_captionBar = new Panel();
      m_captionBar.Dock = DockStyle.Top;
      m_captionBar.Height = 20;
      m_captionBar.BackColor = SystemColors.ActiveCaption;

      m_caption = new Label();
      m_caption.Dock = DockStyle.Fill;
      m_caption.ForeColor = SystemColors.ActiveCaptionText;
      m_caption.TextAlign = ContentAlignment.MiddleLeft;
      m_caption.ImageAlign = ContentAlignment.MiddleLeft;
      m_caption.Click += OnCaptionClick;

      m_hideButton = new Button();
      m_hideButton.Text = "x";
      m_hideButton.Dock = DockStyle.Right;
      m_hideButton.Width = 20;
      m_hideButton.FlatStyle = FlatStyle.Flat;
      m_hideButton.FlatAppearance.BorderSize = 0;
      m_hideButton.TabStop = false;
      m_hideButton.Click += OnHideClick;

      m_captionBar.Controls.Add(m_caption);
      m_captionBar.Controls.Add(m_hideButton);

      hostedControl.Dock = DockStyle.Fill;
      Controls.Add(hostedControl);
      Controls.Add(m_captionBar);
      Dock = DockStyle.Fill;
    }

    public DockHostController InternalController { get { return m_controller; } }

    /// <summary>The docked control.</summary>
    internal Control HostedControl { get { return m_hostedControl; } }

    /// <summary>Shows the dock label (and icon) in the caption.</summary>
    internal void SetCaption(string text, Icon icon) {
      m_caption.Text = text ?? string.Empty;
      m_caption.Image = icon != null ? icon.ToBitmap() : null;
      m_caption.Padding = new Padding(icon != null ? 18 : 0, 0, 0, 0);
    }

    private void OnCaptionClick(object sender, EventArgs e) {
      m_controller.DockingManager.ActivateControl(m_hostedControl);
    }

    private void OnHideClick(object sender, EventArgs e) {
      m_controller.DockingManager.SetDockVisibility(m_hostedControl, false);
    }

    protected override void OnEnter(EventArgs e) {
      base.OnEnter(e);
      m_controller.DockingManager.NoteActive(m_hostedControl);
    }
  }
}
