/*
 * Holds one shared constant, MAX_DISTAB_NO, equal to 16.
 */
namespace Dorsavel.ETKDevice
{
  public class EtkConstants
  {
    public static readonly ulong MAX_DISTAB_NO = 16;
  }
}
