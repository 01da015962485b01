/*
 * Metadata entry types; Character equals Text and TypeConfigFeature equals ConfigFeature.
 */
using System;

namespace DORSAVEL.XCT.BLC.Model
{
    public enum MetaDataType
    {
        Version,
        Text,
        Number,
        ConfigFeature,
        Character = Text,
        TypeConfigFeature = ConfigFeature
    }
}
