/*
 * Extends a flash-specific calibration handle with group size, page size and spacing, all filled
 * from cluster overlay data.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IClusterCalibrationHandle : IFlashSpecificCalibrationHandle, ILertCalibrationHandle
   {
      void Populate(ClusterOverlay ohiData);

      UInt64 GroupSize
      {
         get;
         set;
      }

      UInt64 PageSize
      {
         get;
         set;
      }

      UInt64 Spacing
      {
         get;
         set;
      }
   }
}
