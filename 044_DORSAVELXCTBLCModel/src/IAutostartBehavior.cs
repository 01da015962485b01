/*
 * Availability flag of the page switch autostart behavior, loaded from an XmlElement.
 */
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IAutostartBehavior {
        bool    IsAvailable { get; set; }
        void    Load        (XmlElement element);
    }
}
