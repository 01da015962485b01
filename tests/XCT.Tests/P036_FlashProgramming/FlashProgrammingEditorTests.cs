/*
 * Tests the meta data rows of the flash programming editor. Configuration gives each fake
 * configuration a flash config holding key/value items, with lookups by key over the same list.
 * The model's FlashProgramming names two text entries, Version and Author, and the two
 * configurations differ only in Version. Once a configuration is set, the grid shows one row per
 * model entry; comparing inserts a row only where the other value differs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.FlashProgramming.Controls;
using Syncfusion.Windows.Forms.Grid;
using Xunit;

namespace XCT.Tests.P036_FlashProgramming
{
    public class FlashProgrammingEditorTests
    {
        static Fake<IConfiguration> Configuration(string id, IModelData model, params (string key, string value)[] values)
        {
            // Each (key, value) pair becomes a fake meta data item; MetaData, GetMetaDataItem and
            // ContainsMetaData all read this one list.
            var items = values.Select(v => new Fake<IFlashMetaData>().With("Key", v.key).With("Value", v.value).Object).ToList();
            // GetMetaDataItem returns the first item with the key, or null if none has it.
            var flash = new Fake<IFlashConfig>().With("IsAvailable", true).With("MetaData", items)
                .With("GetMetaDataItem", (Func<object[], object>)(a => items.FirstOrDefault(i => i.Key == (string)a[0])))
                .With("ContainsMetaData", (Func<object[], object>)(a => items.Any(i => i.Key == (string)a[0])));
            var data = new Fake<IConfigData>().With("FlashConfiguration", flash.Object);
            var project = new Fake<IProject>().With("ModificationController", new Fake<IModificationController>().Object);
            return new Fake<IConfiguration>().With("Identifier", id).With("ConfigData", data.Object).With("ModificationController", new Fake<IModificationController>().Object).With("ModelData", model).With("Project", project.Object)
                .With("Available", true).With("CheckExchangeability", ExchangeabilityState.Exchangeable);
        }

        [Fact]
        public void MetaDataRows_AndTheValuesAnotherConfigurationHasOtherwise()
        {
            Services.Inject(typeof(FlashProgrammingEditor).Assembly, "DORSAVEL.XCT.GUI.FlashProgramming.Controls");
            // Local helper: a text-type model entry whose Name is "Text." followed by its key.
            IFlashMetaDataEntry Entry(string key) => new Fake<IFlashMetaDataEntry>().With("Key", key).With("Name", "Text." + key).With("Type", MetaDataType.Text).Object;
            var flashProgramming = new Fake<IFlashProgramming>().With("MetaData", new List<IFlashMetaDataEntry> { Entry("Version"), Entry("Author") });
            IModelData model = new Fake<IModelData>().With("FlashProgramming", flashProgramming.Object).Object;
            var mine = Configuration("P.Mine", model, ("Version", "1.0"), ("Author", "me"));
            var other = Configuration("P.Other", model, ("Version", "2.0"), ("Author", "me"));
            var workspace = new Fake<IWorkspace>()
                .With("Projects", Fake<IProjectList>.Of(new Fake<IProject>().With("Configurations", Fake<IConfigList>.Of(mine.Object, other.Object)).Object))
                .With("GetConfiguration", (Func<object[], object>)(a => (string)a[0] == "P.Other" ? other.Object : null));
            Services.Workspace(typeof(FlashProgrammingEditor).Assembly, "DORSAVEL.XCT.GUI.FlashProgramming.Controls", workspace.Object);

            var editor = new FlashProgrammingEditor();
            editor.Configuration = mine.Object;
            var grid = (GridControl)Services.Get(editor, "gridControl");
            // Rows follow the model's entry order: Version in row 1 and Author in row 2.
            Assert.Equal(2, grid.RowCount);
            Assert.Equal("Text.Version", grid[1, 2].Text);
            Assert.Equal("1.0", grid[1, 3].Text);
            Assert.Equal("me", grid[2, 3].Text);

            var combo = (ComboBox)Services.Get(editor, "cbDifferences");
            combo.SelectedItem = "P.Other";
            // Comparing gives three rows: the other's "2.0" goes under Version as row 2, in red,
            // and Author moves to row 3 with no row added, as both hold "me".
            Assert.Equal(3, grid.RowCount);
            Assert.Equal("2.0", grid[2, 3].Text);
            Assert.Equal(Color.Red, grid[2, 3].TextColor);
            Assert.Equal("me", grid[3, 3].Text);
        }
    }
}
