/*
 * Checks the resource service loading strings, bitmaps and icons from resource files and from an
 * assembly, and switching culture. RunWithResources writes a neutral and a de-DE resource file
 * into a new folder. It lists them together with the resources of Solrolin.Framework.Base.dll in
 * the main description and registers both services. The test fetches the service from the factory
 * and asserts on the loaded values per culture.
 */
using System.Drawing;
using System.IO;
using System.Resources;
using Solrolin.Framework.Core;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.StringUtilityService;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P061_ResourceService
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, never in parallel.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class ResourceServiceTests
    {
        /// <summary>
        /// Texts.resources (+ de-DE) in a new folder, named by the main description together with
        /// the resources of Solrolin.Framework.Base.dll; both services registered.
        /// </summary>
        public static App RunWithResources(System.Action<App> body)
        {
            string dir = App.NewDir();
            // Disposing the writer writes the resource file to disk before the application starts
            // reading it.
            using (ResourceWriter writer = new ResourceWriter(Path.Combine(dir, "Texts.resources")))
            {
                writer.AddResource("Text.Greeting", "Hello {res:Text.Name}");
                writer.AddResource("Text.Name", "World");
                // The 8 by 4 size is what LoadBitmap is later checked against.
                writer.AddResource("Bitmap.Logo", new Bitmap(8, 4));
                writer.AddResource("Icon.App", SystemIcons.Information);
            }
            using (ResourceWriter writer = new ResourceWriter(Path.Combine(dir, "Texts.de-DE.resources")))
            {
                // Only Text.Name is translated; the other keys exist only in the neutral file.
                writer.AddResource("Text.Name", "Welt");
            }
            // The second location is an assembly, from which m_imgException.Image is loaded.
            string xml = "<Resources><Resource location=\"" + Path.Combine(dir, "Texts.resources") + "\"/>"
                + "<Resource location=\"" + typeof(Solrolin.Framework.Base.ExceptionDialog).Assembly.Location + "\"/></Resources>"
                + App.Extension("Framework.Services", App.Reflect("ResourceService", typeof(ResourceService), true),
                                App.Reflect("StringUtilityService", typeof(StringUtilityService), true));
            return App.Run(xml, body, dir);
        }

        [Fact]
        public void Load_ServesStringsBitmapsAndIconsForTheCulture()
        {
            RunWithResources(a =>
            {
                IResourceService service = SAF.New<IResourceService>("Framework.Services.ResourceService");
                // With no en-US file the service is expected to serve the neutral values, such as
                // "World".
                service.SetCultureInfo("en-US");

                Assert.Equal("World", service.LoadString("Text.Name"));
                Assert.Equal(new Size(8, 4), service.LoadBitmap("Bitmap.Logo").Size);
                Assert.NotNull(service.LoadIcon("Icon.App"));
                Assert.NotNull(service.LoadBitmap("m_imgException.Image"));
                // An unknown key gives null instead of an exception.
                Assert.Null(service.LoadString("Text.Unknown"));

                service.SetCultureInfo("de-DE");
                // After switching to de-DE the translated "Welt" replaces "World".
                Assert.Equal("Welt", service.LoadString("Text.Name"));
            });
        }
    }
}
