/*
 * Defines the access, type and location enums for project memory segments, a name callback, and
 * IProjectMemorySegment. A segment has a name, type, location, virtual address, size, end address,
 * description, owning collection and software revision. It offers ordering against other segments,
 * a plausibility check, a range coverage test, and setters that take the software revision address
 * and pattern as strings.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using DORSAVEL.XCT.BLC.Model;

    public enum MemorySegmentAccess
    {
        /// <summary>
        /// Serial and Ignore take the implicit values 0 and 1. The rest are explicit from 2 to 11,
        /// with 6 left unnamed, so Enum.IsDefined returns false for 6.
        /// </summary>
        Serial,
        Ignore,
        Execute = 2,
        PROGRAM = 3,
        R = 4,
        RAccess = 5,
        READ_WRITE = 7,
        ROM = 8,
        RW = 9,
        Read = 10,
        ReadWrite = 11,
    }

    public enum MemorySegmentType
    {
        /// <summary>
        /// Code through NotInEcu take 0 to 13 implicitly, and every later member is explicit.
        /// </summary>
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
        CALIBRATION_ROM = 14,
        CALIBRATION_ROM_EXTERNAL = 15,
        CODE_BLOCK_EMULATION = 16,
        CODE_BLOCK_SHARED = 17,
        CalibrationFlashDataClassic = 18,
        CalibrationFlashDataPost = 19,
        CalibrationFlashDataPre = 20,
        DaqListMemory = 21,
        DataIndirect = 22,
        Dpmem = 23,
        EventMemory = 24,
        Interrupt = 25,
        LOADER_BOOT_ROM = 26,
        LOADER_NEWCODE = 27,
        Local = 28,
        MEMORY_SEGMENT_2 = 29,
        MEMORY_SEGMENT_3 = 30,
        NoAccessAtRuntime = 31,
        Other = 32,
        Peripheral = 33,
        PermanentEmulationRam = 34,
        RESERVED_MERGED = 35,
        RESERVED_NN_0_FF = 36,
        RESERVED_NN_FF_0 = 37,
        ReadAtRuntime = 38,
        Reference = 39,
        ReservedOverlay = 40,
        Shared = 41,
        Undefined = 42,
        VALIDATION = 43,
        WriteAtDataUpdate = 44,
        WriteAtRuntime = 45,
        WriteWhenBound = 46,
        /// <summary>
        /// The explicit values skip 48, 51, 54, 57, 60, 61 and 64, so those numbers have no name.
        /// </summary>
        CALIBRATION_RAM = 47,
        CODE_BLOCK = 49,
        Calibration = 50,
        CalibrationFlashDataType = 52,
        CalibrationVariableData = 53,
        DataSegment = 55,
        Empty = 56,
        Flash = 58,
        MemorySegmentTypeCalibrationHandle = 59,
        ROM = 62,
        Ram = 63,
        ReferenceOfflineData = 65,
        SeramData = 66,
        /// <summary>
        /// This Ignore is 67 and is unrelated to MemorySegmentAccess.Ignore (1); the two enums do
        /// not match by value.
        /// </summary>
        Ignore = 67,
        ApplData = 68,
        BootData = 69,
        StartData = 70,
        CodeTraceable = 71,
        SwRevisionPattern = 72,
        SwRevisionAddress = 73,
        TracePoints = 74,
        DataFreezeCalibration = 75,
        DataFreezeMemory = 76,
        DataFreezePointer = 77,
    }

    public enum MemorySegmentLocation
    {
        Intern,
        Extern,
        /// <summary>
        /// All is 2, a third value next to Intern (0) and Extern (1), not a bit combination of
        /// them, since 0 | 1 is 1.
        /// </summary>
        All = 2,
    }

    /// <summary>
    /// Receives only a name string, not the segment that raised it.
    /// </summary>
    public delegate void MemorySegmentNameDelegate(string memorySegmentName);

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

        ulong EndAddress { get; set; }

        string Description { get; set; }

        IProjectMemorySegments Owner { get; set; }
        
        ISoftwareRevision SoftwareRevision { get; set; }

        string WarningMessage { get; set; }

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
        /// The range is given as a base address and a length, unlike the EndAddress property, which
        /// holds an end address.
        /// </summary>
        bool CoversRange(ulong address, ulong size);
    }
}
