using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT
{
  /// <summary>
  /// Specification of <see cref ="ShowOptionsCmd"/>;
  /// 
  /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, ShowOptionsCmd
  /// </summary>
  public class ShowOptionsCmd : IMenuCommand
  {
    #region Public Methods

    /// <summary>
    /// Specification of Run;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, ShowOptionsCmd.Run
    /// </summary>
    public void Run()
    {
      try
      {
        // The null check covers Try yielding no manager; any exception is logged and not rethrown.
        ISfOptionDialogManager odm = SAF.Try<ISfOptionDialogManager>("Application.GUI.OptionDialogManager");
        if(odm != null)
        {
          odm.ShowOptionDialog("Application.GUI.OptionDialog.OptionPages");
        }
      }
      catch(Exception e)
      {
        ServiceProxy.Logging.AddEntry(e);
      }
    }

    /// <summary>
    /// Specification of OnUpdateUI;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, ShowOptionsCmd.OnUpdateUI
    /// </summary>
    public virtual void OnUpdateUI(IMenuItemContext context)
    {
      // Enables the item only when the manager node that Run looks up is present.
      if (SAF.HasNode("Application.GUI.OptionDialogManager"))
      {
        context.Enabled = true;
      }
      else
      {
        context.Enabled = false;
      }
    }

    #endregion

  }
}
