using System;
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// The table addresses and sizes will be compared against the MLT, to check if all address and size combinations,
    /// including the addresses delivered by the driver match the MLT.
    /// After this the Memory Configuration Identifier will be surjectively mapped (n -> 1) to the combination of ConfigFeatures,
    /// that led to reference the MLT.
    /// </summary>
    public class MemoryLayoutTableProcessor : IMemoryLayoutTableProcessor
    {
        /// <summary>
        /// Map the Config features to the link made in the MLT.
        /// </summary>
        private IConfigFeatures configFeatures;

        /// <summary>
        /// Map the config feature keys to the near actual config value used in model.
        /// This dictionary is filled from the config features file.
        /// </summary>
        private Dictionary<string, string> actualConfigFeatureStates;

        /// <summary>
        /// The model
        /// </summary>
        private IModelData model;

        /// <summary>
        /// The mlt
        /// </summary>
        private IMemoryLayoutTable memoryLayoutTable;

        /// <summary>
        /// This is the referenced memory configuration identifier
        /// </summary>
        private string memoryConfigIdentifier;

        /// <summary>
        /// Raised when the memory configuration identifier changes
        /// </summary>
        public event FunctionLibrary.StringDelegate MemoryConfigIdentifierChanged;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="config"></param>
        /// <param name="configFeatures"></param>
        public MemoryLayoutTableProcessor(IConfiguration config, IConfigFeatures configFeatures)
        {
            // The table and model stay null until the first model identifier change, so every
            // handler below has to cope with a missing table.
            this.configFeatures = configFeatures;
            memoryLayoutTable = null;
            memoryConfigIdentifier = null;
            model = null;
            // The constructor subscribes to both events and never unsubscribes, so the processor
            // lives as long as the config and feature objects that raise them.
            config.AfterModelIdentifierChanged += new ConfigEventHandler(AfterModelIdentifierChanged);
            configFeatures.AfterPopulated += new ConfigFeatureListEventHandler(AfterConfigFeaturesPopulated);
        }

        /// <summary>
        /// Get Model object in order to get the memory layout table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AfterModelIdentifierChanged(IConfiguration sender, EventArgs e)
        {
            // The model can be null here, and then the previous table is dropped with it, so no
            // combination is matched until a model comes back.
            model = sender.ModelData;
            if (model != null)
            {
                this.memoryLayoutTable = model.ConfigFeatureHandling.MemoryLayoutTable;
                Initialize();
            }
            else
            {
                this.memoryLayoutTable = null;
            }
        }

        /// <summary>
        /// Triggers the UpdateMemoryConfigIdentifier to do actual-identifier-mapping 
        /// </summary>
        /// <param name="sender"></param>
        private void AfterConfigFeaturesPopulated(IConfigFeatures sender)
        {
            // The states are rebuilt before matching because the populated event can bring in new
            // feature objects with new values.
            Initialize();
            UpdateMemoryConfigIdentifier();
        }

        /// <summary>
        /// Initialize the actualConfigFeatureStates dictionary 
        /// </summary>
        private void Initialize()
        {
            // A new dictionary is created on every call, even when the table is still missing, so
            // features from an earlier model no longer count.
            actualConfigFeatureStates = new Dictionary<string, string>();
            if (configFeatures != null && memoryLayoutTable != null)
            {
                // Only the features the table refers to are tracked, and a key that has no feature
                // is left out of the dictionary.
                string[] keys = memoryLayoutTable.ConfigFeatureKeys;

                foreach (string key in keys)
                {
                    IConfigFeature feature = configFeatures.GetConfigFeature(key);
                    if (feature != null)
                    {
                        // If the table lists the same key twice, Add throws. Each call also
                        // attaches another handler, so a feature tracked before is subscribed
                        // again.
                        actualConfigFeatureStates.Add(key, feature.Value);
                        feature.AfterValueChanged += new ConfigFeatureEventHandler(AfterFeatureValueChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Compare old ConfigFeature value to new one and, when necessary, try to map the actual identifier 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AfterFeatureValueChanged(IConfigFeature sender, EventArgs e)
        {
            // A feature subscribed under an earlier table may no longer be tracked, and then its
            // change does not count.
            string actualValue;
            if (actualConfigFeatureStates.TryGetValue(sender.Key, out actualValue) && actualValue != sender.Value)
            {
                actualConfigFeatureStates[sender.Key] = sender.Value;
                UpdateMemoryConfigIdentifier();
            }
        }

        /// <summary>
        /// Try to find a combination set in MLT that corresponds to the actual configfeatures in model
        /// </summary>
        private void UpdateMemoryConfigIdentifier()
        {
            // With no model loaded there is nothing to match against, and the identifier keeps its
            // current value.
            if (memoryLayoutTable == null)
            {
                return;
            }
            // Find match of current ConfigFeatureState to one in MLT Combinations
            foreach (IMltCombination combination in memoryLayoutTable.FeatureCombinations)
            {
                // Combinations are checked in table order and the loop does not stop at a match.
                // If several combinations match with different identifiers, the last one wins, and
                // the MCUs and listeners are notified once for each change.
                if (CombinationMatchesFeatureStates(combination) && memoryConfigIdentifier != combination.Identifier)
                {
                    memoryConfigIdentifier = combination.Identifier;
                    // model is not null at this point, because the table is only ever set together
                    // with a non-null model.
                    UpdateModelMcus();
                    // Inform anyone listening for changes
                    if (MemoryConfigIdentifierChanged != null)
                    {
                        MemoryConfigIdentifierChanged(memoryConfigIdentifier);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the MemoryConfigIdentifier of the MCUs
        /// </summary>
        private void UpdateModelMcus()
        {
            // Every MCU gets the same identifier. The table maps many feature combinations onto
            // one identifier.
            foreach (IMcu mcu in model.MemoryHandling.Mcus)
            {
                mcu.MemoryConfigIdentifier = memoryConfigIdentifier;
            }
        }

        /// <summary>
        /// Helper method to check if a given combination matches the actual states of all features currently in the DAT file
        /// </summary>
        /// <param name="combination">IMltCombination object</param>
        /// <returns></returns>
        private bool CombinationMatchesFeatureStates(IMltCombination combination)
        {
            foreach (IMltFeatureState state in combination.FeatureStates)
            {
                // A combination that names a feature key the config features do not supply does
                // not match.
                string actualValue;
                if (!actualConfigFeatureStates.TryGetValue(state.FeatureKey, out actualValue) || state.FeatureValue != actualValue)
                {
                    return false;
                }
            }
            // A combination with no feature states always matches.
            return true;
        }

        /// <summary>
        /// Getter for the Memory Configuration Identifier
        /// </summary>
        public string MemoryConfigIdentifier
        {
            get { return memoryConfigIdentifier; }
        }

        /// <summary>
        /// Not needed yet within the MemoryLayoutTableProcessor
        /// </summary>
        public void BeginModification()
        {
        }

        /// <summary>
        /// Not needed yet within the MemoryLayoutTableProcessor
        /// </summary>
        public void EndModification()
        {
        }
    }
}
