using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Cfw.Logging;
using Dorsavel.Base.Shared;
using Xunit;

namespace XCT.Tests.P007_BaseShared
{
    [Collection("BaseLogging")]
    public class LoggerTests
    {
        private static string CfwLogText()
        {
            string file = Directory.GetFiles(new CLoggerClass().GetLogDirectory(), "*_" + System.Diagnostics.Process.GetCurrentProcess().Id + ".log").Single();
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Unicode))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void WithoutConfigurationEntriesGoToTheCfwLoggerUpToTraceLoop()
        {
            string marker = Guid.NewGuid().ToString("N");
            Logger.LogError("error {0}", marker);
            Logger.TraceData("data " + marker);

            Assert.IsType<CfwLoggerPublisher>(Logger.Publishers.Single());
            Assert.False(Logger.IsCategoryEnabled(LogCategory.TraceData));
            string text = CfwLogText();
            Assert.Contains("cat=\"1\"><![CDATA[error " + marker + "]]>", text);
            Assert.DoesNotContain("data " + marker, text);
        }

        [Fact]
        public void LoggerSectionNamesEachPublisherWithFilterAndCulture()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<logger traceFileName=\"t.log\" newFile=\"true\">" +
                        "<publisher name=\"ev\" assembly=\"Dorsavel.Base.Shared\" type=\"Dorsavel.Base.Shared.EventLoggerPublisher\" logCategoryFilter=\"2\" targetCulture=\"de-DE\" init=\"x\" />" +
                        "<publisher name=\"bad\" targetCulture=\"no-such-culture\" /></logger>");

            var settings = (LoggerSettings)new LoggerSectionHandler().Create(null, null, doc.DocumentElement);

            Assert.Equal("t.log", settings.TraceFileName);
            Assert.True(settings.NewTraceFile);
            var first = (PublisherSettings)settings.Publishers[0];
            Assert.Equal(new object[] { "ev", "Dorsavel.Base.Shared", "Dorsavel.Base.Shared.EventLoggerPublisher", LogCategory.Warning, "de-DE", "x" },
                new object[] { first.Name, first.AssemblyName, first.TypeName, first.LogCategoryFilter, first.TargetCulture.Name, first.OtherAttributes["init"] });
            Assert.Equal(System.Globalization.CultureInfo.InvariantCulture, ((PublisherSettings)settings.Publishers[1]).TargetCulture);
        }

        [Fact]
        public void WalkbackFileIsWrittenWithTheStackOfTheException()
        {
            Walkback.ConfigureForUnitTests();
            string dir = Path.Combine(Path.GetTempPath(), @"INCA\walkback");
            int before = Directory.GetFiles(dir, "*.netwkb").Length;
            Exception thrown;
            try { throw new InvalidOperationException("walkback test"); } catch (Exception e) { thrown = e; }

            var ex = Assert.Throws<ApplicationException>(() => Walkback.InterceptComCall(() => { throw thrown; }));

            string file = Path.Combine(dir, "net" + before.ToString("D6") + ".netwkb");
            Assert.Contains(file, ex.Message);
            string text = File.ReadAllText(file);
            Assert.Contains("System.InvalidOperationException: walkback test", text);
            Assert.Contains("NetWBID", text);
            Assert.Contains(nameof(WalkbackFileIsWrittenWithTheStackOfTheException), text);
        }
    }
}
