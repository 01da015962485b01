/*
 * Holds one enabling rule read from XML: a condition given as a key and value, plus the feature
 * keys that this condition enables. Load fills all three from a configuration element, and the
 * properties then expose them for reading or replacement.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    class EnablingTable : IEnablingTable
    {
        /// <summary>
        /// Condition key.
        /// </summary>
        private string keyCondition;

        /// <summary>
        /// Condition value.
        /// </summary>
        private string valueCondition;

        /// <summary>
        /// List of all feature keys enabled based on the condition.
        /// </summary>
        private List<string> enableFeatureKeys;

        /// <summary>
        /// Enabling condition.
        /// </summary>
        public string KeyCondition
        {
            set
            {
                keyCondition = value;
            }
            get
            {
                return keyCondition;
            }
        }

        /// <summary>
        /// Enabling condition.
        /// </summary>
        public string ValueCondition
        {
            set
            {
                valueCondition = value;
            }
            get
            {
                return valueCondition;
            }
        }

        /// <summary>
        /// List of all feature keys enabled based on the condition.
        /// </summary>
        public List<string> EnableFeatureKeys
        {
            set
            {
                enableFeatureKeys = value;
            }
            get
            {
                return enableFeatureKeys;
            }
        }

        public void Load(XmlElement pConfigFeatureElement)
        {
            // A new list is made on each call, so keys from an earlier Load, or a list set through
            // this property, are dropped before child elements are read.
            EnableFeatureKeys = new List<string>();
            foreach (XmlNode lEnablingNode in pConfigFeatureElement.ChildNodes)
            {
                // Text, whitespace and comment nodes are skipped, so the cast below only sees
                // elements; elements with other names fall through the switch unused.
                if (lEnablingNode.NodeType == XmlNodeType.Element)
                {
                    switch (((XmlElement)lEnablingNode).Name)
                    {
                        case "FeatureCondition":
                            // The key comes from the first child and the value from the last, so
                            // with a single child both get the same text; a later FeatureCondition
                            // overwrites an earlier one.
                            keyCondition = lEnablingNode.FirstChild.InnerText;
                            valueCondition = lEnablingNode.LastChild.InnerText;
                            break;
                        case "EnableFeatureKeys":
                            // Each EnableFeatureKeys element adds one key, so repeated elements
                            // build up the list in document order.
                            enableFeatureKeys.Add(lEnablingNode.InnerText);
                            break;
                    }
                }
            }
        }
    }
}
