/*
 * Conversion kinds for monitoring variables, numbered 3 and 4; the default value 0 matches
 * neither.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public enum EXetkMonVarConversion
    {
        RationalFunction = 3,
        Formula = 4
    }
}
