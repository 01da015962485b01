/*
 * A raster config feature with a name, a key and its selectable values.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IRasterConfigFeature
    {
        String              Name            { get; set; }
        String              Key             { get; set; }
        IRasterConfigValue[]       Values    { get; set; }
    }
}
