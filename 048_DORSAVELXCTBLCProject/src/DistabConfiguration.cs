/*
 * Declares the callback signature that passes the distab configuration an event concerns.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void DistabConfigEventHandler(IDistabConfiguration sender);
}
