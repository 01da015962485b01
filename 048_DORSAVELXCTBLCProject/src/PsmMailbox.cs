namespace DORSAVEL.XCT.BLC.Project
{
    public enum PsmVersion : uint
    {
        OCT = 1,
        OMD,
        EBC,
        /// <summary>
        /// Marks the mailbox as unused by setting every bit of the uint.
        /// </summary>
        VersionNotUsed = 0xFFFFFFFF
    }

    public interface IPsmMailbox : IModifiable
    {
        uint Version { get; set; } 

        uint SetupTime { get; set; }
        
        ulong Address { get; set; }
    }
}
