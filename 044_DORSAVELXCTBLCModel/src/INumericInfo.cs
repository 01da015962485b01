/*
 * Numeric limits of a config feature: default, minimum and maximum as Int64, an optional infinite
 * value, and a hex display flag.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface INumericInfo
    {
        Int64 DefaultValue      { get; set; }
        Boolean HasInfiniteValue{ get; set; }
        Int64 InfiniteValue     { get; set; }
        Int64 MinValue          { get; set; }
        Int64 MaxValue          { get; set; }
        Boolean IsHexFormat     { get; set; }

        void Load(XmlElement element);
    }
}
