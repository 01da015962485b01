/*
 * Memory layout settings: availability and maximum line count, plus nested type, access, address,
 * DISTAB location and trace window objects. Each of those nested objects also declares
 * Load(XmlElement).
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IMemoryLayout
    {
        Boolean                 IsAvailable     { get; set; }
        UInt16                  MaxLines        { get; set; }
        IMemoryLayoutType       Type            { get; set; }
        IMemoryLayoutAccess     Access          { get; set; }
        IMemoryLayoutAddress    Address         { get; set; }
        IDistabLocations        Distab          { get; set; }
        ITraceWindows           TraceWindows    { get; set; }
        void Load(XmlElement pMemoryLayoutElement);
    }
}
