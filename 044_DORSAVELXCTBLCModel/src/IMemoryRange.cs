namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Interface representing a Memory Range.
    /// </summary>
    public interface IMemoryRange
    {
        /// <summary>
        /// Gets or sets the address of the memory range.
        /// </summary>
        uint Address { get; set; }

        /// <summary>
        /// Gets or sets the size of the memory range.
        /// </summary>
        uint Size { get; set; }
    }
}
