/*
 * Holds one selectable trace value, its name and key, plus optional restrictions that map a config
 * feature key to the list of values allowed for it. Load fills these from XML child elements.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class TraceConfigValue : ITraceConfigValue
    {
        private string name;

        private string key;

        private IDictionary<string, List<string>> configFeatureRestrictions;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public IDictionary<string, List<string>> ConfigFeatureRestrictions
        {
            // Null until a FeatureRestrictions element is loaded.
            get { return configFeatureRestrictions; }
        }

        public void Load(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                string nodeName = node.Name;

                if (nodeName == "Name")
                {
                    this.name = node.InnerText;
                }
                else if (nodeName == "Key")
                {
                    this.key = node.InnerText;
                }
                else if (nodeName == "FeatureRestrictions")
                {
                    // The dictionary is created once and shared by every FeatureRestrictions
                    // element, so keys must be unique across all of them, not just within one.
                    if (this.configFeatureRestrictions == null)
                    {
                        this.configFeatureRestrictions = new Dictionary<string, List<string>>();
                    }

                    // Any element child counts as a restriction, whatever its name.
                    foreach (XmlNode restriction in node.ChildNodes)
                    {
                        if (restriction.NodeType != XmlNodeType.Element)
                        {
                            continue;
                        }

                        // The list is stored in the dictionary before it is filled. Because the
                        // dictionary keeps the same list, values added afterwards show up under
                        // the key. For example, a restriction with Key A and Values x and y yields
                        // A mapped to [x, y].
                        List<string> possibleValues = new List<string>();
                        // Dictionary.Add throws ArgumentException on a duplicate key. A
                        // restriction with no Key or no PossibleValues child throws
                        // NullReferenceException. Only element children are taken as restrictions;
                        // comment and whitespace nodes are skipped.
                        this.configFeatureRestrictions.Add(restriction.SelectSingleNode("Key").InnerText, possibleValues);
                        foreach (XmlNode possibleValue in restriction.SelectSingleNode("PossibleValues").ChildNodes)
                        {
                            if (possibleValue.Name == "Value")
                            {
                                possibleValues.Add(possibleValue.InnerText);
                            }
                        }
                    }
                }
            }
        }
    }
}
