namespace DORSAVEL.XCT.BLC.Project
{
  using System;

  /// <summary />
  public class HardwareAccessException : ApplicationException
  {
    /// <summary />
    public HardwareAccessException()
    {
    }
  }
}
