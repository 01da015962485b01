namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Holds a settable type, a 64-bit address and a 32-bit maximum length, tracked as modifiable.
    /// </summary>
    public interface IPsmOct : IModifiable
    {
        uint Type { get; set; }

        ulong Address { get; set; }
        
        uint MaxLength { get; set; }
    }
}
