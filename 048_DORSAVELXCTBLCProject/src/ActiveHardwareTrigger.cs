/*
 * Declares the event signature that passes along the active hardware trigger that raised the
 * event.
 */
using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void ActiveHardwareTriggerEventHandler( IActiveHardwareTrigger sender );
}
