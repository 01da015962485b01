/*
 * UInt32 constants for the A2L export: an invalid-address marker, a default IP address and a
 * default XCP port.
 */
using System;

namespace DORSAVEL.XCT.GUI.Project
{
  public sealed class A2LExportConstants
  {
    public const UInt32 INVALID_IP_ADDRESS = 0xFFFFFFFF;
    public const UInt32 DEFAULT_IP_ADDRESS = 0x1028A8C0;
    public const UInt32 DEFAULT_XCP_PORT = 0x070a;
  }
}
