using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Container for optional Xcp commands.
    /// </summary>
    public class OptionalXcpCommands : IOptionalXcpCommands
    {
        bool _timeCorrelationProperties;
        /// <summary>
        /// Defines if the Xcp command <b>GET_TIME_CORRELATION_PROPERTIES</b> is supported for measurement time.
        /// </summary>
        public bool TimeCorrelationProperties
        {
            get
            {
                return _timeCorrelationProperties;
            }            
        }

        /// <summary>
        /// Loads the relevant data from the <b>XetkAdditionalSupport.xml</b>
        /// </summary>
        /// <param name="rootNode"><b>OptionalXcpCommands</b> xmlnode</param>
        internal void Load(XmlNode rootNode)
        {
            // The element is required, and its value must be "True" or "False", in any case.
            _timeCorrelationProperties = bool.Parse(rootNode.SelectSingleNode("TimeCorrelationProperties").InnerText);
        }
    }
}
