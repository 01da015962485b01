/*
 * Availability flag of the coldstart handshake, loaded from an XmlElement.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IColdstartHandshake {
        Boolean     IsAvailable { get; set; }
        void        Load        (XmlElement element);
    }
}
