/*
 * Tests the framework application's life cycle through TestApplication, which builds a main
 * plug-in from XML fragments, runs an action inside the running application and records the calls
 * it sees. The recorder types are registered as plug-in extensions and add to the same Calls list,
 * so a test can assert the order of initialize, autostart, startup, entry point and shutdown.
 * PluginsDir supplies extra plug-in files whose requirements are resolved across files. The
 * FrameworkApplication collection keeps these tests from running in parallel with others that use
 * the single framework instance.
 */
using System.Collections.Generic;
using System.IO;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.ExceptionHandling;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P016_FrameworkCore
{
    public class PluginObject { }

    /// <summary>
    /// Records "autostart" and cancels the start when the static Cancel flag is set. The flag is
    /// shared by every run, so tests set it before running.
    /// </summary>
    public class AutostartRecorder : IAutostartCommand
    {
        public static bool Cancel;
        public void Run(AutostartCommandArgs args)
        {
            ((App)FrameworkApplication.Instance).Calls.Add("autostart");
            if (Cancel)
                args.Cancel();
        }
    }

    public class EntryPointRecorder : IEntryPointCommand
    {
        /// <summary>
        /// Records the run mode it is called with, such as "entry:StandAlone".
        /// </summary>
        public void Run(RunMode runMode) { ((App)FrameworkApplication.Instance).Calls.Add("entry:" + runMode); }
    }

    /// <summary>
    /// Rejects a shutdown request with the message "busy".
    /// </summary>
    public class Rejection : IFrameworkApplicationShutdownRejection
    {
        public string Message { get { return "busy"; } }
    }

    [Collection("FrameworkApplication")]
    public class FrameworkApplicationTests
    {
        private static string MainBody
        {
            get
            {
                // The Test.Base.Single registration is expected to return the same instance on
                // every New, as the first run test asserts.
                return App.Extension("Application.Autostart", App.Reflect("A", typeof(AutostartRecorder)))
                     + App.Extension("Test.Base", App.Reflect("Single", typeof(PluginObject), true));
            }
        }

        /// <summary>Writes a.plugin.xml that needs a path only b.plugin.xml brings, and the entry point.</summary>
        private static string PluginsDir()
        {
            string dir = App.NewDir();
            // a.plugin.xml needs Test.Late, which only b.plugin.xml registers, so the start works
            // only if requirements are resolved across files. c.xml does not end in .plugin.xml
            // and must not break the start.
            File.WriteAllText(Path.Combine(dir, "a.plugin.xml"), App.Plugin("A", "<Requires><ExtensionPoint path=\"Test.Late\"/></Requires>"
                + App.Extension("Application", App.Reflect("EntryPoint", typeof(EntryPointRecorder)))));
            File.WriteAllText(Path.Combine(dir, "b.plugin.xml"), App.Plugin("B", App.Extension("Test.Late", App.Reflect("X", typeof(PluginObject)))));
            File.WriteAllText(Path.Combine(dir, "c.xml"), "not a plug-in");
            return dir;
        }

        [Fact]
        public void Run_LoadsPluginsRunsAutostartStartupEntryPointAndShutsDown()
        {
            AutostartRecorder.Cancel = false;
            App app = App.Run(MainBody, a =>
            {
                a.ApplicationDownEvent += () => a.Calls.Add("down");
                Assert.True(SAF.HasNode("Test.Late.X"));
                Assert.Same(SAF.New<PluginObject>("Test.Base.Single"), SAF.New<PluginObject>("Test.Base.Single"));
                Assert.Equal(Path.Combine(a.Dir, "Framework.xml"), Path.Combine(a.GetDirectory(FrameworkDirectory.Start), "Framework.xml"));
            }, PluginsDir());

            // The exact order: "down" comes from ApplicationDownEvent after the shutdown is
            // recorded.
            Assert.Equal(new[] { "initialize", "autostart", "startup", "entry:" + RunMode.StandAlone, "shutdown", "down" }, app.Calls);
        }

        [Fact]
        public void Run_CancelledAutostartSkipsStartupAndEntryPoint()
        {
            AutostartRecorder.Cancel = true;
            App app = App.Run(MainBody, null, PluginsDir());
            AutostartRecorder.Cancel = false;

            // A cancelled autostart leaves no startup and no entry point, but shutdown still runs.
            Assert.Equal(new[] { "initialize", "autostart", "shutdown" }, app.Calls);
        }

        [Fact]
        public void Quit_RejectedShutdownStaysUp()
        {
            bool reject = true;
            App app = App.Run(MainBody, a =>
            {
                a.ApplicationShutdownRequestEvent += context => { if (reject) context.Reject(new Rejection()); };
                // While the handler rejects, Quit returns false and no shutdown happens; once it
                // stops rejecting, Quit shuts down at once.
                Assert.False(a.Quit());
                Assert.DoesNotContain("shutdown", a.Calls);
                reject = false;
                Assert.True(a.Quit());
                Assert.Contains("shutdown", a.Calls);
            });

            // The shutdown done by Quit is not repeated when the run ends.
            Assert.Single(app.Calls.FindAll(c => c == "shutdown"));
            Assert.DoesNotContain("entry:" + RunMode.StandAlone, app.Calls);
        }

        [Fact]
        public void Run_UnresolvedRequirementStopsTheStart()
        {
            string dir = App.NewDir();
            File.WriteAllText(Path.Combine(dir, "a.plugin.xml"), App.Plugin("A", "<Requires><ExtensionPoint path=\"Test.Nowhere\"/></Requires>"));

            // A requirement no plug-in fulfils ends Run with RequirementException, which names the
            // missing path; the application still shuts down.
            RequirementException exception = Assert.Throws<RequirementException>(() => App.Run(MainBody, null, dir));

            Assert.Contains("Test.Nowhere", exception.Message);
            Assert.Contains("shutdown", ((App)FrameworkApplication.Instance).Calls);
        }
    }
}
