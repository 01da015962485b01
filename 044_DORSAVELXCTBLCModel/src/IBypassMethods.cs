namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Interface representing the Bypass Methods node of the *.blc file
    /// </summary>
    public interface IBypassMethods
    {
        /// <summary>
        /// Return the Synchronized DMA Stim node
        /// </summary>
        ISynchronizedDmaStim SynchronizedDmaStim { get; }
    }
}
