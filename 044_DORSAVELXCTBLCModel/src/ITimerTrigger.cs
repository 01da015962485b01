/*
 * Timer trigger settings: availability, maximum lines and rate range. It loads from XML and also
 * serializes to an XML string.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface ITimerTrigger
    {
        string SerializeToXml();
        Boolean IsAvailable { get; set; }
        UInt16  MaxLines    { get; set; }
        IRate   Rate        { get; set; }
        void Load(XmlElement pTimerTriggerElement);
    }
}
