namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// IConfigurationImpactData
    /// </summary>
    public interface IConfigurationImpactData
    {
        /// <summary>
        /// Gets the configuration features.
        /// </summary>
        /// <value>
        /// The configuration features.
        /// </value>
        IHardwareFeature[] ConfigFeatures { get; }
    }
}
