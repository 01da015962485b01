using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Tabbing
{
  /// <summary>
  /// The view of one configuration in the main window (SAF XCT.GUI.ConfigurationView).
  /// </summary>
  public interface IConfigurationView : IView, IConfigAssignment
  {
    /// <summary>
    /// Set when the view is closed by a menu command rather than by the user closing its tab.
    /// </summary>
    bool ClosedViaMenuCommand { set; }
  }
}
