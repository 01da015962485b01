using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DORSAVEL.StandardDialogs.HelperClasses;
using Microsoft.Win32;

namespace DORSAVEL.StandardDialogs
{
	/// <summary>
	/// Checks if a reboot is needed.
	/// </summary>
	[ComVisible(true)]
	[Guid("32B6FCA5-BECF-4001-A8DE-71B7B89C63EF")]
	[ProgId("DORSAVEL.StandardDialogs.CheckRebootDialog")]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class CheckRebootDialog : ICheckRebootDialog, IDisposable
	{
		/// <summary>
		/// Internal form class of CheckRebootDialog.
		/// </summary>
		private readonly InternalCheckRebootDialog m_InternalCheckRebootDialog;

		/// <summary>
		/// Flag, if the object is already disposed.
		/// </summary>
		private bool m_Disposed = false;

		/// <summary>
		/// The constructor accepts the application dialog type that indicates the current application on the window.
		/// </summary>
		public CheckRebootDialog(EApplicationDialogType applicationDialog)
		{
			m_InternalCheckRebootDialog = new InternalCheckRebootDialog(applicationDialog);
		}

		/// <summary>
		/// Creates the dialog for the default application type INCA.
		/// </summary>
		public CheckRebootDialog()
			: this(EApplicationDialogType.INCA)
		{ }

		/// <summary>
		/// Check for reboot
		/// </summary>
		private bool CheckForReboot()
		{
			// avoid check at registry during testing
			if (TestMode)
			{
				// In test mode a reboot is always reported as needed, so the dialog can be shown
				// without touching the registry.
				return true;
			}

			// read the registry keys
			try
			{
				// ShutdownTime is the binary value Windows records at shutdown. A null result
				// means the value is absent, and the check ends with no reboot needed.
				object keyValBefInst = Registry.GetValue(@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Windows", "ShutdownTime", null);

				if (keyValBefInst == null)
				{
					// protection key is not available, so reboot is not needed
					return false;
				}

				// Both values are compared as BitConverter hex strings, e.g. bytes 0x1A, 0x2B give
				// "1A-2B". A value that is not a byte array makes the cast throw, which the catch
				// below treats as no reboot.
				string currentValueStr = BitConverter.ToString((byte[])keyValBefInst);

				// RegPath is appended below HKEY_LOCAL_MACHINE, so it must be given without a hive
				// prefix.
				object keyVal = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + RegPath, "STimeDuringInst", null);

				if (keyVal == null)
				{
					// protection key is not available, so reboot is not needed
					return false;
				}

				// Equal values mean no newer shutdown has been recorded since STimeDuringInst was
				// stored, so the restart is still pending.
				return BitConverter.ToString((byte[])keyVal) == currentValueStr;
			}
			catch (Exception)
			{
				// Any failure while reading or casting lets the tool start rather than block it.
				return false;
			}
		}

		/// <summary>
		/// Show this dialog.
		/// </summary>
		public int CheckAndShow()
		{
			// Returns 0 when no dialog was shown, otherwise the State of the closed dialog (1 =
			// Cancel, 2 = Reboot). Nothing here restarts Windows; the caller acts on the returned
			// value.
			if (CheckForReboot())
			{
				m_InternalCheckRebootDialog.ShowDialog();
				// State is never reset between calls, so it always reflects the last button
				// pressed.
				return m_InternalCheckRebootDialog.State;
			}

			return 0;
		}

		/// <summary>
		/// Show this dialog.
		/// </summary>
		public int CheckAndShow(IWin32Window owner)
		{
			if (CheckForReboot())
			{
				m_InternalCheckRebootDialog.ShowDialog(owner);
				return m_InternalCheckRebootDialog.State;
			}

			return 0;
		}

		/// <summary>
		/// The language type.
		/// </summary>
		public ELanguageType Language
		{
			get
			{
				return m_InternalCheckRebootDialog.Language;
			}

			set
			{
				m_InternalCheckRebootDialog.Language = value;
			}
		}

		/// <summary>
		/// ForceBringToFront will force the dialog to raise in front of all other applications.
		/// </summary>
		public bool ForceBringToFront
		{
			get
			{
				return m_InternalCheckRebootDialog.ForceBringToFront;
			}

			set
			{
				m_InternalCheckRebootDialog.ForceBringToFront = value;
			}
		}

		/// <summary>
		/// The current Standard Dialog Window Layout
		/// </summary>
		public EApplicationDialogType DialogType
		{
			get
			{
				return m_InternalCheckRebootDialog.DialogType;
			}
			set
			{
				m_InternalCheckRebootDialog.DialogType = value;
			}
		}

		/// <summary>
		/// Possibility to use an own application name. The argument can have 1 placeholder for an formatted string.
		/// </summary>
		public string AppTitle
		{
			get
			{
				return m_InternalCheckRebootDialog.AppTitle;
			}

			set
			{
				m_InternalCheckRebootDialog.AppTitle = value;
			}
		}

		/// <summary>
		/// Sets test mode. In this mode no check at registry is executed.
		/// </summary>
		public bool TestMode { get; set; }

		/// <summary>
		/// Sets the name of the registry to read protection state of some applications.
		/// </summary>
		public string RegPath { get; set; }

		/// <summary>
		/// Implements IDisposable::Dispose method.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// This method closes the m_InternalCheckRebootDialog.
		/// </summary>
		/// <param name="disposing">Flag, that indicates whether Dispose() was called.</param>
		private void Dispose(bool disposing)
		{
			if (!m_Disposed)
			{
				if (disposing)
				{
					if (m_InternalCheckRebootDialog != null)
					{
						m_InternalCheckRebootDialog.Dispose();
					}
				}
			}

			// Set outside the check so that repeated Dispose calls stay harmless.
			m_Disposed = true;
		}
	}

	/// <summary>
	/// Internal form class of CheckRebootDialog.
	/// </summary>
	[ComVisible(false)]
	internal class InternalCheckRebootDialog : FormEx
	{
		private string m_msgboxText;
		#region Control initialization

		/// <summary>
		/// Default Form constructor.
		/// </summary>
		public InternalCheckRebootDialog(EApplicationDialogType applicationDialogType)
		{
			// Visual styles must be enabled before InitializeComponent creates the controls.
			Application.EnableVisualStyles();
			InitializeComponent();
			// Setting DialogType also resets AppTitle to the application name, so a custom
			// AppTitle must be assigned after the type.
			DialogType = applicationDialogType;
		}

		/// <summary>
		/// A refresh helper function, which loads the localized text for the dialog.
		/// </summary>
		private void LoadDialogScreen()
		{
			// Specify, in which language the dialog should be displayed.
			InitLanguages(Language);
			// The localized message carries a {0} placeholder that AppTitle fills. The text is
			// built in OnLoad, so Language and AppTitle must be set before the dialog is shown.
			m_RebootText.Text = string.Format(CultureInfo.InvariantCulture, m_msgboxText, AppTitle);
		}
		#endregion

		#region NLS automatic mechanism

		/// <summary>
		/// The function contains all calls, where new localized strings can be received from the LanguageInformation class.
		/// </summary>
		/// <param name="SelectedLanguage">The language in which the strings should be displayed.</param>
		private void InitLanguages(ELanguageType SelectedLanguage)
		{
			// The caption uses AppTitle as is; only the message body is formatted.
			this.Text = AppTitle;
			m_msgboxText = LanguageInformation.Instance.GetNLSResource("RebootMessage", SelectedLanguage);
			m_quitButton.Text = LanguageInformation.Instance.GetNLSResource("CancelButton", SelectedLanguage);
			m_rebootButton.Text = LanguageInformation.Instance.GetNLSResource("RebootButton", SelectedLanguage);
		}

		#endregion

		/// <summary>
		/// Additional onLoad actions.
		/// </summary>
		/// <param name="e">Click event.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			LoadDialogScreen();
		}

		/// <summary>
		/// State of the dialog. Can be 1 = Cancel, or 2 = Reboot
		/// </summary>
		public int State { get; private set; }

		public override EApplicationDialogType DialogType
		{
			set
			{
				base.DialogType = value;
				// Keeps the title in step with the application type. A later AppTitle assignment
				// overrides it.
				AppTitle = AppTypeTranslator.GetAppName(value);
			}
		}

		/// <summary>
		/// Possibility to use an own application name. The argument can have 1 placeholder for an formatted string.
		/// </summary>
		public string AppTitle { get; set; }


		/// <summary>
		/// Handles the Click event of the quit button.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event parameter.</param>
		private void QuitButton_Click(object sender, EventArgs e)
		{
			// Both buttons have DialogResult OK, so only State tells Cancel from Reboot.
			State = 1;
			Close();
		}

		/// <summary>
		/// Handles the Click event of the Reboot button.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event parameter.</param>
		private void RebootButton_Click(object sender, EventArgs e)
		{
			State = 2;
			Close();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label m_RebootText;
		private Button m_quitButton;
		private PictureBox pictureBox1;
		private Button m_rebootButton;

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
			base.Dispose(disposing);
		}

		/// <summary>
		/// Control initializing and design.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternalCheckRebootDialog));
			this.m_RebootText = new System.Windows.Forms.Label();
			this.m_quitButton = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.m_rebootButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// rebootText
			// 
			this.m_RebootText.Location = new System.Drawing.Point(62, 13);
			this.m_RebootText.Margin = new System.Windows.Forms.Padding(0);
			this.m_RebootText.MaximumSize = new System.Drawing.Size(320, 80);
			this.m_RebootText.MinimumSize = new System.Drawing.Size(320, 80);
			this.m_RebootText.Name = "m_RebootText";
			this.m_RebootText.Size = new System.Drawing.Size(320, 80);
			this.m_RebootText.TabIndex = 0;
			this.m_RebootText.Text = "{0} cannot be started because Windows must be restarted. Do you want to restart W" +
    "indows now?";
			// 
			// quitButton
			// 
			this.m_quitButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_quitButton.Location = new System.Drawing.Point(272, 96);
			this.m_quitButton.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.m_quitButton.Name = "m_quitButton";
			this.m_quitButton.Size = new System.Drawing.Size(100, 23);
			this.m_quitButton.TabIndex = 1;
			this.m_quitButton.Text = "Cancel";
			this.m_quitButton.UseVisualStyleBackColor = true;
			this.m_quitButton.Click += new System.EventHandler(this.QuitButton_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(4, 10);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(48, 48);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			// 
			// rebootButton
			// 
			this.m_rebootButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_rebootButton.Location = new System.Drawing.Point(166, 96);
			this.m_rebootButton.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.m_rebootButton.Name = "m_rebootButton";
			this.m_rebootButton.Size = new System.Drawing.Size(100, 23);
			this.m_rebootButton.TabIndex = 3;
			this.m_rebootButton.Text = "Reboot";
			this.m_rebootButton.UseVisualStyleBackColor = true;
			this.m_rebootButton.Click += new System.EventHandler(this.RebootButton_Click);
			// 
			// RebootDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(384, 127);
			this.ControlBox = false;
			this.Controls.Add(this.m_rebootButton);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.m_quitButton);
			this.Controls.Add(this.m_RebootText);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding(10, 10, 10, 10);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InternalCheckRebootDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "INCA";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
