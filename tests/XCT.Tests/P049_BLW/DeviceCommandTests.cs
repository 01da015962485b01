using System;
using System.IO;
using System.Linq;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Xunit;

namespace XCT.Tests.P049_BLW
{
    [Collection("FrameworkApplication")]
    public class DeviceCommandTests
    {
        static string BenchA2l([System.Runtime.CompilerServices.CallerFilePath] string here = "") { return Path.Combine(Path.GetDirectoryName(here), "..", "P047_Project", "Samples", "Bench.a2l"); }

        static string Log { get { lock (TestLog.Entries) return string.Join("\n", TestLog.Entries.Where(e => !e.StartsWith("Debug"))); } }

        /// <summary>
        /// Stand-in devices with their own state folder; the XETK-S30.1 already holds the configuration of the given
        /// project file (as a configured device does). The search then runs over the selected loopback adapter.
        /// </summary>
        internal static IDevice SearchConfiguredDevice(IWorkspace ws, string projectFile)
        {
            string dir = P016_FrameworkCore.TestApplication.NewDir();
            string settings = Path.Combine(dir, "Asap1bAccess.StandIn.xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Asap1bAccess.StandIn.xml"), settings);
            Environment.SetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS", settings);
            string state = Path.Combine(dir, "Asap1bAccess.StandIn.state", "XETK-S30.1-A-0001001");
            Directory.CreateDirectory(state);
            var doc = new System.Xml.XmlDocument();
            doc.Load(projectFile);
            File.WriteAllText(Path.Combine(state, "configuration.xml"), doc.SelectSingleNode("XCT/ETK_XETK_DATA").OuterXml);
            return Search(ws);
        }

        /// <summary>Searches the stand-in devices over the selected loopback adapter; the XETK-S30.1 must be found with its model.</summary>
        static IDevice Search(IWorkspace ws)
        {
            BlwApp.SearchStandIns();
            // As the console and the main window's timer do: the workspace takes the found devices on Update.
            for (int i = 0; i < 50 && ws.Devices.Count == 0; i++)
            {
                ws.Update();
                System.Threading.Thread.Sleep(100);
            }
            IDevice device = ws.Devices.Cast<IDevice>().FirstOrDefault(d => d.ModelIdentifier == "XETK-S30.1");
            Assert.True(device != null, ws.Devices.Count + " " + string.Join(",", ws.Devices.Cast<IDevice>().Select(d => d.ModelIdentifier)) + Log);
            return device;
        }

        /// <summary>Runs each body in an application of its own (one start of the program each) and gives the stand-in
        /// settings back afterwards.</summary>
        internal static void Run(params Action<IWorkspace>[] bodies)
        {
            string shipped = Environment.GetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS");
            try { foreach (var body in bodies) BlwApp.Run(body); }
            finally { Environment.SetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS", shipped); }
        }

        [Fact]
        public void DownloadConfiguration_ToTheStandInDevice()
        {
            Run(ws =>
            {
                string file = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Device.xct");
                IProject project = BlwApp.NewProject(ws, file);
                Assert.Single(ws.Projects.Cast<IProject>());
                IDevice device = SearchConfiguredDevice(ws, file);

                IConfiguration config = project.Configurations[0];
                config.ConfigData.ConfigFeatures.GetConfigFeature("EcuInterface").Value = "DAP";
                BlwApp.Cmd<DORSAVEL.XCT.BLW.Project.IDownloadConfigurationCmd>("DownloadConfigurationToCmd", c => { c.Configuration = config; c.Device = device; });
                Assert.Same(device, config.Device);

                string stored = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Environment.GetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS")), "Asap1bAccess.StandIn.state", "XETK-S30.1-A-0001001", "configuration.xml"));
                // The device keeps the hardware features of the chosen states: DAP is ECU interface 2.
                var storedDoc = new System.Xml.XmlDocument();
                storedDoc.LoadXml(stored);
                Assert.Equal("2", storedDoc.SelectSingleNode("//XETK/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='HwEcuInterface']/VALUE").InnerText);
            });
        }

        /// <summary>
        /// A device keeps the model of the configuration downloaded to it: the device's hardware features name its model
        /// and microcontroller, so it stays ready to upload and the next start of the program finds it with its model and
        /// uploads the downloaded microcontroller.
        /// </summary>
        [Fact]
        public void DownloadedDevice_IsFoundWithItsModelAtTheNextSearch()
        {
            Run(ws =>
            {
                string file = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Device.xct");
                IConfiguration config = BlwApp.NewProject(ws, file).Configurations[0];
                IDevice device = SearchConfiguredDevice(ws, file);
                config.ConfigData.ConfigFeatures.GetConfigFeature("CpuType").Value = "TC399";
                config.ConfigData.ConfigFeatures.GetConfigFeature("EcuInterface").Value = "DAP";
                BlwApp.Cmd<DORSAVEL.XCT.BLW.Project.IDownloadConfigurationCmd>("DownloadConfigurationToCmd", c => { c.Configuration = config; c.Device = device; });
                Assert.Equal("XETK-S30.1", device.HardwareConfiguration.ModelIdentifier);
                Assert.True(device.IsReadyToUpload(config));
            }, ws =>
            {
                BlwApp.Cmd<ICommand>("RefreshModelsCmd");
                IDevice device = Search(ws);
                string uploaded = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Uploaded.xct");
                BlwApp.Cmd<ICommand>("UploadAsNewProjectCmd", c => { ((IFilePathAssignment)c).FilePath = uploaded; ((IDeviceAssignment)c).Device = device; });
                Assert.Equal("TC399", ws.Projects.Cast<IProject>().Single().Configurations.Single().ConfigData.ConfigFeatures.GetConfigFeature("CpuType").Value);
            });
        }

        [Fact]
        public void Upload_AsNewConfigurationAndAsNewProject()
        {
            Run(ws =>
            {
                string file = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Device.xct");
                IProject project = BlwApp.NewProject(ws, file);
                Assert.Single(ws.Projects.Cast<IProject>());
                IDevice device = SearchConfiguredDevice(ws, file);

                BlwApp.Cmd<ICommand>("UploadAsNewConfigCmd", c => { ((IDeviceAssignment)c).Device = device; ((IProjectAssignment)c).Project = project; });
                Assert.True(2 == project.Configurations.Count, Log);
                Assert.Same(device, project.Configurations[1].Device);

                string uploaded = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Uploaded.xct");
                BlwApp.Cmd<ICommand>("UploadAsNewProjectCmd", c => { ((IFilePathAssignment)c).FilePath = uploaded; ((IDeviceAssignment)c).Device = device; });
                IProject fromDevice = ws.Projects.Cast<IProject>().Single(p => p.Name == "Uploaded");
                Assert.Equal("MPC5777M", fromDevice.Configurations.Single().ConfigData.ConfigFeatures.GetConfigFeature("CpuType").Value);
                Assert.True(File.Exists(uploaded));
            });
        }

        /// <summary>
        /// A moveable calibration handle of an A2L that lies in the MPC5777M's default overlay layout and is emulated in
        /// the A2L's DATA RAM segment is valid, and a download and Upload As New Project keep it valid. The A2L's reference
        /// data lies in the CPU's data flash, where the handle lies, and passes the check the download runs.
        /// </summary>
        [Fact]
        public void CalibrationHandle_SurvivesDownloadAndUploadAsNewProject()
        {
            Run(ws =>
            {
                string a2l = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Bench.a2l");
                File.WriteAllText(a2l, File.ReadAllText(BenchA2l()).Replace("    /end MOD_PAR",
                    "      /begin MEMORY_SEGMENT RefData \"\" DATA FLASH INTERN 0x00800000 0x40000 -1 -1 -1 -1 -1\n      /end MEMORY_SEGMENT\n" +
                    "      /begin CALIBRATION_METHOD \"FixedSizeMoveableEmuRAM\" 1\n        /begin CALIBRATION_HANDLE 0 0x00800000 0x1000 0xD0011000\n        /end CALIBRATION_HANDLE\n      /end CALIBRATION_METHOD\n    /end MOD_PAR"));
                // The device holds a new project's configuration (its default handle is not emulated) before the download.
                string seed = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Seed.xct");
                BlwApp.NewProject(ws, seed);
                IDevice device = SearchConfiguredDevice(ws, seed);
                var import = BlwApp.Cmd<DORSAVEL.XCT.BLW.Project.IImportA2LFileCmd>("ImportA2lFileCmd", c => c.FilePath = a2l);
                IProject project = BlwApp.Cmd<DORSAVEL.XCT.BLW.Project.IOpenProjectCmd>("OpenProjectCmd", c => c.FilePath = import.ProjectFilePath).Project;
                Assert.Equal(CalibrationHandleStatus.Ok, Assert.Single(project.ProjectData.CalibrationHandles).Status);
                Assert.Equal(EInvalidtyType.None, project.Configurations[0].CheckConfigValidity(true));

                BlwApp.Cmd<DORSAVEL.XCT.BLW.Project.IDownloadConfigurationCmd>("DownloadConfigurationToCmd", c => { c.Configuration = project.Configurations[0]; c.Device = device; });
                Assert.True(device == project.Configurations[0].Device, Log);
                string uploaded = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Uploaded.xct");
                BlwApp.Cmd<ICommand>("UploadAsNewProjectCmd", c => { ((IFilePathAssignment)c).FilePath = uploaded; ((IDeviceAssignment)c).Device = device; });
                ICalibrationHandle handle = Assert.Single(ws.Projects.Cast<IProject>().Single(p => p.Name == "Uploaded").ProjectData.CalibrationHandles);
                Assert.Equal("0 800000 1000 D0011000", handle.Handle + " " + handle.OriginalAddress.ToString("X") + " " + handle.Size.ToString("X") + " " + handle.EmulatedAddress.ToString("X"));
                Assert.Equal(CalibrationHandleStatus.Ok, handle.Status);
                Assert.Equal(CalibrationHandleUsage.Fixed, handle.Usage);
            });
        }
    }
}
