/*
 * Tests the project menu commands. Most facts register the dialogs under test together with fake
 * business commands named as the menu commands look them up. They run a command through
 * Xct.Answering with one handler for each dialog, in the order the dialogs appear, and then check
 * which fakes ran and what values were assigned to them. The last four facts drive the business
 * layer through P049_BLW.BlwApp instead, importing A2L files or creating projects. Two of them run
 * inside InTabs, which supplies a main window with configuration views as MDI tabs and closes
 * every open project afterwards.
 */
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.UIP.Project;
using Solrolin.Framework.Core.Commands;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P053_UIPProject
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so facts sharing the framework
    /// application and its workspace do not overlap.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class ProjectCommandsTests
    {
        /// <summary>The business command a menu command runs by its SAF name, recording what it gets.</summary>
        static Fake Blw(string name, out string extension, params System.Type[] assignments)
        {
            // The assignment interfaces are the ones the menu command casts the business command
            // to; the tests read the values handed over through them from Values by property name,
            // such as Configuration or Project.
            Fake blw = new Fake(typeof(ICommand), assignments);
            // The out parameter returns the extension node, so a caller can concatenate several
            // such nodes with the form nodes before starting the application.
            extension = App.Extension("XCT.BLW", Xct.Object(name, blw.Proxy));
            return blw;
        }

        [Fact]
        public void DeleteConfiguration_AsksFirst_AndDeletesTheActiveConfigurationOnOk()
        {
            IConfiguration config = Fake.Of<IConfiguration>();
            string blwNode;
            Fake blw = Blw("DeleteConfigurationCmd", out blwNode, typeof(IConfigAssignment));
            Xct.Run(App.Extension("XCT.GUI", App.Reflect("ConfigMessageForm", typeof(ConfigMessageForm))) + blwNode, a =>
            {
                // The command deletes the workspace's active configuration, so it is set before
                // each run.
                Xct.Workspace.Values["ActiveConfiguration"] = config;

                // Cancel: exactly one dialog, with that title, is shown and the business command
                // never reaches Run.
                var shown = Xct.Answering(() => new DeleteConfigurationCmd().Run(), Xct.Close(DialogResult.Cancel));
                Assert.Equal(new[] { "Delete Configuration" }, shown);
                Assert.DoesNotContain("Run", blw.Log);

                // OK: the same configuration is handed to the business command, and only then is
                // Run called.
                Xct.Answering(() => new DeleteConfigurationCmd().Run(), Xct.Close(DialogResult.OK));
                Assert.Same(config, blw.Values["Configuration"]);
                Assert.Contains("Run", blw.Log);
            }, typeof(DeleteConfigurationCmd), typeof(ConfigMessageForm));
        }

        /// <summary>
        /// Closing a modified project asks to save: Yes saves and then closes, No closes without
        /// saving, Cancel keeps the project and tells the caller.
        /// </summary>
        [Fact]
        public void CloseProject_AsksToSaveAModifiedProject()
        {
            string saveNode, closeNode;
            Fake save = Blw("SaveProjectCmd", out saveNode, typeof(IProjectAssignment));
            Fake close = Blw("CloseProjectCmd", out closeNode, typeof(IProjectAssignment));
            Xct.Run(App.Extension("XCT.GUI", App.Reflect("ProjectMessageForm", typeof(ProjectMessageForm))) + saveNode + closeNode, a =>
            {
                IProject project = Fake.Of<IProject>();
                // The project's modification controller is a nested fake whose Modified value
                // decides whether closing asks at all.
                Fake modification = Fake.Get(project).At("ModificationController");
                // Saving clears Modified as a real save would, so after Yes the close goes on
                // without asking again.
                save.Calls["Run"] = args => { modification.Values["Modified"] = false; return null; };
                Xct.Workspace.Values["ActiveProject"] = project;

                modification.Values["Modified"] = true;
                CloseProjectCmd cmd = new CloseProjectCmd();
                // Cancel: one prompt, the command reports UserCanceled and neither save nor close
                // ran.
                Assert.Single(Xct.Answering(cmd.Run, Xct.Close(DialogResult.Cancel)));
                Assert.True(cmd.UserCanceled);
                Assert.Empty(save.Log);
                Assert.Empty(close.Log);

                // No: closing runs with the same project while saving stays untouched.
                Xct.Answering(new CloseProjectCmd().Run, Xct.Close(DialogResult.No));
                Assert.Empty(save.Log);
                Assert.Same(project, close.Values["Project"]);
                Assert.Contains("Run", close.Log);

                // Cleared so the Contains check below proves that the Yes answer closed the
                // project again.
                close.Log.Clear();
                cmd = new CloseProjectCmd();
                Xct.Answering(cmd.Run, Xct.Close(DialogResult.Yes));
                Assert.Same(project, save.Values["Project"]);
                // The project is assigned before Run, and nothing else is called on the save
                // command.
                Assert.Equal(new[] { "set_Project", "Run" }, save.Log);
                Assert.Contains("Run", close.Log);
                Assert.False(cmd.UserCanceled);
            }, typeof(CloseProjectCmd), typeof(ProjectMessageForm));
        }

        /// <summary>
        /// Saving a project saves it where it is; a temporary project first asks for its name and
        /// path and is saved there as a project of its own.
        /// </summary>
        [Fact]
        public void SaveProject_SavesInPlace_OrAsksNameAndPathForATemporaryProject()
        {
            string saveNode, saveAsNode;
            Fake save = Blw("SaveProjectCmd", out saveNode, typeof(IProjectAssignment));
            Fake saveAs = Blw("SaveProjectAsCmd", out saveAsNode, typeof(IProjectAssignment), typeof(IFilePathAssignment));
            Xct.Run(App.Extension("XCT.GUI", App.Reflect("TempProjectMessageForm", typeof(TempProjectMessageForm))) + saveNode + saveAsNode, a =>
            {
                IProject project = Fake.Of<IProject>();
                Xct.Workspace.Values["ActiveProject"] = project;

                // A project that is not temporary is saved in place without any dialog.
                Assert.Empty(Xct.Answering(new SaveProjectCmd().Run));
                Assert.Same(project, save.Values["Project"]);
                Assert.Contains("Run", save.Log);

                // A unique file name in the temp folder, so runs never find each other's files.
                string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "P053_" + System.Guid.NewGuid().ToString("N") + ".xct");
                // A temporary project makes the save command ask for a name and path first.
                project.IsTemporary = true;
                var shown = Xct.Answering(new SaveProjectCmd().Run, form =>
                {
                    ((ITempProjectMessageForm)form).ProjectName = "Bench";
                    ((ITempProjectMessageForm)form).FilePath = path;
                    form.DialogResult = DialogResult.OK;
                });
                Assert.Single(shown);
                Assert.Equal(path, saveAs.Values["FilePath"]);
                Assert.Same(project, saveAs.Values["Project"]);
                // The name typed in the dialog is applied to the project, and it stops being
                // temporary once saved there.
                Assert.Equal("Bench", project.Name);
                Assert.False(project.IsTemporary);
            }, typeof(SaveProjectCmd), typeof(TempProjectMessageForm));
        }

        /// <summary>
        /// An imported project file with several configurations lets the user pick them; the
        /// project opens as a temporary one with the picked configurations only.
        /// </summary>
        [Fact]
        public void ConfigurationSelection_OpensThePickedConfigurationsAsTemporaryProject()
        {
            Fake open = new Fake(typeof(DORSAVEL.XCT.BLW.Project.IOpenProjectCmd));
            IProject project = Fake.Of<IProject>();
            // The open command's fake hands back this project, which the selection command must
            // expose as OpenedProject.
            open.Values["Project"] = project;
            string nodes = App.Extension("XCT.GUI", App.Reflect("ConfigurationSelectionForm", typeof(ConfigurationSelectionForm)))
                + App.Extension("XCT.BLW", Xct.Object("OpenProjectCmd", open.Proxy));
            Xct.Run(nodes, a =>
            {
                IConfigurationSelectionCmd cmd = new ConfigurationSelectionCmd();
                cmd.FilePath = "imported.xct";
                // Two descriptors, with IDs 5 and 7, so the dialog lists two rows.
                cmd.Descriptors = new System.Collections.Generic.List<ConfigurationDescriptor>
                {
                    new ConfigurationDescriptor { ETK_XETK_ID = 5, ModelName = "XETK-S30.1", DisplayName = "A" },
                    new ConfigurationDescriptor { ETK_XETK_ID = 7, ModelName = "ES891", DisplayName = "B" },
                };
                Xct.Answering(cmd.Run, form =>
                {
                    ListView list = System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<ListView>(Xct.All(form)));
                    // Checking only the second row must pass just its ID: the list handed over is
                    // 7, not 5.
                    list.Items[1].Checked = true;
                    form.DialogResult = DialogResult.OK;
                });

                Assert.Equal(new ulong[] { 7 }, (System.Collections.Generic.List<ulong>)open.Values["SelectedRefIds"]);
                Assert.Equal("imported.xct", open.Values["FilePath"]);
                Assert.Same(project, cmd.OpenedProject);
                // The opened project is marked temporary and has its ETK use flag set by the
                // selection command.
                Assert.True(project.IsTemporary);
                Assert.True(project.ProjectData.DistabConfiguration.IsETKUsed);
            }, typeof(ConfigurationSelectionCmd), typeof(ConfigurationSelectionForm));
        }

        /// <summary>A new project is made of the devices the user checks in the new project dialog.</summary>
        [Fact]
        public void NewProject_IsMadeOfTheCheckedDevices()
        {
            string blwNode;
            Fake create = Blw("NewProjectCmd", out blwNode, typeof(IFilePathAssignment), typeof(IProjectNameAssignment), typeof(IModelListAssignment), typeof(IControllerAssignment));
            Xct.Run(App.Extension("XCT.GUI", App.Reflect("NewProjectForm", typeof(NewProjectForm))) + blwNode, a =>
            {
                System.Collections.Generic.List<IModel> models = new System.Collections.Generic.List<IModel>();
                foreach (string name in new[] { "XETK-S30.1", "XETK-S22.0" })
                {
                    IModel model = Fake.Of<IModel>();
                    Fake.Get(model).Values["Name"] = name;
                    // Both models support TC399, the only controller available, so the dialog
                    // lists both.
                    Fake.Get(model).At("ModelData").Values["SupportedMicroControllers"] = new[] { "TC399" };
                    models.Add(model);
                }
                Fake list = new Fake(typeof(IModelList));
                list.Calls["ToArray"] = args => models.ToArray();
                Xct.Workspace.Values["Models"] = list.Proxy;
                // The workspace reports the available controllers the dialog offers.
                Xct.Workspace.Calls["GetAllAvailableMicroControllers"] = args => new[] { "TC399" };

                Xct.Answering(new NewProjectCmd().Run, form =>
                {
                    // The dialog may hold other list views; the device list is the first one with
                    // exactly the two models.
                    ListView devices = System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<ListView>(Xct.All(form)), l => l.Items.Count == 2);
                    // Checking XETK-S22.0 selects models[1], which must be the only model handed
                    // to the business command.
                    System.Linq.Enumerable.Single(System.Linq.Enumerable.Cast<ListViewItem>(devices.Items), i => i.Text == "XETK-S22.0").Checked = true;
                    form.DialogResult = DialogResult.OK;
                });

                Assert.Same(models[1], Assert.Single((System.Collections.Generic.ICollection<IModel>)create.Values["Models"]));
                // The project name handed over must equal the file name of FilePath without its
                // extension.
                Assert.Equal(System.IO.Path.GetFileNameWithoutExtension((string)create.Values["FilePath"]), create.Values["ProjectName"]);
                Assert.Contains("Run", create.Log);
            }, typeof(NewProjectCmd), typeof(NewProjectForm));
        }

        /// <summary>
        /// Back to the standard view, features changed in the extended view are reset to their
        /// defaults after the user agrees; without agreement the view stays extended.
        /// </summary>
        [Fact]
        public void StandardView_ResetsExtendedFeaturesAfterAsking()
        {
            string resetNode, viewNode;
            Fake reset = Blw("ResetConfigFeaturesCmd", out resetNode);
            Fake view = Blw("SetViewStandardModeCmd", out viewNode);
            Xct.Run(App.Extension("XCT.GUI", App.Reflect("MessageForm", typeof(MessageForm))) + resetNode + viewNode, a =>
            {
                IConfiguration config = Fake.Of<IConfiguration>();
                // The configuration's features differ from their defaults, so leaving the extended
                // view has to ask before resetting.
                Fake.Get(config).At("ConfigData.ConfigFeatures").Calls["HasDifferencesToDefault"] = args => true;
                IProject project = Fake.Of<IProject>();
                // One project holding one configuration, reached only through enumeration of the
                // workspace's projects and the project's configurations.
                Fake.Get(project).At("Configurations").Calls["GetEnumerator"] = args => new System.Collections.Generic.List<IConfiguration> { config }.GetEnumerator();
                Xct.Workspace.At("Projects").Calls["GetEnumerator"] = args => new System.Collections.Generic.List<IProject> { project }.GetEnumerator();
                Xct.Workspace.Values["Mode"] = UserMode.Extended;

                // No: one prompt, and neither the reset nor the view change runs, so the view
                // stays extended.
                Assert.Single(Xct.Answering(new SetViewStandardModeCmd().Run, Xct.Close(DialogResult.No)));
                Assert.Empty(reset.Log);
                Assert.Empty(view.Log);

                // Yes: the reset and the view change each run exactly once.
                Xct.Answering(new SetViewStandardModeCmd().Run, Xct.Close(DialogResult.Yes));
                Assert.Equal(new[] { "Run" }, reset.Log);
                Assert.Equal(new[] { "Run" }, view.Log);
            }, typeof(SetViewStandardModeCmd), typeof(MessageForm));
        }

        /// <summary>The hidden internal form opens after its quiz, however the quiz ends.</summary>
        [Fact]
        public void InternalForm_OpensAfterTheQuiz()
        {
            string forms = App.Extension("XCT.GUI", App.Reflect("RecaptchaForm", typeof(DORSAVEL.XCT.GUI.Project.InternalForms.RecaptchaForm)),
                App.Reflect("TelnetiaForm", typeof(DORSAVEL.XCT.GUI.Project.InternalForms.TelnetiaForm)));
            Xct.Run(forms, a =>
            {
                // The first dialog is cancelled and the second accepted; both titles must appear
                // in that order, so the second dialog opens whatever the first one returns.
                var shown = Xct.Answering(new DORSAVEL.XCT.UIP.Project.Commands.InternalCommands.ShowTelnetiaForm().Run,
                    Xct.Close(DialogResult.Cancel), Xct.Close(DialogResult.OK));
                Assert.Equal(new[] { "Recaptcha", "Telnetia" }, shown);
            }, typeof(CloseProjectCmd));
        }

        /// <summary>Add new configuration offers the devices that suit the project's controller and appends the checked ones.</summary>
        [Fact]
        public void AddNewConfiguration_AppendsTheCheckedDevicesThatSuitTheProject()
        {
            string blwNode;
            Fake add = Blw("AddNewConfigurationCmd", out blwNode, typeof(IProjectAssignment), typeof(IModelListAssignment));
            Xct.Run(App.Extension("XCT.GUI", App.Reflect("AddNewConfigForm", typeof(AddNewConfigForm))) + blwNode, a =>
            {
                System.Collections.Generic.List<IModel> models = new System.Collections.Generic.List<IModel>();
                foreach (string cpu in new[] { "TC399", "TC277" })
                {
                    IModel model = Fake.Of<IModel>();
                    Fake.Get(model).Values["Name"] = cpu;
                    // Each model supports only the controller it is named after, so exactly one
                    // matches the project.
                    Fake.Get(model).At("ModelData").Values["SupportedMicroControllers"] = new[] { cpu };
                    models.Add(model);
                }
                Fake list = new Fake(typeof(IModelList));
                list.Calls["ToArray"] = args => models.ToArray();
                Xct.Workspace.Values["Models"] = list.Proxy;
                Xct.Workspace.Calls["GetAllAvailableMicroControllers"] = args => new[] { "TC399", "TC277" };
                IConfiguration config = Fake.Of<IConfiguration>();
                Fake.Get(config).At("ModelData").Values["SupportedMicroControllers"] = new[] { "TC399" };
                // The project's configuration runs TC399, which decides which devices fit the
                // project.
                Fake.Get(config).At("ConfigData").Values["CurrentMicroController"] = "TC399";
                IProject project = Fake.Of<IProject>();
                // Any index into the project's configurations yields this configuration.
                Fake.Get(project).At("Configurations").Calls["get_Item"] = args => config;
                Xct.Workspace.Values["ActiveProject"] = project;

                string[] offered = null;
                Xct.Answering(new AddNewConfigurationCmd().Run, form =>
                {
                    // The first list view that has rows is the device list.
                    ListView devices = System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<ListView>(Xct.All(form)), l => l.Items.Count > 0);
                    offered = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<ListViewItem>(devices.Items), i => i.Text));
                    devices.Items[0].Checked = true;
                    form.DialogResult = DialogResult.OK;
                });

                // Only the model supporting the project's controller is offered; TC277 is filtered
                // out.
                Assert.Equal(new[] { "TC399" }, offered);
                Assert.Same(project, add.Values["Project"]);
                // Checking the only offered row hands over models[0] alone.
                Assert.Same(models[0], Assert.Single((System.Collections.Generic.ICollection<IModel>)add.Values["Models"]));
                Assert.Contains("Run", add.Log);
            }, typeof(AddNewConfigurationCmd), typeof(AddNewConfigForm));
        }

        /// <summary>
        /// Moving the only configuration of a project into another project asks first, appends it there and deletes
        /// the source configuration and the emptied project's file; a destination that holds the device type already
        /// refuses the copy with an error.
        /// </summary>
        [Fact]
        public void MoveConfiguration_AppendsToTheOtherProject_AndDeletesTheSource()
        {
            string deleteNode;
            Fake delete = Blw("DeleteConfigurationCmd", out deleteNode, typeof(IConfigAssignment));
            Xct.Run(App.Extension("XCT.GUI", App.Reflect("MoveCopyAsForm", typeof(MoveCopyAsForm)), App.Reflect("MessageForm", typeof(MessageForm))) + deleteNode, a =>
            {
                IConfiguration config = Fake.Of<IConfiguration>(), other = Fake.Of<IConfiguration>(), appended = Fake.Of<IConfiguration>();
                IProject source = Fake.Of<IProject>(), destination = Fake.Of<IProject>();
                // Each project holds one configuration running TC399 and reports a count of one,
                // so moving the source's configuration leaves its project empty.
                foreach (var pair in new[] { System.Tuple.Create(source, config), System.Tuple.Create(destination, other) })
                {
                    Fake.Get(pair.Item2).At("ConfigData").Values["CurrentMicroController"] = "TC399";
                    Fake configs = Fake.Get(pair.Item1).At("Configurations");
                    configs.Calls["get_Item"] = args => pair.Item2;
                    configs.Calls["get_Count"] = args => 1;
                }
                Fake.Get(config).Values["Project"] = source;
                // A real temporary file, so the test can see that the emptied project's file is
                // deleted.
                source.FilePath = System.IO.Path.GetTempFileName();
                IModel model = Fake.Of<IModel>();
                // The exchangeable model shares the configuration's model data and is expected to
                // be the model appended to the destination.
                Fake.Get(model).Values["ModelData"] = config.ModelData;
                object appendedModel = null;
                // Records the model passed to Append and returns a fresh configuration, whose
                // Populate call is checked below.
                Fake.Get(destination).Calls["Append"] = args => { appendedModel = args[0]; return appended; };
                Xct.Workspace.Values["ActiveConfiguration"] = config;
                Xct.Workspace.Calls["GetExchangeableModels"] = args => new System.Collections.Generic.List<IModel> { model };
                Xct.Workspace.At("Projects").Calls["GetEnumerator"] = args => new System.Collections.Generic.List<IProject> { source, destination }.GetEnumerator();

                var shown = Xct.Answering(new MoveCopyConfigurationAsCmd().Run, form =>
                {
                    // Clearing the copy box turns the copy into a move; the second handler answers
                    // Yes to the confirmation that follows.
                    System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<CheckBox>(Xct.All(form)), c => c.Name == "createCopyBox").Checked = false;
                    form.DialogResult = DialogResult.OK;
                }, Xct.Close(DialogResult.Yes));
                // Two dialogs: the move/copy form and the confirmation.
                Assert.Equal(2, shown.Count);
                Assert.Same(model, appendedModel);
                Assert.Contains("Populate", Fake.Get(appended).Log);
                Assert.True(destination.ModificationController.Modified);
                // The moved configuration is deleted from its source through the business command.
                Assert.Same(config, delete.Values["Configuration"]);
                Assert.False(System.IO.File.Exists(source.FilePath));

                // Cleared so the refusal below can be shown to delete nothing.
                delete.Log.Clear();
                // The destination now reports that it holds the device type already.
                Fake.Get(destination).Calls["ContainsDeviceType"] = args => true;
                Assert.Single(Xct.Answering(new MoveCopyConfigurationAsCmd().Run, Xct.Close(DialogResult.OK)));
                // Append was called only once, during the first move, so the refused copy appended
                // nothing.
                Assert.Single(Fake.Get(destination).Log, "Append");
                // The refusal is reported as an error added to the error buffer.
                Assert.Contains("Add", Xct.ErrorBuffer.Log);
                Assert.Empty(delete.Log);
            }, typeof(MoveCopyConfigurationAsCmd), typeof(MoveCopyAsForm));
        }

        /// <summary>An A2L file imported into a project file and opened, as the main window does.</summary>
        static IProject Import(string a2l)
        {
            // The import writes a project file, whose path it reports; opening that path yields
            // the project.
            var import = P049_BLW.BlwApp.Cmd<DORSAVEL.XCT.BLW.Project.IImportA2LFileCmd>("ImportA2lFileCmd", c => c.FilePath = a2l);
            return P049_BLW.BlwApp.Cmd<DORSAVEL.XCT.BLW.Project.IOpenProjectCmd>("OpenProjectCmd", c => c.FilePath = import.ProjectFilePath).Project;
        }

        /// <summary>
        /// A configuration copied into an existing project that lacks its memory segments and rasters brings them
        /// along (a raster with an ID of its own there); the project saves and reopens with both configurations.
        /// </summary>
        [Fact]
        public void CopyConfiguration_IntoAnExistingProjectWithOtherSegmentsAndRasters_SavesAndReopens()
        {
            // Here gives the path of this source file, so the sample is found in the source tree,
            // not in the build output.
            string sample = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Here()), "..", "P049_BLW", "Samples", "XetkS30.a2l");
            string other = System.IO.Path.Combine(App.NewDir(), "Other.a2l");
            // The replacements make the second file differ from the sample in an extension value,
            // a raster name and two segment entries.
            System.IO.File.WriteAllText(other, System.IO.File.ReadAllText(sample).Replace("\"Extension\" \"1\"", "\"Extension\" \"2\"").Replace("\"10ms\"", "\"5ms\"")
                .Replace("0x80000000 0x10000", "0xA0000000 0x8000").Replace("0xD0000000 0x8000", "0xD0010000 0x2000"));
            P049_BLW.BlwApp.Run(ws =>
            {
                // The models are refreshed first so the imports can match their devices.
                P049_BLW.BlwApp.Cmd<ICommand>("RefreshModelsCmd");
                IProject destination = Import(other);
                IConfiguration source = Import(sample).Configurations[0];
                // The configuration of the project opened last becomes the active one, which the
                // move/copy command acts on.
                Assert.Same(source, ws.ActiveConfiguration);

                // Accepting the form as it stands copies the active configuration into the
                // destination project.
                Assert.Single(Xct.Answering(new MoveCopyConfigurationAsCmd().Run, Xct.Close(DialogResult.OK)));
                Assert.Equal(2, destination.Configurations.Count);
                // Saved and closed, so the reopened project shows what was written to its file.
                P049_BLW.BlwApp.Cmd<ICommand>("SaveProjectCmd", c => ((IProjectAssignment)c).Project = destination);
                P049_BLW.BlwApp.Cmd<ICommand>("CloseProjectCmd", c => ((IProjectAssignment)c).Project = destination);

                IProject reopened = P049_BLW.BlwApp.Cmd<DORSAVEL.XCT.BLW.Project.IOpenProjectCmd>("OpenProjectCmd", c => c.FilePath = destination.FilePath).Project;
                // The model identifiers are sorted so the check does not depend on configuration
                // order.
                Assert.Equal(new[] { "XETK-S21.0", "XETK-S30.1" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Select(reopened.Configurations, c => c.ModelIdentifier), m => m)));
                var rasters = reopened.ProjectData.ProjectRasters.ProjectRaster;
                Assert.Equal(new[] { "10ms", "5ms" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Select(rasters, r => r.Name), n => n)));
                // The copied raster keeps its name but must get an ID of its own in the
                // destination.
                Assert.NotEqual(rasters[0].ID, rasters[1].ID);
                // After reopening, the project holds four memory segments, and each configuration
                // has two rasters and four segments.
                Assert.Equal(4, reopened.ProjectData.ProjectMemorySegments.MemorySegment.Count);
                foreach (IConfiguration config in reopened.Configurations)
                {
                    Assert.Equal(2, config.ConfigData.ConfigRasters.ConfigRaster.Count);
                    Assert.Equal(4, config.ConfigData.ConfigMemorySegments.MemorySegment.Count);
                }
            }, "DORSAVEL.XCT.GUI.Project.plugin.xml");
        }

        /// <summary>
        /// Closing the main window (File > Exit) with modified projects, each in its configuration view in the tabbed
        /// MDI area: one save prompt for each project; Yes saves, No discards, Cancel keeps that project and the ones
        /// not asked yet open, and the window with them.
        /// </summary>
        [Fact]
        public void Exit_AsksOnceForEachModifiedProject()
        {
            InTabs((ws, main) =>
            {
                string dir = App.NewDir();
                IProject[] projects = new IProject[4];
                string[] files = new string[4];
                // A fixed write time in the past, so a save shows up as a changed write time on
                // the file.
                System.DateTime before = new System.DateTime(2000, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
                for (int i = 0; i < 4; i++)
                {
                    files[i] = System.IO.Path.Combine(dir, "P" + i + ".xct");
                    projects[i] = P049_BLW.BlwApp.NewProject(ws, files[i]);
                    System.IO.File.SetLastWriteTimeUtc(files[i], before);
                    // Edit > Add segment in the memory layout editor.
                    projects[i].Configurations[0].CreateMemorySegment();
                    Assert.True(projects[i].ModificationController.Modified);
                }
                Form first = null;
                foreach (IProject project in projects)
                {
                    Form view = new DORSAVEL.XCT.GUI.Tabbing.TabbingForm { Configuration = project.Configurations[0], MdiParent = main };
                    view.Show();
                    // The first view is remembered and activated below, which makes projects[0]
                    // active and first to be asked.
                    first = first ?? view;
                }
                first.Activate();
                Assert.Same(projects[0], ws.ActiveProject);
                // New projects are temporary: Yes takes the name and path the prompt asks for.
                var shown = Xct.Answering(main.Close, form =>
                {
                    ((ITempProjectMessageForm)form).ProjectName = "P0";
                    ((ITempProjectMessageForm)form).FilePath = files[0];
                    form.DialogResult = DialogResult.Yes;
                }, Xct.Close(DialogResult.No), Xct.Close(DialogResult.Cancel));
                // Three prompts: the cancel stops the exit before the fourth project is asked.
                Assert.Equal(3, shown.Count);
                // Only the project answered Yes was written; the No project's file keeps its old
                // write time.
                Assert.NotEqual(before, System.IO.File.GetLastWriteTimeUtc(files[0]));
                Assert.Equal(before, System.IO.File.GetLastWriteTimeUtc(files[1]));
                // Projects 0 and 1 were closed; project 2 (cancelled) and project 3 (never asked)
                // stay open, and the window stays undisposed.
                Assert.Equal(new[] { projects[2], projects[3] }, System.Linq.Enumerable.ToArray(ws.Projects));
                Assert.False(main.IsDisposed);
            });
        }

        /// <summary>
        /// The workspace's active project, which File > Save Project and Close Project act on, is the one whose tab is shown:
        /// after a view opens, a tab is clicked (while a pad holds the focus, as the hardware list does) and the shown view
        /// closes with its project (the tab in its place is shown).
        /// </summary>
        [Fact]
        public void ActiveProject_IsTheOneOfTheTabShown_AfterOpenSwitchAndClose()
        {
            InTabs((ws, main) =>
            {
                string dir = App.NewDir();
                // A docked text box takes the focus as a pad would, so the active project must
                // follow the shown tab, not the focused control.
                TextBox pad = new TextBox { Dock = DockStyle.Left };
                main.Controls.Add(pad);
                IProject[] projects = new IProject[3];
                for (int i = 0; i < 3; i++)
                {
                    projects[i] = P049_BLW.BlwApp.NewProject(ws, System.IO.Path.Combine(dir, "P" + i + ".xct"));
                    // Focus moves to the pad before each view opens, and the new view's project
                    // must still become active.
                    main.ActiveControl = pad;
                    new DORSAVEL.XCT.GUI.Tabbing.TabbingForm { Configuration = projects[i].Configurations[0], MdiParent = main }.Show();
                    Assert.Same(projects[i], ws.ActiveProject);
                }
                // The test takes this as the tab strip, its items in the order the views opened,
                // so item i belongs to project i.
                ToolStrip strip = System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<ToolStrip>(main.Controls));
                // The order 2, 0, 1 makes every click switch to a different tab.
                foreach (int i in new[] { 2, 0, 1 })
                {
                    main.ActiveControl = pad;
                    strip.Items[i].PerformClick();
                    Assert.Same(projects[i], ws.ActiveProject);
                }
                // Closes project 1's view; the save prompt is answered No, so project 1 closes
                // without saving.
                Xct.Answering(main.ActiveMdiChild.Close, Xct.Close(DialogResult.No));
                Assert.Equal(new[] { projects[0], projects[2] }, System.Linq.Enumerable.ToArray(ws.Projects));
                // The tab shown in the closed one's place is project 2's, and its project is the
                // workspace's active project.
                Assert.Same(projects[2], ((DORSAVEL.XCT.GUI.Tabbing.TabbingForm)main.ActiveMdiChild).Configuration.Project);
                Assert.Same(projects[2], ws.ActiveProject);
            });
        }

        /// <summary>
        /// Runs the body with a main window that shows the configuration views as tabs in its MDI area; the views find the
        /// close command with its texts (the project menu's plug-in needs the main window's). The projects left open are closed.
        /// </summary>
        static void InTabs(System.Action<IWorkspace, Form> body)
        {
            string closeNode = System.IO.Path.Combine(App.NewDir(), "CloseProjectCmdObject.plugin.xml");
            // Writes an extra plug-in file that registers CloseProjectCmd among the main window's
            // menu items, with its assembly as the resource.
            System.IO.File.WriteAllText(closeNode, App.Plugin("CloseProjectCmdObject", "<Resources><Resource location=\"" + typeof(CloseProjectCmd).Assembly.Location + "\"/></Resources>" + App.Extension("Application.GUI.MainWindow.MenuSystem.Items", App.Reflect("CloseProjectCmdObject", typeof(CloseProjectCmd)))));
            P049_BLW.BlwApp.Run(ws =>
            {
                Form main = new Form { IsMdiContainer = true };
                Syncfusion.Windows.Forms.Tools.TabbedMDIManager tabs = new Syncfusion.Windows.Forms.Tools.TabbedMDIManager();
                // Attaching the manager makes the MDI children show as tabs in the main window.
                tabs.AttachToMdiContainer(main);
                main.Show();
                try { body(ws, main); }
                finally
                {
                    // Copied to an array first, because closing a project changes ws.Projects
                    // during the loop; these closes go through the business command.
                    foreach (IProject project in System.Linq.Enumerable.ToArray(ws.Projects))
                        P049_BLW.BlwApp.Cmd<ICommand>("CloseProjectCmd", c => ((IProjectAssignment)c).Project = project);
                    // Disposed through Answering without handlers; no dialog is expected once all
                    // projects are closed.
                    Xct.Answering(main.Dispose);
                    tabs.Dispose();
                }
            }, "DORSAVEL.XCT.GUI.Project.plugin.xml", "DORSAVEL.XCT.GUI.ProjectData.plugin.xml", closeNode);
        }

        /// <summary>
        /// The compiler fills in the caller's source file path at compile time, so the default is
        /// never used.
        /// </summary>
        static string Here([System.Runtime.CompilerServices.CallerFilePath] string here = "") { return here; }
    }
}
