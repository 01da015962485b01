/*
 * A type editor used only to paint a small icon beside a property value; a property returns it
 * from GetEditor to flag invalid data. It draws the given icon at 16x16 with white made
 * transparent. It also offers one shared settings-warning instance built from a bitmap resource.
 */
using System;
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

        /// <summary>
        /// The settings warning editor, built once and shared by every property that shows it.
        /// </summary>
        public static ImageUITypeEditor SettingsWarning
        {
            get
            {
                // Built on first access and cached; later calls return the same instance.
                if (s_settingsWarning == null)
                {
                    // The bitmap is scaled to 16x16 and disposed once the icon handle has been
                    // taken from it.
                    using (Bitmap bitmap = (Bitmap)ServiceProxy.ResourceService.LoadBitmap("Image.RasterEditor.Raster.SettingsWarning").GetThumbnailImage(16, 16, null, IntPtr.Zero))
                    {
                        bitmap.MakeTransparent();
                        s_settingsWarning = new ImageUITypeEditor(Icon.FromHandle(bitmap.GetHicon()));
                    }
                }
                return s_settingsWarning;
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            // With a null icon nothing extra is painted.
            if (m_icon != null)
            {
                Bitmap bitmapShowPage = new Icon(m_icon, 16, 16).ToBitmap();
                bitmapShowPage.MakeTransparent(Color.White);
                // Drawn one pixel up and to the left of the paint bounds.
                e.Graphics.DrawImageUnscaled(bitmapShowPage, e.Bounds.X - 1, e.Bounds.Y - 1);
            }
            base.PaintValue(e);
        }

        private Icon m_icon;

        private static ImageUITypeEditor s_settingsWarning;
    }
}
