namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This enum type contains the hardware status of a LertV3 device
    /// </summary>
    public enum LertV3StatusType
    {
        /// <summary>A device with OK hardware status</summary>
        OK,
        /// <summary>A device with Error hardware status.</summary>
        Error,
        /// <summary>A device with overlapped Traces.</summary>
        Overlapping,
        None = 3,
        Warning = 4,
    }

}
