/*
 * An address range with its width, set directly or loaded from an XmlElement.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IAddress {
        UInt64  MinAddress  { get; set; }
        UInt64  MaxAddress  { get; set; }
        Byte    AddressWidth{ get; set; }
        void    Load        (XmlElement pAddressElement);
    }
}
