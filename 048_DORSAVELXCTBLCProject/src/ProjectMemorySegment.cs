namespace DORSAVEL.XCT.BLC.Project
{
    using DORSAVEL.XCT.BLC.Model;

    public enum MemorySegmentAccess
    {
        Serial,
        Ignore
    }

    public enum MemorySegmentType
    {
        Code,
        Data,
        OfflineData,
        OfflineDataRom,
        Var,
        CalibrationVar,
        CalibrationVarFlash,
        Reserved,
        ReservedUseFile,
        ReservedUseEcuFlash,
        ReservedErase,
        ExcludeFromFlash,
        Seram,
        NotInEcu, 
    }

    public enum MemorySegmentLocation
    {
        Intern,
        Extern
    }

    public delegate void MemorySegmentNameDelegate(string memorySegmentName);

    /// <summary>
    /// A memory segment at project level, shared by configurations and ordered by address.
    /// </summary>
    public interface IProjectMemorySegment : IMemorySegmentBase, IModifiable
    {
        event MemorySegmentNameDelegate MemorySegmentNameChanged;

        string Name { get; set; }

        MemorySegmentType Type { get; set; }

        bool IsReserved { get; }

        bool IsDownloadable { get; }

        MemorySegmentLocation Location { get; set; }

        ulong VirtualAddress { get; set; }

        ulong Size { get; set; }

        /// <summary>
        /// EndAddress, VirtualAddress and Size are linked, so setting one can change the others.
        /// </summary>
        ulong EndAddress { get; set; }

        string Description { get; set; }

        IProjectMemorySegments Owner { get; set; }
        
        ISoftwareRevision SoftwareRevision { get; set; }

        string WarningMessage { get; set; }

        /// <summary>
        /// Returns a comparison value suited to sorting segments by position.
        /// </summary>
        int GetRelativeOrder(IProjectMemorySegment other);

        bool CheckPlausibility();

        /// <summary>
        /// Sets the address for the software revision
        /// </summary>
        /// <param name="addressString">address (string)</param>
        bool ApplySoftwareRevisionAddress(string addressString);

        /// <summary>
        /// Sets the SW-Revision pattern
        /// </summary>
        /// <param name="patternString">pattern (string)</param>
        void ApplySoftwareRevisionPattern(string patternString);

        /// <summary>
        /// Tells whether the range of size bytes starting at address lies in this segment.
        /// </summary>
        bool CoversRange(ulong address, ulong size);
    }
}
