/*
 * Tabbed variant of the base MDI window: view forms opened through ShowView appear as document
 * tabs.
 */
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

using Solrolin.Framework.Core.GAL;
using System.Windows.Forms;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI {
  class SfWdiMainWindow : AbstractMdiMainWindow {
    private TabbedMDIManager m_tabbedMdiManager;
    /// <summary>
    /// Constructor.
    /// </summary>
    public SfWdiMainWindow(){
      // Creates the tab manager first, because attaching it below calls a method on this field.
      InitializeComponent();


      // Using a tabbed document interface
      m_tabbedMdiManager.AttachToMdiContainer(this);
    }

    private void InitializeComponent() {
      m_tabbedMdiManager = new TabbedMDIManager();
    }
  }
}
