/*
 * Lazily gets and caches the logging service, the resource service and the extended main window in
 * static fields. Each getter tries again on every access while its field is still null. A failure
 * to create Logging is written as text to DefaultApplicationLog, and failures of the other two go
 * through Logging. MainWindow gets the window manager through SAF.Try and caches its main window
 * only when that window implements IMainWindowEx; otherwise it returns null.
 */
using System;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.MainWindow;

namespace DORSAVEL.XCT.GUI.Tabbing
{
  internal class ServiceProxy : SAFWrapperProvider
  {
    #region Properties 

    internal static ILogging Logging
    {
      get
      {
        if (m_sLogging == null)
        {
          try
          {
            m_sLogging = New<ILogging>("XCT.ASC.Logging");
          }
          catch (Exception e)
          {
            DefaultApplicationLog.AddEntry(e.ToString(), MessageType.Error);
          }
        }

        return m_sLogging;
      }
    }

    internal static IResourceService ResourceService
    {
      get
      {
        if (m_sResourceService == null)
        {
          try
          {
            m_sResourceService = New<IResourceService>("Framework.Services.ResourceService");
          }
          catch (Exception e)
          {
            Logging.AddEntry(e.ToString(), LoggingLevel.Error);
          }
        }

        return m_sResourceService;
      }
    }

    internal static IMainWindowEx MainWindow
    {
      get
      {
        if (m_sMainWindow == null)
        {
          try
          {
            // The null check below covers Try giving back no window manager.
            IWindowManager iWindowManager = SAF.Try<IWindowManager>("Application.GUI.WindowManager");
            // A main window without the extended interface leaves the field null, so later
            // accesses ask the window manager again.
            if (iWindowManager != null && iWindowManager.MainWindow is IMainWindowEx)
            {
              m_sMainWindow = iWindowManager.MainWindow as IMainWindowEx;
            }
          }
          catch (Exception e)
          {
            Logging.AddEntry(e);
          }
        }

        return m_sMainWindow;
      }
    }

    #endregion

    #region Fields

    private static ILogging m_sLogging;
    private static IResourceService m_sResourceService;
    private static IMainWindowEx m_sMainWindow;

    #endregion
  }
}
