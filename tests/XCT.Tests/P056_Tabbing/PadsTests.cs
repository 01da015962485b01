/*
 * Checks the application log and error/warning list pads inside the GUI test harness. The fact
 * hands the static Pads method, by name and with a fresh folder, to GuiApp.InDomain. Pads ships
 * the tabbing plugin and runs the main window. It then toggles each pad through its menu command,
 * reading the checked state with Checked. It adds entries through the factory-made pad objects and
 * reads what each ListView shows with Texts.
 */
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.GUI.Tabbing;
using DORSAVEL.XCT.GUI.Tabbing.Commands;
using FunctionLibrary;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;
using Fake = XCT.Tests.P053_UIPProject.Fake;
using GuiApp = XCT.Tests.P028_SyncFusionUI.GuiApp;

namespace XCT.Tests.P056_Tabbing
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, never in parallel.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class PadsTests
    {
        [Fact]
        public void ApplicationLogAndErrorList_ShowAndHideFromTheirMenuCommands_AndListWhatIsLogged()
        {
            GuiApp.InDomain(GetType(), nameof(Pads), App.NewDir());
        }

        /// <summary>
        /// The fake context records what OnUpdateUI sets; the bool cast fails if the command stored
        /// no boolean under Checked.
        /// </summary>
        static bool Checked(IMenuCommand command)
        {
            Fake context = new Fake(typeof(IMenuItemContext));
            command.OnUpdateUI((IMenuItemContext)context.Proxy);
            return (bool)context.Values["Checked"];
        }

        static string[] Texts(Control pad, int column)
        {
            // Single throws unless the pad holds exactly one ListView among its controls.
            ListView list = XCT.Tests.P053_UIPProject.Xct.All(pad).OfType<ListView>().Single();
            // Returns one text per row in display order; SubItems[column] throws for a row with
            // fewer sub-items than column + 1.
            return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        public static void Pads(string dir)
        {
            GuiApp.Ship(dir, "DORSAVEL.XCT.GUI.Tabbing.plugin.xml");
            GuiApp.Run(dir, XCT.Tests.P028_SyncFusionUI.MainWindowTests.MenuPlugin, window =>
            {
                ShowApplicationLogCmd showLog = new ShowApplicationLogCmd();
                Assert.False(Checked(showLog));
                showLog.Run();
                Assert.True(Checked(showLog));
                IApplicationLog log = SAF.New<IApplicationLog>("XCT.GUI.ApplicationLogControl");
                log.AddEntry("Download failed", XctMessageType.Error);
                // Pump is given the condition that column 2 holds the new entry, and the assertion
                // after it checks the same list again.
                GuiApp.Pump(() => Texts((Control)log, 2).Contains("Download failed"));
                Assert.Contains("Download failed", Texts((Control)log, 2));
                showLog.Run();
                Assert.False(Checked(showLog));

                ShowErrorsWarningsListCmd showList = new ShowErrorsWarningsListCmd();
                showList.Run();
                Assert.True(Checked(showList));
                IErrorWarningList list = SAF.New<IErrorWarningList>("XCT.GUI.ErrorWarningListControl");
                list.AddWarning("Raster unused", Categories.Rasters);
                list.AddError("Segment overlaps", Categories.MemorySegments);
                // The error was added last yet is expected first, so the list does not keep
                // insertion order.
                Assert.Equal(new[] { "Segment overlaps", "Raster unused" }, Texts((Control)list, 0));
                // Clearing MemorySegments removes only the error, so the Rasters warning stays
                // alone.
                list.ClearCategory(Categories.MemorySegments);
                Assert.Equal(new[] { "Raster unused" }, Texts((Control)list, 0));
            });
        }
    }
}
