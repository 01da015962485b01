/*
 * Covers the Logger facade and its helpers. It checks that entries go to the CFW logger by default
 * up to a category limit and that a message which fails to format is still logged. It also checks
 * the binary round-trip of an exception's error arguments, parsing of the logger configuration
 * section, and walkback files written when a call throws. CfwLogText reads this process's log file
 * with shared access while the logger keeps writing to it.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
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
        /// <summary>
        /// Finds the file by its process-id suffix; Single fails unless exactly one such file
        /// exists. The file is read as UTF-16.
        /// </summary>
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

            // With no logger section configured, the CFW logger publisher is the only publisher
            // and TraceData is switched off.
            Assert.IsType<CfwLoggerPublisher>(Logger.Publishers.Single());
            Assert.False(Logger.IsCategoryEnabled(LogCategory.TraceData));
            string text = CfwLogText();
            // Errors are written with category 1 and the message as CDATA.
            Assert.Contains("cat=\"1\"><![CDATA[error " + marker + "]]>", text);
            Assert.DoesNotContain("data " + marker, text);
        }

        [Fact]
        public void AMessageThatFailsToFormatIsLoggedAlsoWithANullArgument()
        {
            string marker = Guid.NewGuid().ToString("N");
            // Placeholder {1} has no matching argument, so formatting fails. The entry is still
            // expected, carrying the original text, even though the only argument is null.
            Logger.LogError("bad {1} " + marker, (object)null);

            Assert.Contains("Original message: 'bad {1} " + marker, CfwLogText());
        }

        [Fact]
        public void ExceptionWithAnArrayOfErrorArgumentsIsDeserialized()
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                // A string array in ErrorArgList must come back with the same values after binary
                // serialization.
                formatter.Serialize(stream, new DorsavelException("x") { ErrorArgList = new[] { "A", "high" } });
                stream.Position = 0;
                var back = (DorsavelException)formatter.Deserialize(stream);
                Assert.Equal(new object[] { "A", "high" }, back.ErrorArgList.Cast<object>());
            }
        }

        [Fact]
        public void LoggerSectionNamesEachPublisherWithFilterAndCulture()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<logger traceFileName=\"t.log\" newFile=\"true\">" +
                        "<publisher name=\"ev\" assembly=\"Dorsavel.Base.Shared\" type=\"Dorsavel.Base.Shared.EventLoggerPublisher\" logCategoryFilter=\"2\" targetCulture=\"de-DE\" init=\"x\" />" +
                        "<publisher name=\"bad\" targetCulture=\"no-such-culture\" /></logger>");

            // The handler accepts both null arguments and reads only the XML node.
            var settings = (LoggerSettings)new LoggerSectionHandler().Create(null, null, doc.DocumentElement);

            Assert.Equal("t.log", settings.TraceFileName);
            Assert.True(settings.NewTraceFile);
            var first = (PublisherSettings)settings.Publishers[0];
            // logCategoryFilter 2 maps to LogCategory.Warning, and unknown attributes such as init
            // end up in OtherAttributes.
            Assert.Equal(new object[] { "ev", "Dorsavel.Base.Shared", "Dorsavel.Base.Shared.EventLoggerPublisher", LogCategory.Warning, "de-DE", "x" },
                new object[] { first.Name, first.AssemblyName, first.TypeName, first.LogCategoryFilter, first.TargetCulture.Name, first.OtherAttributes["init"] });
            // An unknown culture name falls back to the invariant culture.
            Assert.Equal(System.Globalization.CultureInfo.InvariantCulture, ((PublisherSettings)settings.Publishers[1]).TargetCulture);
        }

        [Fact]
        public void WalkbackFileIsWrittenWithTheStackOfTheException()
        {
            Walkback.ConfigureForUnitTests();
            string dir = Path.Combine(Path.GetTempPath(), @"INCA\walkback");
            // The next file is named from the count of existing files: with 3 files,
            // net000003.netwkb is expected.
            int before = Directory.GetFiles(dir, "*.netwkb").Length;
            Exception thrown;
            try { throw new InvalidOperationException("walkback test"); } catch (Exception e) { thrown = e; }

            // InterceptComCall turns the exception into an ApplicationException whose message
            // names the walkback file.
            var ex = Assert.Throws<ApplicationException>(() => Walkback.InterceptComCall(() => { throw thrown; }));

            string file = Path.Combine(dir, "net" + before.ToString("D6") + ".netwkb");
            Assert.Contains(file, ex.Message);
            string text = File.ReadAllText(file);
            Assert.Contains("System.InvalidOperationException: walkback test", text);
            Assert.Contains("NetWBID", text);
            Assert.Contains(nameof(WalkbackFileIsWrittenWithTheStackOfTheException), text);
        }

        [Fact]
        public void WalkbackFileDoesNotOverwriteTheNewestWhenAnOlderOneWasDeleted()
        {
            Walkback.ConfigureForUnitTests();
            string dir = Path.Combine(Path.GetTempPath(), @"INCA\walkback");
            Directory.CreateDirectory(dir);
            int before = Directory.GetFiles(dir, "*.netwkb").Length;
            // Example: with 3 files before, this creates net000004. Now 4 files exist, so a name
            // taken from the count alone would be net000004, the file that must keep its text.
            string newest = Path.Combine(dir, "net" + (before + 1).ToString("D6") + ".netwkb");
            string next = Path.Combine(dir, "net" + (before + 2).ToString("D6") + ".netwkb");
            File.WriteAllText(newest, "keep");   // the file numbered 'before' was deleted
            try
            {
                Assert.Throws<ApplicationException>(() => Walkback.InterceptComCall(() => { throw new InvalidOperationException("gap"); }));
                Assert.Equal("keep", File.ReadAllText(newest));
            }
            finally
            {
                File.Delete(newest);
                // Also deletes the file numbered before + 2, where the new walkback may have been
                // written.
                File.Delete(next);
            }
        }
    }
}
