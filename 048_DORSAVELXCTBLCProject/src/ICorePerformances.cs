/*
 * Declares a collection of ICorePerformance entries exposed as an array, with add, remove, a
 * plausibility check, an error message, and Populate/ExtractData against ETK_XETK_DATA.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface ICorePerformances : IModifiable
    {
        ICorePerformance[] Performances { get; }
        string ErrorMessage { get; }

        ICorePerformance AddCorePerformance();
        /// <summary>
        /// Returns a bool, so a caller can tell whether the entry was removed.
        /// </summary>
        bool RemoveCorePerformance(ICorePerformance performance);

        void CheckPlausibility();
        void Populate(ETK_XETK_DATA data);
        void ExtractData(ETK_XETK_DATA data);
    }
}
