using System.Collections.Generic;
using System.Xml;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Representation of all plausibility tables
    /// </summary>
    public class PlausibilityTables
    {
        private List<PlausibilityTable> plausiTables = new List<PlausibilityTable>();

        /// <summary>
        /// The list of all tables
        /// </summary>
        public List<PlausibilityTable> Tables
        {
            get { return plausiTables; }
        }

        /// <summary>
        /// Describes whether all tables are valid
        /// </summary>
        public bool Valid
        {
            // True only when every table is valid. An empty set of tables counts as valid.
            get
            {
                bool valid = true;
                foreach (PlausibilityTable curTable in Tables)
                {
                    if (!curTable.Valid)
                        valid = false;
                }
                return valid;
            }
            // Setting the value writes it to every current table. Tables loaded later start out
            // valid.
            set
            {
                foreach (PlausibilityTable curTable in Tables)
                {
                    curTable.Valid = value;
                }
            }
        }

        /// <summary>
        /// Loads the plausibility tables from xml
        /// </summary>
        /// <param name="node">the xml node containing the plausibilty tables node</param>
        public void Load(XmlNode node)
        {
            // Replaces all tables. Only direct PlausibilityTable children are read.
            plausiTables.Clear();
            XmlNodeList tableNodes = node.SelectNodes("PlausibilityTable");
            foreach (XmlNode tableNode in tableNodes)
            {
                PlausibilityTable curTable = new PlausibilityTable();
                curTable.Load(tableNode);
                plausiTables.Add(curTable);
            }
        }

        /// <summary>
        /// Deletes all entries of the plausibility tables that are not available in the given hw config
        /// </summary>
        /// <param name="hwcOptions">setting the reduction context -> all available hwc features</param>
        public void Reduce(HWCOptions hwcOptions)
        {
            foreach (PlausibilityTable table in plausiTables)
            {
                table.Reduce(hwcOptions);
            }
        }
    }
}
