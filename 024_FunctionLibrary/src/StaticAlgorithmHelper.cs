namespace FunctionLibrary
{
  public static class StaticAlgorithmHelper
  {
    /// <summary>
    /// Aligns a number with the next 2^n value. It rounds up so 7 would be 8, 8 would be 8, 9 would be 16.
    /// Don't call it with 0 or big numbers.
    /// </summary>
    /// <param name="number">Number to align</param>
    /// <returns>Next 2^n that is bigger or equal to number</returns>
    public static ulong AlignWith2powN(ulong number)
    {
      if (Is2powN(number))
      {
        return number;
      }

      int shiftAmount = 0;
      // Counts the bit length: 9 (1001b) takes four shifts, giving 1 << 4 = 16.
      while (number != 0)
      {
        number >>= 1;
        shiftAmount++;
      }

      return 1UL << shiftAmount;
    }

    public static bool Is2powN(ulong number)
    {
      // http://graphics.stanford.edu/~seander/bithacks.html#DetermineIfPowerOf2
      // test: 10, 16, 4294967296, 8589934592
      if ((number > 0) && ((number & (number - 1)) == 0))
      {
        return true;
      }

      return false;
    }

  }
}
