/*
 * Holds a bypass output table's address, length and location validity, filled from raster data.
 */
using System;

using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IBypass
   {
      UInt64 OutputAddress { get; set; }
      UInt32 OutputLength { get; set; }
      bool IsOutputTableLocationValid { get; set; }

      void ExtractData (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC);
   }
}
