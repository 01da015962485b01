/*
 * Holds one shared constant, VersionNotUsed, the all-ones 32-bit unsigned value.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public class PsmConstants
    {
        public const uint VersionNotUsed = 0xFFFFFFFF;
    }
}
