/*
 * Tests MemoryLayoutDisplay on a fake configuration whose segment list is a live List: it measures
 * PaleGreen pixel rows in the drawn canvas, then raises the recalculation event through the fake
 * and checks that the canvas height follows the shortened list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.MemoryGraphics;
using Xunit;

namespace XCT.Tests.P042_MemoryGraphics
{
    public class MemoryLayoutDisplayTests
    {
        static IConfigMemorySegment Segment(string name, ulong address, ulong size)
        {
            // Status OK is set on each segment; the assertions below look for boxes drawn in
            // PaleGreen.
            var project = new Fake<IProjectMemorySegment>().With("Name", name).With("VirtualAddress", address).With("Size", size).With("Status", MemorySegmentStatus.OK);
            return new Fake<IConfigMemorySegment>().With("ProjectMemorySegment", project.Object).Object;
        }

        /// <summary>
        /// Counts the pixels of column x that have the given colour.
        /// </summary>
        static int Rows(Bitmap bmp, int x, Color color) =>
            Enumerable.Range(0, bmp.Height).Count(y => bmp.GetPixel(x, y).ToArgb() == color.ToArgb());

        [Fact]
        public void Segments_AreDrawnToScale_InAddressOrder()
        {
            // Small is listed first but has the higher address, so it must be drawn below Big.
            var segments = new List<IConfigMemorySegment> { Segment("Small", 0x4000, 0x400), Segment("Big", 0x1000, 0x1000) };
            var memorySegments = new Fake<IConfigMemorySegments>().With("MemorySegment", segments);
            var configData = new Fake<IConfigData>().With("ConfigMemorySegments", memorySegments.Object);
            var configuration = new Fake<IConfiguration>().With("ConfigData", configData.Object);

            var display = new MemoryLayoutDisplay();
            display.Configuration = configuration.Object;
            Control canvas = display.Controls[0];
            using (var bmp = new Bitmap(canvas.Width, canvas.Height))
            {
                canvas.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                // A point 10 pixels right of the first green pixel at a third of the height lies
                // inside a box, past its left edge.
                int x = Enumerable.Range(0, bmp.Width).First(c => bmp.GetPixel(c, bmp.Height / 3).ToArgb() == Color.PaleGreen.ToArgb()) + 10;
                int firstGreen = Enumerable.Range(0, bmp.Height).First(y => bmp.GetPixel(x, y).ToArgb() == Color.PaleGreen.ToArgb());
                int lastGreen = Enumerable.Range(0, bmp.Height).Last(y => bmp.GetPixel(x, y).ToArgb() == Color.PaleGreen.ToArgb());
                int green = Rows(bmp, x, Color.PaleGreen);
                // Big (0x1000 bytes) takes 400 rows, Small (0x400) a quarter of that, each less its frame and label
                Assert.InRange(green, 490, 500);
                // the unused 0x2000 bytes between them keep a fixed height: the two boxes are 20 rows apart
                Assert.InRange(lastGreen - firstGreen + 1, 517, 519);
            }

            // a recalculated layout redraws from the configuration
            segments.RemoveAt(0);
            // Works only because Fake kept the handler the display subscribed when Configuration
            // was set.
            configuration.Raise("AfterMemoryLayoutRecalculatedEventHandler", configuration.Object, System.EventArgs.Empty);
            // With only Big left, the canvas shrinks to about the height of a single box.
            Assert.InRange(canvas.Height, 400, 460);
        }
    }
}
