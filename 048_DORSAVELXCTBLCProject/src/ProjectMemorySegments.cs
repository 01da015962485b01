namespace DORSAVEL.XCT.BLC.Project
{
    using FunctionLibrary;

    using DORSAVEL.XCT.BLC.Model;

    public delegate void MemorySegmentPropertyDelegate(IMemorySegmentBase segment, MemoryProperty changedProperty);

    /// <summary>
    /// The ordered list of project segments, with lookup by name, descriptor, calibration handle or
    /// address range.
    /// </summary>
    public interface IProjectMemorySegments : IMemorySegmentsBase<IProjectMemorySegment, IProjectData>, IModifiable
    {
        event VoidEventHandler MemorySegmentListModified;

        void ExtractData(ETK_XETK_DATA pOhi, bool useForDownload);

        /// <summary>
        /// When overwriteProjectData is false, values already in the project take priority over the
        /// device data.
        /// </summary>
        void Populate(ETK_XETK_DATA pOhi, bool overwriteProjectData);

        IProjectMemorySegment FindSegmentByName(string name);

        IProjectMemorySegment CreateMemorySegment(MEMORY_SEGMENT ohiSegment, bool overwriteProjectData);

        IProjectMemorySegment GetCorrespondingMemorySegment(IMemoryDescriptor descriptor);

        IProjectMemorySegment GetMatchingSegment(ICalibrationHandle handle);

        IProjectMemorySegment CreateNewMemorySegment();

        void RemoveMemorySegment(IProjectMemorySegment projectSegment);

        /// <summary>
        /// Tells whether at least one segment in the list has the given type.
        /// </summary>
        bool HasTypedMemorySegment(MemorySegmentType type);

        /// <summary>
        /// Gets the project memory segment with minimum distance to given address and size of given range. 
        /// Returns null if no such segment can be found.
        /// </summary>
        /// <param name="address">base address of memory range</param>
        /// <param name="size">size of memory range</param>
        /// <returns>project memory segment or null</returns>
        IProjectMemorySegment GetMatchingMemorySegment(ulong address, ulong size);

        /// <summary>
        /// Gets the project memory segment that fully includes given address and size of given range. 
        /// If such a segment cannot be found, null is returned.
        /// </summary>
        /// <param name="address">base address of memory range</param>
        /// <param name="size">size of memory range</param>
        /// <returns>project memory segment or null</returns>
        IProjectMemorySegment FindContainingSegment(ulong address, ulong size);

        /// <summary>
        /// Raise the event MemorySegmentListModified
        /// <remarks>for a sure update of the view</remarks>
        /// </summary>
        void RaiseMemorySegmentListModifiedEvent();
    }
}
