/*
 * Reads trace trigger capabilities from XML: an availability flag, an ECU ID support flag and two
 * optional trigger kinds, by address and by value, each read by TraceTriggerType. ByAddress and
 * ByValue stay null when their elements are missing, so a caller can see null there.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class TraceTrigger : ITraceTrigger
    {
        public bool IsAvailable
        {
            get { return isAvailable; }
        }

        public ITraceTriggerType ByAddress
        {
            get { return byAddress; }
        }

        public ITraceTriggerType ByValue
        {
            get { return byValue; }
        }

        public bool ECUIdSupported
        {
            get { return ecuIdSupported; }
        }

        private bool isAvailable = false;
        private ITraceTriggerType byAddress = null;
        private ITraceTriggerType byValue = null;
        private bool ecuIdSupported;

        public void Load(XmlElement element)
        {
            foreach (XmlNode child in element.ChildNodes)
            {
                // Only element nodes are read, matched by exact name; the XML name EcuIdSupported
                // feeds ECUIdSupported.
                if (child.NodeType == XmlNodeType.Element)
                {
                    string childName = child.Name;
                    if (childName == "IsAvailable")
                    {
                        isAvailable = bool.Parse(child.InnerText);
                    }
                    else if (childName == "ByAddress")
                    {
                        // Each ByAddress or ByValue element creates a new object, so a repeated
                        // element replaces the one built before.
                        ITraceTriggerType triggerByAddress = new TraceTriggerType();
                        triggerByAddress.Load(child as XmlElement);
                        byAddress = triggerByAddress;
                    }
                    else if (childName == "ByValue")
                    {
                        ITraceTriggerType traceTriggerType = new TraceTriggerType();
                        traceTriggerType.Load(child as XmlElement);
                        byValue = traceTriggerType;
                    }
                    else if (childName == "EcuIdSupported")
                    {
                        ecuIdSupported = bool.Parse(child.InnerText);
                    }
                }
            }
        }
    }
}
