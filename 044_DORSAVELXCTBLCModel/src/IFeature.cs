/*
 * Default, hidden and extended flags for a state's feature, loaded from XML.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IFeature
    {
        Boolean IsDefaultState  { get; set; }
        Boolean IsHidden        { get; set; }
        Boolean IsExtended      { get; set; }
        void Load(XmlElement pStateElement);
    }
}
