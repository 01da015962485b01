/*
 * Context-menu command that clears a logging control: SetContext keeps the context only if it is
 * an IAdvLoggingCtrl, OnUpdateUI enables the item only then, and Run calls its Clear.
 */
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.GAL.SyncFusionUI;

namespace Solrolin.GUI.Logging.AdvancedLoggingCtrl
{
	public class AdvLoggingCtrlClearCmd : IContextMenuCommand
	{
		private IAdvLoggingCtrl m_LoggingCtrl;

        public AdvLoggingCtrlClearCmd()
        {
       
        }

		public void SetContext(object oContext)
		{
			m_LoggingCtrl = oContext as IAdvLoggingCtrl;
		}

		public void OnUpdateUI(IMenuItemContext pContext)
		{
			pContext.Enabled = (m_LoggingCtrl != null);
		}

		public void Run()
		{
			if (m_LoggingCtrl != null)
			{
				m_LoggingCtrl.Clear();
			}
		}
	}
}
