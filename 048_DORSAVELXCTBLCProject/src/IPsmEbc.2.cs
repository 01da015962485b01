namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Holds a settable version, a CID, a 64-bit address and a 32-bit maximum length, tracked as
    /// modifiable.
    /// </summary>
    public interface IPsmEbc : IModifiable
    {
        uint Version { get; set; }

        uint CID { get; set; }

        ulong Address { get; set; }
        
        uint MaxLength { get; set; }
    }
}
