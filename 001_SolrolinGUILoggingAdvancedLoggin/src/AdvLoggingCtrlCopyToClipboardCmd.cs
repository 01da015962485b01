/*
 * Context-menu command that copies the logging control's items to the clipboard. SetContext binds
 * the control, OnUpdateUI enables the menu item only while a control is bound, and Run passes the
 * request to that control.
 */
#region Using directives


using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

#endregion

namespace Solrolin.GUI.Logging.AdvancedLoggingCtrl
{
	/// <summary>
	/// Copy to clipboard Command for AdvLoggingCtrl
	/// </summary>
	public class AdvLoggingCtrlCopyToClipboardCmd : IContextMenuCommand
	{
		#region Member Variables

		private IAdvLoggingCtrl m_LoggingCtrl;

		#endregion

		#region Constructors / Destructor

		public AdvLoggingCtrlCopyToClipboardCmd()
		{
		}

		#endregion

		#region ICommand Members

		public void SetContext(object oContext)
		{
			// Any context that does not implement IAdvLoggingCtrl leaves the field null, which
			// disables the command and makes Run do nothing.
			m_LoggingCtrl = oContext as IAdvLoggingCtrl;
		}

		public void OnUpdateUI(IMenuItemContext pContext)
		{
			pContext.Enabled = (m_LoggingCtrl != null);
		}


		public void Run()
		{
			if(m_LoggingCtrl != null)
			{
				m_LoggingCtrl.CopyItemsToClipboard();
			}
		}

		#endregion
	}
}
