
/*
 * Declares one core's performance entry: a core number, the byte and variable rates inherited from
 * IDistabPerformance with a settable validity flag for each, error and warning text, and
 * Populate/ExtractData against a TP_BLOBECU_PROPERTYCORE_PERFORMANCE record.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface ICorePerformance : IModifiable, IDistabPerformance
    {
        int                     CoreNumber { get; set; }
        /// <summary>
        /// Read-only, unlike the two rate flags below, which callers may set.
        /// </summary>
        bool                    Valid { get; }
        bool                    DistabVariablesPerSecondValid { get; set; }
        bool                    DistabBytesPerSecondValid { get; set; }
        string                  ErrorMessage { get; set; }
        string                  WarningMessage { get; set; }
        void                    Populate(TP_BLOBECU_PROPERTYCORE_PERFORMANCE data);
        void                    ExtractData(TP_BLOBECU_PROPERTYCORE_PERFORMANCE data);
        
    }
}
