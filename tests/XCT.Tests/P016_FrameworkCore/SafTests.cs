/*
 * Checks how SAF hands out objects registered by plug-ins. New creates an instance or throws,
 * while Try returns null where New would throw. GOT keeps one object per type, created from a
 * path. Each test runs its asserts inside a TestApplication built from s_body.
 */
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
        /// Item points to a real type, while Broken names a type that the real assembly does not
        /// contain.
        /// </summary>
        private static readonly string s_body = App.Extension("Test", App.Reflect("Item", typeof(PluginObject)),
            "<Reflect extension=\"Broken\" type=\"No.Such.Type\" assembly=\"" + typeof(PluginObject).Assembly.Location + "\"/>");

        [Fact]
        public void NewAndTry_HandOutWhatThePluginRegisters()
        {
            // The assembly named relative to the application root directory (the temp folder).
            string dir = App.NewDir();
            // The trailing slash makes the directory count as a folder for MakeRelativeUri, and
            // unescaping turns escaped characters back into path text; for example /tmp/x/ and
            // /tmp/bin/a.dll give ../bin/a.dll.
            string relative = Uri.UnescapeDataString(new Uri(dir + "/").MakeRelativeUri(new Uri(typeof(PluginObject).Assembly.Location)).ToString());
            string body = s_body + App.Extension("Test", "<Reflect extension=\"Relative\" type=\"" + typeof(PluginObject).FullName + "\" assembly=\"" + relative + "\"/>");
            App.Run(body, a =>
            {
                Assert.IsType<PluginObject>(SAF.New<PluginObject>("Test.Item"));
                Assert.IsType<PluginObject>(SAF.New<PluginObject>("Test.Relative"));
                // New and Try each create a new instance, so two calls never share one.
                Assert.NotSame(SAF.New<PluginObject>("Test.Item"), SAF.Try<PluginObject>("Test.Item"));

                // A missing path and a type that cannot be loaded both give null from Try. New
                // throws ExtensionNodeNotFoundException for the first and FrameworkException for
                // the second.
                Assert.Null(SAF.Try<PluginObject>("Test.Missing"));
                Assert.Null(SAF.Try<PluginObject>("Test.Broken"));
                Assert.Throws<ExtensionNodeNotFoundException>(() => SAF.New<PluginObject>("Test.Missing"));
                Assert.Throws<FrameworkException>(() => SAF.New<PluginObject>("Test.Broken"));
            }, dir);
        }

        [Fact]
        public void Got_CreatesOnceByPathAndRefusesASecondEntry()
        {
            App.Run(s_body, a =>
            {
                // Set by path creates the object once; Get and the ~ operator of a SingletonRef to
                // the same path return that same object. A second Set for the same type throws.
                SAF.GOT.Set<PluginObject>("Test.Item");
                PluginObject first = SAF.GOT.Get<PluginObject>();

                Assert.NotNull(first);
                Assert.Same(first, SAF.GOT.Get<PluginObject>());
                Assert.Same(first, ~new SAF.SingletonRef<PluginObject>("Test.Item"));
                Assert.Throws<FrameworkException>(() => SAF.GOT.Set<PluginObject>(new PluginObject()));
            });
        }
    }
}
