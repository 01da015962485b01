/*
 * MCU identity as a string id and name, loaded from XML.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IMcuType {
        String Id       { get; set; }
        String Name     { get; set; }
        void Load(XmlElement element);
    }

}
