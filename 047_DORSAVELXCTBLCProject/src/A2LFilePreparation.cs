/*
 * Declares a severity scale from Warning 1 to FatalError 3 and three XCP page kinds.
 */
using DORSAVEL.XCT.BLC.Project.A2LFileMerge;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    internal enum ParserMessageSeverity
    {
        Warning = 1,
        Error = 2,
        FatalError = 3
    }

    public enum XcpPageType
    {
        WorkingPage,
        ReferencePage,
        CodePage
    }


}
