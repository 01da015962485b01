using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Services.StringUtilityService;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	class SfWindowManagerInitializeCommand : ICommand
	{
		/// <summary>
		/// Initializes a new instance of the SfWindowManagerInitializeCommand class.
		/// </summary>
		public SfWindowManagerInitializeCommand()
		{
		}

		/// <summary>
		/// Creates a window manager object.
		/// </summary>
		public void Run()
		{
			try
			{
				// The created instance is not kept; the SfWindowManager constructor registers
				// itself through its static Instance. ContinueWithWarning means a missing node may
				// not throw, so Instance can still be null afterwards.
				FrameworkApplication.Instance.GetExtensionManager().GetNode("Application.GUI.WindowManager").CreateInstance(ErrorPolicy.ContinueWithWarning);
			}
			catch (Exception ex)
			{
				throw new FrameworkException("Failed to initialize the SyncFusion window manager", "Exception caught.", "N/A", ex);
			}
		}
	}
}
