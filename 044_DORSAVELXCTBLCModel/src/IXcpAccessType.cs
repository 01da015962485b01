/*
 * For one ECU access type, the XCP read and write access type strings, loaded from XML.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IXcpAccessType
    {
        String  EcuAccessType           { get; set; }
        String  XcpReadAccessType       { get; set; }
        String  XcpWriteAccessType      { get; set; }

        void Load(XmlElement pTypeElement);
    }
}
