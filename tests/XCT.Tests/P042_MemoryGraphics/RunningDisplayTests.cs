using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.GUI.MemoryGraphics;
using Syncfusion.Windows.Forms.Tools;
using Xunit;
using XCT.Tests.P041_MemoryEditors;
using XCT.Tests.P053_UIPProject;

namespace XCT.Tests.P042_MemoryGraphics
{
    /// <summary>The memory layout display page as the configuration view holds it, on a new XETK-S30.1 project.</summary>
    [Collection("FrameworkApplication")]
    public class RunningDisplayTests
    {
        /// <summary>Rows of segment green in the drawn canvas.</summary>
        static int Green(Control canvas)
        {
            using (var bmp = new Bitmap(canvas.Width, canvas.Height))
            {
                canvas.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                return Enumerable.Range(0, bmp.Height).Count(y => Enumerable.Range(0, bmp.Width).Any(x => bmp.GetPixel(x, y).ToArgb() == Color.PaleGreen.ToArgb()));
            }
        }

        [Fact]
        public void DisplayPage_DrawsTheSegments_AndRedrawsAnEditedLayout()
        {
            EditorApp.Run("XETK-S30.1", (ws, config) =>
            {
                using (var view = new DORSAVEL.XCT.GUI.Tabbing.TabbingForm())
                {
                    view.Configuration = config;
                    var pages = Xct.All(view).OfType<TabControlAdv>().Single().TabPages.Cast<TabPageAdv>().Select(p => p.Tag).ToList();
                    EditorApp.Unhook(pages.OfType<DORSAVEL.XCT.GUI.MemoryEditors.MemoryLayoutEditor>().Single());
                    Control canvas = pages.OfType<MemoryLayoutDisplay>().Single().Controls[0];
                    int shown = Green(canvas);
                    Assert.True(shown > 0);

                    // a segment added and sized in the configuration (as the memory layout editor does) is drawn too
                    config.CreateMemorySegment();
                    var segment = config.ConfigData.ConfigMemorySegments.MemorySegment.Last().ProjectMemorySegment;
                    segment.VirtualAddress = 0x1000;
                    segment.Size = 0x100;
                    Assert.True(Green(canvas) > shown);
                }
            });
        }
    }
}
