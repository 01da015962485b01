/*
 * Two user mode values: Full equals Standard (0), and Expert and EXetkMonVarUserMode_Restricted
 * equal Extended (1).
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public enum EXetkMonVarUserMode
    {
        Standard,
        Extended,
        Full = Standard,
        Expert = Extended,
        EXetkMonVarUserMode_Restricted = Extended
    }
}
