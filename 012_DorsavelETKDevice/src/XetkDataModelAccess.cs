using Dorsavel.HWConfiguration.Framework;
using System;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Class XPath
    /// </summary>
    public static class XPath
    {
        /// <summary>
        /// The XPath for the InterfaceSpeed
        /// </summary>
        public static string InterfaceSpeed = "//ETK_XETK_DATA/TP_BLOB/ETK_PROTOCOL_SPEED";
        /// <summary>
        /// The XPath for the DistabType
        /// </summary>
        public static string DistabType = "//ETK_XETK_DATA/TP_BLOB/DISTAB_CFG/DISTAB_TYPE/DISTAB_VERSION";
        /// <summary>
        /// The XPath for the Data Type
        /// </summary>
        public static string DataType = "//ETK_XETK_DATA/TP_BLOB/DISTAB_CFG/DISTAB_12/DISTAB_MODE";
        /// <summary>
        /// The XPath for the ByteOrder
        /// </summary>
        public static string ByteOrder = "//ETK_XETK_DATA/TP_BLOB/DISTAB_CFG/BYTE_ORDER";
        /// <summary>
        /// The XPath for the AutoStartBhvr
        /// </summary>
        public static string AutoStartBhvr = "//ETK_XETK_DATA/TP_BLOB/PAGE_SWITCH_METHOD/AUTOSTART_BEHAVIOUR";
        /// <summary>
        /// The XPath for the CalWakeUpState
        /// </summary>
        public static string CalWakeUpState = "//ETK_XETK_DATA/TP_BLOB/CAL_WAKEUP/CAL_WAKEUP_PIN";
        /// <summary>
        /// The XPath for the flash timeout
        /// </summary>
        public static string FlashTimeout="//DynamicParameters/FlashTimeout";
        /// <summary>
        /// The XPath for the specific timer time
        /// </summary>
        public static string SpecificTimer = "//ETK_XETK_DATA/TP_BLOB/TIMER_CFG/TIMER[TIMER_ID='{0}']/TIMER_PERIOD";
        /// <summary>
        /// The xPath for the raster
        /// </summary>
        public static string SpecificRaster = "//ETK_XETK_DATA/RASTERS/RASTER[RASTER_NAME='{0}']";
    }
    /// <summary>
    /// Class SupportedCalibrationMethods
    /// </summary>
    public static class SupportedCalibrationMethods
    {
        /// <summary>
        /// The Fixed size moveable emu RAM
        /// </summary>
        public static readonly string FixedSizeMoveableEmuRAM = "FixedSizeMoveableEmuRAM";
        /// <summary>
        /// The Slewing
        /// </summary>
        public static readonly string Slewing = "Slewing";
        /// <summary>
        /// The Reconfigurable size moveable emu RAM
        /// </summary>
        public static readonly string ReconfigurableSizeMoveableEmuRAM = "ReconfigurableSizeMoveableEmuRAM";
        /// <summary>
        /// The Flash range specific EmuRAM
        /// </summary>
        public static readonly string FlashRangeSpecificEmuRAM = "FlashRangeSpecificEmuRAM";
        /// <summary>
        /// The Fixed size non moveable emu RAM
        /// </summary>
        public static readonly string FixedSizeNonMoveableEmuRAM = "FixedSizeNonMoveableEmuRAM";
        /// <summary>
        /// The Ecu Buffered Calibration
        /// </summary>
        public static readonly string EcuBufferedCalibration = "EcuBufferedCalibration";
    }
    /// <summary>
    /// Class A1bConfigServices
    /// </summary>
    public static class A1bConfigServices
    {
        /// <summary>
        /// The correct advanced code check set parameter(s) a1b config service is answered correctly
        /// </summary>
        public static ulong ADVANCED_CODE_CHECK_SET_PARAMETERS = 0x00000300;
        /// <summary>
        /// The ResourceRequestSetCRC - creates CRC of resource data
        /// </summary>
        public static ulong RESOURCE_REQUEST_SET_CRC = 0x00000600;
        /// <summary>
        /// The ResourceRequestSetData - writes the given (resource) data into ETK
        /// </summary>
        public static ulong RESOURCE_REQUEST_SET_DATA = 0x00000601;
    }
}
