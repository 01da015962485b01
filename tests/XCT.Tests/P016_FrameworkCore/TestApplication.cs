/*
 * Provides a FrameworkApplication subclass for tests. It points the framework directories at one
 * temp folder, loads plug-ins from the Framework.xml written there, lets the test choose the
 * logging observer and runs a test body inside OnStartup. Static helpers build the XML: Plugin
 * wraps a plug-in element and, for the main one, adds the core assembly as a type library, while
 * Reflect and Extension build the elements that go in its body. Run writes the file, runs the app
 * and rethrows whatever OnException stored. Calls records the lifecycle hooks in the order they
 * fire.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.Logging;
using Xunit;

namespace XCT.Tests.P016_FrameworkCore
{
    /// <summary>Tests that start a FrameworkApplication (one per process at a time) run one after another.</summary>
    [CollectionDefinition("FrameworkApplication", DisableParallelization = true)]
    public class FrameworkApplicationCollection { }

    /// <summary>
    /// An application started from Framework.xml in a temp folder that is also its root and search
    /// location; records its hooks and runs the test body in OnStartup.
    /// </summary>
    public class TestApplication : FrameworkApplication
    {
        public readonly string Dir;
        public readonly List<string> Calls = new List<string>();
        public Action<TestApplication> Body;
        public Func<TestApplication, ILogObserver> Observer;
        public Exception Caught;

        /// <summary>
        /// Dir is set in the constructor body, which runs after the base constructor, so Dir is
        /// only usable from hooks called later.
        /// </summary>
        public TestApplication(string dir) : base(new FrameworkApplicationContext("TestApp", "Solrolin"), new[] { "-x" }) { Dir = dir; }

        /// <summary>A new empty temp folder.</summary>
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fwtest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A plug-in description; the main one registers the core's factories (Reflect).</summary>
        public static string Plugin(string name, string body, bool main = false)
        {
            // Values are inserted without XML escaping, so names and paths must not contain
            // quotes, "<" or "&".
            string types = main ? "<TypeLibraries><TypeLibrary location=\"" + typeof(FrameworkApplication).Assembly.Location + "\"/></TypeLibraries>" : "";
            return "<?xml version=\"1.0\"?><Plugin name=\"" + name + "\" vendor=\"Test\" version=\"1.0\">" + types + body + "</Plugin>";
        }

        public static string Reflect(string extension, Type type, bool singleton = false)
        {
            // The singleton attribute is always written as lower-case true or false.
            return "<Reflect extension=\"" + extension + "\" type=\"" + type.FullName + "\" assembly=\"" + type.Assembly.Location + "\" singleton=\"" + (singleton ? "true" : "false") + "\"/>";
        }

        public static string Extension(string path, params string[] nodes)
        {
            return "<Extension path=\"" + path + "\">" + string.Concat(nodes) + "</Extension>";
        }

        /// <summary>Writes Framework.xml with the given extensions, runs the body in OnStartup and rethrows its failure.</summary>
        public static TestApplication Run(string mainBody, Action<TestApplication> body, string dir = null)
        {
            // A null dir gets a fresh folder. Passing a folder lets a test reuse it across runs.
            dir = dir ?? NewDir();
            File.WriteAllText(Path.Combine(dir, "Framework.xml"), Plugin("Main", mainBody, true));
            TestApplication app = new TestApplication(dir) { Body = body };
            app.Run(RunMode.StandAlone);
            // Failures reported to OnException are stored in Caught and rethrown below.
            if (app.Caught != null)
                ExceptionDispatchInfo.Capture(app.Caught).Throw();
            return app;
        }

        protected override void OnInitializeFrameworkDirectories()
        {
            // All four directories point at Dir, so Framework.xml, the logs and the user files
            // share one folder.
            SetDirectory(FrameworkDirectory.ApplicationRootDirectory, Dir);
            SetDirectory(FrameworkDirectory.Start, Dir);
            SetDirectory(FrameworkDirectory.UserApplication, Dir);
            SetDirectory(FrameworkDirectory.LogFiles, Dir);
        }

        protected override IPluginLoader OnCreatePluginLoader(IExtensionManager extensionManager, IExtensionPointTypeManager extensionPointTypeManager)
        {
            return new XmlPluginLoader(extensionManager, extensionPointTypeManager);
        }

        protected override ILogObserver OnCreateFrameworkLoggingObserver()
        {
            // With no Observer set, no framework logging observer is created.
            return Observer == null ? null : Observer(this);
        }

        protected override void OnInitialize() { base.OnInitialize(); Calls.Add("initialize"); }

        protected override bool OnStartup()
        {
            Calls.Add("startup");
            if (Body != null)
                Body(this);
            // Returns true whether or not a Body was given.
            return true;
        }

        /// <summary>
        /// Records the hook without calling the base implementation.
        /// </summary>
        protected override void OnShutdown() { Calls.Add("shutdown"); }

        protected override void OnException(Exception exception) { Caught = exception; }
    }
}
