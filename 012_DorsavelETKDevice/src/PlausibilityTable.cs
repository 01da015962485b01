using System;
using System.Collections.Generic;
using System.Xml;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Represents a plausibility table.
    /// </summary>
    /// <remarks>
    /// We call it plausibility table, because the main purpose is to rule out unfeasible feature combinations...
    /// </remarks>
    public class PlausibilityTable
    {
        private List<ValidCombination> validCombinations = new List<ValidCombination>();
        private bool valid = true;

        /// <summary>
        /// The valid combinations belonging to this table
        /// </summary>
        public List<ValidCombination> ValidCombinations
        {
            get { return validCombinations; }
        }

        /// <summary>
        /// Whether the table contains valid combinations only
        /// </summary>
        public bool Valid
        {
            get { return valid; }
            set { valid = value; }
        }

        /// <summary>
        /// Load the table from xml
        /// </summary>
        /// <param name="node">the node of the plausibility table</param>
        public void Load(XmlNode node)
        {
            validCombinations.Clear();
            // Only direct ValidCombination children are read, in document order. The order matters
            // because several lookups return the first match.
            XmlNodeList combinationNodes = node.SelectNodes("ValidCombination");
            foreach (XmlNode combinationNode in combinationNodes)
            {
                ValidCombination curValidCombination = new ValidCombination();
                curValidCombination.Load(combinationNode);
                validCombinations.Add(curValidCombination);
            }
        }

        /// <summary>
        /// Returns all combinations, that contain the desired key value pair
        /// </summary>
        /// <param name="key">the key to be looked for</param>
        /// <param name="value">the desired value</param>
        /// <returns>the matching combinations</returns>
        public List<ValidCombination> GetMatchingValidCombinations(string key, string value)
        {
            List<ValidCombination> result = new List<ValidCombination>();
            foreach (ValidCombination combination in validCombinations)
            {
                // A combination without the key yields null, so asking for a null value matches
                // every combination that lacks the key.
                if (combination.GetValue(key) == value)
                    result.Add(combination);
            }
           return result;
        }

 
        /// <summary>
        /// Returns the first combination, matching the comparance combination
        /// </summary>
        /// <param name="comparance">the combination to be matched</param>
        /// <returns>the first matching combination</returns>
        public ValidCombination GetMatchingValidCombination(ValidCombination comparance)
        {
            foreach (ValidCombination combination in validCombinations)
            {
                bool matches = true;
                foreach (KeyValuePair<string, string> curKeyValuePair in combination.KeyValuePairs)
                {
                    if(!curKeyValuePair.Value.Equals(comparance.GetValue(curKeyValuePair.Key)))
                    {
                        matches=false;
                    }
                }
                if (matches)
                    return combination;
            }
            return null;
        }


        /// <summary>
        /// Indicates whether the current table handles a certain HWC feature
        /// </summary>
        /// <param name="key">the key of the hwc feature</param>
        /// <returns>true if the hwc feature is handled, false otherwise</returns>
        public bool HandlesHWCFeature(string key)
        {
            foreach (ValidCombination combination in validCombinations)
            {
                // A key counts as handled only if some combination gives it a non-empty value.
                if (!String.IsNullOrEmpty(combination.GetValue(key)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the hwc features with the given name of the given hwcOptions
        /// </summary>
        /// <param name="hwcOptions">container of the desired options</param>
        /// <param name="key">the name of the feature you want</param>
        /// <returns>the hwc feature with the given name</returns>
        private HWCOptionsFeature GetHWCFeature(HWCOptions hwcOptions, string key)
        {
            foreach (HWCOptionsFeature curFeature in hwcOptions.Features)
            {
                if (curFeature.Name == key)
                    return curFeature;
            }
            return null;
        }
 

       
      /// <summary>
       /// Returns the next-fitting table 
      /// </summary>
      /// <param name="comparance">the required features</param>
      /// <param name="desiredFeature">The active one</param>
      /// <returns>The nearest plausi-table</returns>
        public ValidCombination GetNearestCombination(ValidCombination comparance, string desiredFeature)
        {
            int nearestDifferences = Int32.MaxValue;
            int curDifferenceCount=0;
            ValidCombination nearestCombination = null;
            foreach (ValidCombination validCombination in validCombinations)
            {
                curDifferenceCount = validCombination.GetDifferencesTo(comparance, desiredFeature);
                if (!String.IsNullOrEmpty(desiredFeature) && !String.IsNullOrEmpty(validCombination.GetValue(desiredFeature)))
                {
                    // Throws NullReferenceException if the comparison has no desired feature while
                    // this candidate has it set.
                    if (validCombination.GetValue(desiredFeature).Equals(comparance.GetValue(desiredFeature))
                        && nearestDifferences>curDifferenceCount)
                    {
                        nearestDifferences = curDifferenceCount;
                        nearestCombination = validCombination;
                    }
                }
                else
                {
                    if (nearestDifferences > curDifferenceCount)
                    {
                        nearestDifferences = curDifferenceCount;
                        nearestCombination = validCombination;
                    }
                }
            }
            return nearestCombination;
        }

        /// <summary>
        /// Indicates whether the given state is contained in the given hwc feature
        /// </summary>
        /// <param name="feature">the feature</param>
        /// <param name="state">the state to look for</param>
        /// <returns>true, if the given state is in the feature</returns>
        private bool HWCFeatureHasState(HWCOptionsFeature feature, string state)
        {
            foreach (HWCOptionsFeatureState curFeature in feature.States)
            {
                if (curFeature.Name == state)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Indicates whether the given state is contained in the given hwc feature
        /// </summary>
        /// <param name="options">the container of the features/states</param>
        /// <param name="key">the hwc feature key</param>
        /// <param name="state">the state to look for</param>
        /// <returns>true, if the given state is in the feature</returns>
        private bool HWCFeatureHasState(HWCOptions options, string key, string state)
        {
            HWCOptionsFeature feature = GetHWCFeature(options, key);
            // A feature missing from hwcOptions has no states.
            if (feature == null)
                return false;
            return HWCFeatureHasState(feature, state);
        }

        /// <summary>
        /// Returns whether a given combination of hwc features is in the given hw config
        /// </summary>
        /// <param name="options">the container of the given features/states</param>
        /// <param name="keyValuePairs">the desired combination of hwc features</param>
        /// <returns>true, if the combination is in the hwconfig</returns>
        private bool HWCFeaturesHaveStates(HWCOptions options, Dictionary<string, string> keyValuePairs)
        {
            foreach (KeyValuePair<string, string> curKeyValuePair in keyValuePairs)
            {
                if (!HWCFeatureHasState(options, curKeyValuePair.Key, curKeyValuePair.Value))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes all entries of the plausibility table that are not available in the given hw config
        /// </summary>
        /// <param name="hwcOptions">setting the reduction context -> all available hwc features</param>
        public void Reduce(HWCOptions hwcOptions)
        {
            // Works on a copy so that entries can be removed while the original list is being
            // enumerated. The list is then replaced rather than changed in place.
            List<ValidCombination> reducedCombinations = new List<ValidCombination>(validCombinations);
            foreach (ValidCombination validCombination in validCombinations )
            {
                if (!HWCFeaturesHaveStates(hwcOptions, validCombination.KeyValuePairs))
                {
                    reducedCombinations.Remove(validCombination);
                }
            }
            validCombinations = reducedCombinations;
        }

    }
}
