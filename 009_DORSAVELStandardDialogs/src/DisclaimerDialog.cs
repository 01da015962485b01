using DORSAVEL.StandardDialogs.Dialogs;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DORSAVEL.StandardDialogs
{
	/// <summary>
	/// COM wrapper class of Standard Dialog Disclaimer. 
	/// </summary>
	[ComVisible(true)]
	[Guid("90D6FEE0-8D6A-4113-97E2-829631B4E3A6")]
	[ProgId("DORSAVEL.StandardDialogs.DisclaimerDialog")]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class DisclaimerDialog : IDisclaimerDialog, IDisposable
	{
		/// <summary>
		/// Internal form class of DisclaimerDialog.
		/// </summary>
		private readonly InternalDisclaimerDialog m_internalDisclaimerDialog;

		/// <summary>
		/// Flag, if the object is already disposed.
		/// </summary>
		private bool m_Disposed = false;

		/// <summary>
		/// The constructor DisclaimerDialog.
		/// </summary>
		public DisclaimerDialog()
		{
			// No constructor takes a type; DialogType is set through the property after
			// construction.
			m_internalDisclaimerDialog = new InternalDisclaimerDialog();
		}

		/// <summary>
		/// Presents the dialog title as string.
		/// </summary>
		public string DialogTitle
		{
			set
			{
				// DialogTitle and DisclaimerPrefix are write-only on this wrapper and are passed
				// straight to the form.
				m_internalDisclaimerDialog.DialogTitle = value;
			}
		}

		/// <summary>
		/// Presents the disclaimer prefix as string.
		/// </summary>
		public string DisclaimerPrefix
		{
			set
			{
				m_internalDisclaimerDialog.DisclaimerPrefix = value;
			}
		}

		#region IDisclaimerDialog members
		/// <summary>
		/// Pre-sets the current standard dialog window layout.
		/// </summary>
		public EApplicationDialogType DialogType
		{
			get
			{
				return m_internalDisclaimerDialog.DialogType;
			}

			set
			{
				m_internalDisclaimerDialog.DialogType = value;
			}
		}

		/// <summary>
		/// Show the dialog.
		/// </summary>
		public void Show()
		{
			m_internalDisclaimerDialog.Show();
			// Show is modeless and returns at once; BringToFront raises the form above its
			// siblings.
			m_internalDisclaimerDialog.BringToFront();
		}

		/// <summary>
		/// Show the dialog.
		/// </summary>
		public void Show(IWin32Window owner)
		{
			m_internalDisclaimerDialog.Show(owner);
			m_internalDisclaimerDialog.BringToFront();
		}

		/// <summary>
		/// Show the dialog
		/// </summary>
		public DialogResult ShowDialog()
		{
			// Unlike AboutDialog, the result of the modal form is returned to the caller.
			return m_internalDisclaimerDialog.ShowDialog();
		}

		/// <summary>
		/// Show the dialog
		/// </summary>
		public DialogResult ShowDialog(IWin32Window owner)
		{
			return m_internalDisclaimerDialog.ShowDialog(owner);
		}

		/// <summary>
		/// ForceBringToFront will force the dialog to raise in front of all other applications.
		/// </summary>
		public bool ForceBringToFront
		{
			get { return m_internalDisclaimerDialog.ForceBringToFront; }
			set { m_internalDisclaimerDialog.ForceBringToFront = value; }
		}

		/// <summary>
		/// Pre-sets the current language. Can be changed as long as the window was not shown once.
		/// </summary>
		public ELanguageType Language
		{
			get
			{
				return m_internalDisclaimerDialog.Language;
			}

			set
			{
				m_internalDisclaimerDialog.Language = value;
			}
		}

		/// <summary>
		/// Getter of the Rich Text Format of the disclaimer for a given language.
		/// </summary>
		public string GetDisclaimerTextRtf(ELanguageType type)
		{
			return m_internalDisclaimerDialog.GetDisclaimerTextRtf(type);
		}

		/// <summary>
		/// Getter to get the correct global flag image.
		/// </summary>
		public Image GetDisclaimerFlag(ELanguageType type)
		{
			return m_internalDisclaimerDialog.GetDisclaimerFlag(type);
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
		/// This method closes the m_internalDisclaimerDialog.
		/// </summary>
		/// <param name="disposing">Flag, that indicates whether Dispose() was called.</param>
		private void Dispose(bool disposing)
		{
			if (!m_Disposed)
			{
				if (disposing)
				{
					if (m_internalDisclaimerDialog != null)
					{
						m_internalDisclaimerDialog.Dispose();
					}
				}
			}

			// Set outside the check so that repeated Dispose calls stay harmless.
			m_Disposed = true;
		}
		#endregion
	}
}
