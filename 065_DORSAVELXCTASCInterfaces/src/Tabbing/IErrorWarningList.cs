using FunctionLibrary;

namespace DORSAVEL.XCT.GUI.Tabbing
{
    /// <summary>
    /// The error and warning list view (SAF node XCT.GUI.ErrorWarningListControl), kept per category.
    /// </summary>
    public interface IErrorWarningList
    {
        void AddError(string error, Categories loggingCategory);
        void AddWarning(string warning, Categories loggingCategory);
        void AddDownloadError(string error, Categories loggingCategory);
        void Clear();
        void ClearCategory(Categories category);
    }
}
