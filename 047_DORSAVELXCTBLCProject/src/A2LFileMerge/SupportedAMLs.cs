/*
 * Names A2LContentAnalyser.AmlUsed checks, matched via ToString against A2ML struct names.
 */
namespace DORSAVEL.XCT.BLC.Project.A2LFileMerge
{
    public enum SupportedAMLs
    {
        ETK_XETK,
        XCPplus
    }
}
