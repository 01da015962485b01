/*
 * Maps one key condition and value condition to a list of feature keys to enable, loaded from XML.
 */
using System;
using System.Xml;
using System.Collections.Generic;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IEnablingTable {
        String KeyCondition              { get; set; }
        String ValueCondition            { get; set; }
        List<String> EnableFeatureKeys   { get; set; }
        void Load(XmlElement pConfigFeatureElement);
    }
}
