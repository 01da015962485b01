namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Extends acquisition control data with header and output addresses, an output length and a
    /// header location validity flag.
    /// </summary>
    public interface ITDM : IAcquisitionControlData
    {
        ulong HeaderAddress { get; set; }
        bool IsHeaderLocationValid { get; set; }
        ulong OutputAddress { get; set; }
        uint OutputLength { get; set; }
    }
}
