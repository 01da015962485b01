/*
 * Loads a MaxDaqPerRaster limit from a separate description file, whose location is described
 * under the model's RasterCheck node.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    using System.Xml;


    public class RasterCheck : IRasterCheck
    {
        #region Public Properties

        /// <summary>
        /// Starts at 1 and keeps that value when the description file has no matching device node.
        /// </summary>
        public uint MaxDaqPerRaster { get; private set; } = 1;

        #endregion
        #region IRasterCheck

        public void Load(XmlNode parentNode)
        {
            string filePath = ModelHelpers.RetrieveAbsolutFilePath(parentNode.SelectSingleNode("RasterCheckDescription"));

            LoadRasterCheckDescriptionData(filePath);
        }

        #endregion IRasterCheck

        #region Methods

        private void LoadRasterCheckDescriptionData(string rasterCheckFilePath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(rasterCheckFilePath);

            /// Signature file contains for each OS and ETK the maximum trace events supported by OS per raster.
            var deviceNode = doc.SelectSingleNode("RasterCheckDataInterruptibleIDMA/*[contains(name(), 'ETK')]/Device");

            // The query takes the first child of the RasterCheckDataInterruptibleIDMA root whose
            // element name contains ETK, and then that child's Device element. A MaxDaqPerRaster
            // child is required inside that Device element.
            if (deviceNode != null)
            {
                this.MaxDaqPerRaster = uint.Parse(deviceNode.SelectSingleNode("MaxDaqPerRaster").InnerText);
            }
        }

        #endregion Methods
    }
}
