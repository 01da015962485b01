/*
 * Holds per-raster ECU settings: an enabled flag, a read-only core performance object, and four
 * flags that each forbid one access width (8, 16, 32 or 64 bits). Populate and ExtractData both
 * work on the same raster-specific record type.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IRasterEcuProperty : IModifiable
    {
        bool Enabled { get; set; }

        ICorePerformance Performance { get; }

        bool NotAllowed8Bits { get; set; }
        bool NotAllowed16Bits { get; set; }
        bool NotAllowed32Bits { get; set; }
        bool NotAllowed64Bits { get; set; }

        void Populate(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific);

        void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific);
    }
}
