/*
 * Tests whether two address ranges overlap. Both ends of a range count as part of it, and reversed
 * start and end values are swapped first. The size-based overloads turn a start and size into an
 * inclusive end.
 */
namespace FunctionLibrary
{
  public static class RangeOperations
  {
    public static bool Overlap(ulong start1, ulong end1, ulong start2, ulong end2)
    {
      // sort
      if (start1 > end1)
      {
        Swap(ref start1, ref end1);
      }
      if (start2 > end2)
      {
        Swap(ref start2, ref end2);
      }
      // compare
      if (start1 < start2 && end1 < start2)
      {
        return false;
      }
      if (start1 > start2 && start1 > end2)
      {
        return false;
      }
      // Ranges that only touch at one end overlap, because ends are inclusive: [0,4] and [4,8]
      // give true.
      return true;
    }

    public static bool Overlap(uint start1, uint end1, uint start2, uint end2)
    {
      return Overlap((ulong)start1, end1, start2, end2);
    }

    public static bool OverlapWithSize(ulong start1, ulong size1, ulong start2, ulong size2)
    {
      // The inclusive end is start + size - 1: start 0x100 with size 0x10 ends at 0x10F.
      return Overlap(start1, (start1 + size1 - 1), start2, (start2 + size2 - 1));
    }

    public static bool OverlapWithSize(uint start1, uint size1, uint start2, uint size2)
    {
      return Overlap(start1, (start1 + size1 - 1), start2, (start2 + size2 - 1));
    }

    private static void Swap<T>(ref T x, ref T y)
    {
      T tmp = x;
      x = y;
      y = tmp;
    }

    public static bool RegionCoversRange(ulong regionStart, ulong regionSize, ulong rangeStart, ulong rangeSize)
    {
      ulong regionEnd = regionStart + regionSize;
      ulong rangeEnd = rangeStart + rangeSize;
      // Here ends are exclusive: region 0x100 with size 0x100 covers range 0x180 with size 0x80,
      // since both end at 0x200.
      return regionStart <= rangeStart && !(regionEnd < rangeEnd);
    }
  }
}
