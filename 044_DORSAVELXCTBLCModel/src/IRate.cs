/*
 * Minimum and maximum rate as UInt64, loaded from an XmlElement.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IRate
    {
        UInt64  MinRate { get; set; }
        UInt64  MaxRate { get; set; }
        void Load(XmlElement pRateElement);
    }
}
