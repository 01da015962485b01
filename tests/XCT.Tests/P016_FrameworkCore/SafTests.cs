using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.ExceptionHandling;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P016_FrameworkCore
{
    [Collection("FrameworkApplication")]
    public class SafTests
    {
        /// <summary>
        /// Broken names a type the assembly lacks, so creating it fails while the plug-in itself
        /// still loads.
        /// </summary>
        private static readonly string s_body = App.Extension("Test", App.Reflect("Item", typeof(Recorder)),
            "<Reflect extension=\"Broken\" type=\"No.Such.Type\" assembly=\"" + typeof(Recorder).Assembly.Location + "\"/>");

        [Fact]
        public void NewAndTry_HandOutWhatThePluginRegisters()
        {
            // The assembly named relative to the application root directory (the temp folder).
            string dir = App.NewDir();
            // The path is made relative to dir with forward slashes. It is unescaped because
            // MakeRelativeUri percent-encodes spaces and similar characters.
            string relative = Uri.UnescapeDataString(new Uri(dir + "/").MakeRelativeUri(new Uri(typeof(Recorder).Assembly.Location)).ToString());
            string body = s_body + App.Extension("Test", "<Reflect extension=\"Relative\" type=\"" + typeof(Recorder).FullName + "\" assembly=\"" + relative + "\"/>");
            App.Run(body, a =>
            {
                Assert.IsType<Recorder>(SAF.New<Recorder>("Test.Item"));
                Assert.IsType<Recorder>(SAF.New<Recorder>("Test.Relative"));
                // Item is not a singleton, so every call creates a new instance.
                Assert.NotSame(SAF.New<Recorder>("Test.Item"), SAF.Try<Recorder>("Test.Item"));

                // Try returns null both for an unknown path and for a type that fails; New throws
                // a different exception for each.
                Assert.Null(SAF.Try<Recorder>("Test.Missing"));
                Assert.Null(SAF.Try<Recorder>("Test.Broken"));
                Assert.Throws<ExtensionNodeNotFoundException>(() => SAF.New<Recorder>("Test.Missing"));
                Assert.Throws<FrameworkException>(() => SAF.New<Recorder>("Test.Broken"));
            }, dir);
        }

        [Fact]
        public void Got_CreatesOnceByPathAndRefusesASecondEntry()
        {
            App.Run(s_body, a =>
            {
                // Set registers the creation path. Get creates the object on its first call and
                // returns that instance afterwards.
                SAF.GOT.Set<Recorder>("Test.Item");
                Recorder first = SAF.GOT.Get<Recorder>();

                Assert.NotNull(first);
                Assert.Same(first, SAF.GOT.Get<Recorder>());
                // The ~ operator on a SingletonRef for the same path must give the instance the
                // GOT already holds.
                Assert.Same(first, ~new SAF.SingletonRef<Recorder>("Test.Item"));
                // A second entry for Recorder is refused, even when it comes as a ready instance.
                Assert.Throws<FrameworkException>(() => SAF.GOT.Set<Recorder>(new Recorder()));
            });
        }
    }
}
