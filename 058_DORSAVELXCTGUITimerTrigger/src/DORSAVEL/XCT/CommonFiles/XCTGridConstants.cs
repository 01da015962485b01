/*
 * Column indexes and widths shared by grid code, plus three images loaded through a resource
 * service. Each image is loaded on the first call to its getter and kept in a static field. Later
 * calls return the cached image and ignore the service that is passed in.
 */
using System.Resources;
using System.Drawing;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.CommonFiles
{
	/// <summary>
	/// Definition of several constants for grid
	/// </summary>
	public class XCTGridConstants
	{
		/// <summary>
		/// The error, key and value columns of a three-column key/value grid.
		/// </summary>
		public const int ERROR_COL_INDEX = 1;
		public const int KEY_COL_INDEX = 2;
		public const int VALUE_COL_INDEX = 3;
		public const int ERROR_COL_WIDTH = 21;
		static private Image differentValueImage = null;
		static private Image invalidFeatureImage = null;
        static private Image downloadForbiddenImage = null;

		static public Image GetDifferentValueImage(IResourceService service)
		{
			if (differentValueImage == null)
				differentValueImage = new Icon(service.LoadIcon("Icon.ConfigFeature.FeatureError"), 16, 16).ToBitmap();
			return differentValueImage;
		}

		static public Image GetInvalidFeatureImage(IResourceService service)
		{
			if (invalidFeatureImage == null)
				invalidFeatureImage = service.LoadBitmap("Image.ConfigFeature.Error");
			return invalidFeatureImage;
		}

        static public Image GetDownloadForbiddenImage(IResourceService service) {

            if(downloadForbiddenImage == null)
                downloadForbiddenImage = service.LoadBitmap("Icon.Distab.DownloadForbidden");

            return downloadForbiddenImage;
        }
    }
}
