/*
 * Reference to a related config feature by its key.
 */
using System;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IRelatedConfigFeature
    {
        String KeyRef { get; set; }
    }
}
