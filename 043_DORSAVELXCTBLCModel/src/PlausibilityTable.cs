/*
 * Reads the valid combinations of a plausibility table from XML. Each direct child named
 * ValidCombination becomes a ValidCombination filled by its own Load, and the results replace
 * ValidCombinations as one array. With no such children the array is empty, not null.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class PlausibilityTable : IPlausibilityTable
    {
        private IValidCombination[] validCombinations;

        public IValidCombination[] ValidCombinations
        {
            get
            {
                return this.validCombinations;
            }
            set
            {
                this.validCombinations = value;
            }
        }

        public void Load(XmlElement element)
        {
            List<IValidCombination> listTraceBuffers = new List<IValidCombination>();

            // parsing valid combinations
            foreach (XmlNode childNode in element.ChildNodes)
            {
                // Equals here is an exact, case-sensitive comparison; other children are skipped.
                if (childNode.Name.Equals("ValidCombination"))
                {
                    IValidCombination cValid = new ValidCombination();
                    cValid.Load((XmlElement)childNode);
                    listTraceBuffers.Add(cValid);
                }
            }

            ValidCombinations = listTraceBuffers.ToArray();
        }
    }
}
