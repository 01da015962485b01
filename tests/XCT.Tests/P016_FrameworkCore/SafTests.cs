using Solrolin.Framework.Core;
using Solrolin.Framework.Core.ExceptionHandling;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P016_FrameworkCore
{
    [Collection("FrameworkApplication")]
    public class SafTests
    {
        private static readonly string s_body = App.Extension("Test", App.Reflect("Item", typeof(Recorder)),
            "<Reflect extension=\"Broken\" type=\"No.Such.Type\" assembly=\"" + typeof(Recorder).Assembly.Location + "\"/>");

        [Fact]
        public void NewAndTry_HandOutWhatThePluginRegisters()
        {
            App.Run(s_body, a =>
            {
                Assert.IsType<Recorder>(SAF.New<Recorder>("Test.Item"));
                Assert.NotSame(SAF.New<Recorder>("Test.Item"), SAF.Try<Recorder>("Test.Item"));

                Assert.Null(SAF.Try<Recorder>("Test.Missing"));
                Assert.Null(SAF.Try<Recorder>("Test.Broken"));
                Assert.Throws<ExtensionNodeNotFoundException>(() => SAF.New<Recorder>("Test.Missing"));
                Assert.Throws<FrameworkException>(() => SAF.New<Recorder>("Test.Broken"));
            });
        }

        [Fact]
        public void Got_CreatesOnceByPathAndRefusesASecondEntry()
        {
            App.Run(s_body, a =>
            {
                SAF.GOT.Set<Recorder>("Test.Item");
                Recorder first = SAF.GOT.Get<Recorder>();

                Assert.NotNull(first);
                Assert.Same(first, SAF.GOT.Get<Recorder>());
                Assert.Same(first, ~new SAF.SingletonRef<Recorder>("Test.Item"));
                Assert.Throws<FrameworkException>(() => SAF.GOT.Set<Recorder>(new Recorder()));
            });
        }
    }
}
