/*
 * Declares a handler that exposes a flash-range-specific config and its calibration handles, a
 * validity flag, a plausibility check with an event, and AssignAllHandles for a set of project
 * memory segments.
 */
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IFixedFlashRangeSpecificHandler
    {
        event VoidEventHandler PlausibilityChecked;
        IFlashRangeSpecificEmuConfigData FlashRangeSpecificConfig { get; }
        ICalibrationHandles CalibrationHandles { get; }
        bool IsValid { get; }
        void CheckPlausibility();
        /// <summary>
        /// Takes the whole IProjectMemorySegments collection rather than one segment.
        /// </summary>
        void AssignAllHandles(IProjectMemorySegments memorySegments);
    }
}
