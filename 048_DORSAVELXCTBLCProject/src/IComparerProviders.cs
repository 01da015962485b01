namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Comparers for sorting the calibration handle table (SAF XCT.BLC.CalibrationHandleComparerProvider).
   /// </summary>
   public interface ICalibrationHandleComparerProvider : IComparerProvider<ICalibrationHandle>
   {
   }

   /// <summary>
   /// Comparers for sorting the memory layout table (SAF XCT.BLC.MemorySegmentComparerProvider).
   /// </summary>
   public interface IMemorySegmentComparerProvider : IComparerProvider<IConfigMemorySegment>
   {
   }

   /// <summary>
   /// Comparers for sorting the trace window table (SAF XCT.BLC.TraceWindowComparerProvider).
   /// </summary>
   public interface ITraceWindowComparerProvider : IComparerProvider<ITraceWindow>
   {
   }

   /// <summary>
   /// Comparers for sorting the raster list (SAF XCT.BLC.RasterComparerProvider).
   /// </summary>
   public interface IRasterComparerProvider : IComparerProvider<IConfigRaster>
   {
   }

   /// <summary>
   /// Sort keys of the raster list, passed as index to IRasterComparerProvider.ProvideComparer.
   /// </summary>
   public static class RasterCompareMode
   {
      public const int NAME_ASC_ORDER = 0;
      public const int TIME_ASC_ORDER = 1;
      public const int PRIORITY_ASC_ORDER = 2;
      public const int HARDWARE_PRIORITY_ASC_ORDER = 3;
      public const int ACQ_CONTROL_ASC_ORDER = 4;
      public const int TRIGGER_SOURCE_ASC_ORDER = 5;
      public const int TYPE_ASC_ORDER = 6;
   }
}
