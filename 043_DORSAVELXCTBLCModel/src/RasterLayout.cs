/*
 * Describes raster limits and options read from an XML element: line and priority limits, bypass
 * and device-configurability flags, the multiple-rasters-per-priority flag, and a list of raster
 * config features. Load walks the direct children once and sets each field whose element name
 * matches. Elements that do not appear leave the field at its initial value, so the two flags
 * initialised to true stay true unless the XML says otherwise.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class RasterLayout : IRasterLayout
    {
        private ushort maxLines;
        private ushort maxRasterPriority;
        /// <summary>
        /// Defaults to true; only an EtkBypassSupport element with a false value turns it off.
        /// </summary>
        private bool etkBypassSupport = true;
        /// <summary>
        /// Defaults to true and has no public setter, so Load is the only way to change it.
        /// </summary>
        private bool configurableInDevice = true;
        private bool enableMulitpleRastersPerPrio;
		/// <summary>
		/// Stays null until a ConfigFeatures element is loaded; an element with no ConfigFeature
		/// children yields an empty array.
		/// </summary>
		private IRasterConfigFeature[] configFeatures;

        public bool EtkBypassSupport
        {
            get { return etkBypassSupport; }
            set { etkBypassSupport = value; }
        }

        public ushort MaxLines
        {
            get { return maxLines; }
            set { maxLines = value; }
        }

        public ushort MaxRasterPriority
        {
            get { return maxRasterPriority; }
            set { maxRasterPriority = value; }
        }

        public bool ConfigurableInDevice
        {
            get { return configurableInDevice; }
        }

        public bool EnableMulitpleRastersPerPrio
        {
            get { return enableMulitpleRastersPerPrio; }
            set { enableMulitpleRastersPerPrio = value; }
        }

        public IRasterConfigFeature[] ConfigFeatures
        {
            get { return configFeatures; }
        }

        public void Load(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                // Children are matched by Name alone, so text and comment nodes (named like #text)
                // fall through the switch and change nothing.
                switch (node.Name)
                {
                    case "MaxLines":
                        maxLines = ushort.Parse(node.InnerText);
                        break;
                    case "MaxRasterPriority":
                        maxRasterPriority = ushort.Parse(node.InnerText);
                        break;
                    case "EtkBypassSupport":
                        etkBypassSupport = bool.Parse(node.InnerText);
                        break;
                    case "ConfigurableInDevice":
                        configurableInDevice = bool.Parse(node.InnerText);
                        break;
                    case "EnableMulitpleRastersPerPrio":
                        enableMulitpleRastersPerPrio = bool.Parse(node.InnerText);
                        break;
                    case "ConfigFeatures":
                        List<IRasterConfigFeature> rasterConfigFeatures = new List<IRasterConfigFeature>();
                        XmlNodeList configfeatureElements = node.SelectNodes("ConfigFeature");
                        foreach (XmlNode configFeature in configfeatureElements)
                        {
                            RasterConfigFeature rasterConfigFeature = new RasterConfigFeature();
                            rasterConfigFeature.Load(configFeature);
                            rasterConfigFeatures.Add(rasterConfigFeature);
                        }
                        configFeatures = rasterConfigFeatures.ToArray();
                        break;
                }
            }
        }
    }
}
