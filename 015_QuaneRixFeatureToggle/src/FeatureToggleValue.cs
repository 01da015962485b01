namespace QuaneRix.FeatureToggle
{
    /// <summary>
    /// FeatureToggleValue
    /// </summary>
    public class FeatureToggleValue
    {
        /// <summary>
        /// Set only in the constructor, so a pooled value never changes after its first fetch.
        /// </summary>
        private bool _value;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">value</param>
        public FeatureToggleValue(bool value)
        {
            // Stores the answer read from the provider when the pool first saw this name.
            this._value = value;
        }

        /// <summary>
        /// value of the feature
        /// </summary>
        public bool Value
        {
            get
            {
                return _value;
            }
        }
    }
}
