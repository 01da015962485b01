using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// IDefaultRasterTraceByValueData
    /// </summary>
    public interface IDefaultRasterTraceByValueData
    {
        /// <summary>
        /// Gets the trigger address.
        /// </summary>
        /// <value>
        /// The trigger address.
        /// </value>
        ulong TriggerAddress { get; }

        /// <summary>
        /// Gets the configuration features used.
        /// key => feature short key, value => feature value
        /// </summary>
        /// <value>
        /// The configuration features.
        /// </value>
        Dictionary<string, string> ConfigFeatures { get; }
    }
}
