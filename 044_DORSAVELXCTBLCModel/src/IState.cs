/*
 * One state of a config feature: its value or values, name, A2L and address validation flags, and
 * owning feature. It also holds hardware features and optional feature, XETK and MCU details, and
 * is loaded from XML.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IState
    {
        String              Value           { get; set; }
        String[]            Values          { get; set; }
        String              Name            { get; }
        Boolean             A2LEnabled      { get; set; }
        Boolean             TriggerAddressValidation { get; set; }
        IConfigFeature      Owner           { get; }
        IHardwareFeature[]      HardwareFeatures{ get; set; }
        IFeature            Feature         { get; set; }
        IConfigFeatureXetk  XETK            { get; set; }
        IConfigFeatureMcu   Mcu             { get; }

        Boolean MatchesValues(string[] values);
        string GetHardwareFeatureValue(String key);
        void Load(XmlElement element);
    }
}
