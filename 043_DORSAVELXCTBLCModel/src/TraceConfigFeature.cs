/*
 * Describes one trace configuration feature loaded from XML: its name, key, optional and multiple
 * flags, and the list of selectable values. Load reads direct children by name, and lookups go
 * through valueByKey or DefaultValue over the loaded values array.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class TraceConfigFeature : ITraceConfigFeature
    {
        private string name;

        private string key;

        private bool isOptional;

        private bool isMultiple;

        private ITraceConfigValue[] values;

        public string Name
        {
            get { return this.name; }
        }

        public string Key
        {
            get { return this.key; }
        }

        public bool IsOptional
        {
            get { return this.isOptional; }
        }

        public bool IsMultiple
        {
            get { return this.isMultiple; }
        }

        public string DefaultValue
        {
            get
            {
                // An optional feature returns a fixed string constant rather than a real value
                // key. Otherwise the first loaded value's key is returned, which needs a non-empty
                // Values array.
                if (this.isOptional)
                    return "861a24f2-0ccd-49f4-ba3c-4fe3229badb8";
                else
                    return this.values[0].Key;
            }
        }

        public ITraceConfigValue[] Values
        {
            get { return this.values; }
            set { this.values = value; }
        }

        public ITraceConfigValue valueByKey(string key)
        {
            // Linear search with ordinal, case-sensitive key comparison; returns the first match
            // or null.
            foreach (ITraceConfigValue value in this.values)
            {
                if (value.Key == key)
                    return value;
            }
            return null;
        }

        public void Load(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                string nodeName = node.Name;
                // Unknown children are ignored; a repeated element overwrites the earlier one.
                if (nodeName == "Name")
                {
                    this.name = node.InnerText;
                }
                else if (nodeName == "Key")
                {
                    this.key = node.InnerText;
                }
                else if (nodeName == "IsOptional")
                {
                    // bool.Parse accepts True or false in any letter case and throws
                    // FormatException on other text.
                    this.isOptional = bool.Parse(node.InnerText);
                }
                else if (nodeName == "IsMultiple")
                {
                    this.isMultiple = bool.Parse(node.InnerText);
                }
                else if (nodeName == "Values")
                {
                    List<ITraceConfigValue> valuesList = new List<ITraceConfigValue>();
                    foreach (XmlNode valuesNode in node.ChildNodes)
                    {
                        // Only children named Value become entries, in document order; a Values
                        // element with none gives an empty array.
                        if (valuesNode.Name == "Value")
                        {
                            ITraceConfigValue configFeatureValue = new TraceConfigValue();
                            configFeatureValue.Load((XmlElement)valuesNode);
                            valuesList.Add(configFeatureValue);
                        }
                    }
                    this.values = valuesList.ToArray();
                }
            }
        }
    }
}
