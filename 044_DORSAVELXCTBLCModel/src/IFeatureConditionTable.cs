using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// IFeatureConditionTable
    /// </summary>
    public interface IFeatureConditionTable
    {
        /// <summary>
        /// Gets or sets the key condition.
        /// </summary>
        /// <value>
        /// The key condition.
        /// </value>
        string KeyCondition { get; set; }

        /// <summary>
        /// Gets or sets the value condition.
        /// </summary>
        /// <value>
        /// The value condition.
        /// </value>
        string ValueCondition { get; set; }

        /// <summary>
        /// Gets or sets a list of feature keys that are related to this configurations feature.
        /// These features have to be dependent on the configurations feature.
        /// </summary>
        /// <value>
        /// The related feature keys.
        /// </value>
        List<string> RelatedFeatureKeys { get; set; }

        /// <summary>
        /// Loads the specified configuration feature element.
        /// </summary>
        /// <param name="pConfigFeatureElement">The configuration feature element.</param>
        void Load(XmlElement pConfigFeatureElement);
    }
}
