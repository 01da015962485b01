
/*
 * Declares one priority range: settable first and last priorities, validity with an error message,
 * and Populate/ExtractData against a TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE record.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IPriorityRange : IModifiable
    {
        ulong FirstPriority { get; set; }
        ulong LastPriority { get; set; }
        bool Valid { get; }
        string ErrorMessage { get; set; }
        void Populate(TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE  range);
        void ExtractData(TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE range);
    }
}
