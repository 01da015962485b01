/*
 * Plausibility table that lists valid combinations of feature states, loaded from XML.
 */
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IPlausibilityTable
    {
        IValidCombination[]  ValidCombinations   { get; set; }
        void Load(XmlElement element);
    }
}
