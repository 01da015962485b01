using System;
using System.IO;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using XCT.Tests.P049_BLW;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P041_MemoryEditors
{
    /// <summary>
    /// BlwApp's application (services, business logic, workflow commands from their shipped plug-in XML) with the
    /// dialogs (050) and the memory editors (041, 042) besides, and a new project of one model open in its workspace.
    /// </summary>
    public static class EditorApp
    {
        /// <summary>The page and its LERT editor watch Application.Idle for good; the test lets them go.</summary>
        public static void Unhook(DORSAVEL.XCT.GUI.MemoryEditors.MemoryLayoutEditor page)
        {
            foreach (object control in new[] { page, Services.Get(page, "lertSettingsEditor") })
                System.Windows.Forms.Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), control, "OnIdle");
        }

        public static void Run(string model, Action<IWorkspace, IConfiguration> body)
        {
            BlwApp.Run(ws => body(ws, BlwApp.NewProject(ws, Path.Combine(App.NewDir(), "Memory.xct"), model).Configurations[0]),
                "DORSAVEL.XCT.GUI.Project.plugin.xml", "DORSAVEL.XCT.GUI.RasterEditor.plugin.xml", "DORSAVEL.XCT.GUI.MemoryGraphics.plugin.xml", "DORSAVEL.XCT.GUI.MemoryEditors.plugin.xml");
        }
    }
}
