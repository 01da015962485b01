using System;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.GUI.MainWindow
{
    /// <summary>
    /// The visual styles the XCT main window can switch between (menus, docking and tabs).
    /// </summary>
    public enum VisualAppearance
    {
        Default,
        WindowsXP,
        Themes,
        OfficeXP,
        Office2003,
        Office2007,
        Office2007Outlook,
        Office2010,
        Whidbey,
        // Names the hardware list also uses.
        Office2000,
        VS2005,
        Office2007White,
        Office2007Silver,
        Office2007Black
    }

    /// <summary>
    /// The XCT main window: the framework main window with titles and a visual style that pads,
    /// views and the option pages follow.
    /// </summary>
    public interface IMainWindowEx : IMainWindow
    {
        string DocumentTitle { set; }
        string ApplicationTitle { set; }
        VisualAppearance VisualStyle { get; set; }
        event EventHandler OnVisualStyleChanged;
    }
}
