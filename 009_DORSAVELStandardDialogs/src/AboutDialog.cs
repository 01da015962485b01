using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DORSAVEL.StandardDialogs.Dialogs;
using DORSAVEL.StandardDialogs.HelperClasses;

namespace DORSAVEL.StandardDialogs
{
	/// <summary>
	/// COM wrapper class of Standard Dialog About. 
	/// </summary>
	[ComVisible(true)]
	[Guid("E010B1D3-B845-4b2e-993B-53BB259ECD54")]
	[ProgId("DORSAVEL.StandardDialogs.AboutDialog")]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class AboutDialog : IAboutDialog, IDisposable
	{
		/// <summary>
		/// Internal form class of AboutDialog.
		/// </summary>
		private readonly InternalAboutDialog m_InternalAboutDialog;

		/// <summary>
		/// Flag, if the object is already disposed.
		/// </summary>
		private bool m_Disposed = false;


		/// <summary>
		/// The constructor accepts the application dialog type that indicates the current application on the window.
		/// </summary>
		public AboutDialog(EApplicationDialogType applicationDialog)
		{
			m_InternalAboutDialog = new InternalAboutDialog(applicationDialog);
		}

		/// <summary>
		/// Creates the dialog for the default application type INCA.
		/// </summary>
		public AboutDialog()
			: this(EApplicationDialogType.INCA)
		{ }

		#region IAboutDialog members

		/// <summary>
		/// Show the dialog.
		/// </summary>
		public void Show()
		{
			// Show is modeless and returns at once; BringToFront raises the form above its
			// siblings.
			m_InternalAboutDialog.Show();
			m_InternalAboutDialog.BringToFront();
		}

		/// <summary>
		/// Show the dialog.
		/// </summary>
		public void Show(IWin32Window owner)
		{
			m_InternalAboutDialog.Show(owner);
			m_InternalAboutDialog.BringToFront();
		}


		/// <summary>
		/// Show the dialog.
		/// </summary>
		public void ShowDialog()
		{
			m_InternalAboutDialog.ShowDialog();
		}

		/// <summary>
		/// Show the dialog.
		/// </summary>
		public void ShowDialog(IWin32Window owner)
		{
			m_InternalAboutDialog.ShowDialog(owner);
		}

		/// <summary>
		/// Pre-sets the current standard dialog window layout.
		/// </summary>
		public EApplicationDialogType DialogType
		{
			get
			{
				return m_InternalAboutDialog.DialogType;
			}

			set
			{
				m_InternalAboutDialog.DialogType = value;
			}
		}

		/// <summary>
		/// Prepresents the headline of the window as string.
		/// </summary>
		public string Headline
		{
			get
			{
				// The interface member is accepted, but the value is ignored and the getter always
				// returns an empty string.
				return "";
			}
			set
			{
				// Headline is internally not used
			}
		}

		/// <summary>
		/// Presents the subheadline of the window as string.
		/// </summary>
		public string SubHeadline
		{
			get
			{
				return m_InternalAboutDialog.Subheadline;
			}

			set
			{
				m_InternalAboutDialog.Subheadline = value;
			}
		}

		/// <summary>
		/// Presents the Content or body text of the window as string.
		/// </summary>
		public string Content
		{
			get
			{
				return m_InternalAboutDialog.Content;
			}

			set
			{
				m_InternalAboutDialog.Content = value;
			}
		}
		/// <summary>
		/// ForceBringToFront will force the dialog to raise in front of all other applications.
		/// </summary>
		public bool ForceBringToFront
		{
			get { return m_InternalAboutDialog.ForceBringToFront; }
			set { m_InternalAboutDialog.ForceBringToFront = value; }
		}

		/// <summary>
		/// Pre-sets the current language. Can be changed as long as the window was not shown once.
		/// </summary>
		public ELanguageType Language
		{
			get
			{
				return m_InternalAboutDialog.Language;
			}

			set
			{
				m_InternalAboutDialog.Language = value;
			}
		}
		#endregion

		#region IDisposable members

		/// <summary>
		/// Implements IDisposable::Dispose method.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// This method closes the m_InternalAboutDialog.
		/// </summary>
		/// <param name="disposing">Flag, that indicates whether Dispose() was called.</param>
		private void Dispose(bool disposing)
		{
			if (!m_Disposed)
			{
				if (disposing)
				{
					if (m_InternalAboutDialog != null)
					{
						m_InternalAboutDialog.Dispose();
					}
				}
			}

			m_Disposed = true;
		}
		#endregion
	}

	/// <summary>
	/// Internal form class of AboutDialog.
	/// </summary>
	[ComVisible(false)]
	internal class InternalAboutDialog : FormEx
	{
		#region Easter Egg data fields
		private string m_AppTitle;
		private bool m_useEasterEgg = false;
		private int m_easterEggCounter = EETrys;
		private EasterEgg m_EasterEgg;
		private const int EETrys = 10;
		private bool m_EasterEggDisplayed = false;
		private string m_orgTitle;

		/// <summary>
		/// Tested Application where an easteregg should exist
		/// </summary>
		private readonly System.Collections.Generic.List<EApplicationDialogType> m_EasterEggApps = new System.Collections.Generic.List<EApplicationDialogType>() { EApplicationDialogType.INCA };
		#endregion
		#region Control initialization and data fields

		/// <summary>
		/// Default Form constructor.
		/// </summary>
		public InternalAboutDialog(EApplicationDialogType applicationDialog)
		{
			Application.EnableVisualStyles();
			InitializeComponent();
			// The type is mapped through GetCompatAppType before it is stored. The easter egg list
			// and the title both use the mapped value.
			DialogType = AppTypeTranslator.GetCompatAppType(applicationDialog);
		}
		#endregion

		#region Form Handling

		/// <summary>
		/// Additional onLoad actions.
		/// </summary>
		/// <param name="e">Click event.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The easter egg is decided once per load and never switched off again.
			if (m_EasterEggApps.Contains(DialogType))
			{
				m_useEasterEgg = true;
			}
			m_AppTitle = AppTypeTranslator.GetAppName(DialogType);
			SetBackgroundImagePrefix("About_Screen_");

			// Specify, in which language the dialog should be displayed.
			InitLanguages(Language);
			// Assigned after base.OnLoad so that this colour is the last one set during loading.
			m_LabelSubHeader.ForeColor = DORSAVELColorProvider.White;
		}

		#region NLS automatic mechanism

		/// <summary>
		/// The function contains all calls, where new localized strings can be received from the LanguageInformation class.
		/// </summary>
		/// <param name="SelectedLanguage">The language in which the strings should be displayed.</param>
		private void InitLanguages(ELanguageType SelectedLanguage)
		{
			DialogTitle = LanguageInformation.Instance.GetNLSResource("About", SelectedLanguage);
			// The "About" resource holds a {0} placeholder for the application name. m_orgTitle
			// keeps the plain title so the click counter suffix can be dropped later.
			DialogTitle = string.Format(CultureInfo.InvariantCulture, DialogTitle, m_AppTitle);
			m_orgTitle = DialogTitle;

		}

		#endregion

		private void InternalAboutDialog_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				// KeyPreview is set in the designer, so Escape reaches the form even while a child
				// control has focus.
				Close();
			}
		}
		#endregion

		public string Subheadline
		{
			get
			{
				return m_LabelSubHeader.Text;
			}

			set
			{
				m_LabelSubHeader.Text = value;
			}
		}

		public string Content
		{
			get
			{
				return m_TextBoxContent.Text;
			}

			set	
			{
				// Splitting on CRLF before LF leaves no stray carriage returns. A null value
				// throws here.
				m_TextBoxContent.Lines = value.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.None);
				bool currentLinesOutOfView = false;

				int currentTotalNumberOfLines = m_TextBoxContent.Lines.Length;
				// A single line never scrolls, and a line height needs two lines to measure.
				if (currentTotalNumberOfLines > 1)
				{
					// The Y position arrives as an unsigned 16-bit value when a line lies above
					// the visible area. For example, 65520 becomes -16.
					int firstPosInPixels = m_TextBoxContent.GetPositionFromCharIndex(m_TextBoxContent.GetFirstCharIndexFromLine(0)).Y;
					// true position of first letter might be negative 
					if (firstPosInPixels >= 32768) //(Int16.MaxValue +1)
					{ // we have to subtract the number of values that 
						// were 'skipped' 
						// the position value of the next GreaterThan pixel is 
						// always higher in case of negative values 
						firstPosInPixels -= 65536; //UInt16.MaxValue + 1
					}

					int secondPosInPixels = m_TextBoxContent.GetPositionFromCharIndex(m_TextBoxContent.GetFirstCharIndexFromLine(1)).Y;

					if (secondPosInPixels >= 32768) //(Int16.MaxValue +1)
					{ // we have to subtract the number of values that 
						// were 'skipped' 
						// the position value of the next GreaterThan pixel is 
						// always higher in case of negative values 
						secondPosInPixels -= 65536; //UInt16.MaxValue + 1
					}
					// For example, lines at 0 and 15 give 15 px; 10 lines × 15 = 150 exceeds a
					// client height of 124, so the scrollbar is shown.
					int lineheightInPixels = secondPosInPixels - firstPosInPixels;
					currentLinesOutOfView = currentTotalNumberOfLines * lineheightInPixels > m_TextBoxContent.ClientSize.Height;
				}


				if (currentLinesOutOfView)
				{
					m_TextBoxContent.ScrollBars = ScrollBars.Vertical;
					// Narrows the box by 6 px from its current width whenever the vertical
					// scrollbar is switched on.
					m_TextBoxContent.Size = new Size(m_TextBoxContent.Size.Width - 6, m_TextBoxContent.Size.Height);
				}
				else
				{
					m_TextBoxContent.ScrollBars = ScrollBars.None;
				}
			}
		}

		public string DialogTitle
		{
			get
			{
				return this.Text;
			}
			set
			{
				Text = value;
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Handles the Click event of the Subheadline LabelEx.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event parameter.</param>
		private void LabelSubHeader_Click(object sender, EventArgs e)
		{
			// Clicks only count when the application type enabled the easter egg at load.
			if (m_useEasterEgg == false)
			{
				return;
			}

			// While the easter egg is open, a click closes it and does not count down.
			if (m_EasterEggDisplayed)
			{
				m_EasterEgg.Close();
				m_EasterEggDisplayed = false;
				return;
			}

			// Counts down from 10. The suffix appears from the third click on as "(7)" down to
			// "(1)", and the tenth click opens the easter egg and resets the counter and title.
			m_easterEggCounter--;
			if (m_easterEggCounter < EETrys - 2)
			{
				DialogTitle = m_orgTitle + " (" + m_easterEggCounter.ToString() + ")";
			}

			if (m_easterEggCounter == 0)
			{
				DialogTitle = m_orgTitle;
				m_easterEggCounter = EETrys;
				// The easter egg inherits the dialog type and the bring-to-front behaviour.
				m_EasterEgg = new EasterEgg(DialogType)
				{
					ForceBringToFront = ForceBringToFront
				};
				m_EasterEgg.Show();
				m_EasterEggDisplayed = true;
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label m_LabelSubHeader;
		private TextBox m_TextBoxContent;

		/// <summary>
		/// Everything that is unmanaged is released and, if requested, all other things that are unused are freed up.
		/// </summary>
		/// <param name="disposing">Indicates whether the managed resources are to be discarded or not.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// An open easter egg is closed whatever the disposing flag is.
			if (m_EasterEggDisplayed)
			{
				m_EasterEgg.Close();
				m_EasterEggDisplayed = false;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Control initializing and design.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_LabelSubHeader = new System.Windows.Forms.Label();
			this.m_TextBoxContent = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// subHeader
			// 
			this.m_LabelSubHeader.AutoSize = true;
			this.m_LabelSubHeader.BackColor = System.Drawing.Color.Transparent;
			this.m_LabelSubHeader.Font = new System.Drawing.Font("Arial", 14.25F);
			this.m_LabelSubHeader.ForeColor = System.Drawing.Color.White;
			this.m_LabelSubHeader.Location = new System.Drawing.Point(21, 195);
			this.m_LabelSubHeader.Name = "m_LabelSubHeader";
			this.m_LabelSubHeader.Size = new System.Drawing.Size(103, 22);
			this.m_LabelSubHeader.TabIndex = 2;
			this.m_LabelSubHeader.Text = "Subheader";
			this.m_LabelSubHeader.Click += new System.EventHandler(this.LabelSubHeader_Click);
			// 
			// textBoxContent
			// 
			this.m_TextBoxContent.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.m_TextBoxContent.BackColor = System.Drawing.Color.White;
			this.m_TextBoxContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_TextBoxContent.Cursor = System.Windows.Forms.Cursors.Default;
			this.m_TextBoxContent.Font = new System.Drawing.Font("Arial", 9.75F);
			this.m_TextBoxContent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(66)))), ((int)(((byte)(147)))));
			this.m_TextBoxContent.Location = new System.Drawing.Point(21, 264);
			this.m_TextBoxContent.Multiline = true;
			this.m_TextBoxContent.Name = "m_TextBoxContent";
			this.m_TextBoxContent.ReadOnly = true;
			this.m_TextBoxContent.ShortcutsEnabled = false;
			this.m_TextBoxContent.Size = new System.Drawing.Size(384, 124);
			this.m_TextBoxContent.TabIndex = 2;
			this.m_TextBoxContent.TabStop = false;
			this.m_TextBoxContent.Text = "Content";
			this.m_TextBoxContent.WordWrap = false;
			// 
			// AboutDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(410, 391);
			this.Controls.Add(this.m_LabelSubHeader);
			this.Controls.Add(this.m_TextBoxContent);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InternalAboutDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InternalAboutDialog_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
