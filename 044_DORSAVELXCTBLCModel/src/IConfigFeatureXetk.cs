/*
 * Holds the XETK identification for a state; Load also takes a device name.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IConfigFeatureXetk
    {
        IXetkIdentification XETK { get; set; }
        void Load(String deviceName, XmlElement element);
    }
}
