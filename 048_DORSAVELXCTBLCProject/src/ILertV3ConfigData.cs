/*
 * Declares the LERT v3 config. It is a calibration handle with a read-only status, minimum and
 * maximum handle ranges and sizes, and the MCU. It populates from the calibration-settings part of
 * the data model and extracts into a full ETK_XETK_DATA. It also creates default emulation ranges
 * and converts them to fixed size.
 */
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface ILertV3ConfigData : ILertCalibrationHandle, IModifiable
    {
        event VoidEventHandler                  PlausibilityChecked;
        /// <summary>
        /// Read-only, so status cannot be set through the interface.
        /// </summary>
        LertV3StatusType                        Status { get; }

        ulong                                   MinimumHandleRange { get; set; }
        ulong                                   MaximumHandleRange { get; set; }

        ulong                                   MinimumHandleSize { get; set; }
        ulong                                   MaximumHandleSize { get; set; }

        IMcu                                    Mcu { get; set; }

        /// <summary>
        /// Reads from the nested calibration-settings record, while ExtractData writes into the
        /// whole ETK_XETK_DATA.
        /// </summary>
        void                                    Populate(ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGS ohiData);
        /// <summary>
        /// useForDownload lets a caller choose the download case for the same extraction.
        /// </summary>
        void                                    ExtractData(ETK_XETK_DATA ohiData, bool useForDownload);
        void                                    CheckPlausibility();
        /// <summary>
        /// Both calls take no arguments and work on the inherited EmuRanges.
        /// </summary>
        void                                    CreateDefaultEmuRanges();
        void                                    ConvertEmuRangesToFixedSize();
    }
}
