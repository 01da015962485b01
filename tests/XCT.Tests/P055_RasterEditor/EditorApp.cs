using System;
using System.IO;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;
using XCT.Tests.P049_BLW;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P055_RasterEditor
{
    /// <summary>
    /// The headless BLW application (as P049's BlwApp) with the raster editor's and the HW settings grid's
    /// plug-ins (their texts) too, and the config feature editor's (the icon of a difference row); the body gets the first configuration of a new XETK-S30.1 project.
    /// </summary>
    public static class EditorApp
    {
        public static void Run(Action<IConfiguration> body)
        {
            BlwApp.RunRaw(() =>
            {
                IWorkspace ws = SAF.New<IWorkspace>("XCT.BLC.Workspace");
                body(BlwApp.NewProject(ws, Path.Combine(App.NewDir(), "R.xct")).Configurations[0]);
            }, "DORSAVEL.XCT.GUI.RasterEditor.plugin.xml", "DORSAVEL.XCT.GUI.TimerTrigger.plugin.xml", "DORSAVEL.XCT.GUI.ConfigFeatureEditor.plugin.xml");
        }
    }
}
