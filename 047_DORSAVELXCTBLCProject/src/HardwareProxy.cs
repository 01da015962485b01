/*
 * Creates the shared hardware access object through the wrapper provider on the first read of
 * Hardware and caches it in a static field that the setter can also replace.
 */
namespace DORSAVEL.XCT.BLC.Project
{
  using DORSAVEL.XCT.ASC.Logging;
  using DORSAVEL.XCT.HAC.Project;
  using FunctionLibrary.SAFWrapping;
  using System;

  /// <summary />
  internal class HardwareProxy
  {
    /// <summary />
    private static IHardware s_hardware;

    /// <summary />
    internal static IHardware Hardware
    {
      get
      {
        // If creation throws, the exception is logged and null is returned, so the next read tries
        // to create the object again.
        if (s_hardware == null)
        {
          try
          {
            s_hardware = SAFWrapperProvider.New<IHardware>("XCT.HAC.Hardware");
          }
          catch (Exception exception)
          {
            ServiceProxy.Logging.AddEntry(exception);
          }
        }

        return s_hardware;
      }

      set => s_hardware = value;
    }
  }
}
