/*
 * Tests the config feature editor with a single "Timeout" feature. Configuration builds a fake
 * configuration over a dictionary of values whose SetFeatureValue stores a value only if
 * uint.TryParse takes it and otherwise throws the text key as an ApplicationException. The test
 * registers a workspace holding one project configuration, with 100, and one device whose hardware
 * configuration holds 250. It then compares the two in the grid and edits the value cell first
 * with a refused value, then with an accepted one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.ConfigFeatureEditor;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using ModelFeature = DORSAVEL.XCT.BLC.Model.IConfigFeature;

namespace XCT.Tests.P034_ConfigFeatureEditor
{
    public class ConfigFeatureEditorTests
    {
        /// <summary>
        /// The feature is valid and enabled, and GetConfigFeature returns the same feature whatever
        /// key it is asked for.
        /// </summary>
        static Fake<IConfiguration> Configuration(string id, Dictionary<string, string> values, DORSAVEL.XCT.BLC.Model.IModelData model)
        {
            var feature = new Fake<IConfigFeature>().With("Key", "Timeout").With("Valid", true).With("Enabled", true);
            var features = new Fake<IConfigFeatures>().With("ConfigFeature", new List<IConfigFeature> { feature.Object })
                .With("GetConfigFeature", (Func<object[], object>)(a => feature.Object));
            var data = new Fake<IConfigData>().With("ConfigFeatures", features.Object);
            // One reader serves both GetFeatureDisplayValue and GetFeatureValue, so whatever
            // SetFeatureValue stores is what the grid shows next; a key other than "Timeout"
            // throws KeyNotFoundException.
            Func<object[], object> get = a => values[(string)a[0]];
            return new Fake<IConfiguration>().With("Identifier", id).With("ConfigData", data.Object).With("ModelData", model).With("Available", true)
                .With("ModificationController", new Fake<IModificationController>().Object)
                .With("GetFeatureDisplayValue", get).With("GetFeatureValue", get).With("IsValid", true)
                .With("CheckExchangeability", ExchangeabilityState.Exchangeable)
                .With("SetFeatureValue", (Func<object[], object>)(a =>
                {
                    // uint.TryParse refuses "abc", signs and anything above 4294967295, and the
                    // throw leaves the dictionary unchanged, so 100 stays; "300" passes and
                    // replaces it.
                    if (!uint.TryParse((string)a[1], out _)) throw new ApplicationException("Text.ConfigFeatureEditor.InvalidNumericValue");
                    values[(string)a[0]] = (string)a[1];
                    return null;
                }));
        }

        [Fact]
        public void ComparedWithTheDevice_AndARefusedValueKeepsTheOldOneWithItsMessage()
        {
            var log = Services.Inject(typeof(ConfigFeatureEditor).Assembly, "DORSAVEL.XCT.GUI.ConfigFeatureEditor");
            // The model side: one feature keyed "Timeout" and named "Text.Timeout", with numeric
            // info and a valid A2L state, returned by GetConfigFeature for any key.
            var numeric = new Fake<DORSAVEL.XCT.BLC.Model.INumericInfo>();
            var modelFeature = new Fake<ModelFeature>().With("Key", "Timeout").With("Name", "Text.Timeout").With("NumericInfo", numeric.Object)
                .With("IsValidA2LState", true);
            var handling = new Fake<DORSAVEL.XCT.BLC.Model.IConfigFeatureHandling>().With("ConfigFeatures", new[] { modelFeature.Object }).With("GetConfigFeature", modelFeature.Object);
            var model = new Fake<DORSAVEL.XCT.BLC.Model.IModelData>().With("ConfigFeatureHandling", handling.Object).Object;
            var mine = Configuration("P.Mine", new Dictionary<string, string> { { "Timeout", "100" } }, model);
            var hardware = Configuration("HW", new Dictionary<string, string> { { "Timeout", "250" } }, model);
            // The device's hardware configuration "HW" holds 250 where the edited one holds 100.
            var device = new Fake<IDevice>().With("HardwareConfiguration", hardware.Object).With("SerialNumber", "4711");
            var workspace = new Fake<IWorkspace>()
                .With("Projects", Fake<IProjectList>.Of(new Fake<IProject>().With("Configurations", Fake<IConfigList>.Of(mine.Object)).Object))
                .With("Devices", Fake<IDeviceList>.Of(device.Object));
            Services.Workspace(typeof(ConfigFeatureEditor).Assembly, "DORSAVEL.XCT.GUI.ConfigFeatureEditor", workspace.Object);

            var editor = new ConfigFeatureEditor();
            editor.Configuration = mine.Object;
            var grid = (GridControl)Services.Get(editor, "gridControl1");
            // One feature gives one row, with its name in column 2 and its value in column 3.
            Assert.Equal(1, grid.RowCount);
            Assert.Equal("Text.Timeout", grid[1, 2].Text);
            Assert.Equal("100", grid[1, 3].Text);

            var combo = (ComboBox)Services.Get(editor, "_cbComparison");
            // UpdateComboBox is called directly to fill the list, giving two entries.
            Services.Call(editor, "UpdateComboBox");
            Assert.Equal(2, combo.Items.Count);
            // Index 1 is the device's entry, as ComparedConfiguration then shows.
            combo.SelectedIndex = 1;
            Assert.Same(hardware.Object, editor.ComparedConfiguration);
            // The comparison adds row 2 with the device's 250, red because it differs from 100.
            Assert.Equal(2, grid.RowCount);
            Assert.Equal("250", grid[2, 3].Text);
            Assert.Equal(Color.Red, grid[2, 3].TextColor);

            // the user types a value the configuration refuses: the cell shows the stored value again
            combo.SelectedIndex = 0;
            // Row 1 column 3 is the value cell, and ControlValue plays the typed text; the
            // editing-complete handler is then called as the grid would call it.
            grid.CurrentCell.MoveTo(1, 3);
            grid.CurrentCell.Renderer.ControlValue = "abc";
            Services.Call(editor, "gridControl1_CurrentCellEditingComplete", grid, EventArgs.Empty);
            // The cell is read back from the dictionary, which the refused "abc" did not change.
            Assert.Equal("100", grid[1, 3].Text);
            Assert.Contains(log, l => l.Contains("InvalidNumericValue"));

            grid.CurrentCell.Renderer.ControlValue = "300";
            Services.Call(editor, "gridControl1_CurrentCellEditingComplete", grid, EventArgs.Empty);
            Assert.Equal("300", grid[1, 3].Text);
        }
    }
}
