/*
 * Which memory types the layout offers (data, code, variables and ignore), loaded from an
 * XmlElement.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IMemoryLayoutType
    {
        Boolean IsDataAvailable { get; set; }
        Boolean IsCodeAvailable { get; set; }
        Boolean IsVarAvailable  { get; set; }
        Boolean IsIgnoreAvailable   { get; set; }
        void Load(XmlElement pTypeElement);
    }
}
