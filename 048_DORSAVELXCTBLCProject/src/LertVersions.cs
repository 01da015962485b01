/*
 * Enumerates layout versions; Unknown is -1, outside the zero-based values of the others.
 */
namespace DORSAVEL.XCT.BLC.Project
{
  public enum LertVersions
  {
    V2,
    V3,
    FlashRangeSpecificEmuRAM,
    FixedSizeNonMoveableEmuRAM,
    Unknown = -1,
  }
}
