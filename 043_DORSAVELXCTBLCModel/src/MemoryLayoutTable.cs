/*
 * Reads a table that names configuration feature keys and lists combinations of feature states.
 * Load sends the ConfigFeatures child to LoadConfigFeatureKeys and the Combinations child to
 * LoadCombinations, and each of these builds a fresh array. Both arrays stay null if their element
 * is absent, and a repeated element replaces the earlier array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Represents the MemoryLayouts configfile parameter (XETK_Model.xml)
    /// </summary>
    public class MemoryLayoutTable : IMemoryLayoutTable
    {
        private String[] configFeatureKeys;
        private IMltCombination[] featureCombinations;

        public String[] ConfigFeatureKeys
        {
            get
            {
                return configFeatureKeys;
            }
        }

        public IMltCombination[] FeatureCombinations
        {
            get
            {
                return featureCombinations;
            }
        }

        /// <summary>
        /// The default ConfigfFile will have four FeatureKeys. 
        /// McuType, RTELevel, RTE, NoRasterConfig 
        /// </summary>
        /// <param name="root"></param>
        public void Load(XmlNode root)
        {
            // Unknown children are ignored. The two sections can appear in either order, because
            // neither loader reads the other's result.
            foreach (XmlNode childNode in root.ChildNodes)
            {
                String nodeName = childNode.Name;

                switch(nodeName)
                {
                    case "ConfigFeatures":
                        LoadConfigFeatureKeys(childNode);
                        break;
                    case "Combinations":
                        LoadCombinations(childNode);
                        break;
                }
            }
        }

        /// <summary>
        /// SelectNodes("Key") matches only direct Key children. They are kept in document order,
        /// with duplicates and empty texts included.
        /// </summary>
        private void LoadConfigFeatureKeys(XmlNode root)
        {
            List<String> featureKeys = new List<string>();
            /// <ConfigFeatures>
            ///     <Key></Key>
            /// </ConfigFeatures>

            XmlNodeList keys = root.SelectNodes("Key");
            foreach (XmlNode keyNode in keys)
                featureKeys.Add(keyNode.InnerText);

            configFeatureKeys = featureKeys.ToArray();
        }

        /// <summary>
        /// Each Combination is loaded by MltCombination.Load, which throws if its Identifier is
        /// missing. One bad combination therefore aborts the load before featureCombinations is
        /// assigned.
        /// </summary>
        private void LoadCombinations(XmlNode root)
        {
            List<IMltCombination> combinations = new List<IMltCombination>();

            XmlNodeList combinationNodes = root.SelectNodes("Combination");

            /// <Combination>
            ///     <Identifier />
            ///     <FeatureState>
            ///         <Key />
            ///         <Value />
            ///     </FeatureState>
            /// </Combination>

            foreach (XmlNode combiNode in combinationNodes)
            {
                MltCombination combination = new MltCombination();
                combination.Load(combiNode);
                combinations.Add(combination);
            }
            featureCombinations = combinations.ToArray();
        }
    }
}
