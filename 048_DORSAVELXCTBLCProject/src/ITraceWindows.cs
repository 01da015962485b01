/*
 * A modifiable list of ITraceWindow with an overall validity flag and a switch for plausibility
 * checks. It provides lookups by address and by memory segment and population from an
 * ETK_XETK_DATA model for one device id. It also offers methods that reassign windows to memory
 * segments one at a time or all at once, and sorting by a supplied comparer.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using System.Collections.Generic;

    using FunctionLibrary;

    using DORSAVEL.XCT.BLC.Model;

    public interface ITraceWindows : IList<ITraceWindow>, IModifiable
    {
        /// <summary>
        /// Write-only: there is no getter, so callers cannot read back the current setting.
        /// </summary>
        bool PlausibilityCheckEnabled { set; }

        /// <summary>
        /// Gets a value indicating whether the trace windows are valid.
        /// </summary>
        bool Valid { get; }

        IProjectData ProjectData { get; }

        void PlausibilityCheck();

        ITraceWindow CreateNewTraceWindow();

        /// <summary>
        /// Returns one window for an address, whereas GetMatchingTraceWindows returns a list for a
        /// segment, because several windows can match one segment.
        /// </summary>
        ITraceWindow GetMatchingTraceWindow(ulong address);

        void Populate(ETK_XETK_DATA ohiData, ulong deviceId);

        IList<ITraceWindow> GetMatchingTraceWindows(IConfigMemorySegment segment);

        void UpdateMemorySegmentAssigment(ITraceWindow traceWindow);

        void UpdateMemorySegmentAssignments();

        void Sort(IComparer<ITraceWindow> comparer);
    }
}
