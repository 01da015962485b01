using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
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
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string[] Plugins =
        {
            "Framework.Services.plugin.xml", "DORSAVEL.XCT.ASC.Logging.plugin.xml", "DORSAVEL.XCT.ASC.ErrorHandling.plugin.xml",
            "DORSAVEL.XCT.GUI.ErrorHandling.plugin.xml", "DORSAVEL.XCT.HAC.Project.plugin.xml", "DORSAVEL.XCT.EXT.Plugin.Resources.plugin.xml",
            "DORSAVEL.XCT.BLC.Model.plugin.xml", "DORSAVEL.XCT.BLC.Project.plugin.xml", "DORSAVEL.XCT.BLW.Project.plugin.xml",
            "DORSAVEL.XCT.GUI.RasterEditor.plugin.xml", "DORSAVEL.XCT.GUI.TimerTrigger.plugin.xml", "DORSAVEL.XCT.GUI.ConfigFeatureEditor.plugin.xml",
        };

        public static void Run(Action<IConfiguration> body)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("DORSAVEL.XCT")))
                foreach (var type in assembly.GetTypes().Where(t => t.Name.EndsWith("Proxy")))
                    foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                        if (!field.IsInitOnly && !field.FieldType.IsValueType)
                            field.SetValue(null, null);
            string dir = App.NewDir();
            foreach (string plugin in Plugins)
                File.WriteAllText(Path.Combine(dir, plugin), Regex.Replace(File.ReadAllText(Path.Combine(Bin, plugin)),
                    "(assembly|location)=\"([^\"/\\\\]+\\.dll)\"", m => m.Groups[1].Value + "=\"" + Path.Combine(Bin, m.Groups[2].Value) + "\""));
            File.WriteAllText(Path.Combine(dir, "Framework.xml"), App.Plugin("Main", App.Extension("XCT.GUI",
                App.Reflect("ApplicationLogControl", typeof(TestLog), true), App.Reflect("ErrorWarningListControl", typeof(TestErrorList), true)), true));
            var app = new BlwApp(dir)
            {
                Body = a =>
                {
                    IWorkspace ws = SAF.New<IWorkspace>("XCT.BLC.Workspace");
                    BlwApp.Cmd<ICommand>("RefreshModelsCmd");
                    BlwApp.Cmd<ICommand>("NewProjectCmd", c =>
                    {
                        ((IFilePathAssignment)c).FilePath = Path.Combine(dir, "R.xct");
                        ((IProjectNameAssignment)c).ProjectName = "R";
                        ((IModelListAssignment)c).Models = new[] { ws.Models.Find("XETK-S30.1") };
                    });
                    body(ws.Projects.Cast<IProject>().Last().Configurations[0]);
                }
            };
            app.Run(RunMode.StandAlone);
            if (app.Caught != null)
                ExceptionDispatchInfo.Capture(app.Caught).Throw();
        }
    }
}
