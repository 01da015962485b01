/*
 * Menu command that looks up the configured window manager, using the ignore error policy, and
 * closes its main window; when the manager or its main window is null it does nothing.
 */
namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public class SfApplicationCloseCommand : IMenuCommand
    {
        public SfApplicationCloseCommand()
        {
        }
        public void Run()
        {
            IWindowManager wm = FrameworkApplication.Instance.GetExtensionManager().GetNode("Application.GUI.WindowManager").CreateInstance(ErrorPolicy.Ignore) as IWindowManager;

            if (wm != null && wm.MainWindow != null)
            {
                wm.MainWindow.CloseWindow();
            }
        }
        public void OnUpdateUI(IMenuItemContext context)
        {
        }
    }
}
