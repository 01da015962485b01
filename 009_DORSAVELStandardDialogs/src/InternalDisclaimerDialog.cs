/*
 * Shows a disclaimer dialog whose rich-text body, accept-button caption and title suffix follow a
 * chosen language. The constructor fills a language combo from LanguageInformation and picks the
 * system UI language once per process. OnLoad then loads the disclaimer text for that language.
 * Choosing another combo entry reloads only the text and button caption. An RTF file in the
 * current directory named like the resource key takes priority over the embedded text, and the
 * title is then marked as a local resource.
 */
using DORSAVEL.StandardDialogs.Dialogs;
using DORSAVEL.StandardDialogs.HelperClasses;
using DORSAVEL.StandardDialogs.Resources;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace DORSAVEL.StandardDialogs
{
  [System.Runtime.InteropServices.ComVisible(false)]
  internal sealed class InternalDisclaimerDialog : FormEx
  {
    /// <summary>
    /// Localized safety-advice suffix that the DialogTitle setter appends to every title.
    /// </summary>
    string m_safetyString;

    #region Constructor

    public InternalDisclaimerDialog()
    {
      Application.EnableVisualStyles();

      InitializeComponent();
      m_TextDisclaimer.BackColor = DORSAVELColorProvider.White;
      m_TextDisclaimer.ForeColor = DORSAVELColorProvider.Blue;
      m_TextDisclaimer.DetectUrls = true;
      this.DialogTitle = String.Empty;
      this.DialogType = EApplicationDialogType.INCA;
      // Keeps the form no taller than the primary screen's working area.
      this.Height = Math.Min(this.Height, Screen.PrimaryScreen.WorkingArea.Size.Height);

      SetBackgroundImage(ScreenResource.Disclaimer);

      Language = GetSysLang();

      // Designer pixel values are rescaled through ConvertDPI so margins and item heights match
      // the current DPI.
      m_TextDisclaimer.RightMargin = ConvertDPI(m_TextDisclaimer.RightMargin);

      this._comboLanguageSelection.ItemHeight = ConvertDPI(this._comboLanguageSelection.ItemHeight);
      this._comboLanguageSelection.Items.Clear();
      this._comboLanguageSelection.Sorted = true;
      var stringRes = StringResource.ResourceManager;
      var screenRes = ScreenResource.ResourceManager;
      // Adds one entry per known language, pairing the "Lang_<code>" display string with the
      // "Flag_<country>" image from the resources.
      foreach (var item in LanguageInformation.Instance.Values)
      {
        var langCode = item.LanguageCode;
        this._comboLanguageSelection.Items.Add(new DropDownItem(this, stringRes.GetString("Lang_" + langCode), (Image)screenRes.GetObject("Flag_" + item.CountryCode), langCode));
      }

      DisclaimerPrefix = "";
    }
    #endregion

    #region Member
    /// <summary>
    /// Static cache: the system language is looked up only on the first call in a process.
    /// </summary>
    private static bool m_sysLangInit = false;
    private static ELanguageType m_sysLang;

    #endregion

    #region Interface

    private static ELanguageType GetSysLang()
    {
      if (m_sysLangInit)
      {
        return m_sysLang;
      }
      uint numLanguages = 0;
      uint bufferSize = 4096;
      var bytes = new byte[bufferSize];
      // The buffer is pinned so the native call can write into it through a raw pointer, and it is
      // released before the method returns.
      var handle = System.Runtime.InteropServices.GCHandle.Alloc(bytes, System.Runtime.InteropServices.GCHandleType.Pinned);
      var pBuffer = handle.AddrOfPinnedObject();

      int result;

      if (NativeMethods.GetSystemPreferredUILanguages(NativeMethods.MUI_LANGUAGE_ID, ref numLanguages, pBuffer, ref bufferSize))
      {
        // The first four UTF-16 characters of the returned list are parsed as hexadecimal, e.g.
        // "040C" becomes 0x040C = 1036.
        result = Convert.ToInt32(System.Text.Encoding.Unicode.GetString(bytes).Substring(0, 4), 16);
      }
      else
      {
        // Used when the preferred-languages call fails.
        result = NativeMethods.GetSystemDefaultLCID();
      }

      handle.Free();
      m_sysLang = LanguageInformation.Instance.GetLanguageType(result);
      m_sysLangInit = true;
      return m_sysLang;
    }

    public override EApplicationDialogType DialogType
    {
      get
      {
        return base.DialogType;
      }
      set
      {
        // Fetched before the title is rebuilt because the DialogTitle setter reads it.
        m_safetyString = LanguageInformation.Instance.GetNLSResource("SafetyAdvice", Language);
        base.DialogType = AppTypeTranslator.GetCompatAppType(value);
        this.DialogTitle = AppTypeTranslator.GetOfficialAppName(base.DialogType);
      }
    }
    public String DialogTitle
    {
      set
      {
        // Produces "<title> <safety advice>".
        this.Text = value + " " + m_safetyString;
      }
    }

    public String DisclaimerPrefix { get; set; }

    private void LoadResources()
    {
      ResourceManager resourceStrings = StringResource.ResourceManager;
      String languageString = LanguageInformation.Instance.GetLanguageCode(Language);
      LoadTextResource(languageString);
      // Sets the combo text to the current language's display name without changing the selected
      // item.
      this._comboLanguageSelection.Text = resourceStrings.GetString("Lang_" + languageString);
      this.m_ButtonAccept.Text = LanguageInformation.Instance.GetNLSResource("AcceptButton", Language);
    }
    #endregion

    #region Events

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Runs at load rather than in the constructor, so the Language value set by then decides the
      // first text shown.
      this.LoadResources();
    }

    private void RichTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
    {
      try
      {
        // Opens the link through the shell; failures to start it are ignored.
        Process.Start(e.LinkText);
      }
      catch (System.ComponentModel.Win32Exception)
      {
      }
      catch (System.IO.FileNotFoundException)
      {
      }
    }
    
    public String GetDisclaimerTextRtf(ELanguageType type)
    {
      var language = LanguageInformation.Instance.GetLanguageCode(type);

      // Also loads the looked-up RTF into the text box as a side effect; falls back to the
      // unprefixed "Disclaimer_<code>" key when the prefixed key is missing.
      var rtf = this.m_TextDisclaimer.Rtf = ScreenResource.ResourceManager.GetString(this.DisclaimerPrefix + "_Disclaimer_" + language);

      if (rtf == null)
        return ScreenResource.ResourceManager.GetString("Disclaimer_" + language);
      else
        return rtf;
    }

    public Image GetDisclaimerFlag(ELanguageType type)
    {
      var country = LanguageInformation.Instance.GetCountryCode(type);

      return (Image)ScreenResource.ResourceManager.GetObject("Flag_" + country);
    }

    private void LoadTextResource(string language)
    {

      var textFileName = "Disclaimer_" + language;

      // File system access is always possible
      var fileAccessPath = Directory.GetCurrentDirectory() + "\\" + textFileName + ".rtf";
      // Title as it is now, which may still carry the local-resource marker from an earlier load.
      var titleWOMarker = this.Text;

      // Made writable only while new content is loaded, then locked again at the end.
      this.m_TextDisclaimer.ReadOnly = false;

      if (File.Exists(fileAccessPath))
      {
        this.m_TextDisclaimer.LoadFile(fileAccessPath);
        // The marker check stops the prefix from being added again on repeated language switches.
        if (!titleWOMarker.Contains("!!!"))
        {
          this.Text = "!!! LOCAL RESOURCE !!! - " + titleWOMarker;
        }
      }
      else
      {
        // Removes the marker when the embedded resource is used again.
        this.Text = titleWOMarker.Replace("!!! LOCAL RESOURCE !!! - ", "");
        var rtf = this.m_TextDisclaimer.Rtf = ScreenResource.ResourceManager.GetString(this.DisclaimerPrefix + "_Disclaimer_" + language);

        if (rtf == null)
          this.m_TextDisclaimer.Rtf = ScreenResource.ResourceManager.GetString("Disclaimer_" + language);
        else
          this.m_TextDisclaimer.Rtf = rtf;
      }

      // Selecting the first character and scrolling to the caret shows the text from the top.
      this.m_TextDisclaimer.Select(0, 1);
      this.m_TextDisclaimer.ScrollToCaret();
      this.m_TextDisclaimer.ReadOnly = true;
    }

    private void ButtonAccept_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
      Close();
    }
    #endregion

    private void ComboLanguageSelection_SelectionChangeCommitted(object sender, EventArgs e)
    {
      var item = _comboLanguageSelection.SelectedItem as DropDownItem;

      if (item != null)
      {
        // Only the body text and button caption change; the dialog's Language, and so the title's
        // safety suffix, stay as they were.
        this.LoadTextResource(item.Language);
        this.m_ButtonAccept.Text = LanguageInformation.Instance.GetNLSResource("AcceptButton", item.Language);
      }
    }

    #region dispose and initialize controls
    private System.Windows.Forms.Button m_ButtonAccept;
    private DORSAVEL.StandardDialogs.Dialogs.ExtendedRichTextBox m_TextDisclaimer;
    private DORSAVEL.StandardDialogs.HelperClasses.ComboBoxEx _comboLanguageSelection;
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; the accept button is also the form's AcceptButton, so Enter accepts too.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternalDisclaimerDialog));
      this.m_ButtonAccept = new System.Windows.Forms.Button();
      this._comboLanguageSelection = new DORSAVEL.StandardDialogs.HelperClasses.ComboBoxEx();
      this.m_TextDisclaimer = new DORSAVEL.StandardDialogs.Dialogs.ExtendedRichTextBox();
      this.SuspendLayout();
      // 
      // m_ButtonAccept
      // 
      this.m_ButtonAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ButtonAccept.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.m_ButtonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_ButtonAccept.FlatAppearance.BorderSize = 0;
      this.m_ButtonAccept.Location = new System.Drawing.Point(343, 585);
      this.m_ButtonAccept.Margin = new System.Windows.Forms.Padding(0);
      this.m_ButtonAccept.Name = "m_ButtonAccept";
      this.m_ButtonAccept.Size = new System.Drawing.Size(138, 26);
      this.m_ButtonAccept.TabIndex = 0;
      this.m_ButtonAccept.Text = "Accept";
      this.m_ButtonAccept.UseVisualStyleBackColor = true;
      this.m_ButtonAccept.Click += new System.EventHandler(this.ButtonAccept_Click);
      // 
      // _comboLanguageSelection
      // 
      this._comboLanguageSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._comboLanguageSelection.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this._comboLanguageSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._comboLanguageSelection.FormattingEnabled = true;
      this._comboLanguageSelection.ItemHeight = 18;
      this._comboLanguageSelection.Location = new System.Drawing.Point(11, 587);
      this._comboLanguageSelection.Name = "_comboLanguageSelection";
      this._comboLanguageSelection.Size = new System.Drawing.Size(155, 24);
      this._comboLanguageSelection.TabIndex = 1;
      this._comboLanguageSelection.SelectionChangeCommitted += new System.EventHandler(this.ComboLanguageSelection_SelectionChangeCommitted);
      // 
      // m_TextDisclaimer
      // 
      this.m_TextDisclaimer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_TextDisclaimer.BackColor = System.Drawing.Color.White;
      this.m_TextDisclaimer.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_TextDisclaimer.Font = new System.Drawing.Font("Arial Narrow", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_TextDisclaimer.ForeColor = System.Drawing.Color.Navy;
      this.m_TextDisclaimer.Location = new System.Drawing.Point(9, 95);
      this.m_TextDisclaimer.Name = "m_TextDisclaimer";
      this.m_TextDisclaimer.ReadOnly = true;
      this.m_TextDisclaimer.RightMargin = 450;
      this.m_TextDisclaimer.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.m_TextDisclaimer.Size = new System.Drawing.Size(477, 473);
      this.m_TextDisclaimer.TabIndex = 2;
      this.m_TextDisclaimer.Text = "";
      this.m_TextDisclaimer.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.RichTextBox1_LinkClicked);
      // 
      // InternalDisclaimerDialog
      // 
      this.AcceptButton = this.m_ButtonAccept;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.White;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(490, 620);
      this.Controls.Add(this._comboLanguageSelection);
      this.Controls.Add(this.m_TextDisclaimer);
      this.Controls.Add(this.m_ButtonAccept);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "InternalDisclaimerDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.ResumeLayout(false);

    }
    #endregion
    
  }
}
