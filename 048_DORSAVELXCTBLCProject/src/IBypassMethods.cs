/*
 * Groups bypass methods, exposing synchronized DMA STIM and overall validity.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public interface IBypassMethods : IModifiable
   {
      ISynchronizedDmaStim SynchronizedDmaStim { get; }
      bool Valid { get; }
      void Populate(ETK_XETK_DATA dataModel);
      void ExtractData(ETK_XETK_DATA dataModel);
   }
}
