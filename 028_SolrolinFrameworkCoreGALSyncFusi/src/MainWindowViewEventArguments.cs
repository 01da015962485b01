using System;

using Solrolin.Framework.Core.GAL;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI {
  /// <summary>
  /// Event arguments carrying the view a main window event refers to.
  /// </summary>
  public class MainWindowViewEventArguments : EventArgs, IMainWindowViewEventArguments {
    /// <summary>
    /// Holds the view the event refers to. Handlers read it through View.
    /// </summary>
    private IView m_view;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="view">The view the event refers to.</param>
    public MainWindowViewEventArguments(IView view){
      m_view = view;
    }

    /// <summary>
    /// Gets the view the event refers to.
    /// </summary>
    public IView View{
      get{
        return m_view;
      }
    }
  }

  /// <summary>
  /// Event arguments for a view that is going to close.
  /// </summary>
  public class MainWindowViewClosingEventArguments : MainWindowViewEventArguments, IMainWindowViewClosingEventArguments, IMainWindowViewEventArguments {
    private bool m_cancel;
    private bool m_hide;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="view">The view that is going to close.</param>
    internal MainWindowViewClosingEventArguments(IView view) : base(view){
    }

    /// <summary>
    /// Gets or sets whether closing the view is cancelled.
    /// </summary>
    public bool Cancel{
      get{
        return m_cancel;
      }
      set{
        m_cancel = value;
      }
    }

    /// <summary>
    /// Gets or sets whether the view is hidden instead of closed.
    /// </summary>
    public bool Hide{
      get{
        return m_hide;
      }
      set{
        m_hide = value;
      }
    }
  }
}
