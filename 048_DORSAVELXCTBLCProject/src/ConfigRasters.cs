/*
 * Declares the callback signature that passes the raster collection an event concerns.
 */
using FL = FunctionLibrary;

using DORSAVEL.XCT.BLC.Model;


namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void ConfigRastersEventHandler(IConfigRasters rasters);
}
