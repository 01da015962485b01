/*
 * Tests the A2L import from end to end. Each case writes A2L text into a new temp folder and loads
 * it through a DataModelHandler for the XCT client. The text is usually the Xetk_V2_11.a2l sample
 * with one string replaced. The test then inspects the handler, the object model it builds, or the
 * checker run over that model. Load itself asserts that loading succeeded, so a case that expects
 * a failed load either catches around Load or builds its own handler. The migration case starts
 * from a stored XML model instead of A2L, and checks the XML text that the update returns.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using Dorsavel.ETKA2LHandler;
using Xunit;

namespace XCT.Tests.P011_ETKA2LHandler
{
    public class ETKA2LHandlerTests
    {
        /// <summary>
        /// CallerFilePath fills here with the path of this source file at compile time. Samples are
        /// therefore found in a Samples folder beside the source, not beside the built assembly,
        /// e.g. .../P011_ETKA2LHandler/Samples/Xetk_V2_11.a2l.
        /// </summary>
        static string Sample(string name, [CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(here), "Samples", name);
        }

        static DataModelHandler Load(string a2lText)
        {
            // A new GUID-named folder per call keeps each test's import.a2l and the handler's log
            // files apart from other tests and earlier runs.
            string dir = Path.Combine(Path.GetTempPath(), "P011_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "import.a2l");
            File.WriteAllText(file, a2lText);
            var handler = new DataModelHandler(A2LParserClient.XCT) { LogFilePath = dir };
            // The load must return true, or the test stops here before any model is built.
            Assert.True(handler.LoadA2LDataFromFile(file, 255u));
            return handler;
        }

        /// <summary>
        /// The sample is read from disk again on every access; each test derives its own text from
        /// it with Replace.
        /// </summary>
        static string SampleText { get { return File.ReadAllText(Sample("Xetk_V2_11.a2l")); } }

        [Fact]
        public void ImportA2L_BuildsTheModelAndPassesTheChecks()
        {
            DataModelHandler handler = Load(SampleText);
            // Builds the ETK_XETK_DATA object model from the loaded A2L. Every test here passes
            // 127u unchanged.
            ETK_XETK_DATA model = handler.CreateAndUpdateObjectModel(127u);

            Assert.Equal(AMLVersion.ETK_XETK_AML_VERSION_2_11_0, handler.AMLVersion);
            Assert.Equal("127.0.0.1", handler.IPAddress);
            Assert.Equal(1ul, model.ETK_XETK_DEVICES.XETKS[0].DEVICE_ID);
            Assert.Equal(13u, model.TP_BLOB.DISTAB_CFG.VERSION);
            RASTERSRASTER raster = Assert.Single(model.RASTERS);
            Assert.Equal("10ms", raster.RASTER_NAME);
            Assert.Equal(1L, raster.QP_BLOB.ETK_XETK_SPECIFICS[0].TIMER);
            Assert.Equal(-1L, raster.QP_BLOB.ETK_XETK_SPECIFICS[0].STIM_EVENT);
            // Segments are compared by name in order, so index 1 below is CalRam.
            Assert.Equal(new[] { "Code", "CalRam" }, Array.ConvertAll(model.MEMORY_SEGMENTS, s => s.NAME));
            Assert.Equal(0xD0000000ul, model.MEMORY_SEGMENTS[1].ADDRESS);
            Assert.Equal(xetkAccessType.ETK_XETK_EMULATION_MEMORY, model.MEMORY_SEGMENTS[1].IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE);
            // Assert.Single also proves that exactly one calibration handle was built.
            Assert.Equal(0xD0004000ul, Assert.Single(model.CALIBRATION_HANDLES).EMULATED_ADDRESS);
            Assert.True(handler.CalibrationMethodDefined);

            // The handler's measurement list and the model's bypass list are separate. The handler
            // holds two measurements while the bypass info holds one, whose OFFSET and SOURCE_ID
            // addresses lie 4 bytes apart (0x80002000 and 0x80002004).
            Assert.Equal(2, handler.Measurements.Count);
            A2LMeasurementInfo speed = handler.Measurements[0];
            Assert.Equal(0xD0001000ul, speed.EcuAddress);
            Assert.Equal(2, speed.Size);
            Assert.Equal(new uint[] { 1, 2 }, speed.AvailableRasters);
            var bypass = Assert.Single(model.BYPASS_METHODS.ETK_BYPASS.BYPASS_INFO.MEASUREMENTS);
            Assert.Equal(0xD0002000ul, bypass.ECU_ADDRESS);
            Assert.Equal(4ul, bypass.SIZE);
            Assert.Equal(0x80002000ul, bypass.OFFSET.ADDRESS);
            Assert.Equal(0x80002004ul, bypass.SOURCE_ID.ADDRESS);

            // The checker reports a problem either as a warning, collected here, or as an
            // A2LException, as the theory below expects. The unchanged sample must produce
            // neither.
            var checker = new DataModelCheckerXct(model);
            checker.RunChecks();
            Assert.Empty(checker.Warnings);
        }

        [Fact]
        public void ImportA2L_KeepsTheMeasurementConversionsAndGroups()
        {
            // String.Replace inserts the COMPU_METHOD and GROUP blocks before every RECORD_LAYOUT
            // opener of the sample. The group references the Speed measurement.
            DataModelHandler handler = Load(SampleText.Replace("    /begin RECORD_LAYOUT",
                "    /begin COMPU_METHOD CM_Speed \"Speed\" LINEAR \"%6.2\" \"km/h\"\n      COEFFS_LINEAR 2 0\n    /end COMPU_METHOD\n"
                + "    /begin GROUP Chassis \"Chassis signals\"\n      /begin REF_MEASUREMENT Speed\n      /end REF_MEASUREMENT\n    /end GROUP\n    /begin RECORD_LAYOUT"));

            // Only the root tag of the content model and the presence of the added names are
            // checked, not the full text.
            Assert.StartsWith("<MEASUREMENTS", handler.MeasurementContentModel);
            Assert.Contains("CM_Speed", handler.MeasurementConversionModel);
            Assert.Contains("Chassis", handler.MeasurementGroupModel);
        }

        /// <summary>
        /// Each case changes one string so that the model still loads but one check fails. The
        /// checker must then throw rather than warn, with exactly this message. For example,
        /// renaming CalRam to Code gives two segments named Code, and a timer period of 5 lies
        /// below the allowed 10.
        /// </summary>
        [Theory]
        [InlineData("MEMORY_SEGMENT CalRam \"Calibration data\"", "MEMORY_SEGMENT Code \"Calibration data\"",
            "Check Memory Segments: Name Already Exists (Code).")]
        [InlineData("DISTAB_CFG 13", "DISTAB_CFG 14", "Check Distab: Invalid Version (14).")]
        [InlineData("TIMER 1 1000", "TIMER 1 5", "Timer 1 has the period 5, outside the allowed range of 10 to 1000000.")]
        public void ModelChecks_RejectAFaultWithItsMessage(string from, string to, string message)
        {
            ETK_XETK_DATA model = Load(SampleText.Replace(from, to)).CreateAndUpdateObjectModel(127u);

            var e = Assert.Throws<A2LException>(() => new DataModelCheckerXct(model).RunChecks());
            Assert.Equal(message, e.Message);
        }

        /// <summary>
        /// Unlike the theory above, these faults stop the import itself. ThrowsAny accepts any
        /// exception type, and Contains needs only part of the message.
        /// </summary>
        [Theory]
        [InlineData("DATA RAM INTERN 0xD0000000", "DATA DISK INTERN 0xD0000000", "'MEMORY_TYPE' element is invalid")]
        [InlineData("ETK_XETK_AML_VERSION_2_11_0", "ETK_XETK_AML_VERSION_9_9_9",
            "AML version ETK_XETK_AML_VERSION_9_9_9 is not supported by ETK Tools.")]
        [InlineData("CHARACTERISTIC BypSource", "CHARACTERISTIC Other", "Data Model: Bypass Offset Definition Missing (BypOffset).")]
        public void Import_RefusesAnInvalidOrUnknownModel(string from, string to, string message)
        {
            var e = Assert.ThrowsAny<Exception>(() => Load(SampleText.Replace(from, to)));
            Assert.Contains(message, e.Message);
        }

        [Fact]
        public void ParseErrors_ReachTheErrorEvent()
        {
            string dir = Path.Combine(Path.GetTempPath(), "P011_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "broken.a2l");
            // Removing the closing /end PROJECT leaves the PROJECT block unterminated.
            File.WriteAllText(file, SampleText.Replace("/end PROJECT", ""));
            var handler = new DataModelHandler(A2LParserClient.XCT) { LogFilePath = dir };
            // Only the severity of the last error the event raises is kept; the load must return
            // false rather than throw.
            ParseErrorSeverity seen = 0;
            handler.OnParsingError += (path, line, column, severity, number, text) => seen = severity;

            Assert.False(handler.LoadA2LDataFromFile(file, 255u));
            Assert.Equal(ParseErrorSeverity.FatalError, seen);
        }

        [Fact]
        public void UpdateToNewestVersion_MigratesAnOldModel()
        {
            // Assigning A2LDataModelXML loads a stored model without any A2L file, and the handler
            // reports that model's version 1.1.0 at once.
            var handler = new DataModelHandler(A2LParserClient.XCT) { A2LDataModelXML = File.ReadAllText(Sample("Model_V1_1_0.xml")) };
            Assert.Equal(AMLVersion.ETK_XETK_AML_VERSION_1_1_0, handler.AMLVersion);

            var updated = new XmlDocument();
            // UpdateToNewestVersion returns the migrated model as XML text and also moves the
            // handler's AMLVersion to 2.11.0. XPath then checks the mailbox TYPE value and the
            // XETK_CONFIG_PAIRS and METKS nodes in the result.
            updated.LoadXml(handler.UpdateToNewestVersion());

            Assert.Equal(AMLVersion.ETK_XETK_AML_VERSION_2_11_0, handler.AMLVersion);
            Assert.Equal("ETK_XETK_AML_VERSION_2_11_0", updated.SelectSingleNode("ETK_XETK_DATA/ETK_XETK_DEVICES/AMLVersion").InnerText);
            Assert.Equal("3", updated.SelectSingleNode("ETK_XETK_DATA/TP_BLOB/MAILBOXES/MAILBOX/TYPE").InnerText);
            Assert.NotNull(updated.SelectSingleNode("ETK_XETK_DATA/ETK_XETK_DEVICES/ETKS/ETK/XETK_CONFIG_PAIRS"));
            Assert.NotNull(updated.SelectSingleNode("ETK_XETK_DATA/ETK_XETK_DEVICES/METKS"));

            ETK_XETK_DATA model;
            // Parsing the migrated XML back into the object model shows that the upgraded data
            // deserializes, with the record layout name and a start measurement event of -1 filled
            // in.
            DataModelHandler.ParseXmlString(updated.OuterXml, out model);
            Assert.Equal("RL_ULONG", model.BYPASS_METHODS.ETK_BYPASS.BYPASS_INFO.RECORD_LAYOUTS[0].NAME);
            Assert.Equal(-1L, model.RASTERS[0].QP_BLOB.ETK_XETK_SPECIFICS[0].START_MEASUREMENT_EVENT);
        }
    }
}
