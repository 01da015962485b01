/*
 * XETK status display entry: name, numeric key, byte size, input and output radix, and a display
 * mapping of messages, loaded from XML.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IStatus
    {
        String      Name            { get; set; }
        UInt32      Key             { get; set; }
        Byte        Size            { get; set; }
        Radix       InputRadix      { get; set; }
        Radix       OutputRadix     { get; set; }
        IMessage[]  DisplayMapping  { get; set; }

        void Load(XmlElement pStatusElement);
    }
}
