/*
 * Declares a flash-specific calibration handle. It extends the LERT handle's emulation ranges with
 * a start index, a count and a list of target ranges, and adds emulation and flash range helpers
 * and a plausibility check.
 */
using System.Collections.Generic;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IFlashSpecificCalibrationHandle : ILertCalibrationHandle
    {
        event VoidEventHandler PlausibilityChecked;

        /// <summary>
        /// StartIndex and Count are both 32-bit unsigned and settable.
        /// </summary>
        uint StartIndex { get; set; }
        uint Count { get; set; }
        IList<IMemoryRange> TargetRanges { get; }

        /// <summary>
        /// Adds an overload that takes a range, beside the parameterless AddNewEmuRange inherited
        /// from ILertCalibrationHandle.
        /// </summary>
        void AddNewEmuRange(IMemoryRange m);
        void AddNewFlashRange();
        /// <summary>
        /// Flash ranges can be added empty or from a given range and removed by reference.
        /// </summary>
        void AddNewFlashRange(IMemoryRange m);
        void RemoveFlashRange(IMemoryRange range);

        void CheckPlausibility();
    }
}
