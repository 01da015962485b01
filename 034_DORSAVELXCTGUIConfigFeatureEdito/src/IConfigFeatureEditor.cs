using System;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.interfaces
{
    /// <summary>
    /// A grid of the configuration features of a configuration, compared with another
    /// configuration or the device; the host shows the control GetControl returns.
    /// </summary>
    public interface IConfigFeatureEditor
    {
        event EventHandler OnComparedConfigurationChanged;

        event EventHandler OnConfigurationChanged;

        Control GetControl();

        IConfiguration Configuration { get; set; }

        IConfiguration ComparedConfiguration { get; }
    }
}
