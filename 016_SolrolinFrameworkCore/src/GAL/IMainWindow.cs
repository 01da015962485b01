using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.GAL
{
  /// <summary>
  /// Interface for main windows used to open, close and remove pads.
  /// </summary>
  /// <remarks>
  /// Depending on runmode the interface has to be implemented in C# or C++.
  /// </remarks>
  [Guid("8FE41739-FA2C-4131-BAAA-2999E1DEA630")]
  public interface IMainWindow
  {
    /// <summary>
    /// The view events are raised around a view's life, from open through show and hide to closing
    /// and close.
    /// </summary>
    event OnViewOpenEventHandler OnViewOpen;

    event OnViewShowEventHandler OnViewShow;

    event OnViewHideEventHandler OnViewHide;

    /// <summary>
    /// Raised before a view closes; the arguments can cancel the close or turn it into a hide.
    /// </summary>
    event OnViewClosingEventHandler OnViewClosing;

    event OnViewCloseEventHandler OnViewClose;

    void ShowWindow();

    void CloseWindow();

    void ShowPad(IPad pad);

    void ShowPad(IPad pad, object position);

    /// <summary>
    /// Async variant of ShowPad; it may return before the pad is shown.
    /// </summary>
    void ShowPadAsync(IPad pad);

    void ShowPadAsync(IPad pad, object position);

    void HidePad(IPad pad);

    void HidePadAsync(IPad pad);

    void RemovePad(IPad pad);

    void ShowView(IView view);

    void HideView(IView view);

    void RemoveView(IView view);

    IView CurrentView { get; }

    /// <summary>
    /// Views currently held by the window.
    /// </summary>
    IView[] Views { get; }
  }
}
