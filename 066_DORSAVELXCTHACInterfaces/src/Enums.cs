namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// Type of a device. The device search reports the driver's device type code, which is the value here
    /// (0x5000 XETK, 0x5100 FETK, 0x2200 ETK behind an ES590/ES690, 0x53xx/0x54xx ML modules, as the
    /// driver ini file names them); the configuration data knows the families ETK, XETK, FETK, XETKM,
    /// FETKM and METK. The other names are the ones the callers use for the same types.
    /// </summary>
    public enum EDeviceType
    {
        NOT_INITIALIZED = -1,
        Unknown = 0,
        XETKM = 1,
        FETKM = 2,
        METK = 3,
        SerialETK = 4,
        dtGen3 = 5,
        EtkUsb = 6,
        ESCMicro = 7,
        CCP = 8,
        CCPplus = 9,
        OCEAN = 10,
        Simple = 11,
        ETK = 0x2200,
        XETK = 0x5000,
        FETK = 0x5100,
        ML_COMx4 = 0x5300,
        ML_COMx4A = 0x5400,
        ML_COMx2R = 0x5301FF00,

        ES59x = ETK,
        EtkBase = ETK,
        Standard = XETK,
        XetkBase = XETK,
        ETKX = XETK,
        ETK_X = XETK,
        eETKX = XETK,
        eDORSAVEL_Interface = XETK,
        FetkBase = FETK,
        eExchangeableETK = FETK,
        EDeviceType_DM_ETK = FETK,
        EDeviceType_DM_FETK = FETK,
        Xetkm = XETKM,
        eExchangeableXETK_M = XETKM,
        Fetkm = FETKM,
        eExchangeableETK_M = FETKM,
        Metk = METK,
        eMicronectETK = METK,
        Multilink = ML_COMx4,
        MultilinkEcu = ML_COMx2R,
        MultilinkFetk = ML_COMx4A,
    }

    /// <summary>
    /// Memory page of a device. The device switches between page 0 (reference page) and page 1 (working
    /// page); pages 4 and 5 are read in other address spaces.
    /// </summary>
    public enum EMemoryPage
    {
        PAGE0 = 0,
        PAGE1 = 1,
        PAGE2 = 2,
        PAGE3 = 3,
        PAGE4 = 4,
        PAGE5 = 5,

        Reference = PAGE0,
        Working = PAGE1,
        ReferenceAndSharedData = PAGE2,
        PatternSetReference = PAGE3,
        Debugging = PAGE4,
    }

    public enum EEndianess
    {
        BigEndian = 0,
        LittleEndian = 1
    }

    public enum EAddressSpace
    {
        ECU_ADDRESS_SPACE = 0
    }

    /// <summary>
    /// Connection status of a device.
    /// </summary>
    public enum DeviceStatus
    {
        Unknown = 0,
        NotConnected,
        Online,
        Available,
        Connected,
        ConnectionLost,
        OutOfOrder,

        Disconnected = NotConnected,
        ReadyToUse = Connected,
    }

    /// <summary>
    /// ECU reset request: hold the ECU in reset (hard/physical), reset it logically (soft), release it (key),
    /// or none.
    /// </summary>
    public enum EcuResetMode
    {
        Hard = 0,
        Soft = 1,
        KeY = 2,
        NO_RESET = 3,
        Physical_Reset = Hard,
        Reset = Hard,
        Logical_Reset = Soft,
        Release_from_Reset = KeY,
        RELEASE = KeY,
        Query = KeY,
    }

    /// <summary>
    /// The reset mode byte the ECU reset service sends to the device.
    /// </summary>
    public enum EcuResetModeUsage
    {
        Key = 0,
        Hard = 1,
        Soft = 2
    }

    /// <summary>
    /// ECU reset status the device reports: the reset mode byte last set, or one of the values below.
    /// </summary>
    public enum EcuResetStatus
    {
        Error = -1,
        NO_RESET = 0,
        ResetNotAvailable = 0xFF
    }

    /// <summary>
    /// Service IDs of the device services (see Asap1bServices).
    /// </summary>
    public enum EServices : uint
    {
        EcuReset = 0x205,
        EcuResetStatus = 0x206,
        GetIpSettings = 0x207,
        SetIpSettings = 0x208,
        SwitchMemoryPage = 0x209,
        GetCurrentMemoryPage = 0x20A,
        Upload = 0x20B,
        Download = 0x20C,
        DownloadFile = 0x20F,
        GetRawBytes = 0x210,
        SetRawBytes = 0x211,
        GetDefaultIpSettings = 0x212,
        DownloadToFlash = 0x213,
        UploadFromFlash = 0x214,
    }

    /// <summary>
    /// Result word at the start of a service reply.
    /// </summary>
    public enum EServiceCallResult : uint
    {
        Failure = 0,
        Success = 1
    }
}
