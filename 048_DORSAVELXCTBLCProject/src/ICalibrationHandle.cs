using System;

namespace DORSAVEL.XCT.BLC.Project
{
   // Interface -----------------------------------------------------------------
   public interface ICalibrationHandle : IModifiable
   {
      /// <summary>
      /// Owning <see cref="CalibrationHandles"/> instance.
      /// </summary>
      IModifiable Parent { get; set; }
      /// <summary>
      /// Name of the calibration handle to store.
      /// </summary>
      string Name { get; set; }
      /// <summary>
      /// Identification of the calibration handle within the list it is part of.
      /// </summary>
      UInt32 Handle { get; set; }
      /// <summary>
      /// Address to map in the range or V3 memory segment
      /// </summary>
      UInt64 OriginalAddress { get; set; }
      /// <summary>
      /// Alternative address to map in the range or V3 memory segment. If set to <see cref="OriginalAddress"/>
      /// no mapping is used.
      /// </summary>
      UInt64 OriginalAddressAlternative { get; set; }
      /// <summary>
      /// Size of the calibration handle.
      /// </summary>
      UInt32 Size { get; set; }
      /// <summary>
      /// Address used during emulation.
      /// </summary>
      UInt64 EmulatedAddress { get; set; }


      /// <summary>
      /// Usage of the calibration handle (fixed, dynamic, NotUsed).
      /// </summary>
      CalibrationHandleUsage Usage { get; set; }
      /// <summary>
      /// Contains the result of the plausibility check.
      /// </summary>
      CalibrationHandleStatus Status { get; set; }

      /// <summary>
      /// Resets the calibration handle to default state.
      /// </summary>
      void Reset();
   } // End of interface ICalibrationHandle ------------------------------------------
}
