using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Dorsavel.Base.Shared;
using Dorsavel.Base.UI.Framework.Help.HelpCore;


namespace Dorsavel.Base.UI.Framework.Help.HelpGrabber {
	/// <summary>
	/// Class to highlight controls by changing the background color of the Control.
	/// </summary>
	/// <remarks> For internal use only.</remarks>
	internal class DefaultCtlHighlighter:IControlHighlighter {
		
		
		private Control toHighlight;
		
		/// <summary>
		/// Replaced by the control's own BackColor in the constructor, so Black is never what
		/// StopHighlight restores to.
		/// </summary>
		private Color origColor = Color.Black;
		
		/// <summary><see cref="DefaultCtlHighlighter"/>s Constructor. Needs a valid Control that should be highlighted as Parameters.</summary>
		public DefaultCtlHighlighter(Control toHighlight) {
			this.toHighlight = toHighlight;
			// Captured once at construction; if the control's color changes later, StopHighlight
			// still restores this earlier value.
			origColor = this.toHighlight.BackColor;
		}
		
		#region IHighlighter Members
		
		/// <summary>Start highlighting.</summary>
		public void StartHighlight() {
			// Overwrites BackColor without saving it again, so calling this twice and then
			// StopHighlight still restores the color from construction time.
			toHighlight.BackColor = Color.Red;
		}
		
		/// <summary>Stop highlighting.</summary>
		public void StopHighlight() {
			toHighlight.BackColor = origColor;
		}
		#endregion
	}
}
