/*
 * XETK control options: whether ECU reset, the reference page and the working page are available,
 * loaded from an XmlElement.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IControl
    {
        Boolean IsEcuResetAvailable         { get; set; }
        Boolean IsReferencePageAvailable    { get; set; }
        Boolean IsWorkingPageAvailable      { get; set; }
        void Load(XmlElement pControlElement);
    }
}
