namespace QuaneRix.FeatureToggle
{
    /// <summary>
    /// This Class is the ExternalInterface for the FeatureToggles. The value of a FeatureToggle can be get over the Value property.
    /// </summary>
    public class FeatureToggle
    {
        /// <summary>
        /// Holds the pooled instance, so every FeatureToggle built with the same name shares one
        /// value object.
        /// </summary>
        private FeatureToggleValue _featureToggleValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="featureToggleName">Name of the FeatureToggle</param>
        public FeatureToggle(string featureToggleName)
        {
            // The lookup happens once here; later changes in the provider are not seen by this
            // instance.
            _featureToggleValue = FeatureTogglePool.GetFeatureToggle(featureToggleName);
        }

        /// <summary>
        /// Returns the Value of the FeatureToggle. Its cached into the creation of the FeatureToggle.
        /// </summary>
        public bool Value { get { return _featureToggleValue.Value; } }
    }
}
