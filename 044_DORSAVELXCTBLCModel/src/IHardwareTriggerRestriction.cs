/*
 * A constraint key and value paired with the trigger numbers available under that constraint.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model {
    public interface IHardwareTriggerRestriction {
        string ConstraintKey { get; set; }
        string ConstraintValue { get; set; }
        IAvailableTriggers AvailableTriggers { get; }
        void Load(XmlElement element);
    }
}
