/*
 * Status bar panel that the constructor sets to justify its content horizontally and to draw no
 * border.
 */
using Syncfusion.Windows.Forms.Tools;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	public class SfStatusBarPanel : StatusBarAdvPanel
	{
		public SfStatusBarPanel()
		{
			HAlign = HorzFlowAlign.Justify;
			BorderStyle = System.Windows.Forms.BorderStyle.None;
		}
	}
}
