/*
 * Declares ECU-wide performance settings: an enable switch, the inherited byte and variable rates
 * with a validity flag each, error and warning text, and Populate/ExtractData against
 * ETK_XETK_DATA.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IOverallEcuPerformance : IModifiable, IDistabPerformance
    {
        bool                    Enabled { get; set; }
        bool                    DistabVariablesPerSecondValid { get; set; }
        bool                    DistabBytesPerSecondValid { get; set; }
        string                  ErrorMessage { get; set; }
        string                  WarningMessage { get; set; }
        void                    Populate(ETK_XETK_DATA data);
        void                    ExtractData(ETK_XETK_DATA data);
    }
}
