/*
 * Tests PropertyService and XmlPropertySet: reading typed values from XML, saving automatically at
 * shutdown, a missing file, an unknown set type, and a save that fails. s_body registers the
 * service under Framework.Services. It also registers XmlPropertySet under
 * Framework.Services.PropertyService, and LoadPropertySet takes that name as its set type.
 */
using System.IO;
using Solrolin.Framework.Core;
using Solrolin.Framework.Services.PropertyService;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P026_PropertyService
{
    [Collection("FrameworkApplication")]
    public class PropertyServiceTests
    {
        private static readonly string s_body =
            App.Extension("Framework.Services", App.Reflect("PropertyService", typeof(PropertyService), true))
            + App.Extension("Framework.Services.PropertyService", App.Reflect("XmlPropertySet", typeof(XmlPropertySet)));

        [Fact]
        public void LoadPropertySet_ReadsTypedValuesAndAutoSavesOnShutdown()
        {
            string dir = App.NewDir();
            string file = Path.Combine(dir, "WindowManager.properties.xml");
            // Each element is named after the .NET type and keyed by PropertySetKey. The string is
            // kept as element content and the others in a value attribute; &amp; reads back as
            // "&".
            File.WriteAllText(file, "<?xml version=\"1.0\"?><PropertySet><System.String PropertySetKey=\"Title\">A &amp; B</System.String>"
                + "<System.Int32 PropertySetKey=\"Width\" value=\"800\"/><System.Boolean PropertySetKey=\"Maximized\" value=\"True\"/></PropertySet>");

            App.Run(s_body, a =>
            {
                DISPOSITION disposition;
                IPropertySet set = SAF.New<IPropertyService>("Framework.Services.PropertyService").LoadPropertySet("WindowManager", "XmlPropertySet", file, out disposition);

                Assert.Equal(DISPOSITION.VALID, disposition);
                Assert.Equal("A & B", set.GetProperty("Title"));
                Assert.Equal(800, set.GetProperty("Width"));
                Assert.Equal(true, set.GetProperty("Maximized"));
                set.SetProperty("Width", 1024);
                // With AutoSave on, the change to Width is written when the application shuts
                // down. The reload after App.Run sees 1024.
                set.AutoSave = true;
            }, dir);

            XmlPropertySet reloaded = new XmlPropertySet();
            Assert.True(reloaded.Load(file));
            Assert.Equal(1024, reloaded.GetProperty("Width"));
            Assert.Equal("A & B", reloaded.GetProperty("Title"));
        }

        [Fact]
        public void LoadPropertySet_MissingFileGivesAnOpenEmptySet()
        {
            App.Run(s_body, a =>
            {
                DISPOSITION disposition;
                IPropertyService service = SAF.New<IPropertyService>("Framework.Services.PropertyService");
                IPropertySet set = service.LoadPropertySet("Missing", "XmlPropertySet", Path.Combine(a.Dir, "none.xml"), out disposition);

                // A missing file gives OPEN and an empty set, registered under its name so
                // GetPropertySet returns the same object.
                Assert.Equal(DISPOSITION.OPEN, disposition);
                Assert.Null(set.GetProperty("Width"));
                Assert.Same(set, service.GetPropertySet("Missing"));
                // An unknown set type gives null instead of a set.
                Assert.Null(service.LoadPropertySet("Other", "NoSuchSetType", "x.xml"));
            });
        }

        [Fact]
        public void Save_WithAnUnconvertiblePropertyKeepsTheSavedFile()
        {
            string file = Path.Combine(App.NewDir(), "Saved.properties.xml");
            string saved = "<?xml version=\"1.0\"?><PropertySet><System.Int32 PropertySetKey=\"Width\" value=\"800\"/></PropertySet>";
            File.WriteAllText(file, saved);

            XmlPropertySet set = new XmlPropertySet();
            set.Source = file;
            set.SetProperty("Width", 1024);
            // A plain object has no conversion, so Save throws. The test expects the earlier file
            // to remain unchanged.
            set.SetProperty("Broken", new object());
            Assert.ThrowsAny<System.Exception>(() => set.Save());
            Assert.Equal(saved, File.ReadAllText(file));
        }
    }
}
