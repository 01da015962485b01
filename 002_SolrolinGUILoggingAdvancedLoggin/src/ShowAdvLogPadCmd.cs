using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.GAL;

namespace Solrolin.GUI.Logging.AdvancedLoggingPad
{
	/// <summary>
	/// Command shows a LogPad.
	/// </summary>
	public class ShowAdvLoggingPadCmd : IMenuCommand
	{
		IAdvLoggingPad m_LoggingPad;
		static IWindowManager s_WindowManager;
		string m_PadExtensionPoint;
		bool m_ShowOnError;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ShowAdvLoggingPadCmd()
		{
			// Without a showOnError argument the flag stays false, so this constructor never shows
			// the pad on error.
			m_PadExtensionPoint = "Application.GUI.Pads.ApplicationLog";
		}

		/// <summary>
		/// Constructs a Logging Pad command, which trigger the extension given
		/// by the extensionpoint. You also can define if the pad should be shown on error.
		/// </summary>
		/// <param name="padExtensionPoint">Extensionpoint to create a Pad.</param>
		/// <param name="showOnError">True, when the pad should be shown when an error is logged.</param>
		public ShowAdvLoggingPadCmd(string padExtensionPoint, bool showOnError)
		{
			m_PadExtensionPoint = padExtensionPoint;
			m_ShowOnError = showOnError;
		}
	
		/// <summary>
		/// Method returns the LoggingPad.
		/// </summary>
		protected virtual IAdvLoggingPad LoggingPad
		{
			get {return m_LoggingPad;}
			set {m_LoggingPad = value;}
		}

		/// <summary>
		/// Method returns the WindowManager.
		/// </summary>
		/// <returns>IWindowManager</returns>
		protected virtual IWindowManager WindowManager
		{
			get 
			{
				// The window manager is cached in a static field, so every command instance shares
				// it, and a value set through the setter replaces it for all of them.
				if (s_WindowManager == null) 
					s_WindowManager = FrameworkApplication.Instance.GetExtensionManager().GetNode("Application.GUI.WindowManager").CreateInstance(ErrorPolicy.Throw) as IWindowManager;
				return s_WindowManager;
			}
			set { s_WindowManager = value;}
		}


		/// <summary>
		/// Method is called on update UI phase by the Menu.
		/// </summary>
		/// <param name="pContext">The actual menuitem.</param>
		public void OnUpdateUI(IMenuItemContext pContext)
		{
			// Check menu item for enabling/disabling pad
			pContext.Checked = GetDockVisibility(LoggingPad as System.Windows.Forms.Control);
		}

		/// <summary>
		/// Method toggles the showing of the LoggingPad.
		/// </summary>
		public void Run()
		{

            // The pad is only created on the first run; later runs toggle the same instance, so
            // the ErrorLogged handler is attached at most once per command.
            if (LoggingPad == null)
            {
                IExtensionManager m = FrameworkApplication.Instance.GetExtensionManager();
                LoggingPad = (IAdvLoggingPad)m.GetNode(m_PadExtensionPoint).CreateInstance(ErrorPolicy.Throw);
                // The subscription requires the created pad to already have a LoggingControl,
                // otherwise this line throws a NullReferenceException.
                if (m_ShowOnError)
                    LoggingPad.LoggingControl.ErrorLogged += new EventHandler(LoggingControl_ErrorLogged);
                WindowManager.MainWindow.ShowPad(LoggingPad, null);
            }
            else
            {
                // Visibility is read from the docking manager rather than Control.Visible, so the
                // toggle follows what the dock host reports for the pad.
                if (GetDockVisibility(LoggingPad as System.Windows.Forms.Control))
                    WindowManager.MainWindow.HidePad(LoggingPad);
                else
                    WindowManager.MainWindow.ShowPad(LoggingPad);

            }

		}

		/// <summary>
		/// The LoggingControl must generate one event for this event handler.
		/// </summary>
		private void LoggingControl_ErrorLogged(object sender, EventArgs args)
		{
			// The handler is only attached after the pad exists, but the null check still guards a
			// pad reset through the protected setter.
			if(LoggingPad != null)
				WindowManager.MainWindow.ShowPad(LoggingPad);
		}
		#region Helper

		/// <summary>
		/// Method checks whether the control is visible in its docking container.
		/// </summary>
		/// <param name="ctrl">Control to query.</param>
		/// <returns>True, when control is visible.</returns>
		protected virtual bool GetDockVisibility(System.Windows.Forms.Control ctrl)
		{
			// A pad that is not a Control, or is null before the first run, counts as hidden, so
			// the menu entry stays unchecked.
			if(ctrl == null)
				return false;

			// A control not yet placed in a DockHost also counts as hidden.
			DockHost host = GetDockHost(ctrl);
			if (host != null) 
				return host.InternalController.DockingManager.GetDockVisibility(ctrl);
			return false;
		}

		/// <summary>
		/// Method retrieves the DockHost of the given control.
		/// </summary>
		/// <param name="ctrl">Control to query.</param>
		/// <returns>DockHost containing the control.</returns>
		protected virtual DockHost GetDockHost(System.Windows.Forms.Control ctrl)
		{
			if(ctrl == null)
				return null;

			// The search walks up the parent chain and stops at the first DockHost; it returns
			// null when the top of the chain is reached without finding one.
			System.Windows.Forms.Control container = ctrl.Parent;
			if (container != null) 
			{
				if (container is DockHost) 
					return container as DockHost;
				return GetDockHost(container);
			}

			return null;
		}
		
		#endregion
	}

	/// <summary>
	/// Is responsible for creation of ShowAdvLoggingPad commands. When creating a command
	/// the pad, which command should work on, has to be specified as extension point.
	/// </summary>
	[ExtensionPointAttribute("SfShowAdvLoggingPadCmd")]
	public class SfShowAdvLoggingPadCmdFactory : IClassFactory
	{
		/// <summary>Extension parameter: extension point of the pad</summary>
		[ExtensionPointParameterAttribute("pad", IsRequired=true)]
		protected string ext_Pad="";

		/// <summary>Extension parameter: show the pad when an error is logged</summary>
		[ExtensionPointParameterAttribute("showOnError", IsRequired=false)]
		protected bool ext_ShowOnError;

		#region IClassFactory Members
		/// <summary>
		/// Creates a new LogPad command.
		/// </summary>
		/// <param name="node">Given information</param>
		/// <param name="errorPolicy">Error Policy for Extension Creation</param>
		/// <returns>ShowAdvLoggingPadCmd</returns>
		public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy)
		{
			try
			{
				// Each call builds a new command with its own pad reference; only the window
				// manager is shared between commands.
				return new ShowAdvLoggingPadCmd(ext_Pad, ext_ShowOnError);
			}
			catch(Exception ex)
			{
				if ( errorPolicy == ErrorPolicy.Throw) 
					throw ex;
				else
					return null;
			}
		}
		/// <summary>
		/// Unsupported Method.
		/// </summary>
		/// <param name="node">Given information</param>
		/// <param name="args">Passed Arguments</param>
		/// <param name="errorPolicy">Error Policy for Extension Creation</param>
		/// <returns>Nothing</returns>
		/// <exception cref="InvalidOperationException">Method is not supported.</exception>
		public object CreateInstance(IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Returns a Singleton Decorator of this instance
		/// </summary>
		/// <returns>Singleton decorator</returns>
		public IClassFactory GetSingletonFactory()
		{
			return new SingletonDecorator(this);
		}

		#endregion
	}
}
