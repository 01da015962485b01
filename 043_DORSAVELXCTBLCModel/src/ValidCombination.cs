/*
 * Holds the set of valid states that form one allowed combination, loaded from the ValidState
 * children of an XML element.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class ValidCombination : IValidCombination
    {
        private IConfigFeatureActualState[] validStates;

        public IConfigFeatureActualState[] ValidStates
        {
            get { return this.validStates; }
            set { this.validStates = value; }
        }

        public void Load(XmlElement element)
        {
            LoadValidStates(element);
        }

        private void LoadValidStates(XmlElement element)
        {
            List<IConfigFeatureActualState> states = new List<IConfigFeatureActualState>();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.Name.Equals("ValidState"))
                {
                    IConfigFeatureActualState state = new ConfigFeatureActualState();
                    state.Load((XmlElement)node);
                    states.Add(state);
                }
            }
            // The array is always replaced, with an empty one when no ValidState child exists.
            // States keep document order, and other children are ignored.
            this.ValidStates = states.ToArray();
        }
    }
}
