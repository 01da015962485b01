namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// LertVersions
    /// </summary>
    public enum LertVersions
    {
        /// <summary>
        /// Lert V2
        /// </summary>
        V2,
        /// <summary>
        /// Lert V3
        /// </summary>
        V3,
        /// <summary>
        /// Flash Range Specific EmuRAM
        /// </summary>
        FlashRangeSpecificEmuRAM,
        /// <summary>
        /// FIxedSizeNonMoveableEmuRAM
        /// </summary>
        FixedSizeNonMoveableEmuRAM,
        /// <summary>
        /// FixedFlashRangeSpecific
        /// </summary>
        FixedFlashRangeSpecific,
        /// <summary>
        /// Single Page Calibration
        /// </summary>
        SinglePage,
        /// <summary>
        /// Ecu Buffered Calibration
        /// </summary>
        EcuBufferedCalibration,
        /// <summary>
        /// Unknown Version
        /// </summary>
        Unknown = -1
    }
}
