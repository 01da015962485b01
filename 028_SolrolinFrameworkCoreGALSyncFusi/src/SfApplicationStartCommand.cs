/*
 * Entry point command that resolves the configured window manager, checks that it has a main
 * window, and closes the splash screen. In stand-alone mode it then shows that window and runs the
 * Windows Forms message loop on it. Any failure along the way is wrapped in one FrameworkException
 * with the original kept as inner exception, including the check's own exceptions and the cast to
 * Form.
 */
using System;
using Solrolin.Framework.Core.Commands;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public class SfApplicationStartCommand : IEntryPointCommand
    {
        public SfApplicationStartCommand()
        {
        }
        public void Run(RunMode runMode)
        {
            try
            {
                IWindowManager windowManager = FrameworkApplication.Instance.GetExtensionManager().GetNode("Application.GUI.WindowManager").CreateInstance(ErrorPolicy.ShowError) as IWindowManager;
                CheckWindowManager(windowManager);
                // The explicit cast throws if the main window is not a Windows Forms Form. It sits
                // inside the try block, so that failure is wrapped as well.
                System.Windows.Forms.Form mainWindow = (System.Windows.Forms.Form)windowManager.MainWindow;
                FrameworkApplication.Instance.CloseSplashScreen();
                // In any other run mode the method returns right after closing the splash screen,
                // without showing the window or starting a message loop.
                if (runMode == RunMode.StandAlone)
                {
                    windowManager.MainWindow.ShowWindow();
                    // Application.Run blocks until the main form closes, so in stand-alone mode
                    // Run returns only when the application ends.
                    System.Windows.Forms.Application.Run(mainWindow);
                }
            }
            catch (Exception ex)
            {
                throw new ExceptionHandling.FrameworkException("Failed to start the application.", "An exception was caught.", "For information see inner exception", ex);
            }
        }

        private static void CheckWindowManager(IWindowManager pWindowManager)
        {
            if (pWindowManager == null)
            {
                throw new ExceptionHandling.FrameworkException("IWindowManager not supported.", "The defined window manager does not implement the 'IWindowManager' interface.", "Revise the plugin configuration.");
            }
            if (pWindowManager.MainWindow == null)
            {
                throw new ExceptionHandling.FrameworkException("No main window.", "The window manager defines no main window", "*) Revise the plugin configuration.\r\n*) Revise the window manager implementation.");
            }
        }
    }
}
