/*
 * Tests of the device-model layer. Each test builds its object from one of two sources: Open
 * parses the shipped XETK-S30.1.xml from the output directory, and Xml parses an inline XML
 * string. The test then asserts what the parser, the feature tables, the group handler, the data
 * freeze model or the monitoring conversion derive from it. The schema tests call SetSchema before
 * IsXmlValid, so the validation checks against that schema.
 */
using System;
using System.IO;
using System.Linq;
using DORSAVEL.XCT.BLC.Model;
using Xunit;

namespace XCT.Tests.P043_Model
{
    public class ModelDataTests
    {
        /// <summary>
        /// This resolves against the test's base directory, so the model, schema and group files
        /// must be copied under Devices/Models beside the test assembly.
        /// </summary>
        static string ModelDir { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices", "Models"); } }

        /// <summary>
        /// Each call opens a fresh ModelData, so a test never sees another test's parsed or
        /// classified state.
        /// </summary>
        static ModelData Open()
        {
            var model = new ModelData();
            model.Open(Path.Combine(ModelDir, "XETK-S30.1.xml"));
            return model;
        }

        [Fact]
        public void ShippedModel_IsValidAgainstTheSchema_AndOpens()
        {
            FunctionLibrary.XmlFunctions.SetSchema(Path.Combine(ModelDir, "DeviceModel.xsd"));
            Assert.True(FunctionLibrary.XmlFunctions.IsXmlValid(Path.Combine(ModelDir, "XETK-S30.1.xml")));

            ModelData model = Open();
            Assert.Equal("XETK-S30.1", model.ModelName);
            Assert.Equal("XETK", model.XETK.DeviceTypeName);
            Assert.Equal(5ul, model.XETK.BaseId);
            Assert.Equal(ByteOrder.BYTE_ORDER_MSB_LAST, model.ByteOrder);
            Assert.True(model.SupportsMicroController("TC399"));
            Assert.False(model.SupportsMicroController("TC277"));
            Assert.Equal("Extension", model.ConfigFeatureHandling.GetDeviceFeature().Key);
        }

        [Fact]
        public void InvalidModel_IsRefusedBySchema()
        {
            // The GUID in "N" form (32 hex digits) gives every run its own file name in the shared
            // temp folder.
            string file = Path.Combine(Path.GetTempPath(), "P043_" + Guid.NewGuid().ToString("N") + ".xml");
            // The XETK element carries only a Name, which is too little for the schema to accept.
            File.WriteAllText(file, "<DeviceModel><XETK><Name>X</Name></XETK></DeviceModel>");
            FunctionLibrary.XmlFunctions.SetSchema(Path.Combine(ModelDir, "DeviceModel.xsd"));
            Assert.False(FunctionLibrary.XmlFunctions.IsXmlValid(file));
        }

        [Fact]
        public void FeatureTables_EnablingDisablingAndDeduction()
        {
            IConfigFeatureHandling handling = Open().ConfigFeatureHandling;

            // Assert.Single both checks that there is exactly one enabling table and returns it
            // for the following asserts.
            IFeatureConditionTable enabling = Assert.Single(handling.EnablingTables);
            Assert.Equal("EcuInterface", enabling.KeyCondition);
            Assert.Equal("Nexus", enabling.ValueCondition);
            Assert.Equal(new[] { "TraceMode" }, enabling.RelatedFeatureKeys);
            IFeatureConditionTable disabling = Assert.Single(handling.DisablingTables);
            Assert.Equal(new[] { "TraceMode", "DaqTimestamp" }, disabling.RelatedFeatureKeys);

            // A deduced feature is no longer offered as a config feature of its own.
            IDeductionTable deduction = Assert.Single(handling.DeductionTables);
            Assert.Equal("PageSwitching", deduction.ConfigFeatureKey);
            Assert.Null(handling.GetConfigFeature("PageSwitching"));
            // Index 1 is the deduction table's second value entry, whose source values are just
            // the TC399 controller.
            Assert.Equal(new[] { "TC399" }, deduction.Values[1].SourceValues);

            IValidCombination[] combinations = Assert.Single(handling.PlausibilityTables).ValidCombinations;
            Assert.Equal("DAP", combinations[1].ValidStates.Single(s => s.Key == "EcuInterface").StateValue);
        }

        [Fact]
        public void VerificationRelevantKeys_SkipSoftwareScope_AndUseHardwareFeaturesOnlyWhenAsked()
        {
            IConfigFeatureHandling handling = Open().ConfigFeatureHandling;

            // With false, keys of software scope such as DaqTimestamp are left out. With true, the
            // hardware key HwEcuInterface stands in place of EcuInterface.
            string[] plain = handling.GetVerificationRelevantKeys(false);
            Assert.Contains("EcuInterface", plain);
            Assert.DoesNotContain("DaqTimestamp", plain);

            string[] hardware = handling.GetVerificationRelevantKeys(true);
            Assert.Contains("HwEcuInterface", hardware);
            Assert.DoesNotContain("EcuInterface", hardware);
            Assert.Contains("TraceMode", hardware);
        }

        [Fact]
        public void ModelGroups_MembersShareAGroup_UnlistedModelsGetTheirOwn()
        {
            var groups = new ModelGroupHandler();
            groups.Initialize(Path.Combine(ModelDir, "DeviceModelGroups.grp"));
            ModelData model = Open();
            // The shipped model is listed in the groups file, and that file puts it in group 1.
            groups.ClassifyModel(model);
            Assert.Equal(1u, model.GroupId);

            var other = new ModelData();
            other.Load(Xml("<DeviceModel><ModelName>ETK-X</ModelName><ETK><Name>ETK-X</Name></ETK></DeviceModel>"));
            // Both models share a name and are listed in no group, yet each classification hands
            // out a new id: first 3, then 4.
            groups.ClassifyModel(other);
            var another = new ModelData();
            another.Load(Xml("<DeviceModel><ModelName>ETK-X</ModelName><ETK><Name>ETK-X</Name></ETK></DeviceModel>"));
            groups.ClassifyModel(another);
            Assert.Equal(3u, other.GroupId);
            Assert.Equal(4u, another.GroupId);
        }

        [Fact]
        public void DataFreeze_CommentsAmongFeaturesAndValues_AreSkipped()
        {
            var dataFreeze = new DataFreezeModel();
            dataFreeze.Load(Xml("<DataFreeze><Features><!-- features --><Feature><Key>Version</Key><Type>Version</Type>"
                + "<Values><!-- values --><Value><Value>1</Value></Value></Values></Feature></Features></DataFreeze>"));
            IDataFreezeFeatureModel feature = Assert.Single(dataFreeze.Features);
            Assert.Equal("Version", feature.Key);
            Assert.Single(feature.Values);
        }

        [Fact]
        public void MonitoringValue_WithTheDefaultFormat_KeepsItsIntegerPart()
        {
            // The default format prints twelve decimals and keeps the integer part, so 12.5
            // becomes "12.500000000000".
            Assert.Equal("12.500000000000", new XetkMonitoringCompuMethod().GetPhysString(12.5));
        }

        /// <summary>The coefficients give raw = (b*phys + c) / f, as in the A2L file; the raw value is turned back.</summary>
        [Fact]
        public void MonitoringValue_IsTheRawValueConvertedBack_WithScaleAndOffset()
        {
            // The six coefficients give raw = (b*phys + c) / f, so phys = (f*raw - c) / b. With
            // b=2 and c=0, raw 100 gives 100/2 = 50. With c=10 it gives (100-10)/2 = 45.
            var compu = new XetkMonitoringCompuMethod { Coeffs = "0 2 0 0 0 1" };
            Assert.Equal(50.0, compu.Calculate(1, new byte[] { 100 }), 9);
            compu.Coeffs = "0 2 10 0 0 1";
            Assert.Equal(45.0, compu.Calculate(1, new byte[] { 100 }), 9);
            // The two bytes {60, 0} read as raw 60, low byte first. Then phys = (2*60 + 40)/1 =
            // 160.
            compu.Coeffs = "0 1 -40 0 0 2";
            Assert.Equal(160.0, compu.Calculate(2, new byte[] { 60, 0 }), 9);
        }

        /// <summary>
        /// Load takes an element rather than a path, so the document element of the parsed string
        /// is returned.
        /// </summary>
        static System.Xml.XmlElement Xml(string text)
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(text);
            return doc.DocumentElement;
        }
    }
}
