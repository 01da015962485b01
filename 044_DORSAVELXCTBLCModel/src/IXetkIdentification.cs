/*
 * XETK identity: base and extension ids as UInt64, name, gender, device type name and an ML ECU
 * flag. Load also takes a device name.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IXetkIdentification
    {
        bool IsMlEcuDevice { get; }
        UInt64 BaseId               { get; set; }
        UInt64 ExtensionId          { get; set; }
        String Name                 { get; set; }
        XetkGender Gender           { get; set; }
        String DeviceTypeName       { get; set; }
        void Load(String deviceName, XmlElement element);
    }
}
