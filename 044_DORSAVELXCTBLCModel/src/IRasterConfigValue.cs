/*
 * One raster config value with a name and a key.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IRasterConfigValue
    {
        String      Name        { get; set; }
        String      Key         { get; set; }
    }
}
