using DORSAVEL.StandardDialogs.Dialogs;
using DORSAVEL.StandardDialogs.HelperClasses;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DORSAVEL.StandardDialogs
{
  /// <summary>
  /// A support-dialog.
  /// </summary>
  /// <remarks>
  /// Internal use only!
  /// </remarks>
  [ComVisible(false)]
  internal partial class InternalSupportDialog : FormEx
  {
    #region member variables

    #region services

    private Location m_LocationEurope;
    private Location m_LocationFrBeLux;
    private Location m_LocationUSA;
    private Location m_LocationBrazil;
    private Location m_LocationJapan;
    private Location m_LocationKorea;
    private Location m_LocationChina;
    private Location m_LocationIndia;

    #endregion
    #endregion

    #region member variables

    /// <summary>Contains the prefix shown before a support phone number.</summary>
    private string m_Phone = "Phone:";
    #endregion

    #region constructor

    #region public methods

    /// <summary>
    /// Standard constructor.
    /// </summary>
    /// <param name="applicationDialogType">Application type the dialog should presented with.</param>
    public InternalSupportDialog(EApplicationDialogType applicationDialogType)
    {
      // Visual styles are enabled before the controls are created in InitializeComponent.
      Application.EnableVisualStyles();
      InitializeComponent();
      DialogType = AppTypeTranslator.GetCompatAppType(applicationDialogType);
      // This title is a placeholder; LanguageSetup replaces it through DialogTitle when the form
      // loads.
      Text = "Support";
    }

    #endregion

    #endregion

    #region properties

    /// <summary>
    /// This method sets the phone text and removes blanks.
    /// </summary>
    private string Phone
    {
      get { return m_Phone; }
      set
      {
        // Null or empty values are ignored, so the previous prefix stays. Spaces are removed, so
        // "Tel. :" is stored as "Tel.:".
        if (string.IsNullOrEmpty(value) == true)
          return;

        value = value.Replace(" ", "");
        m_Phone = value;
      }
    }
    #endregion

    #region methods

    #region private methods

    /// <summary>
    /// InternalSupportDialog_KeyDown
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void InternalSupportDialog_KeyDown(object sender, KeyEventArgs e)
    {
      // KeyPreview is set in the designer, so Escape closes the dialog even while a child control
      // has focus.
      if (e.KeyCode == Keys.Escape)
        Close();
    }

    /// <summary>
    /// LoadDialogScreen.
    /// </summary>
    private void LoadDialogScreen()
    {
      SetBackgroundImageStandard("Support", 2f);
    }

    /// <summary>
    /// Labels Setup.
    /// </summary>
    private void LabelSetup()
    {
      m_LabelCustomerSpecificSupport.ForeColor = DORSAVELColorProvider.Blue;
    }

    /// <summary>
    /// Customer Text Setup.
    /// </summary>
    private void CustomerTextSetup()
    {
      string additionalPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      additionalPath += "\\" + "DORSAVEL" + "\\";
      additionalPath += DialogType.ToString();
      additionalPath += "\\" + "SupportInfo" + "\\" + "CustomerSupport.rtf";

      string filePath = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + "CustomerSupport.rtf";
      // An explicitly set CustomerSupportTextFilePath wins, then the per-dialog-type file under
      // the common application data folder, then CustomerSupport.rtf next to the executable.
      // File.Exists returns false for a null path, so leaving the property unset simply falls
      // through.
      if (File.Exists(CustomerSupportTextFilePath))
      {
        filePath = CustomerSupportTextFilePath;
      }
      else if (File.Exists(additionalPath))
      {
        filePath = additionalPath;
      }

      bool loaded = false;
      // Any SystemException while loading, such as a missing or unreadable file, leaves loaded
      // false. The section is then hidden instead of showing a partial text.
      try
      {
        if (File.Exists(filePath))
        {
          m_CustomerText.LoadFile(filePath);
          // The link handler is attached only after a successful load, so links can only be
          // followed in text that actually came from a file.
          m_CustomerText.LinkClicked += new LinkClickedEventHandler(CustomerText_LinkClicked);
          m_CustomerText.InnerMargins(4, 2, 4, 2);
          loaded = true;
        }
      }
      catch (SystemException) //fehlende Datei oder ähnliches
      {
      }

      if (loaded == false)
      {
        m_CustomerText.Visible = false;
        m_LabelCustomerSpecificSupport.Visible = false;

        // With the customer section hidden, the dialog shrinks by 124 design units passed through
        // ConvertDPI. This keeps the cut in step with the DPI-scaled layout.
        var size = Size;
        size.Height = Size.Height - ConvertDPI(124);
        Size = size;
      }
    }

    /// <summary>
    /// LanguageSetup.
    /// </summary>
    private void LanguageSetup()
    {
      Phone = LanguageInformation.Instance.GetNLSResource("Phone", Language);
      m_LabelEurope.Text = LanguageInformation.Instance.GetNLSResource("Europe", Language);
      m_LabelFrBeLux.Text = LanguageInformation.Instance.GetNLSResource("FrBeLux", Language);
      m_LabelJapan.Text = LanguageInformation.Instance.GetNLSResource("Japan", Language);
      m_LabelKorea.Text = LanguageInformation.Instance.GetNLSResource("Korea", Language);
      m_LabelChina.Text = LanguageInformation.Instance.GetNLSResource("China", Language);
      m_LabelUSA.Text = LanguageInformation.Instance.GetNLSResource("USA", Language);
      m_LabelIndia.Text = LanguageInformation.Instance.GetNLSResource("India", Language);
      m_LabelBrazil.Text = LanguageInformation.Instance.GetNLSResource("Brazil", Language);

      // A colon is appended here because the localized resource is used without one.
      m_LabelCustomerSpecificSupport.Text = LanguageInformation.Instance.GetNLSResource("CustomerSpecificSupport", Language) + ":";
      DialogTitle = LanguageInformation.Instance.GetNLSResource("Support", Language);
      m_labelMoreInformation.Text = LanguageInformation.Instance.GetNLSResource("MoreInformation", Language);
    }

    /// <summary>
    /// Sets Phone And Email
    /// </summary>
    private void SetPhoneAndEmail()
    {
      // Language and type are assigned before any Location_ value is read below.
      SupportInformation.Language = Language;
      SupportInformation.ApplicationType = DialogType;

      // Only locations still null are filled from SupportInformation, so values a caller assigned
      // before the dialog loaded are kept.
      LocationChina = LocationChina ?? SupportInformation.Location_China;
      LocationEurope = LocationEurope ?? SupportInformation.Location_Europe;
      LocationFrBeLux = LocationFrBeLux ?? SupportInformation.Location_FrBeLux;
      LocationIndia = LocationIndia ?? SupportInformation.Location_India;
      LocationJapan = LocationJapan ?? SupportInformation.Location_Japan;
      LocationKorea = LocationKorea ?? SupportInformation.Location_Korea;
      LocationUSA = LocationUSA ?? SupportInformation.Location_USA;
      LocationBrazil = LocationBrazil ?? SupportInformation.Location_Brazil;
    }

    /// <summary>
    /// Sets the text-patrs of the phone-text-box.
    /// </summary>
    /// <param name="textBox">Label.</param>
    /// <param name="location">Location-information that should be used for the text.</param>
    private void SetPhoneTextBoxText(Control textBox, ILocation location)
    {
      textBox.Text = location.Email;
      if (string.IsNullOrEmpty(location.Phone) == false)
      {
        // A non-empty phone replaces the e-mail text, giving "T " plus the number. With no phone,
        // the label keeps showing the e-mail address.
        Phone = "T";
        textBox.Text = Phone + " " + location.Phone;
      }
    }
    #endregion

    #region protected methods

    /// <summary>
    /// This handler ist called after will the form is loaded in memory.
    /// </summary>
    /// <param name="e">Event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      // LanguageSetup runs before SetPhoneAndEmail, so the localized prefix is written first. The
      // location setters then write the phone labels afterwards.
      base.OnLoad(e);
      LoadDialogScreen();
      LabelSetup();
      LanguageSetup();
      CustomerTextSetup();
      SetPhoneAndEmail();
    }

    /// <summary>
    /// Optional: path to customer support text.
    /// </summary>
    public string CustomerSupportTextFilePath { get; set; }

    /// <summary>
    /// Location's field 'Europe'.
    /// </summary>
    public Location LocationEurope
    {
      get { return m_LocationEurope; }
      set
      {
        m_LocationEurope = value;
        // value must not be null, because its Email is read directly. The controls exist from the
        // constructor on, so callers may set this before the dialog is shown.
        m_LinkLabelEurope.Text = m_LocationEurope.Email;
        SetPhoneTextBoxText(m_LabelPhoneEurope, value);
      }
    }

    /// <summary>
    /// Location's field 'FrBeLux'.
    /// </summary>
    public Location LocationFrBeLux
    {
      get { return m_LocationFrBeLux; }
      set
      {
        m_LocationFrBeLux = value;
        m_LinkLabelFrBeLux.Text = m_LocationFrBeLux.Email;
        SetPhoneTextBoxText(m_LabelPhoneFrBeLux, value);
      }
    }

    /// <summary>
    /// Location's field 'USA'.
    /// </summary>
    public Location LocationUSA
    {
      get { return m_LocationUSA; }
      set
      {
        m_LocationUSA = value;
        m_LinkLabelUSA.Text = m_LocationUSA.Email;
        SetPhoneTextBoxText(m_LabelPhoneUSA, value);
      }
    }

    /// <summary>
    /// Location's field 'Brazil'.
    /// </summary>
    public Location LocationBrazil
    {
      get { return m_LocationBrazil; }
      set
      {
        m_LocationBrazil = value;
        m_LinkLabelBrazil.Text = m_LocationBrazil.Email;
        SetPhoneTextBoxText(m_LabelPhoneBrazil, value);
      }
    }

    /// <summary>
    /// Location's field 'Japan'.
    /// </summary>
    public Location LocationJapan
    {
      get { return m_LocationJapan; }
      set
      {
        m_LocationJapan = value;
        m_LinkLabelJapan.Text = m_LocationJapan.Email;
        SetPhoneTextBoxText(m_LabelPhoneJapan, value);
      }
    }

    /// <summary>
    /// Location's field 'Korea'.
    /// </summary>
    public Location LocationKorea
    {
      get { return m_LocationKorea; }
      set
      {
        m_LocationKorea = value;
        m_LinkLabelKorea.Text = m_LocationKorea.Email;
        SetPhoneTextBoxText(m_LabelPhoneKorea, value);
      }
    }

    /// <summary>
    /// Location's field 'China'.
    /// </summary>
    public Location LocationChina
    {
      get { return m_LocationChina; }
      set
      {
        m_LocationChina = value;
        m_LinkLabelChina.Text = m_LocationChina.Email;
        SetPhoneTextBoxText(m_LabelPhoneChina, value);
      }
    }

    /// <summary>
    /// Location's field 'India'.
    /// </summary>
    public Location LocationIndia
    {
      get { return m_LocationIndia; }
      set
      {
        m_LocationIndia = value;
        m_LinkLabelIndia.Text = m_LocationIndia.Email;
        SetPhoneTextBoxText(m_LabelPhoneIndia, value);
      }
    }

    /// <summary>
    /// Gets or sets the title of the dialog.
    /// </summary>
    public string DialogTitle
    {
      get
      {
        return Text;
      }
      set
      {
        Text = value;
      }
    }
    #endregion
    #endregion

    #region events

    /// <summary>
    /// EMailLinkLabelClicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void EMailLinkLabelClicked(object sender, MouseEventArgs e)
    {
      try
      {
        var label = (Label)sender;
        // This handler is wired to MouseUp, so any mouse button opens it. A label with empty text
        // starts nothing.
        if (string.IsNullOrEmpty(label.Text) == false)
        {
          // due .NET Core limitations we need to always wrap the start command in a new process
          using (var process = new Process())
          {
            // With shell execute, a mailto address opens the default mail client. A Win32Exception
            // means no handler could be started, and the click is then silently ignored.
            process.StartInfo.FileName = "mailto:" + label.Text;
            process.StartInfo.UseShellExecute = true;
            process.StartInfo.RedirectStandardOutput = false;
            process.Start();
          }
        }
      }
      catch (Win32Exception)
      { /* no log implemented */ }
      catch (FileNotFoundException) //File Not Found
      { /* no log implemented */ }
    }

    /// <summary>
    /// EMailMouseEnter.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void EMailMouseEnter(object sender, EventArgs e)
    {
      var label = (Label)sender;
      //see EMailLinkLabelClicked
      label.Cursor = string.IsNullOrEmpty(label.Text) ? Cursors.Default : Cursors.Hand;
    }

    /// <summary>
    /// EMailMouseLeave.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void EMailMouseLeave(object sender, EventArgs e)
    {
      var label = (Label)sender;
      label.Cursor = Cursors.Default;
    }

    /// <summary>
    /// LabelSupportWebPage_MouseEnter.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void LabelSupportWebPage_MouseEnter(object sender, EventArgs e)
    {
      var label = (Label)sender;
      label.Cursor = Cursors.Hand;
    }

    /// <summary>
    /// LabelSupportWebPage_MouseLeave.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void LabelSupportWebPage_MouseLeave(object sender, EventArgs e)
    {
      var label = (Label)sender;
      label.Cursor = Cursors.Default;
    }

    /// <summary>
    /// CustomerText_LinkClicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CustomerText_LinkClicked(object sender, LinkClickedEventArgs e)
    {
      try
      {
        // The link text is handed to the shell, which opens it with its default handler. Failures
        // are swallowed the same way as for e-mail links.
        Process.Start(new ProcessStartInfo(e.LinkText) { UseShellExecute = true });
      }
      catch (Win32Exception)
      { /* no log implemented */ }
      catch (FileNotFoundException) //File Not Found
      { /* no log implemented */ }
    }

    /// <summary>
    /// Label1_Click.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Label1_Click(object sender, EventArgs e)
    {
      try
      {
        var label = (Label)sender;
        using (var process = new Process())
        {
          // The address opened is this fixed string; the label's own text is for display only. The
          // two must be kept in sync by hand.
          process.StartInfo.FileName = "https://www.support-hotlines.example/hotlines";
          process.StartInfo.UseShellExecute = true;
          process.StartInfo.RedirectStandardOutput = false;
          process.Start();
        }
      }
      catch (Win32Exception)
      { /* no log implemented */ }
      catch (FileNotFoundException) //File Not Found
      { /* no log implemented */ }
    }
    #endregion
  }
}
