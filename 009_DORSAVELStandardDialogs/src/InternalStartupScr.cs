/*
 * Shows a borderless startup screen with a subheadline, an information line, a progress bar and a
 * clickable "what's new" label. Callers may drive it from any thread, because the setters and
 * show/close methods go through InvokeIfRequired. Setting DialogType swaps the background for that
 * application type and calls InitializeControlls. InitializeControlls hides the progress bar, text
 * and what's-new label, clears the link settings and resets colours. DialogType therefore has to
 * be set before the other properties, or their values are lost. Clicking the what's-new label
 * opens the configured link, optionally in a given browser.
 */
using DORSAVEL.StandardDialogs.Dialogs;
using DORSAVEL.StandardDialogs.HelperClasses;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DORSAVEL.StandardDialogs
{
  [System.Runtime.InteropServices.ComVisible(false)]
  internal class InternalStartupScr : FormEx
  {
    public InternalStartupScr()
      : this(EApplicationDialogType.INCA)
    {
    }
    /// <summary>
    /// Empty means the what's-new label does nothing when clicked.
    /// </summary>
    private string m_WhatsNewHyperlink = "";
    /// <summary>
    /// Empty means the link is opened by the shell's default handler rather than by a named
    /// program.
    /// </summary>
    private string m_WhatsNewBrowser = "";
    public InternalStartupScr(EApplicationDialogType applicationType)
    {
      Application.EnableVisualStyles();

      InitializeComponent();
      // The setter already runs InitializeControlls, so the defaults are applied twice during
      // construction.
      DialogType = AppTypeTranslator.GetCompatAppType(applicationType);
      // Moves the form to the primary screen's top-left before centering it.
      Location = Screen.PrimaryScreen.Bounds.Location;
      CenterToScreen();
      InitializeControlls();
    }

    /// <summary>
    /// Restores every caller-adjustable setting to its default. Both the constructor and the
    /// DialogType setter call it, so any earlier customisation is lost.
    /// </summary>
    void InitializeControlls()
    {
      // The background image is chosen by this prefix together with the current dialog type.
      SetBackgroundImagePrefix("Startup_Screen_");
      ShowProgressBar = false;
      ShowText = false;
      ShowWhatsNew = false;
      WhatsNewText = "";
      m_WhatsNewBrowser = "";
      m_WhatsNewHyperlink = "";
      ProgressBarColor = DORSAVELColorProvider.Blue;
      TextColor = DORSAVELColorProvider.Blue;
      m_Subheadline.ForeColor = DORSAVELColorProvider.White;
      m_Information.ForeColor = DORSAVELColorProvider.Blue;
    }

    public override EApplicationDialogType DialogType
    {
      set
      {
        InvokeIfRequired(delegate
        {
          base.DialogType = AppTypeTranslator.GetCompatAppType(value);
          InitializeControlls();
        });
      }
    }

    public string SubHeadline
    {
      get
      {
        return m_Subheadline.Text;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_Subheadline.Text = value;
          // Also repaints panel1, which fills the form behind the transparent labels, so the new
          // text is drawn cleanly on the background.
          m_Subheadline.Refresh();
          panel1.Refresh();
        });
      }
    }

    public bool ShowText
    {
      get
      {
        return m_Information.Visible;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_Information.Visible = value;
          m_Information.Refresh();

        });
      }
    }

    public bool ShowWhatsNew
    {
      get
      {
        return m_WhatsNew.Visible;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_WhatsNew.Visible = value;
          m_WhatsNew.Refresh();
        });
      }
    }

    public string WhatsNewText
    {
      get
      {
        return m_WhatsNew.Text;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_WhatsNew.Text = value;
          m_WhatsNew.Refresh();
        });
      }
    }

    public string WhatsNewHyperlink
    {
      get
      {
        return m_WhatsNewHyperlink;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          // Stored only; it takes effect at the next click on the what's-new label.
          m_WhatsNewHyperlink = value;
        });
      }
    }

    public string WhatsNewBrowser
    {
      get
      {
        return m_WhatsNewBrowser;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_WhatsNewBrowser = value;
        });
      }
    }
    public bool ShowProgressBar
    {
      get
      {
        return m_ProgressBar.Visible;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_ProgressBar.Visible = value;
          m_ProgressBar.Refresh();
        });
      }
    }

    public int ProgressBarValue
    {
      get
      {
        return m_ProgressBar.Value;
      }
      set
      {
        // Any exception raised while setting the value is swallowed, so a failed progress update
        // never reaches the caller.
        try
        {
          InvokeIfRequired(delegate
          {
            m_ProgressBar.Value = value;
            m_ProgressBar.Refresh();
            panel1.Refresh();
          });
        }
        catch (Exception)
        {

        }
      }
    }

    public Color TextColor
    {
      get
      {
        return m_Information.ForeColor;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_Information.ForeColor = value;
          m_Information.Refresh();
        });
      }
    }

    public Point TextPosition
    {
      get
      {
        return m_Information.Location;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_Information.Location = value;
          m_Information.Refresh();
        });
      }
    }

    public int TextWidth
    {
      get
      {
        return m_Information.Width;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_Information.Width = value;
          m_Information.Refresh();
        });
      }
    }

    public Color ProgressBarColor
    {
      get
      {
        return m_ProgressBar.ForeColor;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_ProgressBar.ForeColor = value;
          m_ProgressBar.Refresh();
        });
      }
    }

    public Point ProgressBarPosition
    {
      get
      {
        return m_ProgressBar.Location;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_ProgressBar.Location = value;
          m_ProgressBar.Refresh();
        });
      }
    }

    public int ProgressBarWidth
    {
      get
      {
        return m_ProgressBar.Width;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_ProgressBar.Width = value;
          m_ProgressBar.Refresh();
        });
      }
    }
    public int ProgressBarHeight
    {
      get
      {
        return m_ProgressBar.Height;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_ProgressBar.Height = value;
          m_ProgressBar.Refresh();
        });
      }
    }

    public string InformationText
    {
      get
      {
        return m_Information.Text;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          m_Information.Text = value;
          m_Information.Refresh();
          panel1.Refresh();
        });
      }
    }

    /// <summary>
    /// Shows the form non-modally, so the caller keeps running while the screen is visible.
    /// </summary>
    public void ShowStartupDialog()
    {
      InvokeIfRequired(delegate
      {
        Show();
        this.BringToFront();
        this.FrontOMatic();
      });
    }

    public void ShowStartupDialog(IWin32Window owner)
    {
      InvokeIfRequired(delegate
      {
        Show(owner);
        this.BringToFront();
        this.FrontOMatic();
        // With an owner, the screen is centered on that owner instead of the screen.
        this.CenterToParent();
      });
    }

    public void CloseStartupDialog()
    {
      InvokeIfRequired(delegate
      {
        Close();
      });
    }

    public Form OwnerForm
    {
      get
      {
        return Owner;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          Owner = value;
        });
      }
    }

    public bool SandClockPointer
    {
      get
      {
        // True only when the cursor is exactly the AppStarting cursor.
        return Cursor == Cursors.AppStarting;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          // AppStarting shows the busy-while-usable pointer; false restores the default arrow.
          Cursor = (value) ? Cursors.AppStarting : Cursors.Default;
        });
      }
    }

    public Icon StartupScreenIcon
    {
      get
      {
        return Icon;
      }
      set
      {
        InvokeIfRequired(delegate
        {
          Icon = value;
        });
      }
    }

    private void InternalStartupScr_Shown(object sender, EventArgs e)
    {
      // Called again once the form is actually shown.
      FrontOMatic();
    }

    private void m_WhatsNew_MouseEnter(object sender, EventArgs e)
    {
      // The hand cursor only appears while the label is visible.
      if (m_WhatsNew.Visible)
      {
        InvokeIfRequired(delegate { ((Label)sender).Cursor = Cursors.Hand; });
      }
    }

    private void m_WhatsNew_MouseLeave(object sender, EventArgs e)
    {
      if (m_WhatsNew.Visible)
      {
        InvokeIfRequired(delegate { ((Label)sender).Cursor = Cursors.Default; });
      }
    }

    private void m_WhatsNew_MouseClick(object sender, MouseEventArgs e)
    {
      // Nothing happens unless the label is visible and a link has been set.
      if (m_WhatsNew.Visible && m_WhatsNewHyperlink.Length > 0)
      {
        try
        {
          if (m_WhatsNewBrowser.Length > 0)
          {
            // With a browser set, that program is started with the link as its argument.
            Process.Start(m_WhatsNewBrowser, m_WhatsNewHyperlink);
          }
          else
          {
            Process.Start(m_WhatsNewHyperlink);
          }
        }
        catch (Win32Exception)
        {
        }
        catch (FileNotFoundException)
        {
          return;
        }
      }
    }

    #region initialize and destruct controls

    private System.Windows.Forms.Label m_Subheadline;
    private System.Windows.Forms.Label m_Information;
    private DORSAVEL.StandardDialogs.Dialogs.ExtendedPanel panel1;
    private HelperClasses.ProgressBarEx m_ProgressBar;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label m_WhatsNew;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.m_Information = new System.Windows.Forms.Label();
      this.m_ProgressBar = new DORSAVEL.StandardDialogs.HelperClasses.ProgressBarEx();
      this.panel1 = new DORSAVEL.StandardDialogs.Dialogs.ExtendedPanel();
      this.m_WhatsNew = new System.Windows.Forms.Label();
      this.m_Subheadline = new System.Windows.Forms.Label();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_Information
      // 
      this.m_Information.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
      this.m_Information.BackColor = System.Drawing.Color.Transparent;
      this.m_Information.Font = new System.Drawing.Font("Arial", 9.75F);
      this.m_Information.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(66)))), ((int)(((byte)(147)))));
      this.m_Information.Location = new System.Drawing.Point(11, 341);
      this.m_Information.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.m_Information.Name = "m_Information";
      this.m_Information.Size = new System.Drawing.Size(394, 18);
      this.m_Information.TabIndex = 2;
      this.m_Information.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // m_ProgressBar
      // 
      this.m_ProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
      this.m_ProgressBar.BackColor = System.Drawing.Color.White;
      this.m_ProgressBar.ForeColor = System.Drawing.SystemColors.HighlightText;
      this.m_ProgressBar.Location = new System.Drawing.Point(23, 360);
      this.m_ProgressBar.Name = "m_ProgressBar";
      this.m_ProgressBar.Size = new System.Drawing.Size(370, 16);
      this.m_ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      this.m_ProgressBar.TabIndex = 3;
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.Color.Transparent;
      this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.panel1.Controls.Add(this.m_WhatsNew);
      this.panel1.Controls.Add(this.m_Subheadline);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(416, 383);
      this.panel1.TabIndex = 0;
      // 
      // m_WhatsNew
      // 
      this.m_WhatsNew.AutoSize = true;
      this.m_WhatsNew.BackColor = System.Drawing.Color.Transparent;
      this.m_WhatsNew.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_WhatsNew.ForeColor = System.Drawing.Color.White;
      this.m_WhatsNew.Location = new System.Drawing.Point(22, 226);
      this.m_WhatsNew.Name = "m_WhatsNew";
      this.m_WhatsNew.Size = new System.Drawing.Size(225, 22);
      this.m_WhatsNew.TabIndex = 2;
      this.m_WhatsNew.Text = "What\'s new or not so new";
      this.m_WhatsNew.Visible = false;
      this.m_WhatsNew.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_WhatsNew_MouseClick);
      this.m_WhatsNew.MouseEnter += new System.EventHandler(this.m_WhatsNew_MouseEnter);
      this.m_WhatsNew.MouseLeave += new System.EventHandler(this.m_WhatsNew_MouseLeave);
      // 
      // m_Subheadline
      // 
      this.m_Subheadline.AutoSize = true;
      this.m_Subheadline.BackColor = System.Drawing.Color.Transparent;
      this.m_Subheadline.Font = new System.Drawing.Font("Arial", 14.25F);
      this.m_Subheadline.ForeColor = System.Drawing.Color.White;
      this.m_Subheadline.Location = new System.Drawing.Point(22, 195);
      this.m_Subheadline.Name = "m_Subheadline";
      this.m_Subheadline.Size = new System.Drawing.Size(134, 22);
      this.m_Subheadline.TabIndex = 1;
      this.m_Subheadline.Text = "Version Trulala";
      // 
      // InternalStartupScr
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(416, 383);
      this.ControlBox = false;
      this.Controls.Add(this.m_Information);
      this.Controls.Add(this.m_ProgressBar);
      this.Controls.Add(this.panel1);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "InternalStartupScr";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "InternalStartupScr";
      this.Shown += new System.EventHandler(this.InternalStartupScr_Shown);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
