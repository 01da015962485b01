/*
 * Copies raster acquisition data into the supplied data-model container.
 */
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IAcquisitionControlData
   {
      void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC);
   }
}
