/*
 * Represents one state of an owning config feature: its value strings, name, flags, hardware
 * features and optional Feature, XETK and Mcu sub-objects. The fields are filled by Load in the
 * serialization part of this partial class. This part exposes them and answers two queries:
 * whether a given value list equals the state's values, and which value a hardware feature key
 * maps to.
 */
using System;
using System.Xml.Serialization;

namespace DORSAVEL.XCT.BLC.Model
{
    public partial class State : IState
    {
        /// <summary>
        /// Filled by LoadValues from the Value children in document order; Value reads and writes
        /// index 0, so it needs at least one entry.
        /// </summary>
        private string[] theValues;

        private string name;

        /// <summary>
        /// Both flags start as true and only change if the matching element is loaded.
        /// </summary>
        private bool triggerAddressValidation = true;

        private bool a2lEnabled = true;

        private IConfigFeature owner;

        private IFeature feature;

        private IConfigFeatureXetk xetk;

        private IConfigFeatureMcu mcu;

        private IHardwareFeature[] hardwareFeaturesField;

        /// <summary>
        /// The owner is set once here and has no setter afterwards.
        /// </summary>
        public State(IConfigFeature owner)
        {
            this.owner = owner;
        }

        public string Value
        {
            get { return this.theValues[0]; }
            set { this.theValues[0] = value; }
        }

        public string[] Values
        {
            get { return theValues; }
            set { theValues = value; }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public bool A2LEnabled
        {
            get { return a2lEnabled; }
            set { a2lEnabled = value; }
        }

        public bool TriggerAddressValidation
        {
            get { return triggerAddressValidation; }
            set { triggerAddressValidation = value; }
        }

        public IConfigFeature Owner
        {
            get
            {
                return this.owner;
            }
        }

        public IHardwareFeature[] HardwareFeatures
        {
            get
            {
                return this.hardwareFeaturesField;
            }
            set
            {
                this.hardwareFeaturesField = value;
             
            }
        }

        public IFeature Feature
        {
            get { return feature; }
            set { feature = value; }
        }

        public IConfigFeatureXetk XETK
        {
            get { return xetk; }
            set { xetk = value; }
        }

        public IConfigFeatureMcu Mcu
        {
            get { return this.mcu; }
        }

        /// <summary>
        /// Parse a values list to check, if our values are the same
        /// </summary>
        /// <param name="values">Values as strings</param>
        /// <returns>True / False</returns>
        public bool MatchesValues(string[] values)
        {
            // Positions are compared one by one with a culture-invariant, case-insensitive test:
            // {"On","2"} matches stored {"on","2"}, but {"2","on"} does not. A different length
            // returns false at once.
            if (values == null || values.Length != this.theValues.Length)
                return false;

            int index = 0;
            foreach (string value in values)
            {
                
                if (!value.Equals(this.theValues[index], StringComparison.InvariantCultureIgnoreCase))
                    return false;
                index++;
            }

            return true;
        }

        /// <summary>
        /// Try to find a hardware feature value for this state.
        /// Null is returned, if no hardware feature is found.
        /// </summary>
        /// <param name="key">Key to be looked for.</param>
        /// <returns>Hardware Feature value or null.</returns>
        public string GetHardwareFeatureValue(string key)
        {
            if (this.hardwareFeaturesField != null)
            {
                foreach (IHardwareFeature hardwareFeature in this.hardwareFeaturesField)
                {
                    // Keys are compared ordinally and case-sensitively. The first match wins, and
                    // null comes back when nothing matches or no hardware features were loaded.
                    if (hardwareFeature.Key == key)
                        return hardwareFeature.Value;
                }
            }
            return null;
        }
    }
}
