/*
 * Tests the BLW commands around A2L files: importing an ECU A2L and an XCP A2L, writing an XCP
 * device configuration, converting to a fixed project, exporting and merging A2L entries, and
 * generating a project config file and applying it. Most tests run inside BlwApp.Run, and many
 * start by feeding the sample XetkS30.a2l to Import, which runs the import and open commands in
 * that order and hands back the opened project. EtkExportSettings builds the ETK/XETK export
 * settings once for the export and merge tests here and for the round-trip tests of another class
 * in the document, which add their own flags on top.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using Solrolin.Framework.Core.Commands;
using Xunit;
using Xct = XCT.Tests.P053_UIPProject.Xct;

namespace XCT.Tests.P049_BLW
{
    /// <summary>
    /// Test classes in the same xUnit collection never run in parallel with each other, so these
    /// tests do not overlap with others that also use the framework application.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class A2lCommandTests
    {
        /// <summary>
        /// CallerFilePath fills here with this source file's path when the caller leaves it out, so
        /// samples resolve to the Samples folder beside the source rather than the build output;
        /// callers pass only the name.
        /// </summary>
        static string Sample(string name, [CallerFilePath] string here = "") { return Path.Combine(Path.GetDirectoryName(here), "Samples", name); }

        /// <summary>
        /// Joined under the log's own lock, because entries may be added while the text is built;
        /// used as an assertion message so a failure shows what the application logged.
        /// </summary>
        static string Log { get { lock (TestLog.Entries) return string.Join("\n", TestLog.Entries); } }

        /// <summary>Imports the A2L into a project file and opens it, as the main window does.</summary>
        static IProject Import(string a2l)
        {
            BlwApp.Cmd<ICommand>("RefreshModelsCmd");
            var import = BlwApp.Cmd<IImportA2LFileCmd>("ImportA2lFileCmd", c => c.FilePath = a2l);
            // Assert.Single fails the test when the A2L yields no descriptor or more than one, and
            // otherwise returns the single descriptor.
            ConfigurationDescriptor descriptor = Assert.Single(import.Descriptors);
            Assert.Equal("XETK-S30.1", descriptor.ModelName);
            // The import only writes a project file; opening ProjectFilePath through the open
            // command is what yields the IProject the tests use.
            return BlwApp.Cmd<IOpenProjectCmd>("OpenProjectCmd", c => c.FilePath = import.ProjectFilePath).Project;
        }

        [Fact]
        public void ImportA2l_CreatesAProjectOfTheNamedModel()
        {
            BlwApp.Run(ws =>
            {
                IProject project = Import(Sample("XetkS30.a2l"));
                Assert.NotNull(project);
                IConfiguration config = project.Configurations.Single();
                Assert.Equal("XETK-S30.1", config.ModelIdentifier);
                // The CPU type comes from the A2L as a config feature value, not from the model
                // name.
                Assert.Equal("MPC5777M", config.ConfigData.ConfigFeatures.GetConfigFeature("CpuType").Value);
            });
        }

        [Fact]
        public void ImportXcpA2l_IntoTheProject()
        {
            BlwApp.Run(ws =>
            {
                IProject project = Import(Sample("XetkS30.a2l"));
                // SetContext takes the target project and the XCP A2L together; the check that
                // follows looks the new segment up by name and prints the log if it is missing.
                BlwApp.Cmd<IImportXcpA2lFileCmd>("ImportXcpA2lFileCmd", c => c.SetContext(project, Sample("XcpEcu.a2l")));
                Assert.True(project.ProjectData.ProjectMemorySegments.FindSegmentByName("XcpRam") != null, Log);
            });
        }

        [Fact]
        public void XcpDeviceConfiguration_WrittenForTheConfiguration()
        {
            BlwApp.Run(ws =>
            {
                IProject project = Import(Sample("XetkS30.a2l"));
                string file = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "XcpDevice.xml");
                // The command is filled through its assignment interfaces; a command that lacks
                // either one makes the cast throw an InvalidCastException.
                BlwApp.Cmd<ICommand>("CreateXcpDeviceConfigurationCmd", c => { ((IConfigAssignment)c).Configuration = project.Configurations[0]; ((IFilePathAssignment)c).FilePath = file; });
                var doc = new System.Xml.XmlDocument();
                doc.Load(file);
                // The XETK with the hardware feature of its ECU interface, the model's byte order (MSB last) and the raster.
                Assert.Equal("1", doc.SelectSingleNode("//XETK/XETK_CONFIG_PAIRS/CONFIG[PARAMETER='HwEcuInterface']/VALUE").InnerText);
                Assert.Equal("BYTE_ORDER_MSB_LAST", doc.SelectSingleNode("//TP_BLOB/BYTE_ORDER").InnerText);
                Assert.Equal("10ms", doc.SelectSingleNode("//RASTERS/RASTER/RASTER_NAME").InnerText);
            });
        }

        [Fact]
        public void ConvertToFixedProject_KeepsFixedSizeHandles()
        {
            BlwApp.Run(ws =>
            {
                IProject project = Import(Sample("XetkS30.a2l"));
                BlwApp.Cmd<IConvertToFixedProjectCmd>("ConvertToFixedProjectCmd", c => c.Project = project);
                // After the conversion FIXED_SIZE is among the active LERT versions, the handle at
                // 0x80001000 can still be found, and DISTAB fixed usage is off.
                Assert.Contains(DORSAVEL.XCT.BLC.Model.LertVersions.FIXED_SIZE, project.ProjectData.CalibrationHandles.ActiveLertVersions);
                Assert.NotNull(project.ProjectData.CalibrationHandles.GetCalibrationHandle(0x80001000));
                Assert.False(project.ProjectData.DistabConfiguration.FixedUsage);
            });
        }

        /// <summary>Export settings as the export commands fill them for an ETK/XETK export.</summary>
        internal static IA2LExportSettings EtkExportSettings(IProject project)
        {
            // A fresh settings object is made through the framework factory under its registered
            // name, so settings never carry over from one test to another.
            var settings = Solrolin.Framework.Core.SAF.New<IA2LExportSettings>("XCT.BLC.A2LExportSettings");
            // The model restrictions are adapted to every configuration of the project before any
            // flag is set.
            settings.AdaptModelBasedRestrictions(project.Configurations);
            settings.EtkXetkExport = true;
            // The version is read from the project's general data and converted to the numeric
            // form the settings hold, so the AML version written follows the project.
            settings.SelectedEtkXetkAmlVersion = FunctionLibrary.Converters.VersionStringToValue(project.ProjectData.GeneralProjectData.EtkXetkAmlVersion);
            return settings;
        }

        [Fact]
        public void ExportA2lEntries_WritesTheEtkXetkBlocksWithTheirAml()
        {
            BlwApp.Run(ws =>
            {
                IProject project = Import(Sample("XetkS30.a2l"));
                A2lExportResult result = project.GetA2lExport(EtkExportSettings(project));
                Assert.Contains("ETK_XETK_AML_VERSION_2_11_0", result.A2LExport);
                Assert.Contains("\"ETK_XETK\" struct", result.A2LExport);
                // Text that appears when an AML template is missing; its absence shows the
                // ETK_XETK AML was found.
                Assert.DoesNotContain("AML file not found", result.A2LExport);
                // The program code segment of the sample appears as a CODE FLASH memory segment.
                Assert.Contains("Code \"Program code\" CODE FLASH", result.A2LExport);

                // With XCP ticked (TCP, the Project Data tab's default XCP AML 1.4) the export holds the XCP structural
                // definitions its XCPplus AML uses, and no template "not found" comment.
                IA2LExportSettings settings = EtkExportSettings(project);
                settings.XcpExport = true;
                settings.SelectedXcpVersion = FunctionLibrary.Converters.VersionStringToValue("1.4");
                settings.IpAddress = "127.0.0.1";
                settings.Tcp = true;
                string xcp = project.GetA2lExport(settings).A2LExport;
                Assert.Contains("/begin IF_DATA XCPplus 0x104", xcp);
                Assert.DoesNotContain("not found", xcp);
                Assert.Contains("struct Protocol_Layer {", xcp);
            });
        }

        /// <summary>
        /// A new project with its CPU's defaults (fixed size calibration from the default overlay layout beside the
        /// model's page switch method) passes the export's checks: A2L > Export A2L Entries writes the file chosen.
        /// </summary>
        [Fact]
        public void NewProject_ExportA2lEntries_WritesTheFile()
        {
            // The export command's texts, as the project menu's plug-in brings them.
            string texts = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "UipTexts.plugin.xml");
            // The plug-in file names the UIP assembly as a resource location, so the command's
            // texts load from it.
            File.WriteAllText(texts, P016_FrameworkCore.TestApplication.Plugin("UipTexts", "<Resources><Resource location=\"" + typeof(DORSAVEL.XCT.UIP.Project.ExportA2lEntriesCmd).Assembly.Location + "\"/></Resources>"));
            BlwApp.Run(ws =>
            {
                IProject project = BlwApp.NewProject(ws, Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "New.xct"));
                string target = Path.ChangeExtension(project.FilePath, "a2l");
                // Xct.Answering runs the command and answers the dialogs in turn: the file chooser
                // gets the target path, the next dialog closes with OK, the one after with No; the
                // dialogs shown are returned and used as the failure message.
                var shown = Xct.Answering(new DORSAVEL.XCT.UIP.Project.ExportA2lEntriesCmd().Run,
                    P053_UIPProject.A2lCommandsTests.ChooseFile(target), Xct.Close(DialogResult.OK), Xct.Close(DialogResult.No));
                // The file exists only if the export's checks passed and the save went through.
                Assert.True(File.Exists(target), string.Join(" | ", shown));
                Assert.Contains("ETK_XETK_AML_VERSION_2_11_0", File.ReadAllText(target));
            }, "DORSAVEL.XCT.GUI.Project.plugin.xml", texts);
        }

        [Fact]
        public void MergeA2lEntries_IntoTheImportedFile()
        {
            BlwApp.Run(ws =>
            {
                IProject project = Import(Sample("XetkS30.a2l"));
                IA2LExportSettings settings = EtkExportSettings(project);
                // As A2L > Merge A2L Entries into Existing File sets it: the merge writes the SYNCHRONIZED_DMA_STIM AML.
                settings.SyncDmaStimExport = true;
                // The merge reads the sample file and returns its content with the entries added,
                // so the sample's own PROJECT block stays.
                A2lExportResult result = project.GetA2LMerge(settings, Sample("XetkS30.a2l"));
                Assert.Contains("/begin PROJECT Demo", result.A2LExport);
                Assert.Contains("ETK_XETK_AML_VERSION_2_11_0", result.A2LExport);
                Assert.Contains("\"SYNCHRONIZED_DMA_STIM\" struct", result.A2LExport);
                Assert.DoesNotContain("AML file not found", result.A2LExport);

                // A merge into the merged file replaces the AML definitions it holds: each stands once, in the one IF_DATA union.
                string merged = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Merged.a2l");
                File.WriteAllText(merged, result.A2LExport);
                string again = project.GetA2LMerge(settings, merged).A2LExport;
                // Each Single check counts regex matches over the whole text: a duplicated AML
                // definition or a second if_data union would fail it.
                Assert.Single(Regex.Matches(again, "\"ETK_XETK\" struct"));
                Assert.Single(Regex.Matches(again, "\"SYNCHRONIZED_DMA_STIM\" struct"));
                Assert.Single(Regex.Matches(again, "taggedunion if_data"));
            });
        }

        [Fact]
        public void ProjectConfigFile_GeneratedFromOneProjectAndAppliedToAnother()
        {
            BlwApp.Run(ws =>
            {
                IProject imported = Import(Sample("XetkS30.a2l"));
                string configFile = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "Extension.xml");
                // The generate command is filled through four interfaces; selection 1 of the
                // calibration handles radio buttons is the one under test.
                BlwApp.Cmd<ICommand>("GenerateProjectConfigFileCmd", c =>
                {
                    ((IFilePathAssignment)c).FilePath = configFile;
                    ((IProjectAssignment)c).Project = imported;
                    ((IProjectConfigFileRadioButtonsSelection)c).RadioButtonCalibrationHandlesSelection = 1;
                });
                var doc = new System.Xml.XmlDocument();
                doc.Load(configFile);
                // ToString on the hex literal gives its decimal text, 2147487744, since the file
                // stores the original address in decimal.
                Assert.Equal(0x80001000.ToString(), doc.SelectSingleNode("FixedA2LProjectExtension/CalibrationHandles/CalibrationHandle/OriginalAddress").InnerText);

                // A new project of the model takes the calibration handle from the file.
                string file = Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "New.xct");
                BlwApp.Cmd<ICommand>("NewProjectCmd", c =>
                {
                    ((IFilePathAssignment)c).FilePath = file;
                    ((IProjectNameAssignment)c).ProjectName = "New";
                    ((IModelListAssignment)c).Models = new[] { ws.Models.Find("XETK-S30.1") };
                });
                // The new project is taken as the last one in the workspace, which holds only if
                // NewProjectCmd appends the project it creates.
                IProject target = ws.Projects.Cast<IProject>().Last();
                BlwApp.Cmd<IApplyProjectConfigFileCmd>("ApplyProjectConfigFileCmd", c => { c.Project = target; c.ProjectConfigFilePath = configFile; });
                // The handle is looked up by the same original address the config file holds.
                ICalibrationHandle handle = target.ProjectData.CalibrationHandles.GetCalibrationHandle(0x80001000);
                Assert.NotNull(handle);
                // The emulated address and size come from the applied file, not from the new
                // project's defaults.
                Assert.Equal(0xD0004000ul, handle.EmulatedAddress);
                Assert.Equal(0x400u, handle.Size);
            });
        }
    }
}
