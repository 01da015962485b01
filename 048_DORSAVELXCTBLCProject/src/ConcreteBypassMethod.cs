/*
 * Declares the callback signature that receives the bypass method an event concerns.
 */
using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void ConcreteBypassHandler (IConcreteBypassMethod method);
}
