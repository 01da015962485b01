namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Describes an region in the memory save to allocate the overlay segemtns.
    /// </summary>
    public interface IDataEmulationRegion
    {
        /// <summary>
        /// The start address in the normal memory map.
        /// </summary>
        ulong OriginalAddress { get; }

        /// <summary>
        /// The start address of the region in the emulation memory.
        /// </summary>
        ulong PhysicalAddress { get; }

        /// <summary>
        /// The size of the region.
        /// </summary>
        ulong Size { get; }
    }
}
