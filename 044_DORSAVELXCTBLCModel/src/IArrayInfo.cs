/*
 * Array settings of a config feature: element type, hex flag and hardware feature strings, loaded
 * from an XmlElement.
 */
using System.Xml;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IArrayInfo
    {
        ArrayType           Type { get; set; }
        bool                IsHexFormat { get; set; }
        IList<string>       HardwareFeatures { get; }

        void Load(XmlElement element);
    }
}
