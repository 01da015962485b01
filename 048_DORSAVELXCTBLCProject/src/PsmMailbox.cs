namespace DORSAVEL.XCT.BLC.Project
{
    public enum PsmVersion : int
    {
        OCT = 1,
        OMD,
        EBC,
        /// <summary>
        /// Marks the mailbox as unused (-1, every bit set when written as a uint).
        /// </summary>
        VersionNotUsed = -1,
        BUFFERED_CALIBRATION = 4,
        BufferedEcuEdition = 5,
        EcuSensPlus = 6,
        Psm1 = 7,
        Psm2 = 8,
        NOT_DEFINED = 0,
        NotAvailable = VersionNotUsed,
        _2_0 = OMD,
        _3_0 = EBC,
        NotSet = VersionNotUsed,
    }

    public interface IPsmMailbox : IModifiable
    {
        uint Version { get; set; } 

        uint SetupTime { get; set; }
        
        ulong Address { get; set; }
    }
}
