using DORSAVEL.XCT.ASC.Logging;
using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT
{
  /// <summary>
  /// Specification of <see cref="ServiceProxy"/>;
  /// 
  /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, ServiceProxy.cs
  /// </summary>
  internal class ServiceProxy
  {
    #region Properties

    #region Logging
    /// <summary>
    /// 
    /// Specification of Logging;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, ServiceProxy.Logging
    /// </summary>
    internal static ILogging Logging
    {
      get
      {
        // Cached after the first successful creation; on failure null is returned and the next
        // read retries.
        if(m_sLogging == null)
        {
          try
          {
            m_sLogging = SAF.New<ILogging>("XCT.ASC.Logging");
          }
          catch(Exception e)
          {
            // The error goes to the default application log because the logger being created here
            // cannot record its own failure.
            DefaultApplicationLog.AddEntry(e);
          }
        }
        return m_sLogging;
      }
    }
    #endregion

    #region ResourceService
    /// <summary>
    /// 
    /// Specification of ResourceService;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, ServiceProxy.ResourceService
    /// </summary>
    internal static IResourceService ResourceService
    {
      get
      {
        // Cached after the first successful creation; on failure null is returned until a later
        // read succeeds.
        if(m_sResourceService == null)
        {
          try
          {
            m_sResourceService = SAF.New<IResourceService>("Framework.Services.ResourceService");
          }
          catch(Exception e)
          {
            // Logs the full exception text as a warning.
            Logging.AddEntry(e.ToString(), LoggingLevel.Warning);
          }
        }
        return m_sResourceService;
      }
    }
    #endregion

    #endregion // Properties

    #region Constructor
    #region ServiceProxy
    /// <summary>
    /// 
    /// Constructor;
    /// 
    /// Specification of ServiceProxy;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_TestRig, ServiceProxy.ServiceProxy
    /// </summary>
    public ServiceProxy() { }

    #endregion
    #endregion 

    #region Fields

    /// <summary>
    /// Null means either not created yet or the last creation attempt failed.
    /// </summary>
    static ILogging m_sLogging = null;
    static IResourceService m_sResourceService = null;

    #endregion
  }
}
