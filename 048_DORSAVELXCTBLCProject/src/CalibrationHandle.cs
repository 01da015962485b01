using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// The result of a handle's plausibility check. Ok is the first member and so also the default
   /// value.
   /// </summary>
   public enum CalibrationHandleStatus
   {
      Ok,
      Overlapping,
      Unaligned,
      NotAssigned,
      InvalidLocated,
      Invalid,
      InvalidSize,
   }

   /// <summary>
   /// Dynamic is the first member and so the default for an unset field.
   /// </summary>
   public enum CalibrationHandleUsage
   {
      Dynamic,
      Fixed,
      NotUsed,
   }

   /// <summary>
   /// Handlers receive the whole handle collection, not the single handle that changed.
   /// </summary>
   public delegate void CalibrationHandlesEventHandler( ICalibrationHandles handles );
}
