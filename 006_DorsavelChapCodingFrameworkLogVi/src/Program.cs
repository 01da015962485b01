/*
 * Starts the viewer by enabling visual styles, then runs MainPanelNew when the named feature
 * toggle is on, and MainPanel otherwise.
 */
using System;
using System.Windows.Forms;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            if(FeatureToggle.IsToggleEnabled("SyR_29295_CentralizedLoggingConfig"))
                Application.Run(new MainPanelNew());
            else
                Application.Run(new MainPanel());
        }
    }
}
