/*
 * Where DISTAB tables may be placed: address tables and output tables, each in data or RAM, plus
 * whether serial access is allowed. Loaded from XML.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IDistabLocations {
        Boolean IsAddressTableDataAllowed   { get; set; }
        Boolean IsAddressTableRamAllowed    { get; set; }
        Boolean IsOutputTableDataAllowed    { get; set; }
        Boolean IsOutputTableRamAllowed     { get; set; }
        Boolean IsSerialAccessAllowed       { get; set; }
        void Load(XmlElement element);
    }
}
