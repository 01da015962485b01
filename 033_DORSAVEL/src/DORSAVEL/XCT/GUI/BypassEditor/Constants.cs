/*
 * Supplies the bypass editor grid's column positions and two status images that are loaded through
 * ServiceProxy.ResourceService. Each image is loaded on its first access and then reused from a
 * static field.
 */
using System.Resources;
using System.Drawing;

namespace DORSAVEL.XCT.GUI.BypassEditor
{
	internal class Constants
	{
        /// <summary>
        /// Columns are laid out as error marker, key text and value; the handlers write to these
        /// indices.
        /// </summary>
        public const int ERROR_COL_INDEX = 1;
        public const int KEY_COL_INDEX = 2;
        public const int VALUE_COL_INDEX = 3;

        public const int ERROR_COL_WIDTH = 21;

        private static Image differentValueImage;
        private static Image invalidFeatureImage;

        public static Image DifferentValueImage
        {
            get
            {
                // Loads the icon once at 16x16 and converts it to a bitmap so it can serve as a
                // cell background image.
                if (differentValueImage == null)
                {
                    Icon icon = new Icon(ServiceProxy.ResourceService.LoadIcon("Icon.ConfigFeature.FeatureError"), 16, 16);
                    differentValueImage = icon.ToBitmap();
                }

                return differentValueImage;
            }
        }

        public static Image InvalidFeatureImage
        {
            get
            {
                if (invalidFeatureImage == null)
                {
                    // Stays null if the resource service cannot be created, so the load is tried
                    // again on the next access.
                    invalidFeatureImage = ServiceProxy.ResourceService.LoadBitmap("Image.ConfigFeature.Error");
                }

                return invalidFeatureImage;
            }
        }
    }
}
