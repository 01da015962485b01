/*
 * One flash metadata entry with a name, a key, a MetaDataType and a related config feature key,
 * loaded from XML.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IFlashMetaDataEntry
    {
        string Name { get; set; }
        string Key { get; set; }
        MetaDataType Type { get; set; }
        string ConfigFeatureKey { get; set; }

        void Load(XmlElement element);
    }
}
