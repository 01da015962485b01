namespace DORSAVEL.GENESIS.Bootstrapper.Properties
{
    using System.Drawing;

    /// <summary>
    /// The images of the setup (tray icon, welcome image, language flags). No image resources ship with
    /// the setup, so each is a blank placeholder of the size the pages show.
    /// </summary>
    internal static class Resources
    {
        internal static Icon setup => SystemIcons.Application;

        internal static Bitmap DORSAVEL_Welcome => Blank(164, 314);

        internal static Bitmap flag_usa_shadow => Blank(32, 24);

        internal static Bitmap flag_germany_shadow => Blank(32, 24);

        internal static Bitmap flag_france_shadow => Blank(32, 24);

        internal static Bitmap flag_japan_shadow => Blank(32, 24);

        internal static Bitmap flag_china_shadow => Blank(32, 24);

        private static Bitmap Blank(int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
            }

            return bitmap;
        }
    }
}
