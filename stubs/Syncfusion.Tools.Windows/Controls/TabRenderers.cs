// Stand-in for the Syncfusion tab renderer types Syncfusion.Windows.Forms.Tools.TabRenderer2D, TabRendererVS2008,
// TabRendererOffice2007, TabRendererWhidbey and TabRendererWorkbookMode (Syncfusion.Tools.Windows): the look of the
// tabs of a TabControlAdv or a TabbedMDIManager, given as a type (TabStyle).
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools {
  /// <summary>Base of the tab looks: how the tab headers are drawn.</summary>
  public abstract class TabRendererBase {
    /// <summary>The ToolStrip look used for the tab headers.</summary>
    internal abstract ToolStripRenderMode RenderMode { get; }

    /// <summary>The renderer of type <paramref name="tabStyle"/> (the 2D look for null or an unknown type).</summary>
    internal static TabRendererBase Create(Type tabStyle) {
      if (tabStyle != null && typeof(TabRendererBase).IsAssignableFrom(tabStyle) && !tabStyle.IsAbstract) {
        return (TabRendererBase)Activator.CreateInstance(tabStyle);
      }
      return new TabRenderer2D();
    }
  }

  /// <summary>Flat tabs.</summary>
  public class TabRenderer2D : TabRendererBase {
    internal override ToolStripRenderMode RenderMode { get { return ToolStripRenderMode.System; } }
  }

  public class TabRendererVS2008 : TabRendererBase {
    internal override ToolStripRenderMode RenderMode { get { return ToolStripRenderMode.Professional; } }
  }

  public class TabRendererOffice2007 : TabRendererBase {
    internal override ToolStripRenderMode RenderMode { get { return ToolStripRenderMode.Professional; } }
  }

  public class TabRendererWhidbey : TabRendererBase {
    internal override ToolStripRenderMode RenderMode { get { return ToolStripRenderMode.Professional; } }
  }

  /// <summary>Tabs as the sheet tabs of a workbook.</summary>
  public class TabRendererWorkbookMode : TabRendererBase {
    internal override ToolStripRenderMode RenderMode { get { return ToolStripRenderMode.System; } }
  }
}
