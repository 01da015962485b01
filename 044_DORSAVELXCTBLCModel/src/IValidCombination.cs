/*
 * A set of feature states that together form one valid combination.
 */
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IValidCombination
    {
        IConfigFeatureActualState[]     ValidStates     { get; set; }
        void Load(XmlElement element);
    }
}
