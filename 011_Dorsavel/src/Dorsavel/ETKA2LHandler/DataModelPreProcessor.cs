/*
 * Adjusts an ETK/XETK data model held in an XmlDocument in place and records a warning text for
 * each change it makes. PerformPreprocessing runs its steps in a fixed order. It drops the address
 * mappings of memory segments reached over a serial interface, caps the priority of rasters that
 * have a stimulation event at 1, and merges repeated trace-window config parameters into one
 * comma-joined entry. Only for the WORKBENCH client does it also drop memory segments of type
 * NOT_IN_ECU. Warnings come from ResourceManager.LoadString, build up in one list, and callers
 * read them through Warnings.
 */
using System.Collections.Generic;
using System.Xml;

namespace Dorsavel.ETKA2LHandler
{
    public class DataModelPreProcessor
    {
        /// <summary>
        /// The constructor keeps the caller's own instance, so every change made here is visible to
        /// the caller.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Decides whether the WORKBENCH-only removal step runs.
        /// </summary>
        private A2LParserClient _client;
        /// <summary>
        /// Never cleared, so a second PerformPreprocessing on the same instance keeps the first
        /// run's warnings as well.
        /// </summary>
        private List<string> _warnings = new List<string>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataModelPreProcessor" /> class.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="client">The client.</param>
        public DataModelPreProcessor(XmlDocument doc, A2LParserClient client)
        {
            _xmlDoc = doc;
            _client = client;
        }

        /// <summary>
        ///     Gets the warnings.
        /// </summary>
        /// <value>The warnings.</value>
        public List<string> Warnings
        {
            get { return _warnings; }
        }

        /// <summary>
        ///     Performs the preprocessing.
        /// </summary>
        public void PerformPreprocessing()
        {
            RemoveSerialAccessedAddressMappings();
            ReassignStimRasterPriorities();
            MergeTraceWindows();
            // NOT_IN_ECU segments are removed only for the WORKBENCH client; other clients keep
            // them.
            if (_client == A2LParserClient.WORKBENCH)
                RemoveIgnoredMemorySegments();
        }

        /// <summary>
        ///     Removes the serial accessed address mappings.
        /// </summary>
        private void RemoveSerialAccessedAddressMappings()
        {
            // A segment is only changed when it has at least one ADDRESS_MAPPING and at least one
            // ETK_XETK_ACCESS under IF_DATA_ETK_XETK.
            XmlNodeList memSegNodes = _xmlDoc.SelectNodes("ETK_XETK_DATA/MEMORY_SEGMENTS/MEMORY_SEGMENT");
            foreach (XmlNode memSegNode in memSegNodes)
            {
                XmlNodeList addrMappings = memSegNode.SelectNodes("IF_DATA_ETK_XETK/ADDRESS_MAPPING");
                if (addrMappings.Count == 0)
                    continue;

                XmlNodeList lcuAccessNodes = memSegNode.SelectNodes("IF_DATA_ETK_XETK/ETK_XETK_ACCESS");
                if (lcuAccessNodes.Count == 0)
                    continue;

                bool serialAccessFound = false;
                // One access with EMULATION_TYPE SERIAL_INTERFACE is enough, and the remaining
                // accesses are not checked.
                foreach (XmlNode lcuAccessNode in lcuAccessNodes)
                {
                    if (lcuAccessNode.SelectSingleNode("EMULATION_TYPE").InnerText.Equals("SERIAL_INTERFACE"))
                    {
                        serialAccessFound = true;
                        break;
                    }
                }

                if (serialAccessFound)
                {
                    string memSegName = memSegNode.SelectSingleNode("NAME").InnerText;
                    // Adds one warning per affected segment, carrying its NAME, however many
                    // mappings are removed.
                    _warnings.Add(
                        ResourceManager.LoadString("Text.Preprocessing.AddressMappingRemovedForSerialAccess",
                            memSegName));

                    foreach (XmlNode addrMapping in addrMappings)
                    {
                        // Each mapping is detached from its own parent, the segment's
                        // IF_DATA_ETK_XETK element.
                        addrMapping.ParentNode.RemoveChild(addrMapping);
                    }
                }
            }
        }

        /// <summary>
        ///     Reassigns the stim raster priorities.
        /// </summary>
        private void ReassignStimRasterPriorities()
        {
            // Selects only the raster specifics whose STIM_EVENT is greater than -1.
            XmlNodeList rasterSpecificsNodes =
                _xmlDoc.SelectNodes(
                    "ETK_XETK_DATA/RASTERS/RASTER/QP_BLOB/ETK_XETK_SPECIFICS/ETK_XETK_SPECIFIC[STIM_EVENT > -1]");

            foreach (XmlNode rasterSpecificsNode in rasterSpecificsNodes)
            {
                // Goes up three levels: ETK_XETK_SPECIFICS, then QP_BLOB, then the RASTER element
                // itself.
                var rasterNode = rasterSpecificsNode.ParentNode.ParentNode.ParentNode;
                var rasterPriorityNode = rasterNode.SelectSingleNode("QP_BLOB/RASTER_PRIORITY");
                long priority = 0;
                // Only a numeric priority above 1 is changed; 0, 1 and text that does not parse as
                // a long are left alone. For example, priority 4 becomes 1 with a warning, and a
                // second matching specific of the same raster then finds 1 and adds no further
                // warning.
                if (long.TryParse(rasterPriorityNode.InnerText, out priority) && priority > 1)
                {
                    rasterPriorityNode.InnerText = "1";
                    _warnings.Add(ResourceManager.LoadString("Text.Preprocessing.SetStimEventToOne",
                        rasterNode.SelectSingleNode("RASTER_NAME").InnerText));
                }
            }
        }

        /// <summary>
        ///     Merges the trace windows.
        /// </summary>
        private void MergeTraceWindows()
        {
            // Each TRACE_WINDOW of each memory segment is handled on its own.
            XmlNodeList traceWindowNodes =
                _xmlDoc.SelectNodes("ETK_XETK_DATA/MEMORY_SEGMENTS/MEMORY_SEGMENT/IF_DATA_ETK_XETK/TRACE_WINDOW");

            foreach (XmlNode traceWindowNode in traceWindowNodes)
            {
                MergeTraceWindows(traceWindowNode);
            }
        }

        /// <summary>
        ///     Merges the trace windows.
        /// </summary>
        /// <param name="traceWindowNode">The trace window node.</param>
        private void MergeTraceWindows(XmlNode traceWindowNode)
        {
            // Keeps one value per PARAMETER and joins repeated parameters with a comma in document
            // order. For example, CONFIG pairs A=3, B=x, A=1 give A="3,1" and B="x".
            Dictionary<string, string> config = new Dictionary<string, string>();
            var configPairs = traceWindowNode.SelectSingleNode("XETK_CONFIG_PAIRS");
            // Trace windows without XETK_CONFIG_PAIRS are left as they are.
            if (configPairs == null)
                return;
            XmlNodeList configNodes = configPairs.SelectNodes("CONFIG");
            bool mergeNecessary = false;
            foreach (XmlNode configNode in configNodes)
            {
                string parameter = configNode.SelectSingleNode("PARAMETER").InnerText;
                string value = configNode.SelectSingleNode("VALUE").InnerText;
                if (config.ContainsKey(parameter))
                {
                    string newValueString = string.Format("{0},{1}", config[parameter], value);
                    config[parameter] = newValueString;
                    mergeNecessary = true;
                }
                else
                {
                    config.Add(parameter, value);
                }
            }
            // The element is rebuilt only if some parameter occurred more than once, so windows
            // without repeats keep their original CONFIG nodes and order.
            if (mergeNecessary)
            {
                // RemoveAll clears both the child nodes and the attributes of XETK_CONFIG_PAIRS;
                // then one CONFIG is appended per distinct parameter.
                configPairs.RemoveAll();
                var document = configPairs.OwnerDocument;
                foreach (var kvp in config)
                {
                    var configNode = document.CreateElement("CONFIG");
                    // Merged values pass through SortValues, so the example above is written with
                    // A as "1,3".
                    configNode.InnerXml = string.Format("<PARAMETER>{0}</PARAMETER><VALUE>{1}</VALUE>", kvp.Key,
                        SortValues(kvp.Value));
                    configPairs.AppendChild(configNode);
                }
            }
        }

        /// <summary>
        ///     Removes the ignored memory segments.
        /// </summary>
        private void RemoveIgnoredMemorySegments()
        {
            var memSegsNode = _xmlDoc.SelectSingleNode("ETK_XETK_DATA/MEMORY_SEGMENTS");
            if (memSegsNode == null)
            {
                return;
            }

            //Damit MAPU nun auch handelbare Adressbereiche beinhaltet, werden Memory Segmente
            //vom Typ NOT_IN_ECU weggeworfen

            var notInEcuMemSegs = memSegsNode.SelectNodes("MEMORY_SEGMENT[MEMORY_TYPE='NOT_IN_ECU']");
            foreach (XmlNode notInEcuMemSeg in notInEcuMemSegs)
            {
                // The selection matches only direct MEMORY_SEGMENT children, so each match can be
                // removed straight from MEMORY_SEGMENTS.
                memSegsNode.RemoveChild(notInEcuMemSeg);
            }
        }

        /// <summary>
        ///     Sorts the values.
        /// </summary>
        /// <param name="unsoredValue">The unsored value.</param>
        private string SortValues(string unsoredValue)
        {
            // A value without a comma is a single entry and is returned unchanged.
            if (!unsoredValue.Contains(","))
                return unsoredValue;

            string[] parts = unsoredValue.Split(new[] { ',' });
            List<string> sortedList = new List<string>();

            foreach (string part in parts)
            {
                sortedList.Add(part);
            }

            // Uses the default string sort, not a numeric one: "3,10,2" becomes "10,2,3".
            // Duplicate entries are kept.
            sortedList.Sort();

            // Rejoins the parts with commas and no spaces, the same format MergeTraceWindows
            // builds.
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < sortedList.Count; i++)
            {
                if (i > 0)
                    sb.Append(",");

                sb.Append(sortedList[i]);
            }
            return sb.ToString();
        }
    }
}
