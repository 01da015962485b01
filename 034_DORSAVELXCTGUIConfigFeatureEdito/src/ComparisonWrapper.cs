/*
 * Pairs a configuration offered for comparison with the text shown for it, and ToString returns
 * that text so a list can show the wrapper directly. The parameterless constructor makes the "no
 * comparison" entry with localized text and no configuration; the others take a configuration's
 * identifier, or a device's hardware configuration with its identifier and serial number.
 */
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core.Logging;

namespace DORSAVEL.XCT.GUI.ConfigFeatureEditor
{
    public class ComparisonWrapper
    {
        private const string NoComparisonResourceId = "Text.ConfigFeatureEditor.NoComparison";
        private const string SN = "Text.HardwareList.Header.SN";

        private readonly IConfiguration _configuration;
        private readonly string _identifier;

        /// <summary>
        /// Null for the "no comparison" entry, so callers must check before use.
        /// </summary>
        public IConfiguration Configuration => _configuration;

        /// <summary>
        /// Create instance for <see cref="NoComparison"/>
        /// </summary>
        public ComparisonWrapper()
        {
            _identifier = ServiceProxy.ResourceService.LoadString(NoComparisonResourceId);
        }

        /// <summary>
        /// Create instance with <see cref="configuration"/>
        /// </summary>
        /// <param name="configuration">Configuration for comparison</param>
        public ComparisonWrapper(IConfiguration configuration)
        {
            _configuration = configuration;
            _identifier = _configuration.Identifier;
        }

        /// <summary>
        /// Create instance with <see cref="device"/>
        /// </summary>
        /// <param name="device">Device for comparison</param>
        public ComparisonWrapper(IDevice device)
        {
            _configuration = device.HardwareConfiguration;
            // For a device with identifier "D1" and serial number "42", the text reads "D1
            // (<localized serial-number label> 42)".
            _identifier = $"{device.Identifier} ({ServiceProxy.ResourceService.LoadString(SN)} {device.SerialNumber})";
        }

        public override string ToString()
        {
            return _identifier;
        }
    }
}
