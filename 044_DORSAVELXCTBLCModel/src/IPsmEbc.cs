namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// The PSM-EBC interface
    /// </summary>
    public interface IPsmEbc
    {
        /// <summary>
        /// Whether the mode is available
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Contains the CIDs of available PSM-EBC formats
        /// </summary>
        uint[] SupportedCIDs { get; }

        /// <summary>
        /// Contains the versions of available PSM-EBC formats
        /// </summary>
        uint[] SupportedVersions { get; }
    }
}
