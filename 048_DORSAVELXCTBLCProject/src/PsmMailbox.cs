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
        VersionNotUsed = 0xFFFFFFFF,
        BUFFERED_CALIBRATION = 4,
        BufferedEcuEdition = 5,
        EcuSensPlus = 6,
        Psm1 = 7,
        Psm2 = 8,
        NOT_DEFINED = VersionNotUsed,
        NotAvailable = VersionNotUsed,
        NotSet = VersionNotUsed,
    }

    public interface IPsmMailbox : IModifiable
    {
        uint Version { get; set; } 

        uint SetupTime { get; set; }
        
        ulong Address { get; set; }
    }
}
