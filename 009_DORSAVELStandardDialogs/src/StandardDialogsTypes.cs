/*
 * Declares the COM-visible contracts of the standard dialogs: two enums that pick the product and
 * the language, and interfaces for the about, reboot-check, disclaimer, startup-screen and support
 * dialogs. Their properties set product, language and texts, and their Show and ShowDialog methods
 * display them with or without an owner window.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DORSAVEL.StandardDialogs
{
	/// <summary>
	/// The product a standard dialog is shown for; it picks the background images, the product
	/// name and the support contacts.
	/// </summary>
	[ComVisible(true)]
	public enum EApplicationDialogType
	{
		/// <summary>
		/// Members take implicit values counting from 0 in declaration order, so inserting or
		/// reordering changes the numbers COM callers pass.
		/// </summary>
		INCA,
		RDE,
		EHOOKS,
		EHOOKS_MCD,
		EHOOKS_SE,
		SCODE,
		LABCAR_SC,
		INTECRIO_RLINK,
		HSP,
		FLOW,
		ETK,
		ES85X,
		EE,
		DTB,
		DCC,
		BUSMASTER,
		ASCET,
		ASCET_DEV,
		XCT,
		DORSAVEL
	}

	/// <summary>
	/// The languages of the standard dialogs. The disclaimer text exists for each; the other dialog
	/// texts exist for English, German, French, Japanese and Chinese (others show English). The
	/// short names are the same languages as their long names.
	/// </summary>
	[ComVisible(true)]
	public enum ELanguageType
	{
		/// <summary>
		/// English is 0, so an unset ELanguageType field or property holds English.
		/// </summary>
		English,
		German,
		French,
		Japanese,
		Chinese,
		ChineseTraditional,
		Arabic,
		Belarusian,
		Bulgarian,
		Czech,
		Danish,
		Greek,
		Spanish,
		Estonian,
		Finnish,
		Hebrew,
		Hindi,
		Croatian,
		Hungarian,
		Indonesian,
		Italian,
		Korean,
		Lithuanian,
		Latvian,
		Dutch,
		Norwegian,
		Polish,
		PortugueseBrazil,
		Portuguese,
		Romanian,
		Russian,
		Slovak,
		Slovenian,
		Serbian,
		Swedish,
		Thai,
		Turkish,
		Ukrainian,
		Vietnamese,
		/// <summary>
		/// Each alias shares the value of its long name, so ToString of such a value may return
		/// either name, and a switch cannot have a case for both.
		/// </summary>
		EN = English,
		E_ENGLISH = English,
		DE = German,
		FR = French,
		JA = Japanese,
		ZH = Chinese
	}

	[ComVisible(true)]
	public interface ILocation
	{
		string Phone { get; set; }
		string Email { get; set; }
	}

	[ComVisible(true)]
	public interface IAboutDialog
	{
		void Show();
		/// <summary>
		/// The owner overloads accept any IWin32Window, such as a Form, to own the dialog.
		/// </summary>
		void Show(IWin32Window owner);
		void ShowDialog();
		void ShowDialog(IWin32Window owner);
		EApplicationDialogType DialogType { get; set; }
		string Headline { get; set; }
		string SubHeadline { get; set; }
		string Content { get; set; }
		bool ForceBringToFront { get; set; }
		ELanguageType Language { get; set; }
	}

	[ComVisible(true)]
	public interface ICheckRebootDialog
	{
		int CheckAndShow();
		int CheckAndShow(IWin32Window owner);
		ELanguageType Language { get; set; }
		bool ForceBringToFront { get; set; }
		EApplicationDialogType DialogType { get; set; }
		string AppTitle { get; set; }
		bool TestMode { get; set; }
		string RegPath { get; set; }
	}

	[ComVisible(true)]
	public interface IDisclaimerDialog
	{
		/// <summary>
		/// DialogTitle and DisclaimerPrefix are write-only, so callers cannot read them back.
		/// </summary>
		string DialogTitle { set; }
		string DisclaimerPrefix { set; }
		EApplicationDialogType DialogType { get; set; }
		void Show();
		void Show(IWin32Window owner);
		/// <summary>
		/// Unlike the about and support dialogs, this ShowDialog returns the DialogResult, so the
		/// caller learns how the disclaimer was closed.
		/// </summary>
		DialogResult ShowDialog();
		DialogResult ShowDialog(IWin32Window owner);
		bool ForceBringToFront { get; set; }
		ELanguageType Language { get; set; }
		string GetDisclaimerTextRtf(ELanguageType type);
		Image GetDisclaimerFlag(ELanguageType type);
	}

	[ComVisible(true)]
	public interface IStartupScr
	{
		EApplicationDialogType DialogType { get; set; }
		bool ForceBringToFront { get; set; }
		string SubHeadline { get; set; }
		void Show();
		void Show(IWin32Window owner);
		string Headline { get; set; }
		void Close();
		bool ShowInformationText { get; set; }
		string InformationText { get; set; }
		bool ShowWhatsNew { get; set; }
		string WhatsNewText { get; set; }
		string WhatsNewHyperlink { get; set; }
		string WhatsNewBrowser { get; set; }
		int ProgressBarValue { get; set; }
		bool ShowProgressBar { get; set; }
		bool SandClockMousePointer { get; set; }
		Icon SetStartupScreenIcon { get; set; }
	}

	[ComVisible(true)]
	public interface ISupportDialog
	{
		void Show();
		void Show(IWin32Window owner);
		void ShowDialog();
		void ShowDialog(IWin32Window owner);
		bool ForceBringToFront { get; set; }
		string Headline { get; set; }
		ELanguageType Language { get; set; }
		EApplicationDialogType DialogType { get; set; }
		Location LocationEurope { get; set; }
		Location LocationFrBeLux { get; set; }
		Location LocationUSA { get; set; }
		Location LocationJapan { get; set; }
		Location LocationKorea { get; set; }
		Location LocationChina { get; set; }
		Location LocationIndia { get; set; }
		Location LocationBrazil { get; set; }
		string CustomerSupportTextFilePath { get; set; }
	}
}
