/*
 * Hardware trigger settings: availability, a UInt16 maximum line count and a read-only list of
 * restrictions, loaded from XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IHardwareTrigger {
        Boolean                             IsAvailable { get; set; }
        UInt16                              MaxLines    { get; set; }
        IList<IHardwareTriggerRestriction>  Restrictions{ get; }
        void Load(XmlElement pTimerTriggerElement);
    }
}
