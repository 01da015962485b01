/*
 * Describes trace window support loaded from XML: whether it is supported, the line limit, minimum
 * size and alignment, the trace type and a set of trace config features. Load dispatches on each
 * direct child's name, and connfigFeatureByKey searches the loaded features by key.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace DORSAVEL.XCT.BLC.Model
{
    public class TraceWindows : ITraceWindows
    {
        private bool supported;

        private ushort maxLines;

        /// <summary>
        /// Minimum size and alignment both start at 4. Their setters ignore 0, so a loaded
        /// Alignment of 0 leaves the value at 4.
        /// </summary>
        private uint minimumSize = 4;

        private uint alignment = 4;

        private ITraceConfigFeature[] configFeatures;

        private TraceType traceType;

        public bool Supported
        {
            get { return supported; }
            set { supported = value; }
        }

        public ushort MaxLines
        {
            get { return maxLines; }
            set { maxLines = value; }
        }

        public uint MinimumSize
        {
            get { return minimumSize; }
            set
            {
                if (value != 0)
                {
                    minimumSize = value;
                }
            }
        }

        public uint Alignment
        {
            get { return alignment; }
            set
            {
                if (value != 0)
                {
                    alignment = value;
                }
            }
        }

        public TraceType TraceType
        {
            get { return traceType; }
            set { traceType = value; }
        }

        public ITraceConfigFeature[] ConfigFeatures
        {
            get { return configFeatures; }
            set { configFeatures = value; }
        }

        public ITraceConfigFeature connfigFeatureByKey(string key)
        {
            if (this.configFeatures != null)
            {
                foreach (ITraceConfigFeature feature in this.configFeatures)
                {
                    // The first feature whose key equals the argument ordinally is returned; null
                    // if none match or no features were loaded.
                    if (key == feature.Key)
                        return feature;
                }
            }
            return null;
        }

        public void Load(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                string nodeName = node.Name;
                if (nodeName == "Supported")
                {
                    // Only the exact lowercase text true gives true. True or 1 gives false, and no
                    // exception is thrown.
                    this.supported = (node.InnerText.Equals("true"));
                }
                else if (nodeName == "MaxLines")
                {
                    this.maxLines = ushort.Parse(node.InnerText);
                }
                else if (nodeName == "ConfigFeatures")
                {
                    List<ITraceConfigFeature> configFeaturesList = new List<ITraceConfigFeature>();
                    foreach (XmlNode configFeaturesNode in node.ChildNodes)
                    {
                        // Every child of ConfigFeatures is loaded as a TraceConfigFeature in
                        // document order, with no check of its name.
                        ITraceConfigFeature configFeature = new TraceConfigFeature();
                        configFeature.Load((XmlElement)configFeaturesNode);
                        configFeaturesList.Add(configFeature);
                    }
                    this.configFeatures = configFeaturesList.ToArray();
                }
                else if (nodeName == "MinimumSize")
                {
                    // These two go through the properties so the zero guard applies; the other
                    // elements write the fields directly.
                    this.MinimumSize = uint.Parse(node.InnerText);
                }
                else if (nodeName == "Alignment")
                {
                    this.Alignment = uint.Parse(node.InnerText);
                }
                else if (nodeName == "TraceType")
                {
                    // Enum.Parse matches the member name case-sensitively and throws
                    // ArgumentException on an unknown name.
                    this.traceType = ((TraceType)System.Enum.Parse(typeof(TraceType), ((XmlElement)node).InnerText));
                }
            }
        }
    }
}
