// Stand-in for the Syncfusion grid type GridFontInfo (the font settings of a grid style,
// Syncfusion.Windows.Forms.Grid).
using System.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>
    /// The font of one style. It reads and writes through the style it belongs to, so
    /// <c>grid[r, c].Font.Bold = true</c> makes that cell bold.
    /// </summary>
    public sealed class GridFontInfo
    {
        private readonly GridStyleInfo owner;

        internal GridFontInfo(GridStyleInfo owner)
        {
            this.owner = owner;
        }

        public string Facename
        {
            get => (string)owner.GetValue(GridStyleInfo.KeyFontFacename);
            set => owner.SetValue(GridStyleInfo.KeyFontFacename, value);
        }

        public float Size
        {
            get => (float)owner.GetValue(GridStyleInfo.KeyFontSize);
            set => owner.SetValue(GridStyleInfo.KeyFontSize, value);
        }

        public bool Bold
        {
            get => (bool)owner.GetValue(GridStyleInfo.KeyFontBold);
            set => owner.SetValue(GridStyleInfo.KeyFontBold, value);
        }

        /// <summary>The drawing font made of these settings.</summary>
        internal Font GdipFont => GridFontCache.Get(Facename, Size, Bold ? FontStyle.Bold : FontStyle.Regular);
    }

    /// <summary>Fonts are shared between cells of the same settings, so painting creates each only once.</summary>
    internal static class GridFontCache
    {
        private static readonly System.Collections.Generic.Dictionary<string, Font> fonts =
            new System.Collections.Generic.Dictionary<string, Font>();

        internal static Font Get(string facename, float size, FontStyle style)
        {
            string key = facename + "|" + size + "|" + (int)style;
            lock (fonts)
            {
                Font font;
                if (!fonts.TryGetValue(key, out font))
                {
                    try
                    {
                        font = new Font(string.IsNullOrEmpty(facename) ? Control_DefaultFontName() : facename, size, style);
                    }
                    catch (System.ArgumentException)
                    {
                        font = new Font(Control_DefaultFontName(), size, style);
                    }
                    fonts[key] = font;
                }
                return font;
            }
        }

        private static string Control_DefaultFontName() => System.Windows.Forms.Control.DefaultFont.Name;
    }
}
