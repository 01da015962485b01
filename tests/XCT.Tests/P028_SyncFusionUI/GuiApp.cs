using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Solrolin.Framework.Services.PropertyService;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.StringUtilityService;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P028_SyncFusionUI
{
    /// <summary>
    /// Runs a static method of the test assembly in the application domain it was created in and
    /// returns the method's failure as text, or null.
    /// </summary>
    public class DomainRunner : MarshalByRefObject
    {
        public string Run(string typeName, string method, string dir)
        {
            try
            {
                Type.GetType(typeName, true).GetMethod(method).Invoke(null, new object[] { dir });
                return null;
            }
            catch (TargetInvocationException ex)
            {
                return ex.InnerException.ToString();
            }
        }
    }

    /// <summary>
    /// A test application with the GUI layer: the framework services in the main description, the
    /// shipped plug-in descriptions of the GUI parts (their assembly names made absolute) and a test
    /// plug-in; the steps run once the main window is idle, then the window is closed.
    /// </summary>
    public class GuiApp : App
    {
        public static readonly string[] GuiPlugins = { "SyncFusionUI.plugin.xml", "Solrolin.GUI.Logging.AdvancedLoggingCtrl.plugin.xml", "Solrolin.GUI.Logging.AdvancedLoggingPad.plugin.xml" };

        public GuiApp(string dir) : base(dir) { }

        protected override void OnInitializeFrameworkDirectories()
        {
            base.OnInitializeFrameworkDirectories();
            SetDirectory(FrameworkDirectory.Home, Dir);
        }

        public static string BinDir { get { return Path.GetDirectoryName(new Uri(typeof(SfMainFrameBarManager).Assembly.CodeBase).LocalPath); } }

        public static string Services
        {
            get
            {
                return Extension("Framework.Services", Reflect("ResourceService", typeof(ResourceService), true), Reflect("StringUtilityService", typeof(StringUtilityService), true),
                                 Reflect("PropertyService", typeof(PropertyService), true))
                     + Extension("Framework.Services.PropertyService", Reflect("XML", typeof(XmlPropertySet)));
            }
        }

        /// <summary>Copies shipped plug-in descriptions from the output folder into dir.</summary>
        public static void Ship(string dir, params string[] files)
        {
            foreach (string file in files)
            {
                string text = File.ReadAllText(Path.Combine(BinDir, file));
                text = Regex.Replace(text, "(location|assembly)=\"([^\"/\\\\]+\\.dll)\"", m => m.Groups[1].Value + "=\"" + Path.Combine(BinDir, m.Groups[2].Value) + "\"");
                File.WriteAllText(Path.Combine(dir, file), text);
            }
        }

        /// <summary>
        /// Runs a static method of the test assembly, with the test folder as argument, in a new
        /// application domain based on the output folder without shadow copies: the GUI layer finds
        /// its assemblies beside each other there, and its static state is new for each run. The
        /// parts whose tests use it run in a test process of their own (README's test command).
        /// </summary>
        public static void InDomain(Type type, string method, string dir)
        {
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = BinDir, ShadowCopyFiles = "false" };
            AppDomain domain = AppDomain.CreateDomain("GuiTest", null, setup);
            try
            {
                DomainRunner runner = (DomainRunner)domain.CreateInstanceFromAndUnwrap(Path.Combine(BinDir, "XCT.Tests.dll"), typeof(DomainRunner).FullName);
                string failure = runner.Run(type.AssemblyQualifiedName, method, dir);
                if (failure != null)
                    throw new Xunit.Sdk.XunitException(failure);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>Lets the window handle its messages, idle work and timers until done answers true (up to a minute).</summary>
        public static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddMinutes(1);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Lets the window handle its messages and idle work for the given time.</summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public static GuiApp Run(string dir, string testPlugin, Action<IMainWindow> steps, string mainBody = "")
        {
            Ship(dir, GuiPlugins);
            File.WriteAllText(Path.Combine(dir, "test.plugin.xml"), Plugin("Test", "<Requires><ExtensionPoint path=\"Application.GUI.WindowManager\"/></Requires>" + testPlugin));
            File.WriteAllText(Path.Combine(dir, "Framework.xml"), Plugin("Main", Services + mainBody, true));
            GuiApp app = new GuiApp(dir);
            app.Observer = a => new Solrolin.Framework.Core.Logging.LogFileObserver(Path.Combine(dir, "framework.log"), Solrolin.Framework.Core.Logging.LogFilePolicy.OverwriteAfterRestart, Solrolin.Framework.Core.Logging.ObserverDepth.Debug, 1024, 16, Solrolin.Framework.Core.Logging.LogTimePolicy.UTC);
            app.Body = a =>
            {
                EventHandler idle = null;
                idle = (sender, e) =>
                {
                    Application.Idle -= idle;
                    IMainWindow window = SAF.New<IWindowManager>("Application.GUI.WindowManager").MainWindow;
                    try
                    {
                        steps(window);
                    }
                    catch (Exception ex)
                    {
                        a.Caught = ex;
                    }
                    finally
                    {
                        window.CloseWindow();
                    }
                };
                Application.Idle += idle;
            };
            app.Run(RunMode.StandAlone);
            if (app.Caught != null)
                ExceptionDispatchInfo.Capture(app.Caught).Throw();
            return app;
        }
    }
}
