/*
 * Defines status and usage codes for calibration handles, plus the callback signature for changes
 * to a handle collection. Many members are aliases that share a value with another member.
 */
using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   public enum CalibrationHandleStatus
   {
      Ok,
      Overlapping,
      Unaligned,
      NotAssigned,
      InvalidLocated,
      Invalid,
      InvalidSize,
      /// <summary>
      /// Values 7 to 10 follow InvalidSize (6), so the numbering stays contiguous.
      /// </summary>
      HANDLE_SIZE_NOT_UNIQUE = 7,
      INFO = 8,
      IcpCheckFailed = 9,
      SEGMENT_NOT_ACCESSED = 10,
      /// <summary>
      /// Aliases share their targets' values. A switch cannot list both names without a
      /// duplicate-case error, and ToString returns only one name for a shared value.
      /// </summary>
      ERROR = Invalid,
      NOT_ALIGNED = Unaligned,
      OK = Ok,
      SIZE_NOT_CORRECT = InvalidSize,
      ASSIGNED = Ok,
      CONFLICT_NOT_USED = INFO,
   }

   public enum CalibrationHandleUsage
   {
      Dynamic,
      Fixed,
      NotUsed,
      ABSOLUTE_REFERENCE = Fixed,
      FOR_BANKING = Dynamic,
      /// <summary>
      /// MODEL_CALIBRATION is 5, which leaves 3, 4 and 6 without a name.
      /// </summary>
      MODEL_CALIBRATION = 5,
      TRADITIONAL = NotUsed,
      AUTO = Dynamic,
      CalibrationHandleUsageActive = Fixed,
      Detached = NotUsed,
      EMULATION = Fixed,
      Manual = Fixed,
      Used = Fixed,
      NOT_USED = NotUsed,
      DYNAMIC = Dynamic,
      FIXED = Fixed,
      /// <summary>
      /// A LERT measurement handle (not a calibration handle).
      /// </summary>
      LertMeasurementHandle = 7,
   }

   public delegate void CalibrationHandlesEventHandler( ICalibrationHandles handles );
}
