/*
 * Tests the ASAP2 parser on a small A2L text written to a temporary file. One test walks the
 * parsed block tree through keyed and positional elements, including IF_DATA content that becomes
 * generic elements. Another shows that writing and ToString refuse while IsLicensed(true) is
 * false. A theory alters the text and checks the line and severity passed to OnError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ValreRex.ASAP2.Parser;
using Xunit;

namespace XCT.Tests.P031_ASAP2Parser
{
    /// <summary>
    /// Not in the FrameworkApplication collection, so xUnit may run these tests alongside that
    /// collection.
    /// </summary>
    public class Asap2ParserTests
    {
        const string A2l =
            "ASAP2_VERSION 1 61\n" +
            "/begin PROJECT P \"project\"\n" +
            "  /begin MODULE M \"module\"\n" +
            "    /begin MEASUREMENT n \"engine speed\" SWORD CM 1 0.5 -100 8000.5\n" +
            "      ECU_ADDRESS 0x1000 /* address */\n" +
            "      /begin IF_DATA ETK_XETK\n" +
            "        DEFAULT_RASTERS 1 3\n" +
            "        /begin ETK_XETK_SIGNAL_CONFIG\n" +
            "          ECU_ADDRESS_EXTENSION -2\n" +
            "        /end ETK_XETK_SIGNAL_CONFIG\n" +
            "      /end IF_DATA\n" +
            "    /end MEASUREMENT\n" +
            "  /end MODULE\n" +
            "/end PROJECT\n";

        /// <summary>
        /// A GUID in the name gives every call its own file in the temp folder.
        /// </summary>
        static string Write(string text)
        {
            string file = Path.Combine(Path.GetTempPath(), "P031_" + Guid.NewGuid().ToString("N") + ".a2l");
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void ParseFile_GivesTheBlockTreeWithNamedAndGenericElements()
        {
            using (var parser = new Asap2Parser())
            {
                parser.UseScheme(Asap2Parser.SchemeVersion.V16xx, false);
                DataAccess data = parser.ParseFile(Write(A2l));

                // Each keyword element holds the parsed block at embedded index 0. The walk goes
                // root to PROJECT to MODULE to MEASUREMENT.
                Asap2Block module = data.RootBlock.GetElementByKey(data.PROJECT).GetEmbeddedBlock(0)
                    .GetElementByKey(data.MODULE).GetEmbeddedBlock(0);
                Asap2Block meas = module.GetElementByKey(data.MEASUREMENT).GetEmbeddedBlock(0);
                Assert.Equal("n", meas.GetElementByKey(data.Name).GetIdent(0).String);
                Assert.Equal("SWORD", meas.GetElementByKey(data.Datatype).GetIdent(0).String);
                // Elements are also reachable by position. In "n \"engine speed\" SWORD CM 1 0.5
                // -100 8000.5", index 7 is the eighth value, 8000.5.
                Assert.Equal(8000.5, meas.GetElement(7).GetReal(0));
                Assert.Equal(0x1000, meas.GetElementByKey(data.ECU_ADDRESS).GetEmbeddedBlock(0).GetElementByKey(data.Address).GetInteger(0));
                // An optional keyword missing from the text still has an element under its key,
                // one that is not existing and is NULL.
                Assert.False(meas.GetElementByKey(data.ECU_ADDRESS_EXTENSION).IsExisting);
                Assert.True(meas.GetElementByKey(data.ECU_ADDRESS_EXTENSION).IsNULL);

                // IF_DATA content is kept as generic elements; its first element carries the name
                // ETK_XETK as its type name.
                Asap2Element etk = meas.GetElementByKey(data.IF_DATA).GetEmbeddedBlock(0).GetElement(0);
                Assert.Equal("ETK_XETK", etk.Type.TypeName.String);
                Asap2Block attributes = etk.GetEmbeddedBlock(0);
                // DEFAULT_RASTERS becomes a generic element typed "Element1" that holds the two
                // integers 1 and 3.
                Asap2Element rasters = attributes.GetElement(0).GetEmbeddedBlock(0).GetElement(0);
                Assert.Equal("Element1", rasters.Type.TypeName.String);
                Assert.Equal(new long[] { 1, 3 }, new[] { rasters.GetInteger(0), rasters.GetInteger(1) });
                // The nested /begin block keeps its keyword as the type name, and its value -2
                // sits one embedded block deeper.
                Asap2Element ext = attributes.GetElement(1).GetEmbeddedBlock(0).GetElement(0);
                Assert.Equal("ECU_ADDRESS_EXTENSION", ext.Type.TypeName.String);
                Assert.Equal(-2, ext.GetEmbeddedBlock(0).GetElement(0).GetInteger(0));
                // Reading an integer value as a string throws rather than converting it.
                Assert.Throws<InvalidOperationException>(() => rasters.GetString(0));
            }
        }

        [Fact]
        public void Writer_RefusesWithoutLicence()
        {
            using (var parser = new Asap2Parser())
            {
                // Even with a key set, IsLicensed(true) reports false, and writing then fails.
                parser.SetKey("SOME-KEY");
                DataAccess data = parser.ParseFile(Write(A2l));
                string target = Path.Combine(Path.GetTempPath(), "P031_" + Guid.NewGuid().ToString("N") + ".a2l");

                Assert.False(parser.IsLicensed(true));
                var e = Assert.Throws<Asap2ParserException>(() => data.WriteFile(target));
                Assert.EndsWith("A2PARSER_E_WRITER_NOT_LICENSED", e.Message);
                // ToString goes through the same licence check as WriteFile and throws too.
                Assert.Throws<Asap2ParserException>(() => data.ToString());
            }
        }

        [Theory]
        [InlineData("/end MODULE\n/end PROJECT\n", "", 13u, MessageSeverity.FatalError)]
        [InlineData("/end MEASUREMENT", "/end CHARACTERISTIC", 12u, MessageSeverity.Error)]
        [InlineData("0.5 -100", "0.5 X", 4u, MessageSeverity.Error)]
        public void ParseErrors_AreReportedWithTheirLine(string from, string to, uint line, MessageSeverity severity)
        {
            string text = A2l.Replace(from, to);
            var seen = new List<Tuple<uint, MessageSeverity>>();
            using (var parser = new Asap2Parser())
            {
                // Records each report's line and severity. The handler returns false in every
                // case.
                parser.OnError += (path, l, c, s, n, t) => { seen.Add(Tuple.Create(l, s)); return false; };
                DataAccess data = parser.ParseFile(Write(text));

                Assert.Contains(Tuple.Create(line, severity), seen);
                // Only a fatal error leaves ParseFile with the default DataAccess; after a plain
                // error a result is still returned.
                Assert.Equal(severity == MessageSeverity.FatalError, data == default(DataAccess));
            }
        }
    }
}
