/*
 * A hardware feature key and value pair, loaded from an XmlElement.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IHardwareFeature
    {
        string Key { get; set; }
        string Value { get; set; }

        void Load(XmlElement element);
    }
}
