/*
 * Declares the emulation config for flash-range-specific calibration. It holds the MCU, a
 * collection of error messages, a settable validity flag and a mutable list of calibration handles
 * created by type or deleted one at a time. It also exchanges data with ETK_XETK_DATA, runs a
 * plausibility check and loads default handles. Its events announce plausibility checks and handle
 * initialization.
 */
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IFlashRangeSpecificEmuConfigData : IModifiable, IMemoryLayoutTableDependent
    {
        event VoidEventHandler              PlausibilityChecked;
        event VoidEventHandler              HandlesInitialized;

        /// <summary>
        /// Settable MCU, the same IMcu type the LERT config interfaces use.
        /// </summary>
        IMcu                                Mcu { get; set; }

        ICollection<string>                 ErrorMessages { get; }

        void                                Populate(ETK_XETK_DATA ohiData);
        void                                ExtractData(ETK_XETK_DATA ohiData);
        void                                CheckPlausibility();

        /// <summary>
        /// Exposed as a List, so callers can also change it directly besides using Create and
        /// Delete.
        /// </summary>
        List<IFlashSpecificCalibrationHandle>   CalibrationHandles { get; }
        /// <summary>
        /// The handle kind is chosen by the FlashRangeSpecificHandleType argument.
        /// </summary>
        IFlashSpecificCalibrationHandle         CreateCalibrationHandle(FlashRangeSpecificHandleType type);
        void                                    DeleteCalibrationHandle(IFlashSpecificCalibrationHandle handle);
        void                                    LoadDefaultHandles();

        /// <summary>
        /// Settable, unlike the IsValid of IFixedFlashRangeSpecificHandler.
        /// </summary>
        bool                                IsValid { get; set; }
    }
}
