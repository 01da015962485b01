/*
 * Declares the shared base of calibration handles: a list of emulation ranges with add and remove,
 * and a collection of error messages.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface ILertCalibrationHandle : IModifiable
    {
        IList<IMemoryRange> EmuRanges { get; }

        ICollection<string> ErrorMessages { get; }

        void AddNewEmuRange();
        void RemoveEmuRange(IMemoryRange range);
    }
}
