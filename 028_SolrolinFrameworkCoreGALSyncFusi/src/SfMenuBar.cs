/*
 * Bar built from a creation context, with a parsed name, a blank container style plus optional
 * flags, and the context's hiding setting.
 */
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    internal class SfMenuBar : Bar
    {
        public SfMenuBar(SfMenuBarCreationContext context)
        {
            BarName = ServiceProvider.StringUtilityService.Parse(context.Name);
            BarStyle = BarStyle.BlankContainer;
            // Each flag is ORed in when its context value is true; otherwise BarStyle is ORed with
            // itself and stays unchanged.
            BarStyle |= context.IsMainMenu == true ? BarStyle.IsMainMenu : BarStyle;
            BarStyle |= context.UseFullRow == true ? BarStyle.UseFullRow : BarStyle; 
            BarStyle |= context.DrawDragBorder == true ? BarStyle.DrawDragBorder : BarStyle;          
            AllowHiding = context.AllowHiding;
        }
    }
}
