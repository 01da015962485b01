/*
 * Implements IErrorWarningList with empty methods: errors, warnings and download errors are
 * dropped and both clear calls do nothing, so callers can run without any list recording output.
 */
using FunctionLibrary;
using DORSAVEL.XCT.GUI.Tabbing;

namespace DORSAVEL.XCT.UIStubs
{
    public class ErrorWarningListStub : IErrorWarningList
    {
        public void AddError(string error, Categories loggingCategory)
        {
        }

        public void AddWarning(string warning, Categories loggingCategory)
        {
        }

        public void AddDownloadError(string error, Categories loggingCategory)
        {
        }

        public void Clear()
        {
        }

        public void ClearCategory(Categories category)
        {
        }
    }
}
