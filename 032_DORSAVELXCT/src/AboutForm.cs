using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Solrolin.Framework.Core;
using FunctionLibrary;
using System.Reflection;

namespace DORSAVEL.XCT
{
  /// <summary>
  /// Specification of <see cref ="AboutForm"/>;
  /// 
  /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, AboutForm
  /// </summary>
  public class AboutForm : Form
  {
    #region Construction

    #region AboutForm
    /// <summary>
    /// Specification of AboutForm;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, AboutForm.AboutForm
    /// </summary>
    public AboutForm()
    {
      InitializeComponent();
      try
      {
        m_LabelVersion.Text = DorsavelGeneralDll.GetDriversAndToolsVersion();
        // The caption copies this colour on the next line, so this assignment must come first.
        m_LabelXetk.ForeColor = Color.FromArgb(30, 83, 158);
        m_LabelCaption.ForeColor = m_LabelXetk.ForeColor;
      }
      catch(Exception)
      {
        string text = string.Format(m_LabelVersion.Text, Assembly.GetExecutingAssembly().GetName().Version.ToString());
        m_LabelVersion.Text = text;
      }     
      // Runs after the try block, so the icon is loaded whether or not the version lookup failed.
      this.Icon = ServiceProxy.ResourceService.LoadIcon("Icon.MainWindow");
    }

    #endregion

    #region InitializeComponent

    /// <summary>
    /// Specification of InitializeComponent;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, AboutForm.InitializeComponent
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
      this.m_LabelCopyright = new System.Windows.Forms.Label();
      this.m_LabelVersion = new System.Windows.Forms.Label();
      this.m_LabelCaption = new System.Windows.Forms.Label();
      this.m_LabelXetk = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_LabelCopyright
      // 
      resources.ApplyResources(this.m_LabelCopyright, "m_LabelCopyright");
      this.m_LabelCopyright.BackColor = System.Drawing.Color.Transparent;
      this.m_LabelCopyright.ForeColor = System.Drawing.Color.Black;
      this.m_LabelCopyright.Name = "m_LabelCopyright";
      this.m_LabelCopyright.Click += new System.EventHandler(this.OnClick);
      // 
      // m_LabelVersion
      // 
      resources.ApplyResources(this.m_LabelVersion, "m_LabelVersion");
      this.m_LabelVersion.BackColor = System.Drawing.Color.Transparent;
      this.m_LabelVersion.ForeColor = System.Drawing.Color.Black;
      this.m_LabelVersion.Name = "m_LabelVersion";
      this.m_LabelVersion.Click += new System.EventHandler(this.OnClick);
      // 
      // m_LabelCaption
      // 
      resources.ApplyResources(this.m_LabelCaption, "m_LabelCaption");
      this.m_LabelCaption.BackColor = System.Drawing.Color.Transparent;
      this.m_LabelCaption.ForeColor = System.Drawing.Color.Black;
      this.m_LabelCaption.Name = "m_LabelCaption";
      // 
      // m_LabelXetk
      // 
      resources.ApplyResources(this.m_LabelXetk, "m_LabelXetk");
      this.m_LabelXetk.BackColor = System.Drawing.Color.Transparent;
      this.m_LabelXetk.ForeColor = System.Drawing.Color.Black;
      this.m_LabelXetk.Name = "m_LabelXetk";
      // 
      // AboutForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BackColor = System.Drawing.SystemColors.Control;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.m_LabelXetk);
      this.Controls.Add(this.m_LabelCaption);
      this.Controls.Add(this.m_LabelVersion);
      this.Controls.Add(this.m_LabelCopyright);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AboutForm";
      this.ShowIcon = false;
      this.Click += new System.EventHandler(this.OnClick);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AboutForm_KeyUp);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region Dispose

    /// <summary>
    /// 
    /// Specification of Dispose;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, AboutForm.Dispose
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        if(components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #endregion

    #endregion

    #region Methods

    #region OnClick

    /// <summary>
    /// Specification of OnClick;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, AboutForm.OnClick
    /// </summary>
    private void OnClick(object sender, EventArgs args)
    {
      OnExitDialog();
    }

    #endregion

    #region OnKeyUp

    /// <summary>
    /// Specification of OnKeyUp;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, AboutForm.OnKeyUp
    /// </summary>
    private void AboutForm_KeyUp(object sender, KeyEventArgs e)
    {
      if(e.KeyCode == Keys.Escape)
      {
        OnExitDialog();
      }
    }

    #endregion

    #region OnExitDialog

    /// <summary>
    /// Specification of OnExitDialog;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, AboutForm.OnExitDialog
    /// </summary>
    private void OnExitDialog()
    {
      // Both the click handler and the Escape handler end here.
      this.Close();
    }

    #endregion

    #endregion

    #region Fields

    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.Label m_LabelCopyright;
    private System.Windows.Forms.Label m_LabelVersion;
    private System.Windows.Forms.Label m_LabelCaption;
    private System.Windows.Forms.Label m_LabelXetk;

    #endregion

  }
}
