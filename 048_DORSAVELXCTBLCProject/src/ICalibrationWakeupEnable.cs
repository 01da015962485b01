/*
 * Pairs an enable flag with wakeup data, converting both per device id.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface ICalibrationWakeupEnable : IModifiable
   {
      ICalibrationWakeup CalibrationWakeupData { get; }

      bool Enabled { get; set; }
      bool Valid { get; }

      void Populate(ETK_XETK_DATA ohiData, UInt64 deviceId);
      void ExtractData(ETK_XETK_DATA ohiData, UInt64 deviceId);
   }
}
