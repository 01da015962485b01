namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// IDefaultRasterDistab
    /// </summary>
    public interface IDefaultRasterDistab
    {
        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        ulong Address { get; }

        /// <summary>
        /// Gets the size in byte.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        uint Size { get; }

        /// <summary>
        /// Gets the output table address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        ulong OutputTableAddress { get; }

        /// <summary>
        /// Gets the output table size in byte.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        uint OutputTableSize { get; }
    }
}
