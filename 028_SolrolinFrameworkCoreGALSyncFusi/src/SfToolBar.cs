/*
 * Toolbar on Syncfusion's Bar; its name is parsed by the string utility service, and it uses the
 * IDE bar style.
 */
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	class SfToolBar : Bar
	{
		public SfToolBar(string name)
		{
			BarName = ServiceProvider.StringUtilityService.Parse(name);
			BarStyle = BarStyle.IDE;
		}
	}
}
