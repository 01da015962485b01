namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// IConfigurationImpact
    /// </summary>
    public interface IConfigurationImpact
    {
        /// <summary>
        /// Gets the inactive.
        /// </summary>
        /// <value>
        /// The inactive.
        /// </value>
        IConfigurationImpactData Inactive { get; }

        /// <summary>
        /// Gets the active.
        /// </summary>
        /// <value>
        /// The active.
        /// </value>
        IConfigurationImpactData Active { get; }
    }
}
