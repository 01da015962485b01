/*
 * These tests drive project commands by name through BlwApp.Cmd, set each command's inputs by
 * casting it to the assignment interfaces it implements, and then check the workspace, the project
 * files and the test log. Each test runs inside BlwApp.Run, which supplies the workspace, and
 * writes its files under directories from NewFile. NewProject creates a project that is already
 * saved and open, so the tests that follow begin from a file on disk. Log is passed as the failure
 * message, so a failed assertion shows what the application logged.
 */
using System.IO;
using System.Linq;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using FunctionLibrary;
using Solrolin.Framework.Core.Commands;
using Xunit;

namespace XCT.Tests.P049_BLW
{
    /// <summary>
    /// xUnit runs tests of one collection one at a time, so these tests never run in parallel with
    /// others that share the framework application.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class ProjectCommandTests
    {
        /// <summary>
        /// Joins the name to the directory that NewDir returns, so tests pass only a file name and
        /// never share a path.
        /// </summary>
        static string NewFile(string name) { return Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), name); }

        /// <summary>
        /// Takes the lock on the entry list while joining it, so a consistent snapshot is read; the
        /// text serves as an assertion message.
        /// </summary>
        static string Log { get { lock (TestLog.Entries) return string.Join("\n", TestLog.Entries); } }

        /// <summary>A new project with one XETK-S30.1 configuration, saved to the file and open in the workspace.</summary>
        static IProject NewProject(IWorkspace ws, string file, string model = "XETK-S30.1")
        {
            IProject project = BlwApp.NewProject(ws, file, model);
            Assert.True(File.Exists(file), Log);
            return project;
        }

        [Fact]
        public void ProjectLifeCycle_NewSaveAsSaveCloseOpenAddExistingSaveAllCloseAll()
        {
            BlwApp.Run(ws =>
            {
                IProject project = NewProject(ws, NewFile("First.xct"));
                Assert.Equal("XETK-S30.1", project.Configurations[0].ModelIdentifier);

                string copy = NewFile("Copy.xct");
                // Save As needs both a target path and a project before it runs.
                BlwApp.Cmd<ICommand>("SaveProjectAsCmd", c => { ((IFilePathAssignment)c).FilePath = copy; ((IProjectAssignment)c).Project = project; });
                Assert.True(File.Exists(copy), Log);
                // Deleting the copy lets the next assertion prove that SaveProjectCmd writes to
                // the path Save As set, not to First.xct.
                File.Delete(copy);
                BlwApp.Cmd<ICommand>("SaveProjectCmd", c => ((IProjectAssignment)c).Project = project);
                Assert.True(File.Exists(copy), Log);

                BlwApp.Cmd<ICommand>("CloseProjectCmd", c => ((IProjectAssignment)c).Project = project);
                Assert.Equal(0, ws.Projects.Count);

                // Typed as IOpenProjectCmd so the opened project can be read back from the
                // command.
                IProject reopened = BlwApp.Cmd<IOpenProjectCmd>("OpenProjectCmd", c => c.FilePath = copy).Project;
                Assert.Equal("XETK-S30.1", reopened.Configurations.Single().ModelIdentifier);

                // A project of the other model of the group: its configuration joins the open project.
                string other = NewFile("Other.xct");
                // Creating and then closing at once leaves only the saved file of the other model
                // for AddExistingProjectCmd to read.
                BlwApp.Cmd<ICommand>("CloseProjectCmd", c => ((IProjectAssignment)c).Project = NewProject(ws, other, "XETK-S21.0"));
                BlwApp.Cmd<ICommand>("AddExistingProjectCmd", c => { ((IFilePathAssignment)c).FilePath = other; ((IProjectAssignment)c).Project = reopened; });
                // The reopened project's one configuration plus the added file's one gives 2.
                Assert.True(2 == reopened.Configurations.Count, Log);

                BlwApp.Cmd<ICommand>("SaveAllCmd");
                Assert.False(reopened.ModificationController.Modified, Log);
                BlwApp.Cmd<ICommand>("CloseAllCmd");
                Assert.Equal(0, ws.Projects.Count);
            });
        }

        /// <summary>A project file whose configurations cannot join the project is refused, and the copy read from it is closed.</summary>
        [Fact]
        public void AddExistingProject_Refused_ClosesTheProjectReadFromTheFile()
        {
            BlwApp.Run(ws =>
            {
                string file = NewFile("Source.xct");
                // The project is closed, so only the file stays; the copy has another name,
                // letting the log entry below identify the project read from it.
                BlwApp.Cmd<ICommand>("CloseProjectCmd", c => ((IProjectAssignment)c).Project = NewProject(ws, file));
                string added = NewFile("Added.xct");
                File.Copy(file, added);

                // A project with no configurations, which the added file's configuration cannot
                // join.
                IProject empty = ws.Projects.New("Empty");
                Assert.Throws<DisplayableException>(() => BlwApp.Cmd<ICommand>("AddExistingProjectCmd", c => { ((IFilePathAssignment)c).FilePath = added; ((IProjectAssignment)c).Project = empty; }));
                // The refusal leaves the target untouched: still no configurations.
                Assert.Empty(empty.Configurations);
                lock (TestLog.Entries)
                    Assert.Contains(TestLog.Entries, e => e.Contains("Project closed 'Added'"));
            });
        }

        [Fact]
        public void Configurations_AddMoveResetDelete()
        {
            BlwApp.Run(ws =>
            {
                IProject first = NewProject(ws, NewFile("A.xct"));
                // Adds a configuration of the other model, so the project has its original one
                // plus this one.
                BlwApp.Cmd<ICommand>("AddNewConfigurationCmd", c => { ((IProjectAssignment)c).Project = first; ((IModelListAssignment)c).Models = new[] { ws.Models.Find("XETK-S21.0") }; });
                Assert.Equal(2, first.Configurations.Count);

                IProject second = NewProject(ws, NewFile("B.xct"), "XETK-S21.0");
                IConfiguration moved = first.Configurations[0];
                // Moving takes the configuration out of first (2 to 1) and sets its Project to
                // second.
                BlwApp.Cmd<ICommand>("MoveConfigurationCmd", c => { ((IConfigAssignment)c).Configuration = moved; ((IProjectAssignment)c).Project = second; });
                Assert.Equal(1, first.Configurations.Count);
                Assert.Same(second, moved.Project);

                IConfigFeature trace = moved.ConfigData.ConfigFeatures.GetConfigFeature("TraceMode");
                trace.Value = "On";
                // Runs with no assignment and still restores the feature to "Off".
                BlwApp.Cmd<ICommand>("ResetConfigFeaturesCmd");
                Assert.Equal("Off", trace.Value);

                // Second had its own configuration plus the moved one; deleting the moved one
                // leaves 1.
                BlwApp.Cmd<ICommand>("DeleteConfigurationCmd", c => ((IConfigAssignment)c).Configuration = moved);
                Assert.Equal(1, second.Configurations.Count);
            });
        }
    }
}
