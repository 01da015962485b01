/*
 * Builds a logging pad from extension-point parameters. CreateInstance constructs the pad with the
 * help content ID and copies the tab text, tooltip, optional icon and dock position onto it. It
 * then creates the logging control from the node named by the LoggingControl parameter and
 * attaches it. The extension manager is fetched once from the framework application and cached in
 * a static field shared by all factory instances. Any failure during creation is rethrown or
 * turned into null, depending on the caller's error policy.
 */
using System;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;
using Solrolin.GUI.Logging.AdvancedLoggingCtrl;

using Solrolin.Framework.Services.ResourceService;
using Syncfusion.Windows.Forms.Tools;


namespace Solrolin.GUI.Logging.AdvancedLoggingPad
{
	/// <summary>
	/// Factory creating an advanced logging pad.
	/// </summary>
	[ExtensionPointAttribute("AdvLoggingPad")]
	public class AdvLoggingPadFactory : IClassFactory
	{
		private static IExtensionManager sm_extensionManager;

		[ExtensionPointParameterAttribute("TabText", IsRequired=true)]
		protected string ext_TabText="";
		[ExtensionPointParameterAttribute("TabPosition", IsRequired=false)]
		protected string ext_Postition="bottom";

		[ExtensionPointParameterAttribute("TabIcon", IsRequired=false)]
		protected string ext_TabIcon="";

		[ExtensionPointParameterAttribute("TabTooltip", IsRequired=false)]
		protected string ext_TabTooltip="";

		[ExtensionPointParameterAttribute("LoggingControl", IsRequired=true)]
		protected string ext_LoggingControl="";

		[ExtensionPointParameterAttribute("HelpContentID", IsRequired=false)]
		protected string ext_HelpContentID="";


		public AdvLoggingPadFactory()
		{
		}

		#region IClassFactory Members
		/// <summary>
		/// Creates an Object. 
		/// </summary>
		/// <param name="pNode">Extension Node</param>
		/// <param name="errorPolicy">Policy how to handle errors</param>
		/// <returns>Logging Pad</returns>
		public object CreateInstance(IExtensionManagerNode pNode, ErrorPolicy errorPolicy)
		{
			try
			{
				IAdvLoggingPad pad = new AdvLoggingPad(ext_HelpContentID );
				SetPadAttributes(pad);


				// The control node is always created with ErrorPolicy.Throw, so a missing or
				// failing node reaches the catch below, where the caller's policy decides the
				// outcome.
				IAdvLoggingCtrl logCtrl = (IAdvLoggingCtrl) ExtensionManager.GetNode(ext_LoggingControl).CreateInstance(ErrorPolicy.Throw);
		
				pad.LoggingControl = logCtrl;
			
				return pad;

			}
				
			catch(Exception ex)
			{
				// With any policy other than Throw, the caller gets null instead of a pad.
				if ( errorPolicy == ErrorPolicy.Throw) 
					throw ex;
				else
					return null;
			}
		}
		#endregion

		private void SetPadAttributes(IAdvLoggingPad pPad)
		{
			pPad.TabText = ext_TabText;

			pPad.Tooltip = ext_TabTooltip;

			// An empty icon name skips the resource service entirely, so no icon is loaded.
			if (ext_TabIcon.Length > 0)
			{
				IResourceService service = (IResourceService)ExtensionManager.GetNode("Framework.Services.ResourceService").CreateInstance(ErrorPolicy.Throw);
				pPad.TabIcon = service.LoadIcon(ext_TabIcon);
			}

			if ( ext_Postition.ToLower()== "bottom")
				pPad.PositionHint = DockingStyle.Bottom;
			else
				if (ext_Postition.ToLower() == "top")
					pPad.PositionHint = DockingStyle.Top;
				else
					if (ext_Postition.ToLower() == "left")
						pPad.PositionHint = DockingStyle.Left;
					else
						if(ext_Postition.ToLower() == "right")
							pPad.PositionHint = DockingStyle.Right;
		}


		#region IClassFactory Members



		public object CreateInstance(IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy)
		{
			throw new InvalidOperationException();
		}

		private static IExtensionManager ExtensionManager
		{
			get
			{
				// Resolved on first use and then reused by every instance of this factory.
				if(sm_extensionManager == null)
					sm_extensionManager = FrameworkApplication.Instance.GetExtensionManager();
				
				return sm_extensionManager;
			}
		}

		/// <summary>
		/// Opens a Singleton Decorator of this instance
		/// </summary>
		/// <returns>Singleton decorator</returns>
		public IClassFactory GetSingletonFactory()
		{
			return new SingletonDecorator(this);
		}

		#endregion
	}
}
