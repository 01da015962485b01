/*
 * Reads one combination: an identifier and the feature states listed under it, each loaded by
 * MltFeatureState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class MltCombination : IMltCombination
    {
        private String identifier;
        private IMltFeatureState[] featureStates;

        public string Identifier
        {
            get { return identifier; }
        }

        public IMltFeatureState[] FeatureStates
        {
            get { return featureStates; }
        }

        /// <summary>
        /// Identifier is required, because its InnerText is read without a null check. FeatureState
        /// children are kept in document order, and repeated keys stay as separate entries.
        /// </summary>
        public void Load(XmlNode root)
        {
            identifier = root.SelectSingleNode("Identifier").InnerText;

            List<IMltFeatureState> states = new List<IMltFeatureState>();

            XmlNodeList stateNodes = root.SelectNodes("FeatureState");
            foreach (XmlNode stateNode in stateNodes)
            {
                MltFeatureState featureState = new MltFeatureState();
                featureState.Load(stateNode);
                states.Add(featureState);
            }

            featureStates = states.ToArray();
        }
    }
}
