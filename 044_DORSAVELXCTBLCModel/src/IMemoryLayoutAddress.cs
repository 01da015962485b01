/*
 * Address width and the minimum and maximum address for the memory layout, loaded from XML.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IMemoryLayoutAddress
    {
        Byte        AddressWidth    { get; set; }
        UInt64      MinAddress      { get; set; }
        UInt64      MaxAddress      { get; set; }
        void Load(XmlElement pAddressElement);
    }
}
