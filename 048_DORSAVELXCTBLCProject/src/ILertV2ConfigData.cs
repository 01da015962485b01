/*
 * Declares the LERT v2 config. It has minimum and maximum handle ranges and sizes, an active
 * handle size, the MCU, an error message, and a plausibility check with an event. It also receives
 * the memory config identifier through IMemoryLayoutTableDependent.
 */
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface ILertV2ConfigData : IModifiable, IMemoryLayoutTableDependent
    {
        event VoidEventHandler                  PlausibilityChecked;
        /// <summary>
        /// The four limits and ActiveHandleSize are all settable ulong values, none checked at the
        /// interface level.
        /// </summary>
        ulong                                   MinimumHandleRange { get; set; }
        ulong                                   MaximumHandleRange { get; set; }
        ulong                                   MinimumHandleSize { get; set; }
        ulong                                   MaximumHandleSize { get; set; }
        ulong                                   ActiveHandleSize { get; set; }
        IMcu                                    Mcu { get; set; }
        string                                  ErrorMessage { get; }

        /// <summary>
        /// Populates from an IMcu rather than from ETK_XETK_DATA, and no ExtractData is declared.
        /// </summary>
        void                                    Populate(IMcu iMcu);
        void                                    CheckPlausibility();
    }
}
