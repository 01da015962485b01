/*
 * Paints the bar as two rectangles: back color over the client area, then a left-aligned
 * fore-color strip.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DORSAVEL.StandardDialogs.HelperClasses
{
	/// <summary>
	/// Progress bar that paints itself, so that its BackColor and ForeColor are shown.
	/// </summary>
	[ComVisible(false)]
	internal class ProgressBarEx : ProgressBar
	{
		public ProgressBarEx()
		{
			// UserPaint hands all drawing to OnPaint, and double buffering inside WM_PAINT keeps
			// the two fills from flickering.
			SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rect = ClientRectangle;
			using (Brush back = new SolidBrush(BackColor))
			{
				e.Graphics.FillRectangle(back, rect);
			}
			int range = Maximum - Minimum;
			if (range > 0)
			{
				// The long cast stops width times offset from overflowing int, e.g. width 200,
				// range 0..100, Value 25 gives 50 pixels.
				rect.Width = (int)((long)rect.Width * (Value - Minimum) / range);
				using (Brush fore = new SolidBrush(ForeColor))
				{
					e.Graphics.FillRectangle(fore, rect);
				}
			}
		}
	}
}
