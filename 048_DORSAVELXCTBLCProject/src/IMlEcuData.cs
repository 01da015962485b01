/*
 * Declares settings with an enable switch, a read-only Defined flag, an optional ECU index and
 * performance limit, and validity with an error message.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IMlEcuData : IModifiable
    {
        bool Enabled { get; set; }
        bool Defined { get; }
         
        /// <summary>
        /// Both values are nullable, so an unset value stays distinct from zero.
        /// </summary>
        uint?           EcuIndex { get; set; }
        uint?           PerformanceLimit { get; set; }

        bool            Valid { get; }
        string          ErrorMessage { get; }
    }
}
