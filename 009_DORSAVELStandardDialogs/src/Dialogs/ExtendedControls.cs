using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DORSAVEL.StandardDialogs.Dialogs
{
	/// <summary>
	/// Rich text box of the standard dialogs (disclaimer and support texts).
	/// </summary>
	[ComVisible(false)]
	internal class ExtendedRichTextBox : RichTextBox
	{
		/// <summary>
		/// A null or empty text clears the box (as the RichTextBox of .NET does; Mono's rejects it).
		/// </summary>
		public new string Rtf
		{
			get { return base.Rtf; }
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					Text = string.Empty;
				}
				else
				{
					base.Rtf = value;
				}
			}
		}

		/// <summary>
		/// Keeps the loaded text off the side edges: left and right become the indents of the
		/// whole text. The managed RichTextBox has no formatting rectangle, so top and bottom are
		/// not applied.
		/// </summary>
		public void InnerMargins(int left, int top, int right, int bottom)
		{
			int selectionStart = SelectionStart;
			int selectionLength = SelectionLength;
			SelectAll();
			SelectionIndent = left;
			SelectionRightIndent = right;
			Select(0, 0);
			Select(selectionStart, selectionLength);
		}
	}

	/// <summary>
	/// Double-buffered panel, so a transparent panel over a background image redraws without
	/// flicker while the startup screen updates.
	/// </summary>
	[ComVisible(false)]
	internal class ExtendedPanel : Panel
	{
		public ExtendedPanel()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
		}
	}
}
