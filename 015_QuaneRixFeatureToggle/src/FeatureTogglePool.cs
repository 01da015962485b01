using Dorsavel.Base.Shared;
using System.Collections.Generic;

namespace QuaneRix.FeatureToggle
{
    /// <summary>
    /// This Class holds all featureToggles
    /// </summary>
    public static class FeatureTogglePool
    {
        /// <summary>
        /// Plain Dictionary without locking; names are compared case-sensitively, and a null name
        /// throws ArgumentNullException.
        /// </summary>
        private static Dictionary<string, FeatureToggleValue> _featureToggleValues = new Dictionary<string, FeatureToggleValue>();

        /// <summary>
        /// This method returns a reference for a featureToggle
        /// </summary>
        /// <param name="featureToggleName">featureToggle Name</param>
        public static FeatureToggleValue GetFeatureToggle(string featureToggleName)
        {
            if (_featureToggleValues.ContainsKey(featureToggleName))
            {
                return _featureToggleValues[featureToggleName];
            }

            // The provider is asked only on the first request for a name; its answer is kept for
            // the life of the process.
            var toggle = new FeatureToggleValue(FeatureTogglesProvider.CheckFeatureToggle(featureToggleName));
            // Add throws on a duplicate key if two threads miss the same name at once.
            _featureToggleValues.Add(featureToggleName, toggle);
            return toggle;
        }
    }
}
