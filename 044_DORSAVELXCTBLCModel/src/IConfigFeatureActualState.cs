/*
 * One feature key and the state value it holds, as listed in a valid combination.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IConfigFeatureActualState {
        String  Key         { get; set; }
        String  StateValue  { get; set; }
        void    Load        (XmlElement element);
    }
}
