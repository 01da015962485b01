namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// ISinglePageCalibration
    /// </summary>
    public interface ISinglePageCalibration
    {
        /// <summary>
        /// Gets the configuration impact.
        /// </summary>
        /// <value>
        /// The configuration impact.
        /// </value>
        IConfigurationImpact ConfigurationImpact { get; }
    }
}
