/*
 * Declares the handler signatures for the main window's view events (open, close, closing, hide
 * and show), plus the arguments interface that names the affected view. Each handler receives the
 * raising IMainWindow and the arguments.
 */
using Solrolin.Framework.Core.MVC;

namespace Solrolin.Framework.Core.GAL
{
	#region Delegates
	public delegate void OnViewOpenEventHandler(IMainWindow mainWindow, IMainWindowViewEventArguments eventArguments);
	public delegate void OnViewCloseEventHandler(IMainWindow mainWindow, IMainWindowViewEventArguments eventArguments);
	/// <summary>
	/// Only the closing handler takes a distinct arguments type. The other four share
	/// IMainWindowViewEventArguments.
	/// </summary>
	public delegate void OnViewClosingEventHandler(IMainWindow mainWindow, IMainWindowViewClosingEventArguments eventArguments);
	public delegate void OnViewHideEventHandler(IMainWindow mainWindow, IMainWindowViewEventArguments eventArguments);
	public delegate void OnViewShowEventHandler(IMainWindow mainWindow, IMainWindowViewEventArguments eventArguments);
	#endregion

	/// <summary>
	/// EventArguments class for MainWindow events
	/// </summary>
	public interface IMainWindowViewEventArguments
	{
		/// <summary>
		/// The view the event concerns. It is read-only for handlers.
		/// </summary>
		IView View
		{ get; }
	} // interface IMainWindowViewEventArguments
} // namespace Solrolin.Framework.Core.GAL
