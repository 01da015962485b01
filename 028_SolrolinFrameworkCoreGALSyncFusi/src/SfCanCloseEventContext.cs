/*
 * Gathers accept votes for a close event, where any single false vote outlasts every later true
 * one.
 */
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	public class SfCanCloseEventContext
	{
		private bool m_bCloseEventAccepted = true;
		
		public SfCanCloseEventContext()
		{
		}
		
		public bool CloseEventAccepted
		{
			get
			{
				return (this.m_bCloseEventAccepted);
			}
			set
			{
				// Sequence true, false, true reads back false.
				this.m_bCloseEventAccepted = this.m_bCloseEventAccepted ? value : false;
			}
		}
	}
}
