namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Holds a settable version, a CID, a 64-bit address, a 32-bit maximum length and an emu handle
    /// count, tracked as modifiable.
    /// </summary>
    public interface IPsmOmd : IModifiable
    {
        uint Version { get; set; }

        uint CID { get; set; }

        ulong Address { get; set; }

        uint MaxLength { get; set; }

        uint NumberOfEmuHandles { get; set; }
    }
}
