/*
 * Reads one export condition from XML: a key plus include and exclude value lists, each taken from
 * the Value children of an Include or Exclude element.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    class ExportCondition : IExportCondition
    {
        private string key;
        /// <summary>
        /// Both arrays stay null when the element has no Include or Exclude child, so callers get
        /// null, not an empty array.
        /// </summary>
        private string[] conditionsForInclude;
        private string[] conditionsToExclude;

        public string Key
        {
            get { return key; }
        }

        public string[] IncludeConditions
        {
            get { return conditionsForInclude; }
        }

        public string[] ExcludeConditions
        {
            get { return conditionsToExclude; }
        }
    

        public void Load(XmlElement ExportConditionNode)
        {
            foreach (XmlNode childNode in ExportConditionNode.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    string s = ((XmlElement) childNode).Name;
                    // A repeated Key, Include or Exclude child overwrites the earlier one, so only
                    // the last occurrence counts.
                    switch (s)
                    {
                        case "Key":
                            key = childNode.InnerText;
                            break;
                        case "Include":
                            conditionsForInclude = LoadValues((XmlElement) childNode);
                            break;
                        case "Exclude":
                            conditionsToExclude = LoadValues((XmlElement) childNode);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads all condition values for inlcude and exclude
        /// </summary>
        private string[] LoadValues(XmlElement root)
        {
            // The relative path Value selects only direct children named Value, in document order.
            // Three such children give a three-element array, and none gives an empty array.
            XmlNodeList values = root.SelectNodes("Value");
            string[] conditionValues = new string[values.Count];
            for (int i = 0; i < values.Count; i++)
            {
                conditionValues[i] = values[i].InnerText;
            }
            return conditionValues;
        }

    }
}
