/*
 * Availability and maximum line count of one trace trigger type, loaded from XML.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
	public interface ITraceTriggerType
	{
        Boolean         IsAvailable { get; set; }
        UInt16          MaxLines    { get; set; }
        void Load(XmlElement element);
    }
}
