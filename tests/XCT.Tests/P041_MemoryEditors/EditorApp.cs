using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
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
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>The page and its LERT editor watch Application.Idle for good; the test lets them go.</summary>
        public static void Unhook(DORSAVEL.XCT.GUI.MemoryEditors.MemoryLayoutEditor page)
        {
            foreach (object control in new[] { page, Services.Get(page, "lertSettingsEditor") })
                System.Windows.Forms.Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), control, "OnIdle");
        }

        public static void Run(string model, Action<IWorkspace, IConfiguration> body)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("DORSAVEL.XCT")))
                foreach (var type in assembly.GetTypes().Where(t => t.Name.EndsWith("Proxy")))
                    foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                        if (!field.IsInitOnly && !field.FieldType.IsValueType && !field.FieldType.ContainsGenericParameters)
                            field.SetValue(null, null);
            string dir = App.NewDir();
            var plugins = ((string[])typeof(BlwApp).GetField("Plugins", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                .Concat(new[] { "DORSAVEL.XCT.GUI.Project.plugin.xml", "DORSAVEL.XCT.GUI.RasterEditor.plugin.xml", "DORSAVEL.XCT.GUI.MemoryGraphics.plugin.xml", "DORSAVEL.XCT.GUI.MemoryEditors.plugin.xml" });
            foreach (string plugin in plugins)
            {
                string text = File.ReadAllText(Path.Combine(Bin, plugin));
                text = Regex.Replace(text, "(assembly|location)=\"([^\"/\\\\]+\\.dll)\"", m => m.Groups[1].Value + "=\"" + Path.Combine(Bin, m.Groups[2].Value) + "\"");
                File.WriteAllText(Path.Combine(dir, plugin), text);
            }
            File.WriteAllText(Path.Combine(dir, "Framework.xml"), App.Plugin("Main", App.Extension("XCT.GUI",
                App.Reflect("ApplicationLogControl", typeof(TestLog), true), App.Reflect("ErrorWarningListControl", typeof(TestErrorList), true)), true));
            var app = new BlwApp(dir)
            {
                Body = a =>
                {
                    IWorkspace ws = SAF.New<IWorkspace>("XCT.BLC.Workspace");
                    ws.OnAddConfigEventHandler += (config, e) => config.SelectionController.Selected = true;
                    BlwApp.Cmd<ICommand>("RefreshModelsCmd");
                    string file = Path.Combine(App.NewDir(), "Memory.xct");
                    BlwApp.Cmd<ICommand>("NewProjectCmd", c =>
                    {
                        ((IFilePathAssignment)c).FilePath = file;
                        ((IProjectNameAssignment)c).ProjectName = "Memory";
                        ((IModelListAssignment)c).Models = new[] { ws.Models.Find(model) };
                    });
                    body(ws, ws.Projects.Cast<IProject>().Last().Configurations[0]);
                }
            };
            app.Run(RunMode.StandAlone);
            if (app.Caught != null)
                ExceptionDispatchInfo.Capture(app.Caught).Throw();
        }
    }
}
