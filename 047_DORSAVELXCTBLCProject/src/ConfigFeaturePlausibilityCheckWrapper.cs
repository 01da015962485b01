/*
 * Checks one changed config feature against the model's plausibility tables and finds the closest
 * allowed combination. The calls depend on state kept in fields and should run in order.
 * FindHandlingPlausibilityTable stores the first table that mentions the feature's key.
 * FindPossibleCombinations keeps that table's combinations that allow the feature's current value.
 * GetBestMatchingInvalidCombinationStates then stores the combination with the fewest mismatching
 * states, which BestMatchingCombination and GetHiddenFeatureStatesOfBestMatchingCombination read.
 * Called out of order, these methods return empty arrays or null.
 */
using DORSAVEL.XCT.BLC.Model;
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public class ConfigFeaturePlausibilityCheckWrapper
    {
        private IConfigFeatureHandling configFeatureHandling;
        private IPlausibilityTable[] allTables;
        private IConfigFeature configFeature;
        /// <summary>
        /// The model's own record for the same key; only its IsHidden flag and null-ness are used,
        /// to decide whether a search runs.
        /// </summary>
        private DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature;
        /// <summary>
        /// Reset and set by FindHandlingPlausibilityTable; FindPossibleCombinations reads nothing
        /// else, so it must run after a successful search.
        /// </summary>
        private IPlausibilityTable matchingTable;
        private IValidCombination[] possibleCombinations;
        /// <summary>
        /// Stays null until GetBestMatchingInvalidCombinationStates runs, and is reset at the start
        /// of each such call.
        /// </summary>
        private IValidCombination bestMatchingCombination;

        public ConfigFeaturePlausibilityCheckWrapper(IModelData model, IConfigFeature configFeature)
        {
            this.configFeatureHandling = model.ConfigFeatureHandling;
            this.allTables = configFeatureHandling.PlausibilityTables;
            this.configFeature = configFeature;
            this.modelFeature = model.ConfigFeatureHandling.GetConfigFeature(configFeature.Key);
        }

        public IValidCombination BestMatchingCombination
        {
            get { return bestMatchingCombination; }
        }

        public IPlausibilityTable FindHandlingPlausibilityTable()
        {
            // Cleared first so a failed or skipped search makes a later FindPossibleCombinations
            // return an empty array instead of reusing an old table.
            matchingTable = null;
            if (!PlausibilityTableSearchNecessary())
            {
                return null;
            }

            // Tables are tried in array order, and the first one that mentions the key is used
            // even if later tables mention it too.
            foreach (IPlausibilityTable table in allTables)
            {
                if (PlausibilityTableHandlesConfigFeature(table))
                {
                    matchingTable = table;
                    return table;
                }
            }
            return null;
        }

        private bool PlausibilityTableSearchNecessary()
        {
            // do not show plausibility notification if config feature is optional 
            // because it is possible then to build a project without specifying a state
            // note that new project creation depends on this functionality
            // more: typically hidden state are not specified, other are
            if (allTables == null || allTables.Length == 0 ||
                modelFeature == null || modelFeature.IsHidden)
            {
                // No tables, a key unknown to the model, or a hidden feature all mean there is no
                // table to search.
                return false;
            }
            return true;
        }

        private bool PlausibilityTableHandlesConfigFeature(IPlausibilityTable table)
        {
            if (table.ValidCombinations == null || table.ValidCombinations.Length == 0)
            {
                return false;
            }

            foreach (var combination in table.ValidCombinations)
            {
                foreach (var state in combination.ValidStates)
                {
                    // Keys are compared with plain Equals, while state values are compared
                    // case-insensitively elsewhere.
                    if (state.Key.Equals(configFeature.Key))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public IValidCombination[] FindPossibleCombinations()
        {
            List<IValidCombination> combinations = new List<IValidCombination>();

            if (matchingTable != null)
            {
                foreach (var combination in matchingTable.ValidCombinations)
                {

                    // Keeps only combinations whose state for this feature's key has the feature's
                    // current value, ignoring case.
                    if (CombinationMatching(combination))
                    {
                        combinations.Add(combination);
                    }
                }
            }
            possibleCombinations = combinations.ToArray();
            return possibleCombinations;
        }

        private bool CombinationMatching(IValidCombination combination)
        {
            foreach (var state in combination.ValidStates)
            {
                if (state.Key.Equals(configFeature.Key) &&
                    state.StateValue.Equals(configFeature.Value, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public IConfigFeatureActualState[] GetInvalidConfigFeatureStates(IValidCombination combination, IConfigFeature[] involvedFeatures)
        {
            List<IConfigFeatureActualState> invalidfeatures = new List<IConfigFeatureActualState>();

            foreach (var state in combination.ValidStates)
            {
                // States whose key is not among involvedFeatures are skipped and never count as
                // invalid.
                IConfigFeature feature = GetConfigFeature(state, involvedFeatures);
                if (feature != null)
                {
                    // Reference comparison, so the changed feature's own state counts as invalid
                    // only when this same instance is passed in involvedFeatures.
                    if (feature == configFeature)
                    {
                        // if changed feature occured: add state
                        invalidfeatures.Add(state);
                    }
                    else
                    {
                        // other state values must be equal to config referenced
                        // features values in configuration: if NOT: add to not fitting feature set
                        if (!state.StateValue.Equals(feature.Value, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // For example, for a combination {A=on (changed), B=off} with B
                            // currently on, both A and B are returned, giving a count of 2.
                            invalidfeatures.Add(state);
                        }
                    }
                }
            }
            return invalidfeatures.ToArray();
        }

        private IConfigFeature GetConfigFeature(IConfigFeatureActualState state,  IConfigFeature[] involvedFeatures)
        {
            foreach (var feature in involvedFeatures)
            {
                if (state.Key.Equals(feature.Key))
                {
                    return feature;
                }
            }
            return null;
        }

        public IConfigFeatureActualState[] GetBestMatchingInvalidCombinationStates(IValidCombination[] combinations,
            IConfigFeature[] involvedFeatures)
        {
            IConfigFeatureActualState[] bestMatchingStates = null;
            bestMatchingCombination = null;
            foreach (IValidCombination combination in combinations)
            {
                IConfigFeatureActualState[] states = GetInvalidConfigFeatureStates(combination, involvedFeatures);
                // Strict less-than keeps the earliest combination on ties; with invalid counts 3,
                // 1, 1 the second combination is chosen.
                if (bestMatchingStates == null || states.Length < bestMatchingStates.Length)
                {
                    bestMatchingStates = states;
                    bestMatchingCombination = combination;
                }
            }
            // An empty combinations array returns null. A best result with zero invalid states
            // also returns null, but bestMatchingCombination stays set in that case.
            if (bestMatchingStates != null && bestMatchingStates.Length > 0)
            {
                return bestMatchingStates;
            }

            return null;
        }

        public IConfigFeatureActualState[] GetHiddenFeatureStatesOfBestMatchingCombination()
        {
            // Null until GetBestMatchingInvalidCombinationStates has picked a combination.
            if (bestMatchingCombination == null)
            {
                return null;
            }

            List<IConfigFeatureActualState> states = new List<IConfigFeatureActualState>();
            
            foreach (var state in bestMatchingCombination.ValidStates)
            {
                // Looks the key up in the model's feature handling, so states for keys the model
                // does not know are left out.
                var feature = configFeatureHandling.GetConfigFeature(state.Key);
                if (feature != null && feature.IsHidden)
                {
                    // hidden features cannot be included in plausibility notification
                    states.Add(state); 
                }
            }
            return states.ToArray();
        }
    }
}
