/*
 * Tests the hardware access layer against devices described as XML elements, which
 * XctServicesHost.Run takes and provides for the body together with a folder of its own. The tests
 * fetch the hardware service and the network adapter manager from SAF. A search finds devices only
 * on selected adapters, so tests first select the loopback address through SelectLoopback, or
 * through WithDevice, which also narrows the setup to one connected device. Most tests then
 * perform one device operation (download, memory access, page switch, reset, IP settings, alias)
 * and read the result back through the matching query.
 */
using System.IO;
using System.Linq;
using System.Net;
using DORSAVEL.XCT.HAC.Project;
using Solrolin.Framework.Core;
using Xunit;

namespace XCT.Tests.P052_HAC
{
    /// <summary>
    /// Sharing the FrameworkApplication collection keeps xUnit from running these tests in parallel
    /// with the other framework tests.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class HardwareTests
    {
        /// <summary>
        /// The system serial is the serial's last seven characters, e.g. XETK-A-0000001 gives
        /// 0000001, the number that the search's log messages name. The extra text is pasted in as
        /// raw attribute text, so it must already be well formed.
        /// </summary>
        private static string Device(string serial, string ip, string search = "Etk", string extra = "")
        {
            return "<Device serialNumber=\"" + serial + "\" systemSerialNumber=\"" + serial.Substring(serial.Length - 7) + "\" etkType=\"0x5000\""
                + " ipAddress=\"" + ip + "\" subnetMask=\"255.0.0.0\" macAddress=\"mac-" + serial + "\" search=\"" + search + "\""
                + " baseId=\"5\" extensionId=\"1\" hardwareName=\"XETK-S30\" " + extra + "/>";
        }

        private static readonly string s_devices = Device("XETK-A-0000001", "127.0.0.2") + Device("XETK-B-0000002", "127.0.0.3", "Dhcp")
            + Device("XETK-C-0000003", "127.0.0.4") + Device("XETK-D-0000004", "10.20.30.40");

        /// <summary>Selects the loopback address of this machine for the search.</summary>
        private static INetworkAdapter SelectLoopback()
        {
            INetworkAdapterManager manager = SAF.New<INetworkAdapterManager>("XCT.HAC.NetworkAdapterManager");
            INetworkAdapter loopback = manager.NetworkAdapters.First(a => a.ipAddList.Contains("127.0.0.1"));
            loopback.selectedByUserList.Add((uint)loopback.ipAddList.IndexOf("127.0.0.1"));
            return loopback;
        }

        /// <summary>Runs the body with the device of the stand-in settings that the search found first.</summary>
        private static void WithDevice(System.Action<IHardwareDevice> body)
        {
            // Only device A is described, with the capability attribute that DebugInfo's last
            // assertion depends on.
            XctServicesHost.Run(Device("XETK-A-0000001", "127.0.0.2", extra: "capabilities=\"Distab17MemoryAllocation\""), "", () =>
            {
                SelectLoopback();
                IHardware hardware = SAF.New<IHardware>("XCT.HAC.Hardware");
                hardware.UpdateDeviceList();
                // Single fails unless the search found exactly one device.
                IHardwareDevice device = hardware.Devices.Single();
                // The connection must succeed before the body runs, so every body starts with a
                // Connected device.
                Assert.True(device.UpdateConnectionState());
                Assert.Equal(DeviceStatus.Connected, device.ConnectionStatus);
                body(device);
            });
        }

        [Fact]
        public void Search_FindsTheDevicesOfTheSelectedAdaptersOnly()
        {
            XctServicesHost.Run(s_devices, "", () =>
            {
                IHardware hardware = SAF.New<IHardware>("XCT.HAC.Hardware");
                hardware.UpdateDeviceList();
                // No adapter is selected yet, so the search finds nothing and logs the warning
                // checked next.
                Assert.Empty(hardware.Devices);
                Assert.Contains("Warn: No devices found. Check the network connection and the selected network adapters.", LogRecorder.Log);

                // the selection is stored in the user's settings and read again at the next start
                INetworkAdapterManager manager = SAF.New<INetworkAdapterManager>("XCT.HAC.NetworkAdapterManager");
                // The settings file is written to the run's own folder.
                string settings = Path.Combine(XctServicesHost.Dir, "NWAdapterSettings.xml");
                SelectLoopback();
                manager.Serialize(settings);
                // Clearing the selection before Deserialize means the next search can only rely on
                // the selection read back from the file.
                manager.NetworkAdapters.ForEach(a => a.selectedByUserList.Clear());
                manager.Deserialize(settings);
                hardware.UpdateDeviceList();

                // SAF returns the same hardware instance on each request, so this list is the one
                // any other caller sees.
                Assert.Same(hardware, SAF.New<IHardware>("XCT.HAC.Hardware"));
                Assert.Equal(new[] { "XETK-A-0000001", "XETK-B-0000002", "XETK-C-0000003" }, hardware.Devices.Select(d => d.HWSerialNumber));
                IHardwareDevice b = hardware.Devices.GetElement("XETK-B-0000002");
                Assert.Equal(DeviceStatus.Online, b.ConnectionStatus);
                // The address is kept as a uint that new IPAddress turns back into dotted text.
                Assert.Equal("127.0.0.3", new IPAddress(b.IPSettings.Address).ToString());
                Assert.Equal(EDeviceType.XETK, b.EtkDeviceType);
                Assert.Equal("XETK-S30", b.HardwareType);
                // The message names the seven-digit system serial, not the full serial.
                Assert.Contains("Info: Device 0000002 found.", LogRecorder.Log);
            });
        }

        [Fact]
        public void Conflicts_GroupDevicesWithTheSameFixedAddress()
        {
            XctServicesHost.Run(s_devices, "", () =>
            {
                SelectLoopback();
                IHardware hardware = SAF.New<IHardware>("XCT.HAC.Hardware");
                hardware.UpdateDeviceList();
                IHardwareDevice a = hardware.Devices.GetElement("XETK-A-0000001");
                IHardwareDevice b = hardware.Devices.GetElement("XETK-B-0000002");
                IHardwareDevice c = hardware.Devices.GetElement("XETK-C-0000003");

                // B takes A's address as a fixed one; C's fixed address stays its own
                b.IPSettings.Address = a.IPSettings.Address;
                b.IPSettings.Fixed = true;
                // The write must succeed before UpdateConflicts compares the devices' addresses.
                Assert.True(b.WriteIPSettings());
                hardware.UpdateConflicts();

                // A and B share the conflict index 1; C keeps 0, which means it is in no conflict
                // group.
                Assert.Equal(1u, a.ConflictIndex);
                Assert.Equal(1u, b.ConflictIndex);
                Assert.Equal(0u, c.ConflictIndex);
                Assert.Contains("Warn: IP address conflict between the devices 0000001, 0000002.", LogRecorder.Log);
                // The flag reads false after UpdateConflicts even though the warning was logged.
                Assert.False(hardware.ConflictLogFlag);
            });
        }

        [Fact]
        public void Configuration_IsKeptByTheDeviceAndUploadedAgain()
        {
            WithDevice(device =>
            {
                // Nothing has been downloaded yet, so Upload returns null.
                Assert.Null(device.Upload());
                var data = new ETK_XETK_DATA
                {
                    PROJECT_ID = "P1",
                    ETK_XETK_DEVICES = new ETK_XETK_DEVICES { AMLVersion = "ETK_XETK_AML_VERSION_2_11_0" },
                    TP_BLOB = new TP_BLOB(),
                    MEMORY_SEGMENTS = new[] { new MEMORY_SEGMENT { NAME = "CAL_controllermapped_1" } }
                };
                Assert.True(device.Download(data));
                Assert.Same(data, device.CurrentConfiguration);

                ETK_XETK_DATA uploaded = device.Upload();
                Assert.Equal("P1", uploaded.PROJECT_ID);
                // The segment downloaded as CAL_controllermapped_1 comes back named CAL.
                Assert.Equal("CAL", uploaded.MEMORY_SEGMENTS[0].NAME);
                // After an upload, the uploaded object replaces the downloaded one as the current
                // configuration.
                Assert.Same(uploaded, device.CurrentConfiguration);
            });
        }

        [Fact]
        public void FlashConfiguration_DownloadedFilesComeBackOnUpload()
        {
            WithDevice(device =>
            {
                string source = Path.Combine(XctServicesHost.Dir, "flash.cfg"), target = Path.Combine(XctServicesHost.Dir, "back", "flash.cfg");
                File.WriteAllText(source, "sectors");
                Directory.CreateDirectory(Path.GetDirectoryName(target));

                // Uploading before any download fails and returns false.
                Assert.False(device.UploadFlashConfigurationFiles(new[] { target }));
                Assert.True(device.DownloadFlashConfigurationFiles(new[] { source }));
                Assert.True(device.UploadFlashConfigurationFiles(new[] { target }));
                Assert.Equal("sectors", File.ReadAllText(target));
            });
        }

        [Fact]
        public void EcuReset_StatusFollowsTheResetMode()
        {
            WithDevice(device =>
            {
                Assert.Equal(EcuResetStatus.NO_RESET, device.GetECUResetStatus());
                Assert.True(device.WriteECUReset(EcuResetMode.Physical_Reset));
                // A physical reset reports the status whose value equals EcuResetModeUsage.Hard;
                // releasing from reset returns the status to NO_RESET.
                Assert.Equal((EcuResetStatus)EcuResetModeUsage.Hard, device.GetECUResetStatus());
                Assert.True(device.WriteECUReset(EcuResetMode.Release_from_Reset));
                Assert.Equal(EcuResetStatus.NO_RESET, device.GetECUResetStatus());
                // NO_RESET is a status, not a mode that can be written, and throws.
                Assert.Throws<System.NotImplementedException>(() => device.WriteECUReset(EcuResetMode.NO_RESET));
            });
        }

        [Fact]
        public void MemoryPage_SwitchIsReportedByTheQuery()
        {
            WithDevice(device =>
            {
                // A freshly connected device starts on the Reference page.
                Assert.Equal(EMemoryPage.Reference, device.GetCurrentPage());
                Assert.True(device.SwitchToPage(EMemoryPage.Working));
                Assert.Equal(EMemoryPage.Working, device.GetCurrentPage());
                Assert.True(device.SwitchToPage(EMemoryPage.PAGE0));
                Assert.Equal(EMemoryPage.PAGE0, device.GetCurrentPage());
            });
        }

        [Fact]
        public void RawMemory_WritesFillsAndReadsPerPageAndEndianess()
        {
            WithDevice(device =>
            {
                // The long written to the Working page at 0x80000000 reads back as the bytes 11 22
                // 33 44 and, with the same endianness, as the long 0x11223344.
                Assert.True(device.SetRawLong(EMemoryPage.Working, EEndianess.LittleEndian, 0x80000000, 0x11223344, 0xFF));
                Assert.Equal(new byte[] { 0x11, 0x22, 0x33, 0x44 }, device.GetRawBytes(EMemoryPage.Working, 0x80000000, 4, 0xFF));
                Assert.Equal(new uint[] { 0x11223344 }, device.GetRawLongs(EMemoryPage.Working, EEndianess.LittleEndian, 0x80000000, 1, 0xFF));
                // The write does not show on the Reference page, which reads 0xFF at the same
                // address.
                Assert.Equal(new byte[] { 0xFF, 0xFF }, device.GetRawBytes(EMemoryPage.Reference, 0x80000000, 2, 0xFF));

                // The size 4 counts words, so 0x100 to 0x107 are filled; only the first two words
                // are read back.
                device.FillMemoryWords(EMemoryPage.Working, EEndianess.BigEndian, 0x100, 4, 0xA55A);
                Assert.Equal(new ushort[] { 0xA55A, 0xA55A }, device.GetRawWords(EMemoryPage.Working, EEndianess.BigEndian, 0x100, 2, 0xFF));
                // A byte write at 0x101 changes that byte only; 0x100 and 0x102 keep their filled
                // bytes.
                Assert.True(device.SetRawByte(EMemoryPage.Working, 0x101, 0x00, 0xFF));
                Assert.Equal(new byte[] { 0x5A, 0x00, 0x5A }, device.GetRawBytes(EMemoryPage.Working, 0x100, 3, 0xFF));
            });
        }

        /// <summary>The fill size counts words or longs, not bytes: every item of the count gets the pattern.</summary>
        [Fact]
        public void FillMemoryWordsAndLongs_FillTheGivenCountOfItems()
        {
            WithDevice(device =>
            {
                // Three words from 0x200 cover six bytes; if the size counted bytes, the third
                // word read back would not hold the pattern.
                device.FillMemoryWords(EMemoryPage.Working, EEndianess.BigEndian, 0x200, 3, 0xA55A);
                Assert.Equal(new ushort[] { 0xA55A, 0xA55A, 0xA55A }, device.GetRawWords(EMemoryPage.Working, EEndianess.BigEndian, 0x200, 3, 0xFF));
                // Two longs from 0x300 cover eight bytes, both checked.
                device.FillMemoryLongs(EMemoryPage.Working, EEndianess.BigEndian, 0x300, 2, 0x11223344);
                Assert.Equal(new uint[] { 0x11223344, 0x11223344 }, device.GetRawLongs(EMemoryPage.Working, EEndianess.BigEndian, 0x300, 2, 0xFF));
            });
        }

        [Fact]
        public void IPSettings_WrittenAreReadBackAndTheDefaultStays()
        {
            WithDevice(device =>
            {
                // Reading first fills IPSettings with the device's values; the device starts with
                // a fixed address.
                Assert.True(device.ReadIPSettings());
                Assert.True(device.IPSettings.Fixed);
                // IPAddress.Address gives the bytes in the order that new IPAddress(uint) reads
                // back, so the cast round-trips.
                device.IPSettings.Address = (uint)IPAddress.Parse("127.0.0.9").Address;
                device.IPSettings.SubnetMask = (uint)IPAddress.Parse("255.255.0.0").Address;
                Assert.True(device.WriteIPSettings());

                // Zeroing the address before reading again shows that the value comes from the
                // device and not from the object.
                device.IPSettings.Address = 0;
                Assert.True(device.ReadIPSettings());
                Assert.Equal("127.0.0.9", new IPAddress(device.IPSettings.Address).ToString());
                Assert.Equal("255.255.0.0", new IPAddress(device.IPSettings.SubnetMask).ToString());
                Assert.True(device.ReadDefaultIPSettings());
                Assert.Equal("127.0.0.2", new IPAddress(device.DefaultIPSettings.Address).ToString());
            });
        }

        [Fact]
        public void Alias_IsWrittenToTheDeviceAndFoundByTheNextSearch()
        {
            WithDevice(device =>
            {
                device.Alias = "Bench 3";
                Assert.True(device.WriteAlias());

                IHardware hardware = SAF.New<IHardware>("XCT.HAC.Hardware");
                // Removing the device makes the next search create it again, so the alias has to
                // come from the device itself.
                hardware.Devices.Remove(device);
                hardware.UpdateDeviceList();
                Assert.Equal("Bench 3", hardware.Devices.Single().Alias);
            });
        }

        [Fact]
        public void HardwareStateInfosAndEvents_ReportTheDeviceChanges()
        {
            WithDevice(device =>
            {
                // Each of the three actions changes a hardware state and adds a logging event.
                Assert.True(device.SwitchToPage(EMemoryPage.Working));
                Assert.True(device.WriteECUReset(EcuResetMode.Logical_Reset));
                Assert.True(device.CalibrationWakeup(true, 0x1000, 0xCAFE, 5));

                Assert.True(device.UpdateHardwareState());
                // HardwareStatus is read one position past each state's enum value.
                Assert.Equal("1", device.HardwareStatus[(int)Asap1bWrapper.HWStates.HWState_EcuPage + 1]);
                Assert.Equal("2", device.HardwareStatus[(int)Asap1bWrapper.HWStates.HWState_EcuReset + 1]);
                Assert.StartsWith("Wakeup pin=1", device.HardwareStatus[(int)Asap1bWrapper.HWStates.HWState_EcuHandshakeStatus + 1]);

                Assert.True(device.UpdateHardwareInfos());
                Assert.Equal(((uint)IPAddress.Parse("127.0.0.2").Address).ToString(), device.HardwareInfos[2]);

                device.UpdateHardwareEvents();
                // The logging events come in the order of the actions above.
                Assert.Equal(new[] { 1 }, device.ActiveHardwareEvents);
                Assert.Equal(new[] { "Switched to page 1", "ECU reset mode 2", "Calibration wakeup started" },
                             device.ActiveHardwareLoggingEvents.Select(e => e.Message));
                // After one read the list is empty, so reading the logging events consumes them.
                Assert.Empty(device.ActiveHardwareLoggingEvents);
            });
        }

        [Fact]
        public void DebugInfo_PointsAtTheDeviceLog()
        {
            WithDevice(device =>
            {
                Assert.True(device.SwitchToPage(EMemoryPage.Working));
                // The call gives the address and size of a region on the Debugging page; its
                // bytes, decoded as UTF-8, end with the latest log line.
                device.GetDebugInfo(1, 0, out uint address, out uint size);
                string log = System.Text.Encoding.UTF8.GetString(device.GetRawBytes(EMemoryPage.Debugging, address, size, 0xFF));
                Assert.EndsWith("Switched to page 1\n", log);
                // True because WithDevice describes the device with this capability.
                Assert.True(device.SupportsDistab17MemoryAllocation);
            });
        }

        [Fact]
        public void XetkMonitoring_IsReadWithTheHardwareState()
        {
            WithDevice(device =>
            {
                // The big-endian long 0x01020304 written at 0x2000 is the region that monitoring
                // slot 0 reads, four bytes long on the Working page.
                Assert.True(device.SetRawLong(EMemoryPage.Working, EEndianess.BigEndian, 0x2000, 0x01020304, 0xFF));
                device.InitUploadXetkMonitoring(0, (uint)EMemoryPage.Working, 0x2000, 4);
                Assert.True(device.UpdateHardwareState());
                // Monitoring is read along with the hardware state, and the bytes come back as 4,
                // 3, 2, 1.
                Assert.Equal(new byte[] { 4, 3, 2, 1 }, device.XetkMonitoringStatus);
            });
        }

        [Fact]
        public void XcpDeviceConfiguration_IsWrittenByTheDriver()
        {
            // No devices are described; the test uses only the driver request.
            XctServicesHost.Run("", "", () =>
            {
                IHardware hardware = SAF.New<IHardware>("XCT.HAC.Hardware");
                string outpath = Path.Combine(XctServicesHost.Dir, "xcp.xml");
                var data = new ETK_XETK_DATA { PROJECT_ID = "P2", ETK_XETK_DEVICES = new ETK_XETK_DEVICES() };

                // The driver writes a file at outpath that holds both the project data and the
                // given XCP fragment.
                Assert.True(hardware.RequestXcpDeviceConfigurationFromDriver(data, "<XCP_PORT>5555</XCP_PORT>", outpath));
                string xml = File.ReadAllText(outpath);
                Assert.Contains("<PROJECT_ID>P2</PROJECT_ID>", xml);
                Assert.Contains("<XCP_PORT>5555</XCP_PORT>", xml);
            });
        }
    }
}
