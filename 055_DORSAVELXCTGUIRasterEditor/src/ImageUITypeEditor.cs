using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// Used to paint a little icon in property column when data is invalid.
    /// </summary>
    internal class ImageUITypeEditor : UITypeEditor
    {
        public ImageUITypeEditor(Icon icon)
        {
            m_icon = icon;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Draws a 16x16 version of the icon, offset by one pixel up and left, then lets the base
        /// paint over it. With a null icon only the base paint runs.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (m_icon != null)
            {
                Bitmap bitmapShowPage = new Icon(m_icon, 16, 16).ToBitmap();
                // White pixels become transparent so the icon blends into the grid cell.
                bitmapShowPage.MakeTransparent(Color.White);
                e.Graphics.DrawImageUnscaled(bitmapShowPage, e.Bounds.X - 1, e.Bounds.Y - 1);
            }
            base.PaintValue(e);
        }

        private Icon m_icon;
    }
}
