/*
 * Tests the device commands of the hardware list one command at a time. Each test builds its
 * device through Fake, registers the dialogs and command objects it needs as extension text, then
 * runs the command inside Xct.Run. Xct.Answering answers the dialogs the command opens, and the
 * test counts what it returns. Hooks on the fakes (Calls), their recorded members (Log) and the
 * values they were given (Values) show what a command wrote or handed on. Background work is
 * awaited through wait handles set by a faked search and by the CountErrors hook, so no thread
 * still uses a fake when the next test resets them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.HAC.Project;
using DORSAVEL.XCT.UIP.HardwareList;
using Xunit;
using XCT.Tests.P053_UIPProject;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P038_DeviceCommands
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these never run in parallel
    /// with the other FrameworkApplication tests.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class DeviceCommandsTests
    {
        /// <summary>
        /// Extension text that registers the real message form and alias form under XCT.GUI. Tests
        /// append further extension text to it with +, as the hex editor and download tests do.
        /// </summary>
        static readonly string Forms = App.Extension("XCT.GUI", App.Reflect("MessageForm", typeof(MessageForm)), App.Reflect("EditDeviceAliasForm", typeof(EditDeviceAliasForm)));

        /// <summary>
        /// Builds a device whose reset and page writes are recorded into the caller's list in call
        /// order, so a test can compare the written modes and pages against an expected sequence.
        /// </summary>
        static IDevice Device(List<object> written)
        {
            IDevice device = Fake.Of<IDevice>();
            Fake f = Fake.Get(device);
            // The first argument is the reset mode or page being written. Returning true reports
            // the write as accepted, so the command goes on to update the device state (ECUReset,
            // for example).
            f.Calls["WriteECUReset"] = a => { written.Add(a[0]); return true; };
            f.Calls["WriteECUPage"] = a => { written.Add(a[0]); return true; };
            return device;
        }

        [Fact]
        public void EditAlias_WritesTheNewAlias_AndKeepsTheOldOneWhenTheDeviceRefuses()
        {
            Xct.Run(Forms, a =>
            {
                IDevice device = Device(new List<object>());
                Fake f = Fake.Get(device);
                // The alias the device starts with, which a refused write must leave unchanged.
                f.Values["Alias"] = "old";
                bool accept = false;
                // The lambda captures accept instead of copying it, so setting accept to true
                // further down changes the device's answer without registering the hook again.
                f.Calls["WriteAlias"] = args => accept;
                EditDeviceAliasCmd cmd = new EditDeviceAliasCmd();
                cmd.SetContext(device);
                // The same answer serves both runs: it types "bench" into the alias dialog and
                // closes it with OK.
                System.Action<Form> rename = form => { ((IEditDeviceAliasForm)form).Alias = "bench"; form.DialogResult = DialogResult.OK; };

                // accept is still false, so the device refuses the write and the alias read back
                // stays "old".
                Xct.Answering(cmd.Run, rename);
                Assert.Equal("old", device.Alias);

                // With the device now accepting, the same run changes the alias to "bench".
                accept = true;
                Xct.Answering(cmd.Run, rename);
                Assert.Equal("bench", device.Alias);
            }, typeof(EditDeviceAliasCmd), typeof(MessageForm));
        }

        [Fact]
        public void SetAndReleaseReset_AskFirst_ThenWriteTheirResetMode()
        {
            Xct.Run(Forms, a =>
            {
                List<object> written = new List<object>();
                IDevice device = Device(written);
                // Two reset commands share one device and one written list, so the order of
                // entries shows which command wrote which mode.
                SetLogicalResetECUCmd logical = new SetLogicalResetECUCmd();
                logical.SetContext(device);
                SetResetECUCmd physical = new SetResetECUCmd();
                physical.SetContext(device);

                // The logical reset asks first; answering No ends the run after that single
                // dialog, before anything is written.
                Assert.Single(Xct.Answering(logical.Run, Xct.Close(DialogResult.No)));
                Assert.Empty(written);
                // Answering Yes writes the physical mode as the first entry and leaves the device
                // marked as reset.
                Xct.Answering(physical.Run, Xct.Close(DialogResult.Yes));
                Assert.Equal(new object[] { EcuResetMode.Physical_Reset }, written);
                Assert.True(device.ECUReset);

                // Once a reset is set, a further one is written without asking.
                Assert.Empty(Xct.Answering(logical.Run));
                // The logical run without a question still appended one entry, which must not be
                // the physical mode.
                Assert.Equal(2, written.Count);
                Assert.NotEqual(EcuResetMode.Physical_Reset, written[1]);

                // The release asks while a reset is set.
                ReleaseResetECUCmd release = new ReleaseResetECUCmd();
                release.SetContext(device);
                // The release asks once; after Yes it appends Release_from_Reset as the third
                // entry and clears ECUReset.
                Assert.Single(Xct.Answering(release.Run, Xct.Close(DialogResult.Yes)));
                Assert.Equal(EcuResetMode.Release_from_Reset, written[2]);
                Assert.False(device.ECUReset);
            }, typeof(SetResetECUCmd), typeof(MessageForm));
        }

        [Fact]
        public void HexEditor_WarnsOnce_ThenShowsTheDeviceMemory()
        {
            // Registers the real hex editor as well, so the command can open it next to the
            // message form.
            string editor = App.Extension("XCT.GUI", App.Reflect("HexEditor", typeof(DORSAVEL.XCT.GUI.HexEditor.HexEditor)));
            Xct.Run(Forms + editor, a =>
            {
                IDevice device = Device(new List<object>());
                // The device memory the editor displays: four bytes returned by the hardware
                // device's raw read.
                Fake.Get(device).At("HardwareDevice").Calls["GetRawBytes"] = args => new byte[] { 0xDE, 0xAD, 0xBE, 0xEF };
                ShowHexEditorCmd cmd = new ShowHexEditorCmd();
                cmd.SetContext(device);
                string dump = null;
                // Answers the editor window: it reads the editor's text and then closes the window
                // so the run can return.
                System.Action<Form> read = form =>
                {
                    // Processes pending window messages first, so whatever the form queued while
                    // showing has run before its text is read.
                    Application.DoEvents();
                    // Takes the first multi-line text box among all the form's controls as the
                    // dump.
                    dump = System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<TextBox>(Xct.All(form)), t => t.Multiline).Text;
                    form.Close();
                };

                // On the first run two dialogs appear: the warning, answered Yes, and then the
                // editor, which read answers.
                Assert.Equal(2, Xct.Answering(cmd.Run, Xct.Close(DialogResult.Yes), read).Count);
                // The four bytes appear as one row: an eight-digit zero offset, two spaces, then
                // the bytes in hex. Trim drops any padding around that row.
                Assert.Equal("00000000  DE AD BE EF", dump.Trim());
                // On the second run only the editor shows, so the warning appears once per command
                // instance.
                Assert.Single(Xct.Answering(cmd.Run, read));
            }, typeof(ShowHexEditorCmd), typeof(MessageForm));
        }

        /// <summary>
        /// Set when the background search has counted its errors, its last step: after it the search's thread uses
        /// no stand-in that the next test resets.
        /// </summary>
        static System.Threading.ManualResetEvent SearchEnds()
        {
            System.Threading.ManualResetEvent counted = new System.Threading.ManualResetEvent(false);
            // Returning 0 reports that no errors were counted. Set is called on the search's
            // thread, and the test thread waits on it.
            Xct.ErrorMessaging.Calls["CountErrors"] = args => { counted.Set(); return 0; };
            return counted;
        }

        /// <summary>
        /// The hardware search runs in the background while the busy message shows. (The message
        /// is closed through the window thread's message queue, which under Mono is the first
        /// thread that made a window, so the test does not wait for it.)
        /// </summary>
        [Fact]
        public void RefreshHardware_SearchesInTheBackground_BehindABusyMessage()
        {
            // The worker the refresh command runs. Its Run records the thread it runs on, blocks
            // until release is set (at most 5 s), then signals done.
            Fake search = new Fake(typeof(Solrolin.Framework.Core.Commands.ICommand));
            System.Threading.ManualResetEvent release = new System.Threading.ManualResetEvent(false), done = new System.Threading.ManualResetEvent(false);
            int searchThread = 0;
            // Returning null satisfies the faked Run without a result.
            search.Calls["Run"] = args => { searchThread = System.Threading.Thread.CurrentThread.ManagedThreadId; release.WaitOne(5000); done.Set(); return null; };
            // The real busy form and the faked search worker are registered under the node names
            // the refresh command asks for.
            string nodes = App.Extension("XCT.GUI", App.Reflect("BusyMessageForm", typeof(BusyMessageForm))) + App.Extension("XCT.BLW", Xct.Object("RefreshHardwareCmd", search.Proxy));
            Xct.Run(nodes, a =>
            {
                // The hook goes in before the search starts, so the search cannot count its errors
                // before the handle can be set.
                System.Threading.ManualResetEvent counted = SearchEnds();
                // release is still unset at this point, so a search running on this thread would
                // block here for up to 5 s and the busy form could not be seen as visible while it
                // was busy.
                new RefreshHardwareCmd().Run();
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is BusyMessageForm && f.Visible);

                // Lets the blocked search finish. done confirms its Run returned, and counted
                // confirms the search reached its last step.
                release.Set();
                Assert.True(done.WaitOne(5000));
                Assert.True(counted.WaitOne(60000));
                // The worker ran on a thread other than the test's own.
                Assert.NotEqual(System.Threading.Thread.CurrentThread.ManagedThreadId, searchThread);
                // ToList takes a copy first, so hiding forms does not alter OpenForms while the
                // loop enumerates it.
                foreach (BusyMessageForm busy in Application.OpenForms.OfType<BusyMessageForm>().ToList())
                    busy.HideWindow(); // stops its clock as well
            }, typeof(RefreshHardwareCmd), typeof(MessageForm));
        }

        /// <summary>An upload asks first and hands the configuration and the device to the upload.</summary>
        [Fact]
        public void Upload_AsksFirst_ThenUploadsIntoTheConfiguration()
        {
            // The upload worker implements the assignment interfaces, so the command can hand it
            // Configuration and Device, which the Fake records in Values.
            Fake upload = new Fake(typeof(Solrolin.Framework.Core.Commands.ICommand), typeof(IConfigAssignment), typeof(IDeviceAssignment));
            string nodes = App.Extension("XCT.GUI", App.Reflect("UploadMessageForm", typeof(UploadMessageForm))) + App.Extension("XCT.BLW", Xct.Object("UploadConfigurationCmd", upload.Proxy));
            Xct.Run(nodes, a =>
            {
                IDevice device = Device(new List<object>());
                // Makes the device ready to upload, so the command gets as far as asking.
                Fake.Get(device).Calls["IsReadyToUpload"] = args => true;
                IConfiguration config = Fake.Of<IConfiguration>();
                // The upload takes both its device and its configuration from the workspace's
                // active ones.
                Xct.Workspace.Values["ActiveDevice"] = device;
                Xct.Workspace.Values["ActiveConfiguration"] = config;

                // Cancel on the question ends the run after one dialog, and the worker's log stays
                // empty.
                Assert.Single(Xct.Answering(new UploadConfigurationCmd().Run, Xct.Close(DialogResult.Cancel)));
                Assert.Empty(upload.Log);

                // OK passes the active configuration and device to the worker and then runs it.
                Xct.Answering(new UploadConfigurationCmd().Run, Xct.Close(DialogResult.OK));
                Assert.Same(config, upload.Values["Configuration"]);
                Assert.Same(device, upload.Values["Device"]);
                Assert.Contains("Run", upload.Log);
            }, typeof(UploadConfigurationCmd), typeof(MessageForm));
        }

        /// <summary>
        /// A download asks first, then writes the active configuration to its device behind the
        /// busy message; an invalid configuration is refused with a message and nothing is written.
        /// </summary>
        [Fact]
        public void Download_AsksFirst_AndRefusesAnInvalidConfiguration()
        {
            // The download worker takes only a configuration. Its device is found through the
            // configuration, as set up below.
            Fake download = new Fake(typeof(Solrolin.Framework.Core.Commands.ICommand), typeof(IConfigAssignment));
            Fake busy = new Fake(typeof(IBusyMessageForm));
            // Forms is added so the message form is registered for the refusal of an invalid
            // configuration.
            string nodes = App.Extension("XCT.GUI", App.Reflect("DownloadMessageForm", typeof(DownloadMessageForm)), Xct.Object("BusyMessageForm", busy.Proxy))
                + Forms + App.Extension("XCT.BLW", Xct.Object("DownloadConfigurationCmd", download.Proxy));
            Xct.Run(nodes, a =>
            {
                IDevice device = Device(new List<object>());
                Fake.Get(device).Calls["IsReadyToDownload"] = args => true;
                IConfiguration config = Fake.Of<IConfiguration>();
                // The download's device is the configuration's own Device rather than a device on
                // the workspace.
                Fake.Get(config).Values["Device"] = device;
                Xct.Workspace.Values["ActiveConfiguration"] = config;

                // Cancel ends the run after one dialog, and nothing reaches the download worker.
                Assert.Single(Xct.Answering(new DownloadConfigurationCmd().Run, Xct.Close(DialogResult.Cancel)));
                Assert.Empty(download.Log);
                // The busy message made for the run is hidden (its clock stopped) though it never showed.
                Assert.Equal(new[] { "HideWindow" }, busy.Log);

                // OK hands the active configuration to the worker and runs it.
                Xct.Answering(new DownloadConfigurationCmd().Run, Xct.Close(DialogResult.OK));
                Assert.Same(config, download.Values["Configuration"]);
                Assert.Contains("Run", download.Log);

                // The log is cleared so the next check sees only the third run.
                download.Log.Clear();
                // From now on the configuration reports an invalidity type (Rasters) in place of
                // its default answer.
                Fake.Get(config).Calls["CheckConfigValidity"] = args => EInvalidtyType.Rasters;
                // One dialog shows, and the run ends without calling the worker.
                Assert.Single(Xct.Answering(new DownloadConfigurationCmd().Run, Xct.Close(DialogResult.OK)));
                Assert.Empty(download.Log);
            }, typeof(DownloadConfigurationCmd), typeof(MessageForm));
        }

        [Fact]
        public void SwitchPage_WritesTheOtherPage()
        {
            Xct.Run(Forms, a =>
            {
                List<object> written = new List<object>();
                IDevice device = Device(written);
                SwitchECUPageCmd cmd = new SwitchECUPageCmd();
                cmd.SetContext(device);

                // From the working page the command writes Reference, and from the reference page
                // it writes Working, so the list holds the pages in that order.
                device.CurrentDevicePage = EMemoryPage.Working;
                cmd.Run();
                device.CurrentDevicePage = EMemoryPage.Reference;
                cmd.Run();
                Assert.Equal(new object[] { EMemoryPage.Reference, EMemoryPage.Working }, written);
            }, typeof(SwitchECUPageCmd), typeof(MessageForm));
        }

        /// <summary>With two pages the menu names the page that Run switches to.</summary>
        [Fact]
        public void SwitchPage_MenuNamesTheOtherPage()
        {
            Xct.Run(Forms, a =>
            {
                IDevice device = Device(new List<object>());
                // With two pages the menu item names a target page; this count is what the menu
                // text depends on here.
                Fake.Get(device).Values["AvailablePageCount"] = 2;
                SwitchECUPageCmd cmd = new SwitchECUPageCmd();
                cmd.SetContext(device);
                // A faked menu item context records the Text that OnUpdateUI assigns to it.
                Fake context = new Fake(typeof(Solrolin.Framework.Core.GAL.IMenuItemContext));

                device.CurrentDevicePage = EMemoryPage.Working;
                // While on Working the item offers the Reference page, and while on Reference it
                // offers the Working page.
                cmd.OnUpdateUI((Solrolin.Framework.Core.GAL.IMenuItemContext)context.Proxy);
                Assert.Equal("Switch To Reference Page", context.Values["Text"]);
                device.CurrentDevicePage = EMemoryPage.Reference;
                cmd.OnUpdateUI((Solrolin.Framework.Core.GAL.IMenuItemContext)context.Proxy);
                Assert.Equal("Switch To Working Page", context.Values["Text"]);
            }, typeof(SwitchECUPageCmd), typeof(DORSAVEL.XCT.GUI.HardwareList.HardwareListControl));
        }

        /// <summary>
        /// Download to a device of the context: the warning on a configuration that is not fixed (while the user
        /// wants it) can stop it; confirmed, the configuration goes to that device, and a ticked "do not show
        /// again" turns the warning off.
        /// </summary>
        [Fact]
        public void DownloadTo_WarnsFirst_ThenDownloadsToTheContextDevice()
        {
            // The faked download command records the Configuration and Device it is given and
            // whether Run was called.
            Fake download = new Fake(typeof(DORSAVEL.XCT.BLW.Project.IDownloadConfigurationCmd));
            Fake settings = new Fake(typeof(IApplicationSettings));
            Fake busy = new Fake(typeof(IBusyMessageForm));
            // ApplicationSettings is faked under XCT.BLC, so the test can read back the warning
            // switch the command turns off.
            string nodes = App.Extension("XCT.GUI", App.Reflect("DownloadMessageForm", typeof(DownloadMessageForm)), Xct.Object("BusyMessageForm", busy.Proxy))
                + Forms + App.Extension("XCT.BLW", Xct.Object("DownloadConfigurationToCmd", download.Proxy)) + App.Extension("XCT.BLC", Xct.Object("ApplicationSettings", settings.Proxy));
            Xct.Run(nodes, a =>
            {
                IDevice device = Device(new List<object>());
                Fake.Get(device).Calls["IsReadyToDownload"] = args => true;
                // The device's configuration features and the project's active versions are set to
                // an empty list and an empty set.
                Fake.Get(device).At("HardwareConfiguration.ConfigData.ConfigFeatures").Values["ConfigFeature"] = new List<IConfigFeature>();
                IConfiguration config = Fake.Of<IConfiguration>();
                Fake.Get(config).At("Project.ProjectData.CalibrationHandles").Values["ActiveLertVersions"] = new HashSet<DORSAVEL.XCT.BLC.Model.LertVersions>();
                Xct.Workspace.Values["ActiveConfiguration"] = config;
                // The warning is switched on, so the first dialog of each run is the warning.
                settings.Values["DisplayDynamicDownloadWarning"] = true;
                DownloadConfigurationToCmd cmd = new DownloadConfigurationToCmd();
                cmd.SetContext(device);

                // Cancel on the warning ends the run after one dialog. Nothing is downloaded, and
                // the busy form made for the run is only hidden.
                Assert.Single(Xct.Answering(cmd.Run, Xct.Close(DialogResult.Cancel)));
                Assert.Empty(download.Log);
                Assert.Equal(new[] { "HideWindow" }, busy.Log);

                // The first answer ticks the user option and confirms the warning; the second
                // answer confirms the next dialog with OK.
                var shown = Xct.Answering(cmd.Run, form => { ((IMessageFormExtended)form).UserOption = true; form.DialogResult = DialogResult.OK; }, Xct.Close(DialogResult.OK));
                Assert.Equal(2, shown.Count);
                Assert.Same(config, download.Values["Configuration"]);
                Assert.Same(device, download.Values["Device"]);
                Assert.Contains("Run", download.Log);
                // The ticked option wrote false back into the settings, which turns the warning
                // off for later runs.
                Assert.Equal(false, settings.Values["DisplayDynamicDownloadWarning"]);
            }, typeof(DownloadConfigurationToCmd), typeof(MessageForm));
        }

        /// <summary>The debug information of the selected device is written to the log folder, which the message names.</summary>
        [Fact]
        public void GetDebugInfo_WritesTheSelectedDevicesInfoToTheLogFolder()
        {
            Xct.Run(Forms, a =>
            {
                IDevice device = Device(new List<object>());
                string folder = null;
                // Records the folder the device writes into; returning null satisfies the faked
                // call.
                Fake.Get(device).Calls["WriteDebugInfoToFiles"] = args => { folder = (string)args[0]; return null; };
                // Marks debug information as supported by the device model, which the menu check
                // below relies on.
                Fake.Get(device).At("ModelData.VisualParameters").Values["DebugInfoSupported"] = true;
                // This command takes its device from the workspace's active device; no SetContext
                // call is made.
                Xct.Workspace.Values["ActiveDevice"] = device;
                GetDebugInfoCmd cmd = new GetDebugInfoCmd();
                Fake context = new Fake(typeof(Solrolin.Framework.Core.GAL.IMenuItemContext));
                cmd.OnUpdateUI((Solrolin.Framework.Core.GAL.IMenuItemContext)context.Proxy);
                // With support on and an active device, the menu item is enabled.
                Assert.Equal(true, context.Values["Enabled"]);

                string message = null;
                // Reads the message text and closes the message with No.
                Xct.Answering(cmd.Run, form => { message = ((IMessageFormExtended)form).Message; form.DialogResult = DialogResult.No; });
                // The device wrote into the general log file path, and that same folder is named
                // in the message.
                Assert.Equal(FunctionLibrary.DorsavelGeneralDll.getDorsavelLogFilePath(), folder);
                Assert.Contains(folder, message);
            }, typeof(GetDebugInfoCmd), typeof(MessageForm));
        }

        /// <summary>The calibration wake-up starts only when the active configuration holds a valid one; stop stops it.</summary>
        [Fact]
        public void CalWakeup_StartsOnlyWithAValidWakeupOfTheConfiguration_AndStops()
        {
            Xct.Run(Forms, a =>
            {
                IDevice device = Device(new List<object>());
                Fake.Get(device).Calls["IsReadyToDownload"] = args => true;
                IConfiguration config = Fake.Of<IConfiguration>();
                // The configuration's wake-up settings. Enabled and Valid stay unset until further
                // down.
                Fake wakeup = Fake.Get(config).At("ConfigData.CalibrationWakeupEnable");
                Xct.Workspace.Values["ActiveConfiguration"] = config;
                StartCalWakeupCmd start = new StartCalWakeupCmd();
                start.SetContext(device);
                StopCalWakeupCmd stop = new StopCalWakeupCmd();
                stop.SetContext(device);

                // With no valid wake-up in the configuration, start shows one message (answered
                // OK) and does not start anything.
                Assert.Single(Xct.Answering(start.Run, Xct.Close(DialogResult.OK)));
                wakeup.Values["Enabled"] = true;
                wakeup.At("CalibrationWakeupData").Values["Valid"] = true;
                // Once Enabled and Valid are set, start runs without any dialog.
                Assert.Empty(Xct.Answering(start.Run));
                stop.Run();
                // Only calls ending in CalibrationWakeup are kept from the device log: exactly one
                // start and then one stop. This also shows the first run started nothing.
                Assert.Equal(new[] { "StartCalibrationWakeup", "StopCalibrationWakeup" }, Fake.Get(device).Log.Where(n => n.EndsWith("CalibrationWakeup")));
            }, typeof(StartCalWakeupCmd), typeof(MessageForm));
        }

        /// <summary>A reboot asks first, then reboots the device and searches the hardware again; disconnect removes the device.</summary>
        [Fact]
        public void Reboot_AsksFirst_AndDisconnectRemovesTheDevice()
        {
            Fake search = new Fake(typeof(Solrolin.Framework.Core.Commands.ICommand));
            System.Threading.ManualResetEvent searched = new System.Threading.ManualResetEvent(false);
            // Set returns a bool, which stands as the faked Run's result.
            search.Calls["Run"] = args => searched.Set();
            // The busy form is a plain fake here, so no window shows while the search runs.
            string nodes = Forms + App.Extension("XCT.GUI", Xct.Object("BusyMessageForm", Fake.Of<IBusyMessageForm>())) + App.Extension("XCT.BLW", Xct.Object("RefreshHardwareCmd", search.Proxy));
            Xct.Run(nodes, a =>
            {
                System.Threading.ManualResetEvent counted = SearchEnds();
                IDevice device = Device(new List<object>());
                RebootXetkCmd reboot = new RebootXetkCmd();
                reboot.SetContext(device);

                // No ends the run after the question, and no reboot reaches the workspace.
                Assert.Single(Xct.Answering(reboot.Run, Xct.Close(DialogResult.No)));
                Assert.DoesNotContain("RebootDevice", Xct.Workspace.Log);
                // Yes reboots through the workspace and then starts a hardware search. The test
                // waits for that search and for its error count so that no search thread outlives
                // the test.
                Xct.Answering(reboot.Run, Xct.Close(DialogResult.Yes));
                Assert.Contains("RebootDevice", Xct.Workspace.Log);
                Assert.True(searched.WaitOne(5000));
                Assert.True(counted.WaitOne(60000));

                DisconnectDeviceCmd disconnect = new DisconnectDeviceCmd();
                disconnect.SetContext(device);
                object[] removed = null;
                // Records the arguments of the removal; returning null satisfies the faked call.
                Xct.Workspace.Calls["RemoveDevice"] = args => { removed = args; return null; };
                disconnect.Run();
                // The device is removed with true as the second argument.
                Assert.Equal(new object[] { device, true }, removed);
            }, typeof(RebootXetkCmd), typeof(MessageForm));
        }

        /// <summary>Fixed IP settings entered in the dialog are written to the device; automatic ones take the device's defaults.</summary>
        [Fact]
        public void EditIPSettings_WritesFixedOrDefaultSettings()
        {
            Fake hardware = new Fake(typeof(DORSAVEL.XCT.HAC.Project.IHardware));
            // A synchronization object is given to the faked hardware for the command to use.
            hardware.Values["Synchronization"] = Fake.Of<DORSAVEL.XCT.HAC.Project.ISynchronization>();
            string nodes = App.Extension("XCT.GUI", App.Reflect("EditNetworkSettingsForm", typeof(EditNetworkSettingsForm))) + App.Extension("XCT.HAC", Xct.Object("Hardware", hardware.Proxy));
            Xct.Run(nodes, a =>
            {
                IDevice device = Device(new List<object>());
                // The device's default IP settings, which the automatic choice falls back to.
                Fake defaults = Fake.Get(device).At("HardwareDevice.DefaultIPSettings");
                defaults.Values["Address"] = 0xC0A80001u;
                defaults.Values["SubnetMask"] = 0xFFFFFF00u;
                EditIPSettingsCmd cmd = new EditIPSettingsCmd();
                cmd.SetContext(device);

                Xct.Answering(cmd.Run, form =>
                {
                    // Chooses fixed settings and enters an address and a mask that differ from the
                    // defaults, so the asserts can tell which values were written.
                    IEditIPSettingsForm edit = (IEditIPSettingsForm)form;
                    edit.AutoSettings = false;
                    edit.IPAddress = 0x7F000001u;
                    edit.SubnetMask = 0xFF000000u;
                    form.DialogResult = DialogResult.OK;
                });
                // The entered values are stored as fixed settings on the device and then written
                // to it.
                Assert.True(device.IPSettings.Fixed);
                Assert.Equal(0x7F000001u, device.IPSettings.Address);
                Assert.Equal(0xFF000000u, device.IPSettings.SubnetMask);
                Assert.Contains("WriteIPSettings", Fake.Get(device).Log);

                // Automatic settings clear Fixed and copy the default address into the device's
                // settings.
                Xct.Answering(cmd.Run, form => { ((IEditIPSettingsForm)form).AutoSettings = true; form.DialogResult = DialogResult.OK; });
                Assert.False(device.IPSettings.Fixed);
                Assert.Equal(0xC0A80001u, device.IPSettings.Address);
                // Only the presence of the key is checked here, not its value.
                Assert.True(hardware.Values.ContainsKey("ConflictLogFlag"));
            }, typeof(EditIPSettingsCmd), typeof(EditNetworkSettingsForm));
        }

        /// <summary>
        /// Upload as new configuration asks first and uploads into the active project; upload as new project uploads
        /// into a temporary project file; a device that is not ready uploads nothing.
        /// </summary>
        [Fact]
        public void UploadAsNew_UploadsIntoTheActiveProject_OrANewTemporaryProject()
        {
            // Both workers implement the assignment interfaces through which the commands hand
            // over project, name, file path and device.
            Fake asConfig = new Fake(typeof(Solrolin.Framework.Core.Commands.ICommand), typeof(IProjectAssignment), typeof(IDeviceAssignment));
            Fake asProject = new Fake(typeof(Solrolin.Framework.Core.Commands.ICommand), typeof(IProjectNameAssignment), typeof(IFilePathAssignment), typeof(IDeviceAssignment));
            string nodes = App.Extension("XCT.GUI", App.Reflect("UploadAsNewConfigForm", typeof(UploadAsNewConfigForm)))
                + App.Extension("XCT.BLW", Xct.Object("UploadAsNewConfigCmd", asConfig.Proxy), Xct.Object("UploadAsNewProjectCmd", asProject.Proxy));
            Xct.Run(nodes, a =>
            {
                IDevice device = Device(new List<object>());
                IProject project = Fake.Of<IProject>();
                Xct.Workspace.Values["ActiveProject"] = project;
                UploadAsNewConfigurationCmd uploadAsConfig = new UploadAsNewConfigurationCmd();
                uploadAsConfig.SetContext(device);
                UploadAsNewProjectCmd uploadAsProject = new UploadAsNewProjectCmd();
                uploadAsProject.SetContext(device);

                // The device is not ready yet, so neither command reaches its worker; each one
                // adds an entry to the error buffer, which makes two in all.
                uploadAsConfig.Run();
                uploadAsProject.Run();
                Assert.Empty(asConfig.Log);
                Assert.Empty(asProject.Log);
                Assert.Equal(2, Xct.ErrorBuffer.Log.Count);

                // From here on the device reports that it is ready to upload.
                Fake.Get(device).Calls["IsReadyToUpload"] = args => true;
                // Cancel on the upload-as-configuration dialog leaves the worker untouched.
                Assert.Single(Xct.Answering(uploadAsConfig.Run, Xct.Close(DialogResult.Cancel)));
                Assert.Empty(asConfig.Log);
                // OK hands the workspace's active project and the device to the worker, then runs
                // it.
                Xct.Answering(uploadAsConfig.Run, Xct.Close(DialogResult.OK));
                Assert.Same(project, asConfig.Values["Project"]);
                Assert.Same(device, asConfig.Values["Device"]);
                Assert.Contains("Run", asConfig.Log);

                // Upload as a new project runs without a dialog. The project name is the file name
                // without its extension: a FilePath ending in X.xct gives the name X.
                uploadAsProject.Run();
                Assert.Same(device, asProject.Values["Device"]);
                Assert.Equal(System.IO.Path.GetFileNameWithoutExtension((string)asProject.Values["FilePath"]), asProject.Values["ProjectName"]);
                Assert.Contains("Run", asProject.Log);
            }, typeof(UploadAsNewConfigurationCmd), typeof(UploadAsNewConfigForm));
        }

        /// <summary>Compare tells whether the device holds what a download of the active configuration would write, and names the difference.</summary>
        [Fact]
        public void Compare_TellsWhetherTheDeviceHoldsTheConfiguration()
        {
            Xct.Run(Forms, a =>
            {
                ETK_XETK_DATA desired;
                FunctionLibrary.XcpA2lExportData xcp;
                // Reads the sample project into the data a download would write; the export data
                // is not used.
                FunctionLibrary.OhiDataTransformer.LoadFromFile(Sample(), out desired, out xcp);
                // A deep copy, so changing what the device reports leaves the desired data
                // unchanged.
                ETK_XETK_DATA current = FunctionLibrary.OhiDataTransformer.CreateDeepCopy(desired);
                IDevice device = Device(new List<object>());
                // The device's upload returns the copy, which the command compares with the
                // configuration's download data.
                Fake.Get(device).At("HardwareDevice").Calls["Upload"] = args => current;
                IConfiguration config = Fake.Of<IConfiguration>();
                Fake.Get(config).Calls["CreateDownloadData"] = args => desired;
                // No keys are verification-relevant, so only the data itself is compared.
                Fake.Get(config).At("ModelData.ConfigFeatureHandling").Calls["GetVerificationRelevantKeys"] = args => new string[0];
                Xct.Workspace.Values["ActiveConfiguration"] = config;
                CompareConfigurationWithDeviceCmd cmd = new CompareConfigurationWithDeviceCmd();
                cmd.SetContext(device);
                string message = null;
                System.Action<Form> read = form => { message = ((IMessageFormExtended)form).Message; form.DialogResult = DialogResult.OK; };

                Xct.Answering(cmd.Run, read);
                Assert.Contains("equal", message);
                // Moving the second memory segment by 0x100 makes the address differ, which the
                // message names. The sample must hold at least two segments.
                current.MEMORY_SEGMENTS[1].ADDRESS += 0x100;
                Xct.Answering(cmd.Run, read);
                Assert.Contains("differ. Wrong address!", message);
            }, typeof(CompareConfigurationWithDeviceCmd), typeof(MessageForm));
        }

        /// <summary>
        /// CallerFilePath fills in the path of this source file at compile time. The sample is
        /// therefore found next to the test sources (P038_DeviceCommands, up one level, then
        /// P024_FunctionLibrary/Samples), so the source tree must be present when the tests run.
        /// </summary>
        static string Sample([System.Runtime.CompilerServices.CallerFilePath] string here = "")
        {
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(here), "..", "P024_FunctionLibrary", "Samples", "Project.xct");
        }
    }
}
