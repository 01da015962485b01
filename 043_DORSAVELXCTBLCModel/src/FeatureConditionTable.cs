/*
 * Reads one condition table: a key and value that form the condition, plus the feature keys that
 * the condition relates to.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    internal class FeatureConditionTable : IFeatureConditionTable
    {
        #region IFeatureConditionTable Members

        public string KeyCondition
        {
            get;
            set;
        }

        public string ValueCondition
        {
            get;
            set;
        }

        public List<string> RelatedFeatureKeys
        {
            get;
            set;
        }
        #endregion

        public void Load(XmlElement pConfigFeatureElement)
        {
            // The list is created fresh on every Load, so earlier keys are dropped; before any
            // Load the property is null.
            RelatedFeatureKeys = new List<string>();
            foreach (XmlNode node in pConfigFeatureElement.ChildNodes)
            {
                if (node.NodeType == System.Xml.XmlNodeType.Element)
                {
                    string eName = ((XmlElement)node).Name;

                    switch (eName)
                    {
                        case "FeatureCondition":
                            // The key comes from the first child node and the value from the last,
                            // chosen by position rather than by name; with a single child, both
                            // read the same node.
                            KeyCondition = node.FirstChild.InnerText;
                            ValueCondition = node.LastChild.InnerText;
                            break;
                        case "RelatedFeatureKeys":
                            RelatedFeatureKeys.Add(node.InnerText);
                            break;
                    }
                }
            }
        }
    }
}
