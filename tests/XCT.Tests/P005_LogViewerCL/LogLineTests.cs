/*
 * Tests LogLine.ParseXML on single log entries. It checks the order of the columns, that brackets
 * are stripped from module names and that an entry keeps its own number. It also checks that a
 * performance-logger body is flattened to text, with the raw XML kept as its tooltip, and that
 * DataLine.ClearLines drops tooltips along with their lines.
 */
using System.Collections.Generic;
using Dorsavel.Chap.CodingFramework.LogViewerCL;
using Xunit;

namespace XCT.Tests.P005_LogViewerCL
{
    public class LogLineTests
    {
        [Fact]
        public void ParseXML_PutsTimeSecondAndMessageLast()
        {
            LogLine line = LogLine.ParseXML("<entry mod=\"[Core]\" cat=\"Error\" t=\"12:00:01\"><![CDATA[disk full]]></entry>");

            // n and fil are listed even though the entry has neither, and t comes second although
            // the entry writes it after cat.
            Assert.Equal(new[] { "n", "t", "fil", "mod", "cat", "cdata" }, line.Attributes);
            Assert.Equal("12:00:01", line["t"]);
            // The square brackets around the module name are stripped.
            Assert.Equal("Core", line["mod"]);
            Assert.Equal("disk full", line["cdata"]);
        }

        [Fact]
        public void ParseXML_KeepsTheEntrysOwnNumberInItsColumn()
        {
            LogLine line = LogLine.ParseXML("<entry n=\"5\" mod=\"Core\"><![CDATA[x]]></entry>");

            // Without a t attribute there is no t column, but n and fil are still there.
            Assert.Equal(new[] { "n", "fil", "mod", "cdata" }, line.Attributes);
            Assert.Equal("5", line["n"]);
        }

        [Fact]
        public void ClearedLinesTakeTheirTooltipsAlong()
        {
            var data = new DataLine(new List<object> { "Message" });
            data.AddLine(LogLine.ParseXML("<entry mod=\"Dorsavel.PerformanceLogger\"><![CDATA[<perf><ms>12</ms></perf>]]></entry>"));
            data.ClearLines();
            data.AddLine(LogLine.ParseXML("<entry mod=\"Core\"><![CDATA[plain]]></entry>"));

            // Index 0 now holds the plain entry, so a tooltip left over from the cleared
            // performance line would show up here.
            Assert.Equal("", data.GetTooltip(0));
        }

        [Fact]
        public void ParseXML_PerformanceLoggerBodyIsFlattened()
        {
            LogLine line = LogLine.ParseXML("<entry mod=\"Dorsavel.PerformanceLogger\"><![CDATA[<perf><step name=\"load\"><ms>12</ms></step></perf>]]></entry>");

            // Elements that only hold text become name="value" pairs, and elements with children
            // become bare names.
            Assert.Equal("perf step name=\"load\" ms=\"12\"", line["cdata"]);
            Assert.Contains("<ms>12</ms>", line.Tooltip);
        }
    }
}
