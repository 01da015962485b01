/*
 * Holds the MCU type that a config feature state selects, loaded from XML.
 */
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IConfigFeatureMcu {
        IMcuType Mcu    { get; set; }
        void Load(XmlElement element);
    }
}
