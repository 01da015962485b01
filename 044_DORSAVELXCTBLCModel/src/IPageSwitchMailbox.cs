/*
 * Page switch mailbox: availability, supported 32-bit versions and register page switch support,
 * loaded from XML.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IPageSwitchMailbox
    {
        Boolean IsAvailable { get; set; }
        UInt32[] SupportedVersions { get; }
        Boolean RegisterPageSwitchSupport { get; set; }

        void Load(XmlElement element);
    }
}
