/*
 * Tests the bypass editor page against fakes. Model and Configuration build nested fakes that
 * reach the synchronized DMA stim from two sides: the model's visual parameters and the project's
 * bypass methods. Stim fixes the stim's mailbox address. Services.Inject, and Services.Workspace
 * where used, are called for the editor's assembly before the editor is built, and setting
 * Configuration then fills the grid. The first test compares with a second configuration, edits
 * the mailbox address through that row's display handler and resets the stim to default. The
 * second test checks that the page reports itself hidden when the model offers no such method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using DORSAVEL.XCT.BLC.Project;
using IModelData = DORSAVEL.XCT.BLC.Model.IModelData;
using IVisualParameters = DORSAVEL.XCT.BLC.Model.IVisualParameters;
using ISynchronizedDmaStim = DORSAVEL.XCT.BLC.Project.ISynchronizedDmaStim;
using IBypassMethods = DORSAVEL.XCT.BLC.Project.IBypassMethods;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using Editor = DORSAVEL.XCT.GUI.BypassEditor.Controls.BypassEditor;

namespace XCT.Tests.P033_BypassEditor
{
    public class BypassEditorTests
    {
        /// <summary>
        /// The model side: IsAvailable on the model's SynchronizedDmaStim is the given flag, and
        /// with false the second test sees a grid of zero rows.
        /// </summary>
        public static Fake<IModelData> Model(bool available)
        {
            var method = new Fake<DORSAVEL.XCT.BLC.Model.ISynchronizedDmaStim>().With("IsAvailable", available);
            var bypass = new Fake<DORSAVEL.XCT.BLC.Model.IBypassMethods>().With("SynchronizedDmaStim", method.Object);
            var visual = new Fake<IVisualParameters>().With("BypassMethods", bypass.Object);
            return new Fake<IModelData>().With("VisualParameters", visual.Object);
        }

        /// <summary>
        /// The project side: the stim is reached through
        /// Project.ProjectData.BypassMethods.SynchronizedDmaStim. The model passed in decides
        /// availability, while Available and CheckExchangeability are fixed to true and
        /// Exchangeable.
        /// </summary>
        public static Fake<IConfiguration> Configuration(string id, Fake<ISynchronizedDmaStim> stim, IModelData model)
        {
            var methods = new Fake<IBypassMethods>().With("SynchronizedDmaStim", stim.Object);
            var data = new Fake<IProjectData>().With("BypassMethods", methods.Object);
            var project = new Fake<IProject>().With("ProjectData", data.Object).With("ModificationController", new Fake<IModificationController>().Object);
            return new Fake<IConfiguration>().With("Identifier", id).With("Project", project.Object).With("ModelData", model).With("Available", true)
                .With("CheckExchangeability", ExchangeabilityState.Exchangeable);
        }

        /// <summary>
        /// A selected version-2 stim whose MailboxAddress is the given number; MAILBOX_ADDRESS_KEY
        /// answers "MailboxAddress" and ErrorMessages starts empty.
        /// </summary>
        public static Fake<ISynchronizedDmaStim> Stim(ulong mailbox) =>
            new Fake<ISynchronizedDmaStim>().With("Selected", true).With("Version", 2ul).With("MailboxAddress", mailbox)
                .With("MAILBOX_ADDRESS_KEY", "MailboxAddress").With("ErrorMessages", new Dictionary<string, string>());

        [Fact]
        public void SyncDmaStimRows_Compare_RejectedValue_SetToDefault()
        {
            // The returned log gathers the texts the editor writes through the injected services;
            // it backs the failure message of the combo check and the invalid-address check.
            var log = Services.Inject(typeof(Editor).Assembly, "DORSAVEL.XCT.GUI.BypassEditor");
            var stim = Stim(0x1000);
            var other = Configuration("P.Other", Stim(0x2000), Model(true).Object);
            var config = Configuration("P.Mine", stim, Model(true).Object);
            // One project holds both configurations; GetConfiguration answers only "P.Other" and
            // gives null for any other identifier.
            var workspace = new Fake<IWorkspace>()
                .With("Projects", Fake<IProjectList>.Of(new Fake<IProject>().With("Configurations", Fake<IConfigList>.Of(config.Object, other.Object)).Object))
                .With("GetConfiguration", (Func<object[], object>)(a => (string)a[0] == "P.Other" ? other.Object : null));
            Services.Workspace(typeof(Editor).Assembly, "DORSAVEL.XCT.GUI.BypassEditor", workspace.Object);

            var editor = new Editor();
            editor.Configuration = config.Object;
            var grid = (GridControl)Services.Get(editor, "gridControl");
            // One method gives four rows: its name in row 1 column 2, "Yes" for Selected in row 2,
            // and the mailbox address in row 4 as 0x plus eight hex digits, so 0x1000 reads
            // 0x00001000.
            Assert.Equal(4, grid.RowCount);
            Assert.Equal("Text.BypassEditor.Methods.SyncDmaStim", grid[1, 2].Text);
            Assert.Equal("Text.BypassEditor.Feature.Yes", grid[2, 3].Text);
            Assert.Equal("0x00001000", grid[4, 3].Text);

            // compared with another configuration: the differing mailbox address shows beneath in red
            var combo = (ComboBox)Services.Get(editor, "cbDifferences");
            // The log joined with "|" is only the message shown if the identifier is missing from
            // the combo.
            Assert.True(combo.Items.Contains("P.Other"), string.Join("|", log));
            combo.SelectedItem = "P.Other";
            // Comparing adds one row: row 5 holds the other stim's 0x2000 as 0x00002000, red
            // because it differs from 0x1000.
            Assert.Equal(5, grid.RowCount);
            Assert.Equal("0x00002000", grid[5, 3].Text);
            Assert.Equal(Color.Red, grid[5, 3].TextColor);

            // a mailbox address that is no hex number is refused with its message; the old one stays
            var handler = ((IDictionary)Services.Get(editor, "displayHandlerMap"))[4];
            // "0xZZ" is no hex number, so MailboxAddress keeps 0x1000 and the error text lands in
            // the log; "0x3000" after it is stored.
            Services.Call(handler, "SetFeatureValue", 4, "0xZZ");
            Assert.Equal(0x1000ul, stim.Object.MailboxAddress);
            Assert.Contains("Text.BypassEditor.Error.InvalidMailboxAddress", log);
            Services.Call(handler, "SetFeatureValue", 4, "0x3000");
            Assert.Equal(0x3000ul, stim.Object.MailboxAddress);

            bool reset = false;
            // Replaces SetToDefault on the stim fake with a recorder that is true only for exactly
            // one argument, the edited configuration.
            stim.Members["SetToDefault"] = (Func<object[], object>)(a => { reset = a.Length == 1 && a[0] == config.Object; return null; });
            // The handler is called as the event would call it, with the editor as sender.
            Services.Call(editor, "OnSetToDefault", editor, EventArgs.Empty);
            Assert.True(reset);
        }

        [Fact]
        public void Page_HidesItself_WhenTheModelHasNoSyncDmaStim()
        {
            // The texts are injected again, but no workspace is registered, because this test
            // never compares.
            Services.Inject(typeof(Editor).Assembly, "DORSAVEL.XCT.GUI.BypassEditor");
            var config = Configuration("P.Mine", Stim(0x1000), Model(false).Object);
            var editor = new Editor();
            // A nullable flag tells "never raised" (null) from "raised with false".
            bool? visible = null;
            editor.VisibilityChanged += (page, v) => visible = v;
            editor.Configuration = config.Object;
            Assert.Equal(0, ((GridControl)Services.Get(editor, "gridControl")).RowCount);
            // Raising the model change makes the editor look at the model again, and with
            // IsAvailable false it reports the page invisible.
            config.Raise("AfterModelIdentifierChanged", config.Object, EventArgs.Empty);
            Assert.False(visible);
        }
    }
}
