using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Solrolin.Framework.Core;
using Syncfusion.Windows.Forms.Tools;
using Solrolin.Framework.Services.StringUtilityService;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// Represents a splash screen for the SyncFusion UI.
	/// </summary>
	class SfSimpleSplashScreen : ISplashScreen
	{
		#region Private Members

		private SplashControl m_splashScreen = null;

		#endregion Private Members

		#region Public Member Functions

		/// <summary>
		/// Creates a new instance of the SfSimpleSplashScreen class.
		/// </summary>
		public SfSimpleSplashScreen()
		{
		}

		/// <summary>
		/// Anzeigen des Fensters.
		/// </summary>
		public void ShowWindow()
		{
			// Repeated calls do nothing while a splash is already shown, and nothing is shown if
			// the bitmap resource is missing.
			if (m_splashScreen == null)
			{
				Image image = ServiceProvider.ResourceService.LoadBitmap("Bitmap.SplashScreen");
				if (image != null)
				{
					m_splashScreen = new SplashControl();
					m_splashScreen.HostForm = new Form();
					m_splashScreen.AutoMode = false;
					m_splashScreen.ShowInTaskbar = false;
					m_splashScreen.ShowAsTopMost = true;
					m_splashScreen.SplashImage = image;
					m_splashScreen.TimerInterval = -1;
					m_splashScreen.ShowSplash(false);

					// In DEBUG builds the splash stays above other windows only until it appears,
					// so it does not cover a debugger. The Conditional attribute removes this call
					// in release builds.
					DisableTopMost();
				}
			}
		}

		[Conditional("DEBUG")]
		private void DisableTopMost()
		{
			m_splashScreen.ShowAsTopMost = false;
		}

		/// <summary>
		/// Schliessen des Fensters.
		/// </summary>
		public void CloseWindow()
		{
			if (m_splashScreen != null)
			{
				// The field is cleared so a later ShowWindow can create a new splash.
				m_splashScreen.HideSplash();
				m_splashScreen = null;
			}
		}
		#endregion Public Member Functions
	}
}
