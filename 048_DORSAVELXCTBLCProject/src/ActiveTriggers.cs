/*
 * Declares a parameterless callback signature for notifications that active triggers changed.
 */
using DORSAVEL.XCT.BLC.Model;

using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void ActiveTriggersEventHandler();
}
