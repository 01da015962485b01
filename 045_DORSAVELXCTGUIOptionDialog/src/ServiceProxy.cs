/*
 * Gives the option dialog lazily created, cached access to logging, resources, properties, string
 * utilities and the main window. Each property creates its service on first access, stores it in a
 * static field shared by all pages, and returns that instance afterwards. When creation fails, the
 * exception is logged, null is returned and the next access tries again. The other properties
 * report their failures through Logging, so a failure in Logging itself is written to the default
 * application log instead.
 */
using System;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.MainWindow;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Services.PropertyService;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.StringUtilityService;

namespace DORSAVEL.XCT.GUI.OptionDialog
{
    /// <summary>
    /// The ServiceProxy class is used by others.
    /// </summary>
    class ServiceProxy : SAFWrapperProvider
    {
        #region Private members

        private static ILogging m_sLogging = null;
        private static IResourceService m_sResourceService = null;
        private static IPropertyService m_sPropertyService = null;
        private static IStringUtilityService m_sStringUtilityService = null;
        private static IMainWindowEx m_sMainWindow = null;
        
        #endregion

        #region Internal properties

        internal static ILogging Logging
        {
            get
            {
                if (m_sLogging == null)
                {
                    try
                    {
                        m_sLogging = SAFWrapperProvider.New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception ex)
                    {
                        // Logging cannot report its own failure, so the exception text goes to the
                        // framework's default application log.
                        Solrolin.Framework.Core.Logging.DefaultApplicationLog.AddEntry(ex.ToString());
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
                        m_sResourceService = SAFWrapperProvider.New<IResourceService>("Framework.Services.ResourceService");
                    }
                    catch (Exception ex)
                    {
                        // Failures here are reported through the Logging property, which may
                        // itself try to create the logging service first.
                        Logging.AddEntry(ex);
                    }
                }

                return m_sResourceService;
            }
        }

        internal static IPropertyService PropertyService
        {
            get
            {
                if (m_sPropertyService == null)
                {
                    try
                    {
                        m_sPropertyService = SAFWrapperProvider.New<IPropertyService>("Framework.Services.PropertyService");
                    }
                    catch (Exception ex)
                    {
                        Logging.AddEntry(ex);
                    }
                }

                return m_sPropertyService;
            }
        }

        internal static IStringUtilityService StringUtilityService
        {
            get
            {
                if (m_sStringUtilityService == null)
                {
                    try
                    {
                        m_sStringUtilityService = SAFWrapperProvider.New<IStringUtilityService>("Framework.Services.StringUtilityService");
                    }
                    catch (Exception ex)
                    {
                        Logging.AddEntry(ex);
                    }
                }

                return m_sStringUtilityService;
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
                        // The main window is reached through the window manager, which is looked
                        // up by key. A null result leaves the field null, so the lookup repeats on
                        // the next access.
                        IWindowManager windowManager = SAF.Try<IWindowManager>("Application.GUI.WindowManager");
                        if (windowManager != null)
                        {
                            // The main window is cached only when it implements IMainWindowEx.
                            // Otherwise null is returned, and the option pages then skip their
                            // main-window steps.
                            if (windowManager.MainWindow is IMainWindowEx)
                            {
                                m_sMainWindow = windowManager.MainWindow as IMainWindowEx;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.AddEntry(ex);
                    }
                }

                return m_sMainWindow;
            }
        }
        #endregion
    }
}
