using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Lists all trigger that are available for the calibration softwares like e.g. ASCET, CCP or XCP.
    /// </summary>
    public class AvailableTriggers : IAvailableTriggers
    {
        private List<ushort> triggerNumbers = new List<ushort>();

        /// <summary>
        /// All trigger numbers that can be used to configure ASCET, CCP or XCP
        /// </summary>
        public IList<ushort> TriggerNumbers
        {
            get { return triggerNumbers; }
        }

        /// <summary>
        /// Numbers are added to the current list without clearing or removing duplicates. Loading
        /// twice therefore repeats entries. Each value must parse as a ushort (0 to 65535).
        /// </summary>
        public void Load(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.Name == "TriggerNumber")
                {
                    ushort triggerNr = ushort.Parse(node.InnerText);
                    triggerNumbers.Add(triggerNr);
                }
            }
        }
  }
}
