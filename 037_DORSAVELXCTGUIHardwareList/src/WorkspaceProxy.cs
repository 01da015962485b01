/*
 * Lazily creates and caches the workspace by name. On failure it logs through ServiceProxy.Logging
 * and returns null, so the next access tries again.
 */
using System;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.HardwareList
{
  internal class WorkspaceProxy
  {
    #region Properties 

    internal static IWorkspace Workspace
    {
      get
      {
        if (m_sWorkspace == null)
        {
          try
          {
            m_sWorkspace = SAFWrapperProvider.New<IWorkspace>("XCT.BLC.Workspace");
          }
          catch (Exception e)
          {
            ServiceProxy.Logging.AddEntry(e);
          }
        }

        return m_sWorkspace;
      }
    }

    #endregion

    #region Fields

    private static IWorkspace m_sWorkspace;

    #endregion
  }
}
