/*
 * A PropertyGrid subclass whose constructors both call InitializeComponent, creating the
 * components container that Dispose releases.
 */
namespace DORSAVEL.XCT.GUI.RasterEditor.Controls
{
    /// <summary>
    /// See base class
    /// </summary>
    public partial class ConfigurationPropertyGrid : System.Windows.Forms.PropertyGrid
    {
        public ConfigurationPropertyGrid()
        {
            InitializeComponent();
        }

        public ConfigurationPropertyGrid(System.ComponentModel.IContainer container)
        {
            // Adding itself to the given container lets that container dispose this grid; a null
            // container throws here.
            container.Add(this);
            InitializeComponent();
        }
    }
}
