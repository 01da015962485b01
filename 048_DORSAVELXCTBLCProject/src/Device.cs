/*
 * Declares two device callback signatures: one takes only the device, the other also takes event
 * data.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void DeviceDelegate(IDevice device);
   public delegate void DeviceEventHandler(IDevice sender, EventArgs e);
}
