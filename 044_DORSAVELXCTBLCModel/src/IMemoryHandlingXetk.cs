/*
 * Memory descriptors that belong to one XETK type, loaded from XML.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model {
    public interface IMemoryHandlingXetk {
        IXetkIdentification Type            { get; set; }
        IMemoryDescriptor[] MemoryDescriptors{ get; set; }
        void Load(XmlElement element);
    }
}
