using DORSAVEL.XCT.HAC.Project;
using System;
using Solrolin.Framework.Core;

namespace DORSAVEL.XCT
{
  /// <summary>
  /// Specification of <see cref="NwAdapterManagerProxy"/>;
  /// 
  /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, NwAdapterManagerProxy
  /// </summary>
  internal class NwAdapterManagerProxy
  {
    #region Properties

    #region nwAdapterMgr

    /// <summary>
    /// 
    /// Specification of nwAdapterMgr;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, NwAdapterManagerProxy.nwAdapterMgr
    /// </summary>
    internal static INetworkAdapterManager nwAdapterMgr
    {
      get
      {
        // Created on first read and cached in the static field; a failed creation leaves it null,
        // so the next read retries and callers must handle null.
        if(m_sNwAdapterMgr == null)
        {
          try
          {
            m_sNwAdapterMgr = SAF.New<INetworkAdapterManager>("XCT.HAC.NetworkAdapterManager");
          }
          catch(Exception e)
          {
            ServiceProxy.Logging.AddEntry(e);
          }
        }
        return m_sNwAdapterMgr;
      }
    }
    #endregion

    #endregion // Properties
    
    #region Constructor
    
    #region NwAdapterManagerProxy
    
    /// <summary>
    /// Constructor
    /// 
    /// Specification of NwAdapterManagerProxy
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, NwAdapterManagerProxy.NwAdapterManagerProxy
    /// </summary>
    public NwAdapterManagerProxy() { }

    #endregion

    #endregion 
 
    #region Fields  

    /// <summary>
    /// Shared by all instances; the constructor touches no state.
    /// </summary>
    static INetworkAdapterManager m_sNwAdapterMgr = null;

    #endregion
  }
}
