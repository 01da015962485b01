using System;
using System.IO;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Services.StringUtilityService;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	// Implementiert den WindowManager für die SyncFusion GUI
	class SfWindowManager : IWindowManager
	{
		private static SfWindowManager s_instance = null;

		private static IMainWindow s_mainWindow = null;

		/// <summary>
		/// Initializes the SyncFusion UI.
		/// </summary>
		public SfWindowManager()
		{
			// Manager einmalig anlegen
			if (s_instance == null)
			{
				s_instance = this;

				// window manager
				try
				{
					Solrolin.Framework.Services.PropertyService.IPropertySet parentProperties = ServiceProvider.PropertyService.LoadPropertySet("WindowManager", "XML", Path.Combine(FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.Home), "WindowManager.properties.xml"));

					if (parentProperties != null)
					{
						// AutoSave is enabled so that changes to the window-manager settings are
						// persisted without an explicit save.
						parentProperties.AutoSave = true;
					}

					// The main window is created from the extension node with ThrowException, so a
					// failure surfaces here and is wrapped as a FrameworkException.
					s_mainWindow = (IMainWindow)FrameworkApplication.Instance.GetExtensionManager().GetNode("Application.GUI.MainWindow").CreateInstance(ErrorPolicy.ThrowException);
				}
				catch (Exception ex)
				{
					throw new FrameworkException("Failed to create main window", "Exception caught.", "N/A", ex);
				}
			}
		}

		/// <summary>
		/// Ruft die SfWindowManager Instanz auf.
		/// </summary>
		public static SfWindowManager Instance
		{
			get
			{
				return s_instance;
			}
		}

		/// <summary>
		/// Ruft das IMainWindow Objekt auf.
		/// </summary>
		public IMainWindow MainWindow
		{
			get
			{
				return s_mainWindow;
			}
		}


	}

}
