/*
 * Collects the ExportCondition children of one group element into a list in document order, and
 * loads each condition.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    class ExportConditionGroup : IExportConditionGroup
    {
        public List<IExportCondition> ExportConditions
        {
            get { return exportConditions; }
        }

        private List<IExportCondition> exportConditions;

        public void Load(XmlElement expGroupElement)
        {
          // Each call starts a new list, so reloading drops earlier conditions; before the first
          // Load the property returns null.
          exportConditions = new List<IExportCondition>();
          foreach (XmlNode node in expGroupElement.ChildNodes)
          {
            if (node.Name.Equals("ExportCondition"))
            {
              ExportCondition egs = new ExportCondition();
              egs.Load((XmlElement) node);
              exportConditions.Add(egs);
            }
          }
        }
    }
}
