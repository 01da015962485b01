namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// This class provides the comparer for the sorting of the raster list.
   /// </summary>
   public class RasterComparerProvider: ComparerProviderBase<IConfigRaster>, IRasterComparerProvider
   {
      /// <summary>
      /// default constructor. Initializes the set of comparers used.
      /// </summary>
      public RasterComparerProvider()
      {
         // Each compare mode gets its own comparer; adding the same mode twice makes the
         // dictionary throw.
         _comparers.Add(RasterCompareMode.NAME_ASC_ORDER, new RasterNameComparer());
         _comparers.Add(RasterCompareMode.TIME_ASC_ORDER, new RasterTimeComparer());
         _comparers.Add(RasterCompareMode.PRIORITY_ASC_ORDER, new RasterPriorityComparer());
         _comparers.Add(RasterCompareMode.HARDWARE_PRIORITY_ASC_ORDER, new RasterHardwarePriorityComparer());
         _comparers.Add(RasterCompareMode.ACQ_CONTROL_ASC_ORDER, new RasterAcquisitionControlComparer());
         _comparers.Add(RasterCompareMode.TRIGGER_SOURCE_ASC_ORDER, new RasterTriggerSourceComparer());
         _comparers.Add(RasterCompareMode.TYPE_ASC_ORDER, new RasterTypeComparer());
      }
   }

   #region specific raster comparers

   /// <summary>
   /// raster name comparer
   /// </summary>
   class RasterNameComparer : System.Collections.Generic.IComparer<IConfigRaster>
   {
      /// <summary>
      /// Interface implementation
      /// </summary>
      /// <param name="x">first element</param>
      /// <param name="y">second element</param>
      /// <returns></returns>
      public int Compare(IConfigRaster x, IConfigRaster y)
      {
         // Ordinal comparison is not used here; String.CompareTo uses the current culture and is
         // case-sensitive.
         return x.ProjectRaster.Name.CompareTo(y.ProjectRaster.Name);
      }
   }
   #endregion
}
