using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.GUI.Tabbing
{
  /// <summary>
  /// Raised by a tab page that shows or hides itself in the configuration view.
  /// </summary>
  public delegate void TabPageVisibilityHandler(ITabPage page, bool visibility);

  /// <summary>
  /// A page of the configuration view (children of the extension node XCT.GUI.TabPage). The view
  /// hosts its Interior control and orders the pages by TabPosition.
  /// </summary>
  public interface ITabPage : IView
  {
    int TabPosition { get; }

    event TabPageVisibilityHandler VisibilityChanged;
  }
}
