using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DORSAVEL.StandardDialogs.HelperClasses;

namespace DORSAVEL.StandardDialogs
{
	/// <summary>
	/// The hidden picture the about dialog opens after ten clicks: "EasterEgg_<dialog type>" from
	/// the screen resources, on a borderless window that a click closes.
	/// </summary>
	[ComVisible(false)]
	internal sealed class EasterEgg : FormEx
	{
		public EasterEgg(EApplicationDialogType type)
		{
			DialogType = type;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			BackgroundImageLayout = ImageLayout.Stretch;
			SetBackgroundImagePrefix("EasterEgg_");
			ClientSize = BackgroundImage.Size;
			Click += new EventHandler(EasterEgg_Click);
		}

		private void EasterEgg_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
