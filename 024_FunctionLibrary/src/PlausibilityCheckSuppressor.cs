/*
 * A disposable scope that turns off the static PlausiCheckEnabled flag while it is alive. Only an
 * instance created while no other holds the lock takes it; nested instances take nothing, and only
 * the instance that took the lock turns the flag back on when disposed.
 */
using System;

namespace FunctionLibrary
{
  public class PlausibilityCheckSuppressor : IDisposable
  {
    private static bool s_plausiCheckEnabled = true;
    private static bool s_locked = false;
    /// <summary>
    /// True only for the instance that took the lock.
    /// </summary>
    private bool _lockCreated = false;

    public PlausibilityCheckSuppressor()
    {
      _lockCreated = InitializeLock();
    }

    private static bool InitializeLock()
    {
      if (!s_locked)
      {
        s_locked = true;
        s_plausiCheckEnabled = false;
        return true;
      }

      return false;
    }

    public static bool PlausiCheckEnabled
    {
      get { return s_plausiCheckEnabled; }
    }

    public void Dispose()
    {
      ReleaseLock(_lockCreated);
    }

    private static void ReleaseLock(bool lockCreated)
    {
      if (lockCreated)
      {
        s_locked = false;
        s_plausiCheckEnabled = true;
      }
    }
  }
}
