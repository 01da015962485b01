
/*
 * Declares an internal main window subclass whose constructor runs an empty setup.
 */
namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    internal class SfMdiMainWindow : AbstractMdiMainWindow
    {
        public SfMdiMainWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Empty body, so construction adds no controls here.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
