/*
 * Base address settings, as ITriggerLayout.BaseAddress exposes them: availability, a key, address
 * width, minimum and maximum address and a size, all loaded from an XmlElement.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IBaseAddress
    {
        Boolean     IsAvailable         { get; set; }
        String      BaseAddressKey      { get; set; }
        Byte        AddressWidth        { get; set; }
        UInt64      MinAddress          { get; set; }
        UInt64      MaxAddress          { get; set; }
        UInt32      AddressSize         { get; set; }
        void        Load                (XmlElement pBaseAddressElement);
    }
}
