/*
 * Declares callback signatures; VoidEventHandler types the AfterPlausibilityChecked event of
 * IMemorySegments.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
  public delegate void MemorySegmentDelegate(IMemorySegment segment);

  public delegate void StringEventHandler(String data);

  public delegate void VoidEventHandler();
}
