namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// DataType
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// The byte type
        /// </summary>
        UBYTE,
        /// <summary>
        /// The word type
        /// </summary>
        UWORD,
        /// <summary>
        /// The long type
        /// </summary>
        ULONG,
        /// <summary>
        /// The signed long type
        /// </summary>
        SLONG,
        FLOAT32_IEEE,
        UINT8 = UBYTE,
        UINT16 = UWORD,
        UINT32 = ULONG
    }
}
