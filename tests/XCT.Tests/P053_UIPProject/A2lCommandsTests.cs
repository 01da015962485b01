/*
 * Tests for the project commands around A2L files and project files: export, merge, config-file
 * generation, import and open. Each test runs the command through Xct.Answering and answers file
 * dialogs with ChooseFile, which types a path into the dialog and clicks its button.
 * ExportableProject builds a fake project that passes the export checks, and tests change single
 * answers on it to reach other branches. Busy and Forms are static and shared by all tests, so
 * Busy's log builds up across runs and is cleared before it is checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.UIP.Project;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;
using ModelFeature = DORSAVEL.XCT.BLC.Model.IConfigFeature;

namespace XCT.Tests.P053_UIPProject
{
    [Collection("FrameworkApplication")]
    public class A2lCommandsTests
    {
        /// <summary>Answers the file dialog (Mono's own form) with the given path, as the user types it and presses the button.</summary>
        internal static System.Action<Form> ChooseFile(string path)
        {
            return form =>
            {
                // The first drop-down combo box is the editable file name field of the dialog.
                Xct.All(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                // clicked after this answer returns, so a question the dialog asks is answered as well
                Button ok = Xct.All(form).OfType<Button>().First(b => b.Text.Contains("Save") || b.Text.Contains("Open"));
                form.BeginInvoke(ok.PerformClick);
            };
        }

        /// <summary>A project the export checks pass: saved, valid, no forbidden features, no calibration method.</summary>
        static IProject ExportableProject(string dir)
        {
            IProject project = Fake.Of<IProject>();
            Fake f = Fake.Get(project);
            // A file path makes the project count as saved; its directory is also where the export
            // writes its side files.
            f.Values["FilePath"] = Path.Combine(dir, "Engine.xct");
            f.Values["Name"] = "Engine";
            // An empty dictionary means no configuration uses a feature that the A2L export
            // forbids.
            f.Calls["GetA2LInvalidConfigFeatures"] = a => new Dictionary<ModelFeature, IConfiguration>();
            // The project enumerates no configurations.
            f.At("Configurations").Calls["GetEnumerator"] = a => new List<IConfiguration>().GetEnumerator();
            f.At("ProjectData.CalibrationHandles").Values["ActiveLertVersions"] = new HashSet<DORSAVEL.XCT.BLC.Model.LertVersions>();
            f.At("ProjectData.GeneralProjectData").Values["EtkXetkAmlVersion"] = "2.11.0";
            return project;
        }

        /// <summary>
        /// Shared by every test of this class; whatever any run logs on it stays until a test
        /// clears it.
        /// </summary>
        static readonly Fake Busy = new Fake(typeof(IBusyMessageForm));

        /// <summary>
        /// Registers the message form, the shared busy fake and the two A2L dialogs under XCT.GUI;
        /// tests append further extensions to it.
        /// </summary>
        static readonly string Forms = App.Extension("XCT.GUI", App.Reflect("MessageForm", typeof(MessageForm)), Xct.Object("BusyMessageForm", Busy.Proxy),
            App.Reflect("A2LExportForm", typeof(A2LExportForm)), App.Reflect("TransportLayerSelectionForm", typeof(TransportLayerSelectionForm)));

        /// <summary>
        /// The export asks for the target file and the interfaces, then writes the project's A2L entries and one file
        /// per monitoring variable beside it.
        /// </summary>
        [Fact]
        public void ExportA2lEntries_WritesTheEntriesAndTheMonitoringFilesToTheChosenFile()
        {
            // The export settings fake records the calls the command makes on it, such as
            // AdaptModelBasedRestrictions, checked at 526.
            Fake settings = new Fake(typeof(IA2LExportSettings));
            Fake appSettings = new Fake(typeof(IApplicationSettings));
            string nodes = Forms + App.Extension("XCT.BLC", Xct.Object("A2LExportSettings", settings.Proxy), Xct.Object("ApplicationSettings", appSettings.Proxy));
            Xct.Run(nodes, a =>
            {
                string dir = App.NewDir();
                IProject project = ExportableProject(dir);
                // The export result has the A2L text and one monitoring variable file, each
                // written to disk by the command.
                Fake.Get(project).Calls["GetA2lExport"] = args => new A2lExportResult
                {
                    A2LExport = "/begin IF_DATA ETK /end IF_DATA",
                    MonitoringVariableExports = new[] { new MonitoringVariableExportInfo { Name = "Monitoring.a2l", Content = "MONITORING" } }
                };
                Xct.Workspace.Values["ActiveProject"] = project;
                string target = Path.Combine(dir, "out.a2l");

                // Three forms are answered in order: the file dialog with the target path, then
                // OK, then No.
                var shown = Xct.Answering(new ExportA2lEntriesCmd().Run, ChooseFile(target), Xct.Close(DialogResult.OK), Xct.Close(DialogResult.No));

                Assert.Equal(3, shown.Count);
                Assert.Contains("AdaptModelBasedRestrictions", settings.Log);
                Assert.Equal("/begin IF_DATA ETK /end IF_DATA", File.ReadAllText(target));
                // The monitoring file is written beside the target under its own Name.
                Assert.Equal("MONITORING", File.ReadAllText(Path.Combine(dir, "Monitoring.a2l")));
            }, typeof(ExportA2lEntriesCmd), typeof(MessageForm));
        }

        /// <summary>The export refuses a project with an invalid configuration and tells which configuration and why.</summary>
        [Fact]
        public void ExportA2lEntries_RefusesAnInvalidProject_NamingTheConfigurationAndTheReason()
        {
            Xct.Run(Forms, a =>
            {
                IProject project = ExportableProject(App.NewDir());
                // Writes the configuration's name into the second argument and reports invalid
                // memory segments.
                Fake.Get(project).Calls["CheckProjectValidity"] = args => { args[1] = "Engine XETK"; return EInvalidtyType.MemorySegments; };
                Xct.Workspace.Values["ActiveProject"] = project;
                string message = null;
                // Clears calls left by earlier tests, so the check at 550 sees only this run.
                Busy.Log.Clear();

                var shown = Xct.Answering(new ExportA2lEntriesCmd().Run, form => { message = ((IMessageForm)form).Message; form.DialogResult = DialogResult.OK; });

                // The only form shown is the invalid-project message; no file dialog comes first.
                Assert.Equal(new[] { "Project 'Engine' is invalid" }, shown);
                // The message joins the configuration name from 539 with the text for the
                // invalidity reason.
                Assert.Equal("The configuration 'Engine XETK' is invalid: Invalid Project Memory Segments. Correct it before exporting the A2L entries.", message);
                Assert.DoesNotContain("GetA2lExport", Fake.Get(project).Log);
                // The busy message made for the run is hidden (its clock stopped) though it never showed.
                Assert.Equal(new[] { "HideWindow" }, Busy.Log);
            }, typeof(ExportA2lEntriesCmd), typeof(MessageForm));
        }
            /// <summary>
        /// The merge reads the XCP transport layers of the chosen A2L file, lets the user pick among them and
        /// writes the project's entries merged into that file.
        /// </summary>
        [Fact]
        public void MergeA2lEntries_MergesIntoTheChosenFileWithThePickedTransportLayers()
        {
            Fake settings = new Fake(typeof(IA2LExportSettings));
            Xct.Run(Forms + App.Extension("XCT.BLC", Xct.Object("A2LExportSettings", settings.Proxy)), a =>
            {
                string dir = App.NewDir();
                IProject project = ExportableProject(dir);
                string target = Path.Combine(dir, "ecu.a2l");
                // A minimal A2L file with a single XCP-on-TCP/IP transport layer, which the
                // command reads before merging.
                File.WriteAllText(target, "ASAP2_VERSION 1 71\n/begin PROJECT P \"\"\n/begin MODULE M \"\"\n/begin IF_DATA XCPplus 0x0104\n"
                    + "/begin XCP_ON_TCP_IP 0x0100 0x7D2 ADDRESS \"127.0.0.2\" /end XCP_ON_TCP_IP\n/end IF_DATA\n/end MODULE\n/end PROJECT\n");
                string mergedFrom = null;
                // Records the second argument, which is the path of the file the entries are
                // merged into.
                Fake.Get(project).Calls["GetA2LMerge"] = args => { mergedFrom = (string)args[1]; return new A2lExportResult { A2LExport = "MERGED" }; };
                Xct.Workspace.Values["ActiveProject"] = project;
                string[] layers = null;

                // The file dialog asks before it names an existing file.
                var shown = Xct.Answering(new MergeA2LEntriesIntoExistingFileCmd().Run, ChooseFile(target), Xct.Close(DialogResult.Yes), form =>
                {
                    layers = Xct.All(form).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    form.DialogResult = DialogResult.OK;
                }, Xct.Close(DialogResult.No));

                Assert.Equal(4, shown.Count);
                // The list offers only the one layer found in the file.
                Assert.Equal(new[] { "XCP_ON_TCP_IP" }, layers);
                // Picking the TCP layer sets Tcp and leaves Udp false in the export settings.
                Assert.Equal(true, settings.Values["Tcp"]);
                Assert.Equal(false, settings.Values["Udp"]);
                Assert.Equal(target, mergedFrom);
                Assert.Equal("MERGED", File.ReadAllText(target));
            }, typeof(MergeA2LEntriesIntoExistingFileCmd), typeof(MessageForm));
        }

        /// <summary>The project configuration file is written by the workflow command to the path given in the dialog.</summary>
        [Fact]
        public void GenerateProjectConfigFile_WritesToThePathOfTheDialog()
        {
            // The workflow command takes a file path, a project and a radio button selection,
            // which the command fills in before it runs it.
            Fake generate = new Fake(typeof(Solrolin.Framework.Core.Commands.ICommand), typeof(IFilePathAssignment), typeof(IProjectAssignment), typeof(IProjectConfigFileRadioButtonsSelection));
            string nodes = Forms + App.Extension("XCT.GUI", App.Reflect("GenerateProjectConfigFileForm", typeof(GenerateProjectConfigFileForm)))
                + App.Extension("XCT.BLW", Xct.Object("GenerateProjectConfigFileCmd", generate.Proxy));
            Xct.Run(nodes, a =>
            {
                IProject project = ExportableProject(App.NewDir());
                Xct.Workspace.Values["ActiveProject"] = project;
                string path = Path.Combine(App.NewDir(), "Engine.xml");

                // Cancelling the dialog ends the run after one form; the workflow command is never
                // touched.
                Assert.Single(Xct.Answering(new GenerateProjectConfigFileCmd().Run, Xct.Close(DialogResult.Cancel)));
                Assert.Empty(generate.Log);

                // The path is typed into the dialog's FilePath and confirmed. The following form
                // is answered No.
                Xct.Answering(new GenerateProjectConfigFileCmd().Run, form => { ((ITempProjectMessageForm)form).FilePath = path; form.DialogResult = DialogResult.OK; }, Xct.Close(DialogResult.No));
                Assert.Equal(path, generate.Values["FilePath"]);
                Assert.Same(project, generate.Values["Project"]);
                Assert.Contains("Run", generate.Log);
            }, typeof(GenerateProjectConfigFileCmd), typeof(MessageForm));
        }
            /// <summary>
        /// Import: the chosen A2L file goes to the workflow import; the configurations it describes go to the
        /// configuration selection with the project file the import made.
        /// </summary>
        [Fact]
        public void ImportA2l_ImportsTheChosenFile_AndLetsTheUserSelectItsConfigurations()
        {
            // The import fake is given its results in advance: the descriptors and the project
            // file path that the command passes on to the selection.
            Fake import = new Fake(typeof(DORSAVEL.XCT.BLW.Project.IImportA2LFileCmd), typeof(IFilePathAssignment));
            Fake select = new Fake(typeof(IConfigurationSelectionCmd), typeof(IFilePathAssignment));
            var descriptors = new List<ConfigurationDescriptor> { new ConfigurationDescriptor { DisplayName = "A" } };
            import.Values["Descriptors"] = descriptors;
            import.Values["ProjectFilePath"] = "ecu.xct";
            string nodes = Forms + App.Extension("XCT.BLW", Xct.Object("ImportA2lFileCmd", import.Proxy)) + App.Extension("XCT.UIP", Xct.Object("ConfigurationSelectionCmd", select.Proxy));
            Xct.Run(nodes, a =>
            {
                string file = Path.Combine(App.NewDir(), "ecu.a2l");
                // Writes the file, so the path the dialog is given exists.
                File.WriteAllText(file, "ASAP2_VERSION 1 71");
                try
                {
                    // Only the file dialog is shown; the import and the selection follow without a
                    // form.
                    Assert.Single(Xct.Answering(new ImportA2lFileCmd().Run, ChooseFile(file)));
                    Assert.Equal(file, import.Values["FilePath"]);
                    Assert.Contains("Run", import.Log);
                    // The selection gets the very list the import returned and the project file
                    // path it named.
                    Assert.Same(descriptors, select.Values["Descriptors"]);
                    Assert.Equal("ecu.xct", select.Values["FilePath"]);
                    Assert.Contains("Run", select.Log);
                }
                finally
                {
                    // The static A2LSession.FilePath is cleared whether or not the asserts pass,
                    // so it does not carry into other tests.
                    DORSAVEL.XCT.UIP.Project.Helpers.A2LSession.FilePath = null;
                }
            }, typeof(ImportA2lFileCmd), typeof(MessageForm));
        }

        /// <summary>The chosen project file is opened by the workflow command.</summary>
        [Fact]
        public void OpenProject_OpensTheChosenFile()
        {
            Fake open = new Fake(typeof(Solrolin.Framework.Core.Commands.ICommand), typeof(IFilePathAssignment));
            Xct.Run(Forms + App.Extension("XCT.BLW", Xct.Object("OpenProjectCmd", open.Proxy)), a =>
            {
                string file = Path.Combine(App.NewDir(), "Engine.xct");
                // Writes the project file, so the dialog is given an existing file.
                File.WriteAllText(file, "<XCT/>");
                // Cancelling the file dialog shows one form, and the workflow command is never
                // touched.
                Assert.Single(Xct.Answering(new OpenProjectCmd().Run, Xct.Close(DialogResult.Cancel)));
                Assert.Empty(open.Log);

                // The chosen path reaches the workflow command, which is then run.
                Xct.Answering(new OpenProjectCmd().Run, ChooseFile(file));
                Assert.Equal(file, open.Values["FilePath"]);
                Assert.Contains("Run", open.Log);
            }, typeof(OpenProjectCmd), typeof(MessageForm));
        }
    }
}
