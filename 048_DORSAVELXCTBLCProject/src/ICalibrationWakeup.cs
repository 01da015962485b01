/*
 * Holds the tool-present address, pattern and ECU timeout for calibration wakeup, checked by
 * CheckPlausibility.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface ICalibrationWakeup : IModifiable
   {
      UInt64 CalToolPresentAddress { get; set; }
      UInt64 CalToolPresentPattern { get; set; }
      UInt32 EcuTimeout { get; set; }

      bool Valid { get; }
      string ErrorMessage { get; }

      void HandleConfigurationEnabling(bool enabled);
      void Populate(ETK_XETK_DATA ohiData);
      void CheckPlausibility();
   }
}
