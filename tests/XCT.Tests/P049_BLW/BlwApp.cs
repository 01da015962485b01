using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P049_BLW
{
    public class TestLog : DORSAVEL.XCT.GUI.Tabbing.IApplicationLog
    {
        public static readonly System.Collections.Generic.List<string> Entries = new System.Collections.Generic.List<string>();
        public void AddEntry(string message, DORSAVEL.XCT.GUI.Tabbing.XctMessageType messageType) { lock (Entries) Entries.Add(messageType + ": " + message); }
        public void AddEntry(Exception exception) { lock (Entries) Entries.Add("Exception: " + exception); }
    }

    public class TestErrorList : DORSAVEL.XCT.GUI.Tabbing.IErrorWarningList
    {
        public static readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();
        public void AddError(string error, FunctionLibrary.Categories loggingCategory) { lock (Errors) Errors.Add(error); }
        public void AddWarning(string warning, FunctionLibrary.Categories loggingCategory) { }
        public void AddDownloadError(string error, FunctionLibrary.Categories loggingCategory) { lock (Errors) Errors.Add(error); }
        public void Clear() { lock (Errors) Errors.Clear(); }
        public void ClearCategory(FunctionLibrary.Categories category) { }
    }

    /// <summary>
    /// An application whose root is the build folder (device models, templates) and whose plug-ins are the
    /// shipped descriptions of the services, the business logic and the workflow commands.
    /// </summary>
    public class BlwApp : App
    {
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string[] Plugins =
        {
            "Framework.Services.plugin.xml", "DORSAVEL.XCT.ASC.Logging.plugin.xml", "DORSAVEL.XCT.ASC.ErrorHandling.plugin.xml",
            "DORSAVEL.XCT.GUI.ErrorHandling.plugin.xml", "DORSAVEL.XCT.HAC.Project.plugin.xml", "DORSAVEL.XCT.EXT.Plugin.Resources.plugin.xml",
            "DORSAVEL.XCT.BLC.Model.plugin.xml", "DORSAVEL.XCT.BLC.Project.plugin.xml", "DORSAVEL.XCT.BLW.Project.plugin.xml",
        };

        public BlwApp(string dir) : base(dir) { }

        protected override void OnInitializeFrameworkDirectories()
        {
            base.OnInitializeFrameworkDirectories();
            SetDirectory(FrameworkDirectory.Root, Bin);
        }

        /// <summary>Runs the body in a started application with the shipped plug-ins (assemblies from the build folder)
        /// and the extra ones named (a full path names a description of the test's own).</summary>
        public static void Run(Action<IWorkspace> body, params string[] extraPlugins)
        {
            RunRaw(() =>
            {
                IWorkspace ws = SAF.New<IWorkspace>("XCT.BLC.Workspace");
                // As the configuration views do: a configuration that comes into the workspace is selected.
                ws.OnAddConfigEventHandler += (config, e) => config.SelectionController.Selected = true;
                try { body(ws); }
                finally
                {
                    // The hardware search and the device selection start the hardware service's poll, which outlives this
                    // application (a static service): it is stopped, as the workspace's finalizer does, and the found devices
                    // are let go (after a tick still running), so that no later tick asks them.
                    ws.HardwareAccess.StopPeriodicalHardwareUpdate();
                    foreach (IDevice device in ws.Devices)
                        ws.HardwareAccess.UninitializeDevice(device);
                }
            }, extraPlugins);
        }

        public static void RunRaw(Action body, params string[] extraPlugins)
        {
            // The parts keep the services they asked SAF for in static proxies; a new application gets new ones.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("DORSAVEL.XCT")))
                foreach (var type in assembly.GetTypes().Where(t => t.Name.EndsWith("Proxy")))
                    foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                        if (!field.IsInitOnly && !field.FieldType.IsValueType && !field.FieldType.ContainsGenericParameters)
                            field.SetValue(null, null);
            string dir = NewDir();
            foreach (string plugin in Plugins.Concat(extraPlugins))
            {
                string text = File.ReadAllText(Path.Combine(Bin, plugin));
                text = Regex.Replace(text, "(assembly|location)=\"([^\"/\\\\]+\\.dll)\"", m => m.Groups[1].Value + "=\"" + Path.Combine(Bin, m.Groups[2].Value) + "\"");
                File.WriteAllText(Path.Combine(dir, Path.GetFileName(plugin)), text);
            }
            // The log pad and the error list are GUI controls; the headless run writes to the test's lists instead.
            File.WriteAllText(Path.Combine(dir, "Framework.xml"), Plugin("Main", Extension("XCT.GUI",
                Reflect("ApplicationLogControl", typeof(TestLog), true), Reflect("ErrorWarningListControl", typeof(TestErrorList), true)), true));
            var app = new BlwApp(dir) { Body = a => body() };
            app.Run(RunMode.StandAlone);
            if (app.Caught != null)
                ExceptionDispatchInfo.Capture(app.Caught).Throw();
        }

        /// <summary>Reads the device models and creates a new project of one model, saved to the file (named after it)
        /// and open in the workspace, as the New Project dialog does.</summary>
        public static IProject NewProject(IWorkspace ws, string file, string model = "XETK-S30.1")
        {
            Cmd<ICommand>("RefreshModelsCmd");
            Cmd<ICommand>("NewProjectCmd", c =>
            {
                ((IFilePathAssignment)c).FilePath = file;
                ((IProjectNameAssignment)c).ProjectName = Path.GetFileNameWithoutExtension(file);
                ((IModelListAssignment)c).Models = new[] { ws.Models.Find(model) };
            });
            return ws.Projects.Cast<IProject>().Last();
        }

        /// <summary>Runs the search command over the loopback adapter, selected as the user selects it.</summary>
        public static void SearchStandIns()
        {
            string bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(Environment.GetCommandLineArgs()[0])).Replace(".exe", ".bin");
            File.WriteAllText(bin, "");
            var adapters = SAF.New<DORSAVEL.XCT.HAC.Project.INetworkAdapterManager>("XCT.HAC.NetworkAdapterManager");
            adapters.UpdateNwAdapters();
            foreach (var adapter in adapters.NetworkAdapters)
                for (int i = 0; i < adapter.ipAddList.Count; i++)
                    if (adapter.ipAddList[i].StartsWith("127."))
                        adapter.selectedByUserList.Add((uint)i);
            Cmd<ICommand>("RefreshHardwareCmd");
        }

        /// <summary>Creates the command by its SAF name, lets the caller assign its inputs and runs it.</summary>
        public static T Cmd<T>(string name, Action<T> assign = null) where T : class
        {
            T cmd = SAF.New<T>("XCT.BLW." + name);
            assign?.Invoke(cmd);
            ((ICommand)cmd).Run();
            return cmd;
        }
    }
}
