/*
 * Declares the ECU event list: a settable 64-bit start address, an error message, a plausibility
 * check, and Populate/ExtractData against ETK_XETK_DATA.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IEcuEventList : IModifiable
    {
        ulong               StartAddress { get; set; }
        string              ErrorMessage { get; }

        void                                CheckPlausibility();
        void                                Populate(ETK_XETK_DATA ohiData);
        void                                ExtractData(ETK_XETK_DATA ohiData);
    }
}
