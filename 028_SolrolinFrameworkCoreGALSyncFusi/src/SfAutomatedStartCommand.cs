/*
 * Start command that resolves the configured window manager, checks that it exposes a main window,
 * closes the splash screen and shows that window, wrapping any failure in a FrameworkException.
 * Unlike the entry point start command, it takes no run mode and starts no message loop, so Run
 * returns as soon as the window is shown.
 */
using System;
using Solrolin.Framework.Core.Commands;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    public class SfAutomatedStartCommand : ICommand
    {
        public SfAutomatedStartCommand()
        {
        }
        
        public void Run()
        {
            try
            {   
                IWindowManager windowManager = FrameworkApplication.Instance.GetExtensionManager().GetNode("Application.GUI.WindowManager").CreateInstance(ErrorPolicy.ShowError) as IWindowManager;
                CheckWindowManager(windowManager);
                FrameworkApplication.Instance.CloseSplashScreen();
                windowManager.MainWindow.ShowWindow();
            }
            catch (Exception ex)
            {
                throw new ExceptionHandling.FrameworkException("Failed to start the application.", "An exception was caught.", "For information see inner exception", ex);
            }
        }

        /// <summary>
        /// A null manager means the node's instance did not implement IWindowManager, because the
        /// as-cast in Run yields null instead of throwing.
        /// </summary>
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
