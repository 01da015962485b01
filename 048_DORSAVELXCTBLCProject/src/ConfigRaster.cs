/*
 * Declares the callback signature that passes the config raster an event concerns.
 */
using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void ConfigRasterEventHandler(IConfigRaster sender);
}
