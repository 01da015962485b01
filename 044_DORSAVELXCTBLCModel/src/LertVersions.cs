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
        Unknown = -1,
        FixedSize = V2,
        ReconfigurableSize = V3,
        FlashRangeSpecific = FlashRangeSpecificEmuRAM,
        FixedSizeMovable = FixedSizeNonMoveableEmuRAM,
        FIXED_SIZE = V2,
        RECONFIGURABLE_SIZE = V3,
        FLASH_RANGE_SPECIFIC = FlashRangeSpecificEmuRAM,
        FIXED_SIZE_NON_MOVEABLE = FixedSizeNonMoveableEmuRAM,
        FIXED_SIZE_FLASH_RANGE_SPECIFIC = FixedFlashRangeSpecific,
        OVERLAY_MANAGEMENT_DISABLED = SinglePage,
        ECU_BUFFERED_CALIBRATION = EcuBufferedCalibration,
        NOT_DEFINED = Unknown,
        BufferedEcuEdition = EcuBufferedCalibration,
        ETK = 7,
        ETKplus = 8,
        EcuSensPlus = 9,
        Legacy = 10,
        BINSUITE = FlashRangeSpecificEmuRAM,
        LertEmulationIr = FixedSizeNonMoveableEmuRAM,
        LertFixedSize = V2,
        LertV3 = V3,
        LertV4 = FlashRangeSpecificEmuRAM,
        NotSupported = Unknown,
        Version3 = V3,
        Version_3_xx = V3,
        Version_4_xx = V2,
        None = Unknown,
        V01_Old = V2,
        V02_Reconfig = V3,
        V02_Fixed = FixedSizeNonMoveableEmuRAM,
        V03_Flash_Range_Specific = FlashRangeSpecificEmuRAM,
        V04_Flash_Range_Specific_Fixed = FixedFlashRangeSpecific,
        V05_SinglePage = SinglePage,
        LertV06_EcuBufferedCalibration = EcuBufferedCalibration,
        BSW_BASE = V2,
        BSW_HANDLE_FIXED_DYN_LAYOUT = FixedSizeNonMoveableEmuRAM,
        CLUSTER_OVERLAY = FlashRangeSpecificEmuRAM,
        V30 = V3,
        BSW_MULTI_CORE = 11,
        // Calibration methods the download and export commands name; no model or project sets them yet.
        Network = 20,
        UCB16 = 21,
        Mc4 = 22,
        Mc5 = 23,
        Mc5Undefined = 24,
        Mc6 = 25,
        NotRelevant = 26,
    }
}
