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
        /// Plain Dictionary guarded by _featureToggleValuesLock; names are compared case-sensitively, and a null name
        /// throws ArgumentNullException.
        /// </summary>
        private static Dictionary<string, FeatureToggleValue> _featureToggleValues = new Dictionary<string, FeatureToggleValue>();

        private static readonly object _featureToggleValuesLock = new object();

        /// <summary>
        /// This method returns a reference for a featureToggle
        /// </summary>
        /// <param name="featureToggleName">featureToggle Name</param>
        public static FeatureToggleValue GetFeatureToggle(string featureToggleName)
        {
            lock (_featureToggleValuesLock)
            {
                if (_featureToggleValues.ContainsKey(featureToggleName))
                {
                    return _featureToggleValues[featureToggleName];
                }

                // The provider is asked only on the first request for a name; its answer is kept for
                // the life of the process.
                var toggle = new FeatureToggleValue(FeatureTogglesProvider.CheckFeatureToggle(featureToggleName));
                // Only one thread at a time can miss and add a name, under the lock.
                _featureToggleValues.Add(featureToggleName, toggle);
                return toggle;
            }
        }
    }
}
