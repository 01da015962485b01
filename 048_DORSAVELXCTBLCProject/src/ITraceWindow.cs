/*
 * Models one trace address window with start, end, size and physical address, a link to a
 * configuration memory segment, a status and a string dictionary of trace features. Its members
 * order the window against other windows, check its location against project memory segments, test
 * an address, and read or write features. The two-argument GetTraceFeature also takes a fallback
 * value.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    using FunctionLibrary;

    using DORSAVEL.XCT.BLC.Model;

    public interface ITraceWindow : IModifiable
    {
        ulong StartAddress { get; set; }

        ulong EndAddress { get; set; }

        ulong Size { get; set; }

        ulong PhysicalAddress { get; set; }

        IConfigMemorySegment ConfigMemorySegment { get; set; }

        IDictionary<string, string> TraceFeatures { get; }

        /// <summary>
        /// Uses the MemorySegmentStatus values, so aliases such as Valid and OK read back as the
        /// same status.
        /// </summary>
        MemorySegmentStatus Status { get; set; }

        IConfiguration Configuration { get; }

        int GetRelativeOrder(ITraceWindow other);

        bool CheckLocationAgainstMemorySegment(IProjectMemorySegment segment);

        bool ContainsAddress(ulong address);

        /// <summary>
        /// The doPlausiCheck flag lets a caller set a feature with or without running a
        /// plausibility check.
        /// </summary>
        void SetTraceFeature(string key, string value, bool doPlausiCheck);

        string GetTraceFeature(string key, string defaultValue);

        string GetTraceFeature(string key);

        void Populate(TRACE_WINDOW traceWindow);

        void ExtractData(TRACE_WINDOW traceWindow);
    }
}
