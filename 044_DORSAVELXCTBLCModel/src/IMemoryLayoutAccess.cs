/*
 * Which access modes the memory layout offers (emulation, serial and ignore), loaded from an
 * XmlElement.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IMemoryLayoutAccess
    {
        Boolean IsEmulationAvailable    { get; set; }
        Boolean IsSerialAvailable       { get; set; }
        Boolean IsIgnoreAvailable       { get; set; }
        void Load(XmlElement pAccessElement);
    }
}
