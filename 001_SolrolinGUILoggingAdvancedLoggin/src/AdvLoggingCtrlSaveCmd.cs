/*
 * Context-menu command that asks the user for a file and saves the logging control's items to it.
 * SetContext binds the control, OnUpdateUI enables the menu item only while a control is bound,
 * and Run shows the save dialog.
 */
#region Using directives

using System.Windows.Forms;

using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

#endregion

namespace Solrolin.GUI.Logging.AdvancedLoggingCtrl
{
	/// <summary>
	/// Save Command for AdvLoggingCtrl
	/// </summary>
	public class AdvLoggingCtrlSaveCmd : IContextMenuCommand
	{
		#region Member Variables

		private IAdvLoggingCtrl m_LoggingCtrl;

		#endregion

		#region Constructors / Destructor

		public AdvLoggingCtrlSaveCmd()
		{
		}

		#endregion

		#region ICommand Members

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
			if(m_LoggingCtrl != null)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				
				dlg.Filter = "Log window files (*.log)|*.log|All files (*.*)|*.*";
				// FilterIndex is 1-based, so 1 preselects the *.log filter.
				dlg.FilterIndex = 1 ;
				dlg.RestoreDirectory = true ;
				dlg.CheckPathExists = true;
				dlg.OverwritePrompt = true;

				// Cancelling saves nothing. The path reaches SaveItems only on OK, after the
				// dialog has checked that the folder exists and has asked before overwriting a
				// file.
				if(dlg.ShowDialog() == DialogResult.OK)
				{
					m_LoggingCtrl.SaveItems(dlg.FileName);
				}
			}
		}

		#endregion
	}
}
