/*
 * Loads ECU device initializers from the device assembly the way a host does and checks what they
 * produce. Load copies the plug-in's shared files into the shared path. It writes a temp copy of
 * the sample A2L, optionally replacing its XETK block or one text fragment. It then picks the
 * exported type whose OHIMetaObjectId attribute matches the id, and calls InitializeNewHWItem,
 * CheckProjectUsability and InitializeFromProject in that order. The tests read settings back with
 * Get, through EditConfig XPaths, and parse XML outputs with Xml. The collection disables parallel
 * runs because the import keeps process-wide state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Dorsavel.Base.Shared;
using Dorsavel.HWConfiguration.Framework;
using Xunit;

namespace XCT.Tests.P012_ETKDevice
{
    /// <summary>The A2L import keeps process-wide state (timings, caches): these tests run alone.</summary>
    [CollectionDefinition("P012 A2L import", DisableParallelization = true)]
    public class A2LImportCollection
    {
    }

    /// <summary>
    /// The ETK device initializers as an OHI host uses them: created by meta-object id, given the example project A2L.
    /// </summary>
    [Collection("P012 A2L import")]
    public class ETKDeviceTests
    {
        /// <summary>
        /// Meta-object id of the initializer most tests use. Load compares ids as Guid values, so
        /// letter case does not matter.
        /// </summary>
        private const string Xetk = "{D71DA9C2-3BB2-4a35-B22E-9B6FEF548CAF}";
        /// <summary>
        /// XPaths into the EditConfig document. The bracketed predicates pick one timer or one
        /// display parameter by its id or key.
        /// </summary>
        private const string TimerPeriod = "//ETK_XETK_DATA/TP_BLOB/TIMER_CFG/TIMER[TIMER_ID='1']/TIMER_PERIOD";
        private const string AutoStart = "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='AUTOSTART_BEHAVIOUR']/VALUE";
        private const string DaqPolicy = "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='DaqOverloadPolicy']/VALUE";

        /// <summary>
        /// CallerFilePath is filled in at compile time with this source file's path, so the sample
        /// A2L is located relative to the source tree, not the build output.
        /// </summary>
        private static string Project([CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "072_OHIHostExample", "Samples", "XetkProject.a2l"));
        }

        /// <summary>Installs the plug-in's shared files, writes the project A2L with the given device block and loads it.</summary>
        private static ECUDeviceBase Load(string metaObjectId, string deviceBlock = null, string from = "", string to = "")
        {
            string shared = DorsavelGeneralAccess.GetDORSAVELSharedFilePath();
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DORSAVELShared");
            // Copies the whole tree and keeps relative paths: the +1 drops the separator after
            // source. Overwrite is true, so repeated loads refresh the files.
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(shared, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }

            // Each load gets its own temp folder for the A2L, temporary files and logs, so tests
            // never read each other's outputs.
            string dir = Path.Combine(Path.GetTempPath(), "P012_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string a2l = Path.Combine(dir, "project.a2l");
            string text = File.ReadAllText(Project());
            if (deviceBlock != null)
            {
                // Replaces everything from the first "/begin XETK 1" through the end of the first
                // "/end XETK" with the given block. The sample must contain both markers.
                int start = text.IndexOf("/begin XETK 1");
                int end = text.IndexOf("/end XETK") + "/end XETK".Length;
                text = text.Substring(0, start) + deviceBlock + text.Substring(end);
            }
            // An empty from means no replacement. string.Replace changes every occurrence, not
            // only the first.
            File.WriteAllText(a2l, from.Length == 0 ? text : text.Replace(from, to));

            // SingleOrDefault gives null if no exported type carries the id and throws if two do.
            Type type = Assembly.Load("Dorsavel.ETKDevice").GetExportedTypes().SingleOrDefault(t =>
                t.GetCustomAttributes(typeof(OHIMetaObjectIdAttribute), false).Cast<OHIMetaObjectIdAttribute>()
                 .Any(a => new Guid(a.Id) == new Guid(metaObjectId)));
            Assert.True(type != null, "No initializer " + metaObjectId + " in Dorsavel.ETKDevice (built without the A2L handler enum members it names?)");
            ECUDeviceBase item = (ECUDeviceBase)Activator.CreateInstance(type);
            // Set before initialization, so the item's temporary files and logs go into the
            // per-load folder.
            item.ConfigManager.SilentMode = true;
            item.TemporaryFilePath = dir;
            item.LogFilePath = dir;
            item.InitializeNewHWItem();
            // The usability text must mention BusResourceRequest before the project is loaded. For
            // unusable projects this step throws ErrorResultException, which the refusal test
            // relies on.
            Assert.Contains("BusResourceRequest", item.CheckProjectUsability(a2l));
            Assert.True(item.InitializeFromProject(a2l, null));
            return item;
        }

        private static string Get(ECUDeviceBase item, string xPath)
        {
            string value;
            // GetValue reports failure through its return value. The XPath is the assert message,
            // so a missing node names itself.
            Assert.True(item.EditConfig.GetValue(xPath, out value), xPath);
            return value;
        }

        /// <summary>
        /// Each row holds a meta-object id, a replacement device block (null keeps the sample's
        /// XETK block) and the bus the resource request must contain. Only the first row expects
        /// ETK::Bus.
        /// </summary>
        [Theory]
        [InlineData("{DAAB21AD-E124-413d-8FC3-064FCCEB4AB0}", "/begin ETK 1\n CONFIG EtkId 12\n CONFIG EtkSubId 5\n CONFIG HardwAdvId 1\n /end ETK", "ETK::Bus")]
        [InlineData(Xetk, null, "ETH::Bus")]
        [InlineData("{a721a82a-fe00-41c9-81a5-48944220028c}", "/begin FETK 1 /end FETK", "ETH::Bus")]
        [InlineData("{D435E110-C187-4E53-9BD0-ACE33F96BDCF}", "/begin METK 1 /end METK", "ETH::Bus")]
        [InlineData("{D61DD034-E5F0-4A9A-9DC2-FCDEDFCE168B}", "/begin XETKM 1 /end XETKM", "ETH::Bus")]
        [InlineData("{96633962-fe03-0195-b856-320c0f4a4307}", "/begin FETKM 1 /end FETKM", "ETH::Bus")]
        [InlineData("{99c5ed28-a040-436a-b520-b4c3d2c3c9f2}", null, "ETH::Bus")]
        [InlineData("{d14f6faf-a020-4fec-95ce-9ad1511eacc9}", null, "ETH::Bus")]
        [InlineData("{1F3AED1A-74A8-4C00-B36E-DD1FE7B8412E}", null, "ETH::Bus")]
        [InlineData("{239efd70-fe01-4412-9302-20f2e2d71d31}", null, "ETH::Bus")]
        public void Initializer_InitializesFromProjectAndAsksForItsBus(string metaObjectId, string deviceBlock, string bus)
        {
            ECUDeviceBase item = Load(metaObjectId, deviceBlock);

            Assert.True(item.HasValidDataModel);
            Assert.Contains(bus, item.GetResourceRequest());
            Assert.Equal("127.0.0.1", Get(item, "//ETK_XETK_DATA/XCP_SETTINGS/IP_ADDRESS"));
        }

        [Fact]
        public void Initializer_RefusesAProjectItCannotUse()
        {
            // The same id as the first Theory row, but without its ETK block, so the sample's XETK
            // block is refused.
            Assert.Throws<ErrorResultException>(() => Load("{DAAB21AD-E124-413d-8FC3-064FCCEB4AB0}"));
            // Changing DISTAB_CFG from 13 to 14 makes the project inconsistent. The error result
            // says so, and the message names Distab.
            ErrorResultException e = Assert.Throws<ErrorResultException>(() => Load(Xetk, null, "DISTAB_CFG 13", "DISTAB_CFG 14"));
            Assert.Equal(ErrorResult.DataModelInconsistency, e.Result);
            Assert.Contains("Distab", e.Message);
            // Load succeeds here. The exception comes from checking a path that does not exist.
            Assert.Throws<ErrorResultException>(() => Load(Xetk).CheckProjectUsability("missing.a2l"));
        }

        [Fact]
        public void Xetk_OutputsComeFromTheLoadedProject()
        {
            ECUDeviceBase item = Load(Xetk);
            // dynamic binds GetQPBlob and GetAddressMappings at run time on the concrete
            // initializer type.
            dynamic etk = item;
            string dataId = Get(item, "//ETK_XETK_DATA/UNIQUE_DATA_ID");

            Assert.Contains(dataId, item.GetTPBlob());
            // The QP blob for raster 2 wraps the project's data id and the raster number, passed
            // as a uint (2u).
            Assert.Equal("<QP_BLOB><DATA_ID>" + dataId + "</DATA_ID><RASTER_ID>2</RASTER_ID></QP_BLOB>", (string)etk.GetQPBlob(2u));

            XmlDocument ecu = Xml(item.GetECUInfo());
            // 2684354560 is the second number of the sample's ADDRESS_MAPPING line.
            Assert.Equal("2684354560", ecu.SelectSingleNode("ECUConfig/AddressMappings/DeviceStartAddress").InnerText);
            Assert.Equal("ProgramTypeCode", ecu.SelectSingleNode("ECUConfig/AddressMappings/ProgramType").InnerText);
            Assert.Equal("CODE", Xml((string)etk.GetAddressMappings()).SelectSingleNode("AddressMappings/AddressMapping/ProgramType").InnerText);

            XmlDocument groups = Xml(item.GetSignalGroupInfo());
            // Assert.Equal compares the sequences element by element, so the group order matters
            // as well.
            Assert.Equal(new[] { "10ms", "100ms" }, groups.SelectNodes("//signalGroup/sigGrpName").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal("100000", groups.SelectSingleNode("//signalGroup[sigGrpId='2']/sigGrpRate").InnerText);

            // The ini entries are XML fragments without a root, so they are wrapped in <ini>
            // before parsing. ToDictionary throws if a key occurs twice.
            Dictionary<string, string> ini = Xml("<ini>" + item.GetIniFileEntries() + "</ini>").SelectNodes("ini/entry").Cast<XmlNode>()
                .ToDictionary(n => n["key"].InnerText.Trim(), n => n["value"].InnerText.Trim());
            Assert.Equal("10000", ini["Timer_1"]);
            Assert.Equal("Stop", ini["DaqOverloadPolicy"]);
            Assert.Equal("disabled", ini["MultipleXcpMaster"]);

            // The device most recently added to the last channel is expected to be this item's
            // driver, named by its data id, with a TP blob that holds the 100ms raster.
            var driver = Dorsavel.TargetServer.MarshalCom.TSIChannelClass.LastChannel.Devices.Last();
            Assert.Equal(dataId, driver.Name);
            Assert.Contains("<RASTER_NAME>100ms</RASTER_NAME>", System.Text.Encoding.ASCII.GetString(driver.TPBlob));
        }

        [Fact]
        public void Xetk_EmulatedCodeSegmentGetsAChecksumRequest()
        {
            // Adds a READ_WRITE access block right after the address mapping. With it, the
            // 65536-byte segment starting at 2147483648 must appear as a checksum request.
            ECUDeviceBase item = Load(Xetk, null, "ADDRESS_MAPPING 2147483648 2684354560 65536",
                "ADDRESS_MAPPING 2147483648 2684354560 65536\n /begin ETK_XETK_ACCESS READ_WRITE DEVICES 1 /end ETK_XETK_ACCESS");

            XmlNode checksum = Xml(item.GetECUInfo()).SelectSingleNode("//ResourceDataRequest/ChecksumRequest/Checksum[StartAddress='2147483648']");
            Assert.NotNull(checksum);
            Assert.Equal("65536", checksum["Length"].InnerText);
        }

        [Fact]
        public void Xetk_SignalInfoFileHoldsEveryAddressedSignalWithItsKpBlobExtension()
        {
            ECUDeviceBase item = Load(Xetk);
            string file = Path.Combine(item.TemporaryFilePath, "signals.bin");

            Assert.True(item.WriteSignalInfoFile(file));
            byte[] data = File.ReadAllBytes(file);
            // Reads the signal count at byte offset 8 as an Int32 in the machine's byte order, and
            // expects 3.
            Assert.Equal(3, BitConverter.ToInt32(data, 8));
            byte[] magic = { 0x24, 0xA7, 0x9E, 0xE6 };
            // Counts every position where the four-byte marker starts. Two of the three signals
            // are expected to carry it.
            int found = Enumerable.Range(0, data.Length - 3).Count(i => data.Skip(i).Take(4).SequenceEqual(magic));
            Assert.Equal(2, found);
        }

        [Fact]
        public void Xetk_SignalInfoFileIsWrittenAfterAValueChange()
        {
            ECUDeviceBase item = Load(Xetk);

            // Writing must succeed right after SetValue, without an ApplyConfiguration in between.
            Assert.True(item.EditConfig.SetValue(TimerPeriod, "20000"));
            Assert.True(item.WriteSignalInfoFile(Path.Combine(item.TemporaryFilePath, "signals.bin")));
        }

        [Fact]
        public void TimerPeriod_MovesItsRastersAndIsRangeChecked()
        {
            ECUDeviceBase item = Load(Xetk);

            Assert.True(item.EditConfig.SetValue(TimerPeriod, "20000"));
            // Once the configuration is applied, the 10ms raster's minimum time and minimal period
            // follow the new period, while 100ms keeps 100000.
            Assert.True(item.EditConfig.ApplyConfiguration());
            Assert.Equal("20000", Get(item, "//RASTER[RASTER_NAME='10ms']/QP_BLOB/RASTER_MIN_TIME"));
            Assert.Equal("20000", Get(item, "//RASTER[RASTER_NAME='10ms']/MINIMAL_PERIOD_NO"));
            Assert.Equal("100000", Get(item, "//RASTER[RASTER_NAME='100ms']/MINIMAL_PERIOD_NO"));

            // An out-of-range value is refused: SetValue returns false, the error mentions 10, and
            // the stored value stays 20000.
            Assert.False(item.EditConfig.SetValue(TimerPeriod, "5"));
            Assert.Contains("10", item.EditConfig.LastErrorMessage);
            Assert.Equal("20000", Get(item, TimerPeriod));
        }

        [Fact]
        public void AppData_ImplausibleCombinationGetsTheNearestValidOneSuggested()
        {
            ECUDeviceBase item = Load(Xetk);
            string daqSuggestion = DaqPolicy.Replace("/VALUE", "/SUGGESTED_CHANGE");

            // ALWAYS_WP leaves DaqOverloadPolicy at Stop, records Drop as the suggested change and
            // marks the app info invalid (0) in the ini entries.
            Assert.True(item.EditConfig.SetValue(AutoStart, "ALWAYS_WP"));
            Assert.Equal("Stop", Get(item, DaqPolicy));
            Assert.Equal("Drop", Get(item, daqSuggestion));
            Assert.Contains("<key>AppInfoValid</key>  <value>0</value>", item.GetIniFileEntries());

            // Taking the suggestion clears it to an empty string. After ApplyConfiguration,
            // AppInfoValid becomes 1.
            Assert.True(item.EditConfig.SetValue(DaqPolicy, "Drop"));
            Assert.Equal("", Get(item, daqSuggestion));
            Assert.True(item.EditConfig.ApplyConfiguration());
            Assert.Contains("<key>AppInfoValid</key>  <value>1</value>", item.GetIniFileEntries());

            // PerformanceLimit 500 is refused, with an error mentioning 100.
            Assert.False(item.EditConfig.SetValue("//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='PerformanceLimit']/VALUE", "500"));
            Assert.Contains("100", item.EditConfig.LastErrorMessage);
        }

        private static XmlDocument Xml(string text)
        {
            XmlDocument doc = new XmlDocument();
            // LoadXml throws XmlException on malformed text, so a broken output fails the test
            // while being parsed.
            doc.LoadXml(text);
            return doc;
        }
    }
}
